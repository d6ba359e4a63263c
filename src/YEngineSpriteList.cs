/*
 * Holds sprites for lookup by index or by id, where By_Id returns the first exact match or null.
 * Clear calls Discard on each sprite and nulls its slot before emptying the list, so if a Discard
 * throws, the earlier slots are already null.
 */
using System.Collections.Generic;

public class YEngineSpriteList
{
    public string list_id = "";
    public List<YEngineSprite> list = new List<YEngineSprite>();

    public int Count
    {
        get { return list.Count; }
    }

    public void Clear()
    {
        for (int i = 0; i < list.Count; i++)
        {
            list[i].Discard();
            list[i] = null;
        }

        list.Clear();
    }

    public YEngineSprite By_Index(int index)
    {
        return list[index];
    }

    public YEngineSprite By_Id(string id)
    {
        foreach (YEngineSprite dataitem in list)
        {
            if (dataitem.sprite_id == id)
            {
                return dataitem;
            }
        }

        return null;
    }
}
