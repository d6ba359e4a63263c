/*
 * Looks up a mesh by id in its own list first, then in each child collection's own list in order.
 * The search goes only one level down, because the children's nodes are not visited.
 */
using System.Collections.Generic;

public class YEngineMeshCollection
{
    public string collection_id = "";
    public YEngineMeshList meshes = new YEngineMeshList();
    public List<YEngineMeshCollection> nodes = new List<YEngineMeshCollection>();

    public YEngineMesh By_Id(string id)
    {
        YEngineMesh result = meshes.By_Id(id);
        if (result != null)
        {
            return result;
        }

        foreach (YEngineMeshCollection c in nodes)
        {
            result = c.meshes.By_Id(id);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }
}
