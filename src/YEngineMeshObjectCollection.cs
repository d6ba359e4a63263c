/*
 * Pairs a top-level mesh-object list with child collections; YEngine.meshobjects returns only the
 * top-level list.
 */
using System.Collections.Generic;

public class YEngineMeshObjectCollection
{
    public string collection_id = "";
    public YEngineMeshObjectList meshobjects = new YEngineMeshObjectList();
    public List<YEngineMeshObjectCollection> nodes = new List<YEngineMeshObjectCollection>();
}
