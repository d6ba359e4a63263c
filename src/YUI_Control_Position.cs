/// <summary>
/// Holds a control's left and top as integers, both starting at zero.
/// </summary>
public class YUI_Control_Position {
	public int left = 0;
	public int top = 0;

} // YUI_Control_Position
