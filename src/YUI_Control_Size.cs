/// <summary>
/// Holds a fixed width and height, both 100 by default, plus three height factors and three width
/// factors that start as NaN. A NaN factor counts as unset. All_Height_Factors_Are_NAN and
/// All_Width_Factors_Are_NAN check the three factors of their axis one by one. Each returns false
/// at the first factor that holds a number and true only when all three are still NaN.
/// </summary>
public class YUI_Control_Size {
	public int width = 100;
	public int height = 100;

	public double height_factor = double.NaN;
	public double height_as_parent_width_factor = double.NaN;
	public double height_as_parent_height_factor = double.NaN;

	public double width_factor = double.NaN;
	public double width_as_parent_height_factor = double.NaN;
	public double width_as_parent_width_factor = double.NaN;

	public bool All_Height_Factors_Are_NAN() {
		if (! double.IsNaN(height_factor)) {
			return(false);
		}

		if (! double.IsNaN(height_as_parent_height_factor)) {
			return(false);
		}

		if (! double.IsNaN(height_as_parent_width_factor)) {
			return(false);
		}

		return(true);
	}

	public bool All_Width_Factors_Are_NAN() {
		if (! double.IsNaN(width_factor)) {
			return(false);
		}

		if (! double.IsNaN(width_as_parent_height_factor)) {
			return(false);
		}

		if (! double.IsNaN(width_as_parent_width_factor)) {
			return(false);
		}

		return(true);
	}
} // YUI_Control_Size
