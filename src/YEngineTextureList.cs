/*
 * Keeps textures in insertion order. Add accepts any value, with no null or duplicate check. By_Id
 * returns the first exact id match or null, and Clear discards each texture before emptying the
 * list.
 */
using System;
using System.Collections.Generic;

public class YEngineTextureList
{
    public string list_id = "";
    public List<YEngineTexture> list = new List<YEngineTexture>();

    public int Count
    {
        get { return list.Count; }
    }

    public void Clear()
    {
        try
        {
            foreach (YEngineTexture t in list)
            {
                t.Discard();
            }

            list.Clear();
        }
        catch (Exception e)
        {
            // If a Discard throws, the loop stops and the list keeps all its entries; the rethrown
            // message starts with a fixed identifier string.
            throw new Exception("57cae2d0-3b78-4640-96ed-965b37e0bb97() - failed\n" + e.Message);
        }
    }

    public YEngineTexture By_Index(int index)
    {
        return list[index];
    }

    public YEngineTexture By_Id(string id)
    {
        foreach (YEngineTexture dataitem in list)
        {
            if (dataitem.texture_id == id)
            {
                return dataitem;
            }
        }

        return null;
    }

    public virtual void Add(YEngineTexture texture)
    {
        list.Add(texture);
    }
}
