/*
 * Describes how a control's background is drawn: a mode plus the texture lookup id, pad corner
 * factor or solid colour that mode needs. The constructor starts in NONE with an empty lookup and
 * no colour. Each setter stores its data first and switches mode last. Data from earlier setters
 * is kept, and only mode decides which of it applies.
 */
using System;

public class YUI_Control_Style_Background {
	public YUI_Control_Style_Background_Mode mode;
	public YUI_Texture_Lookup lookup;
	public YUI_Color solid_color;
	/// <summary>
	/// Shared by PAD and HPAD; Set_Fill and Set_Solid_Color leave it unchanged.
	/// </summary>
	public double pad_corner_size = 1;

	public YUI_Control_Style_Background() {
		try {
			mode = YUI_Control_Style_Background_Mode.YUI_Control_Style_Background_Mode_NONE;
			lookup = new YUI_Texture_Lookup();
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	~YUI_Control_Style_Background() {
		try {
			solid_color = null;
			lookup = null;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	/// <summary>
	/// Reuses the same lookup as the pad modes, so a later Set_Pad overwrites this id.
	/// </summary>
	public void Set_Fill(string id) {
		try {
			lookup.id = id;
			mode = YUI_Control_Style_Background_Mode.YUI_Control_Style_Background_Mode_FILL;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	public void Set_Pad(string id, double corner_size_factor = 1) {
		try {
			lookup.id = id;
			pad_corner_size = corner_size_factor;
			mode = YUI_Control_Style_Background_Mode.YUI_Control_Style_Background_Mode_PAD;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	/// <summary>
	/// A null or empty colour string leaves both colour and mode as they were, e.g. after Set_Fill
	/// a call with "" stays in FILL; alpha is narrowed to float.
	/// </summary>
	public void Set_Solid_Color(string webolor, double alpha = 1) {
		try {
			if (webolor == null) { return;}
			if (webolor == "") { return;}
			solid_color = new YUI_Color(webolor, (float) alpha);
			mode = YUI_Control_Style_Background_Mode.YUI_Control_Style_Background_Mode_SOLID_COLOR;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	/// <summary>
	/// Same as Set_Pad except that mode becomes HPAD.
	/// </summary>
	public void Set_Horizontal_Pad(string id, double corner_size_factor = 1) {
		try {
			lookup.id = id;
			pad_corner_size = corner_size_factor;
			mode = YUI_Control_Style_Background_Mode.YUI_Control_Style_Background_Mode_HPAD;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}
} // YUI_Control_Style_Background
