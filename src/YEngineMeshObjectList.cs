/*
 * Keeps mesh objects in a plain list, with an id for the list itself.
 */
using System.Collections.Generic;

public class YEngineMeshObjectList
{
    public string list_id = "";
    public List<YEngineMeshObject> list = new List<YEngineMeshObject>();
}
