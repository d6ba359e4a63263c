/*
 * Builds a quadtree over the XZ plane: Subdivide cuts range_hits into four children by halving x
 * and z while keeping y whole, recursing until iterations runs out, so n iterations yield 4^n
 * leaves. Get_Hit_XZ descends to the deepest node whose range holds the point. range_hits must be
 * set before Subdivide, since children copy their ranges from it at that moment and later changes
 * do not reach them; range_contents and custom_object are left for callers to fill.
 */
using System;

public class YVector_Spatial_Tree_List
{
    public String id;
    public int level;
    public YVector_MinMax range_hits;
    public YVector_MinMax range_contents;
    public Object custom_object;
    public YVector_Spatial_Tree_List[] sublists;

    public YVector_Spatial_Tree_List()
    {
        id = "";
        level = 0;
        range_hits = new YVector_MinMax();
        range_contents = new YVector_MinMax();
        range_hits.Reset();
        range_contents.Reset();
        custom_object = null;
        sublists = null;
    }

    public void Subdivide(int iterations)
    {
        if (iterations <= 0)
        {
            return;
        }

        // Order: 0 is lower x and lower z, 1 upper x and lower z, 2 lower x and upper z, 3 upper x
        // and upper z.
        sublists = new YVector_Spatial_Tree_List[4];

        // Children take their ranges from Get_UVW_Crop: x and z are cut in halves and y is kept
        // whole; the centre computed here is not used.
        YVector c = range_hits.Get_Center();

        sublists[0] = new YVector_Spatial_Tree_List();
        sublists[0].level = level + 1;
        // The id holds one character, 0 for the lower x half and 1 for the upper, and does not
        // carry the parent's id.
        sublists[0].id += "0";
        sublists[0].range_hits = range_hits.Get_UVW_Crop(0.0f, 0.5f, 0.0f, 1.0f, 0.0f, 0.5f);
        sublists[0].range_contents.Reset();
        sublists[0].Subdivide(iterations - 1);

        sublists[1] = new YVector_Spatial_Tree_List();
        sublists[1].level = level + 1;
        sublists[1].id += "1";
        sublists[1].range_hits = range_hits.Get_UVW_Crop(0.5f, 1.0f, 0.0f, 1.0f, 0.0f, 0.5f);
        sublists[1].range_contents.Reset();
        sublists[1].Subdivide(iterations - 1);

        sublists[2] = new YVector_Spatial_Tree_List();
        sublists[2].level = level + 1;
        sublists[2].id += "0";
        sublists[2].range_hits = range_hits.Get_UVW_Crop(0.0f, 0.5f, 0.0f, 1.0f, 0.5f, 1.0f);
        sublists[2].range_contents.Reset();
        sublists[2].Subdivide(iterations - 1);

        sublists[3] = new YVector_Spatial_Tree_List();
        sublists[3].level = level + 1;
        sublists[3].id += "1";
        sublists[3].range_hits = range_hits.Get_UVW_Crop(0.5f, 1.0f, 0.0f, 1.0f, 0.5f, 1.0f);
        sublists[3].range_contents.Reset();
        sublists[3].Subdivide(iterations - 1);
    }

    public YVector_Spatial_Tree_List Get_Hit_XZ(float x, float z)
    {
        if (!range_hits.is_Hit_XZ(x, z))
        {
            return null;
        }

        if (sublists != null)
        {
            // Children are tried in array order and bounds are inclusive, so a point on a shared
            // edge goes to the first matching child.
            foreach (YVector_Spatial_Tree_List request in sublists)
            {
                if (request != null)
                {
                    YVector_Spatial_Tree_List response = request.Get_Hit_XZ(x, z);
                    if (response != null)
                    {
                        return response;
                    }
                }
            }

            return this;
        }

        return this;
    }

    /// <summary>
    /// id and level are kept; only ranges, custom_object and children are dropped.
    /// </summary>
    public void Clear()
    {
        try
        {
            range_hits.Reset();
            range_contents.Reset();
            custom_object = null;
            sublists = null;
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }
}
