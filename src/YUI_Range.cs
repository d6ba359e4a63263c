using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Edges are inclusive pixel indices, so width and height add 1. For example, 0..9 is 10 wide.
/// </summary>
public class YUI_Range {
	// Member variables
	public int x_from;
	public int x_to;
	public int y_from;
	public int y_to;

	// Constructor
	public YUI_Range(int x_from_value = 0, int x_to_value = 0, int y_from_value = 0, int y_to_value = 0) {
		x_from = x_from_value;
		x_to = x_to_value;
		y_from = y_from_value;
		y_to = y_to_value;
	}

	// Width
	public int width {
		get {
			return x_to-x_from+1;
		}
	}

	// Height
	public int height {
		get {
			return y_to-y_from+1;
		}
	}

	// Center X
	public int center_x {
		get {
			return (x_from + x_to) / 2;
		}
	}

	// Center Y
	public int center_y {
		get {
			return (y_from + y_to) / 2;
		}
	}

	// Center X (double)
	public double center_x_d {
		get {
			return ((double)x_from + (double)x_to) / 2.0;
		}
	}

	// Center Y
	public double center_y_d {
		// The average is taken in double, so an odd span keeps its .5. For example, 0..9 gives
		// 4.5, where center_y gives 4.
		get {
			return ((double)y_from + y_to) / 2.0;
		}
	}

	// Fit Inside - returns current shrunk down to fit inside input aspect
	public YUI_Range Fit_Inside(double aspect) {
		try {
			// Make a clone where we will shrink down coordinates to fit a rectangle with argument 'aspect'
			YUI_Range ret = this.Clone();

			// Width compared to height
			if (((double)width)/((double)height) <= aspect) {
				// Shrink up and down - tall rectangle; adjust y according to x
				int target_height = (int)Math.Max(1, width/(double)aspect);
				ret.y_from = center_y - (target_height/2);
				ret.y_to = ret.y_from + (target_height-1);
			} else {
				// Shrink sides - square or wider than tall rectangle; adjust x according to y
				int target_width = (int)Math.Max(1, height*(double)aspect);
				ret.x_from = center_x - (target_width/2);
				ret.x_to = ret.x_from + (target_width-1);
			}

			// Return result
			return ret;
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Clone
	public YUI_Range Clone() {
		return new YUI_Range(this.x_from, this.x_to, this.y_from, this.y_to);
	}

	// Shrink Equal Absolute Value
	public void Shrink_Equal_Absolute(int value) {
		x_from = x_from + value;
		x_to = x_to - value;
		y_from = y_from + value;
		y_to = y_to - value;
	}

	// Set
	public void Set(int xf, int xt, int yf, int yt) {
		x_from = xf;
		x_to = xt;
		y_from = yf;
		y_to = yt;
	}

	// Set X
	public void SetX(int xf, int xt) {
		x_from = xf;
		x_to = xt;
	}

	// Set Y
	public void SetY(int yf, int yt) {
		y_from = yf;
		y_to = yt;
	}

	// Get Alpha X
	public int Get_Alpha_X(double alpha) {
		return (int)((double)x_from*(1.0-alpha) + (double)x_to*alpha);
	}

	// Get Alpha Y
	public int Get_Alpha_Y(double alpha) {
		return (int)((double)y_from*(1.0-alpha) + (double)y_to*alpha);
	}

	// Crop Center Square
	public YUI_Range Crop_Center_Square() {
		// The square is as wide as the full height and centered horizontally. If the range is
		// taller than wide, it extends past the sides.
		return new YUI_Range(x_from + width / 2 - height / 2, x_from + width / 2 - height / 2 + height - 1, y_from, y_to);
	}

	// Crop Left Square
	public YUI_Range Crop_Left_Square() {
		// The side length comes from y_to - y_from, so both squares have the same inclusive height
		// as this range.
		return new YUI_Range(x_from, x_from + (y_to-y_from), y_from, y_to);
	}

	// Crop Right Square
	public YUI_Range Crop_Right_Square() {
		return new YUI_Range(x_to - (y_to-y_from), x_to, y_from, y_to);
	}

	// Scale And Shift From Centre
	public YUI_Range Scale_And_Shift_From_Centre(double scale, double shift_x, double shift_y) {
		// Scale
		var ret = new YUI_Range {
			x_from = (int)(center_x - (center_x-x_from)*scale + shift_x),
			x_to = (int)(center_x + (x_to-center_x)*scale + shift_x),
			y_from = (int)(center_y - (center_y-y_from)*scale + shift_y),
			y_to = (int)(center_y + (y_to-center_y)*scale + shift_y)
		};
		return ret;
	}

	// Fit Inside Width Height
	public YUI_Range Fit_Inside_Width_Height(int content_width, int content_height, float shift_x = 0.0f, float shift_y = 0.0f) {
		// Calculated available space dimensions
		// Available space
		// Have a max size box figured out
		// Have two values of scale to choose from
		// Take the lowest one to fit
		// Make a box out of the new dimensions
		// Center the new dimensions from center of available space

		// Size of available space
		float a_width = x_to-x_from+1;
		float a_height = y_to-y_from+1;

		// Scale factors for width and height, used for finding the one to fit inside
		float a_width_scale_factor_to_maximize = ((float)a_width) / ((float)content_width);
		float a_height_scale_factor_to_maximize = ((float)a_height) / ((float)content_height);
		// The smaller factor is used so content fits both ways. For example, 100x50 content in a
		// 200x200 area gets scale 2, giving 200x100.
		float picked_scale = Math.Min(a_width_scale_factor_to_maximize, a_height_scale_factor_to_maximize);

		// Resulting content attributes
		int r_width = (int)(((float)content_width) * picked_scale);
		int r_height = (int)(((float)content_height) * picked_scale);
		int r_center_x = (int)((x_to+x_from)/2) + (int)(shift_x);
		int r_center_y = (int)((y_to+y_from)/2) + (int)(shift_y);

		// Set attribute results from above calculations
		YUI_Range ret = new YUI_Range
		{
			x_from = r_center_x - r_width/2,
			x_to = r_center_x - r_width/2 + r_width - 1,
			y_from = r_center_y - r_height/2,
			y_to = r_center_y - r_height/2 + r_height - 1
		};

		// Return the adjusted instance
		return ret;
	}

	// Is Position Inside
	public bool is_Position_Inside(double x, double y) {
		if (Double.IsNaN(x)) return false;
		if (Double.IsNaN(y)) return false;
		if (x >= x_from && x <= x_to && y >= y_from && y <= y_to) return true;
		return false;
	}

	// Is Position Inside Fast - no nan checks
	public bool is_Position_Inside_Fast(double x, double y) {
		if (x >= x_from && x <= x_to && y >= y_from && y <= y_to) return true;
		return false;
	}

	// Shift by delta x and delta y
	public void Shift(int delta_x, int delta_y) {
		x_from = x_from + delta_x;
		x_to = x_to + delta_x;
		y_from = y_from + delta_y;
		y_to = y_to + delta_y;
        }
}
