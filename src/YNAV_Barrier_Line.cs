/*
 * Holds straight barrier segments on the XZ plane, each with two endpoints and a free-form tag,
 * and lets callers measure a segment or find a point along it; the list type collects segments
 * through Add_New.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/////////////////////////////////////////////////////////////////////////////////////////////////////////////
//
// YNAV_Barrier_Line, YNAV_Barrier_Line_List
//
/////////////////////////////////////////////////////////////////////////////////////////////////////////////
public class YNAV_Barrier_Line
{
    public double x_from = double.NaN;
    public double x_to = double.NaN;
    public double z_from = double.NaN;
    public double z_to = double.NaN;
    public string tag = "";

    /// <summary>
    /// Euclidean length on the XZ plane only; a segment whose endpoints were never set is still NaN
    /// and so gives NaN.
    /// </summary>
    public double Get_Length_XZ()
    {
        return Math.Sqrt((x_from - x_to) * (x_from - x_to) + (z_from - z_to) * (z_from - z_to));
    }

    /// <summary>
    /// An alpha of 0 gives x_from and 1 gives x_to, and values outside 0..1 extrapolate: from 2 to
    /// 6 at alpha 0.25 gives 2 + 4 * 0.25 = 3.
    /// </summary>
    public double Interpolate_X(double alpha)
    {
        return this.x_from + (this.x_to - this.x_from) * alpha;
    }

    public double Interpolate_Z(double alpha)
    {
        return this.z_from + (this.z_to - this.z_from) * alpha;
    }
}

public class YNAV_Barrier_Line_List
{
    public List<YNAV_Barrier_Line> list = new List<YNAV_Barrier_Line>();

    public void Add_New(double x_from, double x_to, double z_from, double z_to, string tag = "")
    {
        try
        {
            YNAV_Barrier_Line line = new YNAV_Barrier_Line();
            line.x_from = x_from;
            line.x_to = x_to;
            line.z_from = z_from;
            line.z_to = z_to;
            line.tag = tag;

            this.list.Add(line);
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }
}
