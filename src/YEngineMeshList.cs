/*
 * Holds meshes in insertion order. Clear calls Discard on each mesh before dropping the
 * references. By_Index uses the List indexer and throws for an index outside the list. By_Id
 * returns the first exact match or null.
 */
using System.Collections.Generic;

public class YEngineMeshList
{
    public string list_id = "";
    public List<YEngineMesh> list = new List<YEngineMesh>();

    public void Clear()
    {
        foreach (YEngineMesh s in list)
        {
            s.Discard();
        }

        list.Clear();
    }


    public YEngineMesh By_Index(int index)
    {
        return list[index];
    }

    public YEngineMesh By_Id(string id)
    {
        foreach (YEngineMesh dataitem in list)
        {
            if (dataitem.mesh_id == id)
            {
                return dataitem;
            }
        }

        return null;
    }
}
