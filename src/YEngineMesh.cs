/// <summary>
/// Pairs a non-indexed and an indexed triangle model, both created empty, with flags for
/// recalculating normals and bounds. Custom bounds default to (0,0,0) through (1,1,1). The
/// lifecycle methods are empty override hooks.
/// </summary>
public class YEngineMesh
{
    public string mesh_id = "";
    public YTriangle_Mesh model = new YTriangle_Mesh(0);
    public YTriangle_Indexed_Mesh model_indexed = new YTriangle_Indexed_Mesh();
    public bool is_recalculate_normals { get; set; } = true;
    public bool is_recalculate_boundaries { get; set; } = true;
    public bool is_set_custom_boundaries { get; set; }
    public YVector custom_boundaries_min = new YVector(0, 0, 0, 0);
    public YVector custom_boundaries_max = new YVector(1, 1, 1, 0);

    public virtual void Discard()
    {
    }

    public virtual void Create_Mesh()
    {
    }

    public virtual void Update_Mesh()
    {
    }

    public virtual void Update_Mesh_Indexed()
    {
    }

    public virtual void Load_OBJ(string obj_data)
    {
    }
}
