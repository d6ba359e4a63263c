using UnityEngine;

/// <summary>
/// The factors are stored as given; nothing here restricts their range or how they are applied.
/// </summary>
public class YUI_Control_Padding {

	// Sets all edges (left, right, top and bottom) to the same value
	public void Set_All_Edges(double value) {
		left_factor = value;
		right_factor = value;
		top_factor = value;
		bottom_factor = value;
	}

	// Member variables
	public double left_factor;
	public double right_factor;
	public double top_factor;
	public double bottom_factor;
	public double inner_factor;
}
