/*
 * Holds materials in insertion order: Add skips null, and By_Id returns the first material whose
 * id matches exactly, or null.
 */
using System.Collections.Generic;

public class YEngineMaterialList
{
    public string list_id = "";
    public List<YEngineMaterial> list = new List<YEngineMaterial>();

    public void Add(YEngineMaterial material)
    {
        if (material != null)
        {
            list.Add(material);
        }
    }

    public YEngineMaterial By_Id(string id)
    {
        foreach (YEngineMaterial dataitem in list)
        {
            if (dataitem.material_id == id)
            {
                return dataitem;
            }
        }

        return null;
    }
}
