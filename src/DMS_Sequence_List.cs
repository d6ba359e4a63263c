/*
 * Ordered list of sequences that maps a world time to the sequence covering it.
 */
using System;
using System.Collections.Generic;

public class DMS_Sequence_List
{
    public List<DMS_Sequence> list { get; set; }

    public DMS_Sequence_List()
    {
        try
        {
            list = new List<DMS_Sequence>();
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }

    /// <summary>
    /// Builds a sequence for scene with the given world time range and a scene range defaulting to
    /// 0..1, appends it, and returns it so the caller can adjust it further.
    /// </summary>
    public DMS_Sequence Add(DMS_Scene scene, double world_time_from, double world_time_to, double scene_time_from = 0, double scene_time_to = 1)
    {
        try
        {
            DMS_Sequence i = new DMS_Sequence();
            i.scene_reference = scene;
            i.world_time.Set_Range(world_time_from, world_time_to);
            i.scene_time.Set_Range(scene_time_from, scene_time_to);
            list.Add(i);
            return i;
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
    /// <summary>
    /// Ranges are half-open: from is included and to is excluded. With 0–10 and 10–20, time 10
    /// finds the second sequence. When ranges overlap, the first one added wins, and NaN or an
    /// uncovered time returns null.
    /// </summary>
    public DMS_Sequence Find(double world_time)
    {
        try
        {
            if (double.IsNaN(world_time)) return null;
            foreach (DMS_Sequence l in list)
                if ((world_time >= l.world_time.time_from) && (world_time < l.world_time.time_to))
                {
                    return l;
                }
            return null;
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
}
