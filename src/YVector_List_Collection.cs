/*
 * Holds a set of YVector_List paths and a box that encloses them all. Update_Boundaries first
 * refreshes each member's own boundaries, then unions their min and max corners and recomputes
 * center and radius; editing a member afterwards leaves both boxes stale.
 */
using System;
using System.Collections.Generic;

public class YVector_List_Collection
{
    public YVector_Boundaries_Cube boundaries_cube;
    public List<YVector_List> list;

    public YVector_List_Collection()
    {
        try
        {
            boundaries_cube = new YVector_Boundaries_Cube();
            boundaries_cube.Reset();

            list = new List<YVector_List>();
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    ~YVector_List_Collection()
    {
        try
        {
            Clear();
            list = null;
        }
        catch (Exception)
        {
            // nothing more can be done while finalizing; exceptions stay here.
        }
    }

    /// <summary>
    /// Empties each member list in place before dropping it, so any other holder of the same
    /// YVector_List objects sees them cleared too.
    /// </summary>
    public void Clear()
    {
        try
        {
            for (int i = 0; i < list.Count; i++)
            {
                list[i].Clear();
                list[i] = null;
            }
            list.Clear();
            boundaries_cube.Reset();
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    public void Update_Boundaries()
    {
        try
        {
            boundaries_cube.Reset();

            for (int i = 0; i < list.Count; i++)
            {
                // The member is updated first because its range would otherwise be whatever its
                // last Update_Boundaries left.
                YVector_List ence = list[i];
                ence.Update_Boundaries();

                boundaries_cube.Expand(ence.boundaries_cube.range.min_vector);
                boundaries_cube.Expand(ence.boundaries_cube.range.max_vector);
            }

            boundaries_cube.Recalculate_Center_And_Radius();
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }
}
