/// <summary>
/// A from/to pair on a time axis. Get_Normalized maps a time to its fraction of the span, and
/// Denormalize (also called as Sample) maps back. For a range of 10..20, time 15 gives 0.5 and 0.5
/// gives 15. is_Hit includes both ends and rejects NaN. Equal bounds make Get_Normalized divide by
/// zero.
/// </summary>
public class DMS_Time_Range
{
    public double time_from { get; set; }
    public double time_to { get; set; }
    public DMS_Time_Range(double custom_from = 0, double custom_to = 1)
    {
        Set_Range(custom_from, custom_to);
    }
    public void Set_Range(double custom_from, double custom_to)
    {
        time_from = custom_from;
        time_to = custom_to;
    }
    public double Get_Normalized(double time_value)
    {
        return (time_value - time_from) / (time_to - time_from);
    }
    /// <summary>
    /// sampes from dms time system
    /// </summary>
    public double Sample(double u)
    {
        return Denormalize(u);
    }
    /// <summary>
    /// sampes from dms time system
    /// </summary>
    public double Denormalize(double normalized_value)
    {
        return time_from + (time_to - time_from) * normalized_value;
    }
    public bool is_Hit(double time_value)
    {
        if (double.IsNaN(time_value)) { return false; }
        if (time_value < time_from) return false;
        if (time_value > time_to) return false;
        return true;
    }
}
