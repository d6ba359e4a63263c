using System.Linq;

/// <summary>
/// Engine-neutral mesh description; an engine subclass overrides Update_Unity_Mesh to push it into
/// the engine. The base returns "notimplemented".
/// </summary>
public class YGameObject_Template_SimpleMesh
{
    /// <summary>
    /// holds mesh data
    /// indexed mesh is preffered over [mesh]
    /// if provided - [mesh] data will be just skipped
    /// on next mesh update round
    /// 
    /// by gradual updates of indices list it is ways to use
    /// indexed mesh, while for warping (tesselation) the usual
    /// mesh is preffered
    /// </summary>
    public YTriangle_Mesh mesh;
    /// <summary>
    /// When set, this takes precedence over mesh on the next update, per the summary above.
    /// </summary>
    public YTriangle_Indexed_Mesh indexed_mesh;

    // "step-feeding mode"
    // indexed mesh may be chunked, so set to true
    // on the last mesh chunk to recalculate the
    // smooth vertex normals only once:
    public bool mesh_smooth_normals;

    // updates unity mesh from custom mesh:
    public virtual string Update_Unity_Mesh()
    {
        // not implemented...
        return "notimplemented";
    }

    // mesh object parameters:
    public YVector position = new YVector(0, 0, 0); // GameObject transform position
    public YVector rotation = new YVector(0, 0, 0); // GameObject transform rotation
    public YVector scale = new YVector(1, 1, 1); // GameObject transform scale
};
