/// <summary>
/// Holds one pointer event slot per kind, all null after construction, plus position vectors for
/// the last up, the last down and the current point, and a position_deviation_max vector.
/// </summary>
public class YEngine_Events
{
    public YEngine_Pointer_Event pointer_up { get; set; }
    public YEngine_Pointer_Event pointer_down { get; set; }
    public YEngine_Pointer_Event pointer_move { get; set; }
    public YEngine_Pointer_Event pointer_cancel { get; set; }
    public YEngine_Pointer_Event pointer_enter { get; set; }
    public YEngine_Pointer_Event pointer_leave { get; set; }

    /// <summary>
    /// These vectors start as new YVector instances, and nothing in this class writes to them.
    /// </summary>
    public YVector position_up = new YVector();
    public YVector position_down = new YVector();
    public YVector position_current = new YVector();
    public YVector position_deviation_max = new YVector();

    public YEngine_Events()
    {
        pointer_up = null;
        pointer_down = null;
        pointer_move = null;
        pointer_cancel = null;
        pointer_enter = null;
        pointer_leave = null;
    }
}
