/// <summary>
/// Maps between a value in value_from..value_to and a horizontal track whose thumb is a square as
/// wide as the track is tall. Decode_Value_From_Pointer turns a pointer x into a value and clamps
/// it within half a thumb of either end. Get_Normalized_Value_Custom returns 0..1, or 0 for NaN or
/// an empty range. Get_Horizontal_Range places the thumb from the current value. For example, with
/// track x 0..120, height 20 and values 0..100, x 60 decodes to 50, and value 50 puts the thumb at
/// x 50..69.
/// </summary>
public class YUI_Control_Trackbar {
	public double value = 50;
	public double value_to = 100;

	public double Decode_Value_From_Pointer(double x, double y, YUI_Range base_range) {
		double p_half_width = base_range.height / 2;

		double p_start_x = base_range.x_from + p_half_width;
		double p_end_x = base_range.x_to - p_half_width;

		if (x < p_start_x) {
			return(this.value_from);
		}

		if (x > p_end_x) {
			return(this.value_to);
		}

		double p_position = (x - p_start_x) / (p_end_x - p_start_x);

		return(this.value_from + p_position * (this.value_to - this.value_from));
	}

	public double value_from;

	public double Get_Normalized_Value_Custom(double custom_value) {
		if (double.IsNaN(custom_value)) {
			return(0.0);
		}
		if (double.IsNaN(value_from)) {
			return(0.0);
		}
		if (double.IsNaN(value_to)) {
			return(0.0);
		}

		if (value_to <= value_from) {
			return(0.0);
		}

		if (custom_value <= value_from) {
			return(0.0);
		}

		if (custom_value >= value_to) {
			return(1.0);
		}

		return((custom_value - value_from) / (value_to - value_from));
	} // Get_Normalized_Value_Custom(..)

	public YUI_Range Get_Horizontal_Range(YUI_Range base_range) {
		YUI_Range r = new YUI_Range(0, 0, 0, 0);

		double x = base_range.height; // square

		double range_start = base_range.x_from;
		double range_end = base_range.x_to - x;
		double switch_start_x = range_start + (range_end - range_start) * Get_Normalized_Value_Custom(this.value);

		r.x_from = (int) switch_start_x;
		r.x_to = (int) (r.x_from + x - 1);
		r.y_from = base_range.y_from;
		r.y_to = base_range.y_to;

		return(r);
	} // Get_Horizontal_Range(..)

	public YUI_Event EVENT_OnChange;

} // YUI_Control_Trackbar
