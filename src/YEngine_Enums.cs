/// <summary>
/// Enumerations that select modes for named parameters and for UI controls (alignment, control
/// type, background), plus a struct wrapping an untyped object reference. Enum members take the
/// values 0 upward in declaration order, so inserting a member changes the value of every member
/// after it, and any value already stored as a number would then be read differently.
/// </summary>
public enum YNamedParameterFloatMode
{
	YNamedParameterFloatMode_GENERIC,
	YNamedParameterFloatMode_ORIENTATION
}

/// <summary>
/// Picks how a named parameter's string value is to be treated. Each member's meaning comes only
/// from code that switches on it.
/// </summary>
public enum YNamedParameterStringMode
{
	YNamedParameterStringMode_STRING,
	YNamedParameterStringMode_STRING_OPTIONS,
	YNamedParameterStringMode_BOOLEAN,
	YNamedParameterStringMode_MODEL,
	YNamedParameterStringMode_GROUPS,
	YNamedParameterStringMode_MATERIAL,
	YNamedParameterStringMode_COLOR,
	YNamedParameterStringMode_COLOR_REFERENCE,
	YNamedParameterStringMode_IMAGE_FILE,
	YNamedParameterStringMode_IMAGE_NAME
}

public enum YUI_Control_Alignment			// Align panel to its parent in a specific way
{
	YUI_Control_Alignment_TOP,
	YUI_Control_Alignment_BOTTOM,
	YUI_Control_Alignment_LEFT,
	YUI_Control_Alignment_RIGHT,
	YUI_Control_Alignment_ALL,
	YUI_Control_Alignment_NOTHING,
	YUI_Control_Alignment_ABSOLUTE,
	YUI_Control_Alignment_SPREAD_HORIZONTAL,
	YUI_Control_Alignment_SPREAD_VERTICAL,
	YUI_Control_Alignment_GRAVITY_HORIZONTAL,
	YUI_Control_Alignment_GRAVITY_VERTICAL,
	YUI_Control_Alignment_SQUARE,
	YUI_Control_Alignment_FIT
}

/// <summary>
/// Holds any object as a plain object reference; a reader has to cast it back to the type that was
/// stored.
/// </summary>
public struct YUI_Control_Data
{
	public object object_reference;
}

/// <summary>
/// The member names use the prefix YUI_Control_Type_ although the enum itself is named
/// YUI_Control_Mode.
/// </summary>
public enum YUI_Control_Mode      // type of control
{
	YUI_Control_Type_Panel,
	YUI_Control_Type_Stack_Vertical,
	YUI_Control_Type_Stack_Horizontal,
	YUI_Control_Type_Scrollbox_Vertical,
	YUI_Control_Type_Scrollbox_Horizontal,
	YUI_Control_Type_Button_Icon_Left,
	YUI_Control_Type_Button_Icon_Top,
	YUI_Control_Type_Checkbox,
	YUI_Control_Type_Checkbox_Gray,
	YUI_Control_Type_Trackbar
}

/// <summary>
/// Selects how a control's background is drawn. NONE is the first member, so it is also the default
/// value of a field of this type.
/// </summary>
public enum YUI_Control_Style_Background_Mode
{
	YUI_Control_Style_Background_Mode_NONE,
	YUI_Control_Style_Background_Mode_SOLID_COLOR,
	YUI_Control_Style_Background_Mode_FILL,
	YUI_Control_Style_Background_Mode_PAD,
	YUI_Control_Style_Background_Mode_HPAD
}
