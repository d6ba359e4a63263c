/// <summary>
/// Holds a caption and how to draw it: size factor, normal and selected colours (black and red at
/// first), bold, shift offsets, and width, multi-line and crop flags. The Align_ methods set
/// shift_x or shift_y to -1 or 1. Set_Webcolor replaces both colours at full alpha, with red as the
/// default selected colour.
/// </summary>
public class YUI_Control_Text {
	public float size_factor = 1.0f;
	public YUI_Color color_normal = new YUI_Color("#000000", 1.0f);
	public YUI_Color color_selected = new YUI_Color("#FF0000", 1.0f);

	protected string caption_value;

	public float shift_x = 0; //  -1..1..
	public float shift_y = 0; //  -1..1..

	public bool bold = false;

	public string caption {
		get {
			return(caption_value);
		} set {
			caption_value = value;
		}
	}

	public int width_defining = -1; // -1 for non
	public bool is_width_limited = false;

	public bool is_multi_line = false;
	public int multi_line_limit = 1;

	public bool cropped = false;

	public void Align_Left() {
		shift_x = -1;
	}

	public void Align_Right() {
		shift_x = 1;
	}

	public void Align_Up() {
		shift_y = -1;
	}

	public void Align_Down() {
		shift_y = 1;
	}

	public void Set_Webcolor(string value_normal, string value_selected = "#FF0000") {
		this.color_normal = new YUI_Color(value_normal, 1.0f);
		this.color_selected = new YUI_Color(value_selected, 1.0f);
	}

	~YUI_Control_Text() {
		this.color_normal = null;
		this.color_selected = null;
	}

} // YUI_Control_Text
