/// <summary>
/// Holds a base size of 16 and a text size multiplier of 1.0.
/// </summary>
public class YUI_Control_Settings {
	public int base_size = 16;
	public double text_size = 1.0;

} // YUI_Control_Settings
