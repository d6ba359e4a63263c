/*
 * Holds a texture list plus child collections. Clear works depth first: it clears every child
 * recursively, drops the children, then discards its own textures. By_Id checks its own list and
 * then each child's own list, one level down only.
 */
using System;
using System.Collections.Generic;

public class YEngineTextureCollection
{
    public string collection_id = "";
    public YEngineTextureList textures = new YEngineTextureList();
    public List<YEngineTextureCollection> nodes = new List<YEngineTextureCollection>();

    public void Clear()
    {
        try
        {
            foreach (YEngineTextureCollection ntc in nodes)
            {
                ntc.Clear();
            }

            nodes.Clear();
            textures.Clear();
        }
        catch (Exception e)
        {
            // Failures are rethrown with a fixed identifier string, not a class and method name,
            // ahead of the inner message.
            throw new Exception("52afb075-f30e-40e5-829d-11ca7f88827d() - failed\n" + e.Message);
        }
    }

    public YEngineTexture By_Id(string id)
    {
        YEngineTexture result = textures.By_Id(id);
        if (result != null)
        {
            return result;
        }

        foreach (YEngineTextureCollection c in nodes)
        {
            result = c.textures.By_Id(id);
            if (result != null)
            {
                return result;
            }
        }

        return null;
    }
}
