/*
 * Holds one style per control state. The constructor creates normal, selected, disabled and after.
 * Down, hover_over and hover_under stay null until their Force_ method creates them, and
 * hover_replace stays null unless assigned. Clear_GameObjects goes through all eight slots and
 * clears and drops the game objects of each style that exists. It leaves the styles themselves in
 * place.
 */
using System;

public class YUI_Control_Styles {

	public YUI_Control_Style normal = null;
	public YUI_Control_Style down = null;
	public YUI_Control_Style selected = null;
	public YUI_Control_Style disabled = null;
	public YUI_Control_Style after = null;
	public YUI_Control_Style hover_replace = null;
	public YUI_Control_Style hover_under = null;
	public YUI_Control_Style hover_over = null;

	public YUI_Control_Styles() {
		try {
			this.normal = new YUI_Control_Style();
			this.selected = new YUI_Control_Style();
			this.disabled = new YUI_Control_Style();
			this.after = new YUI_Control_Style();
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	~YUI_Control_Styles() {
		try {
			normal = null;
			selected = null;
			disabled = null;
			after = null;

			hover_over = null;
			hover_replace = null;
			hover_over = null;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	/// <summary>
	/// Calling it again keeps the existing style and any settings already made on it.
	/// </summary>
	public void Force_Hover_Over() {
		try {
			if (hover_over != null) { return;}
			hover_over = new YUI_Control_Style();
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	public void Force_Hover_Under() {
		try {
			if (hover_under != null) { return;}
			hover_under = new YUI_Control_Style();
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	/// <summary>
	/// Same pattern as the hover methods, without the exception wrapper.
	/// </summary>
	public void Force_Down() {
		if (down != null) { return;}
		down = new YUI_Control_Style();
	}

	/// <summary>
	/// A null style or a style without game objects returns quietly, so any slot can be passed,
	/// including one never forced.
	/// </summary>
	public void Clear_GameObjects_For_Style(YUI_Control_Style what_style) {
		try {
			if (what_style == null) {
				return;
			}

			if (what_style.game_objects == null) {
				return;
			}

			what_style.game_objects.Clear();
			// Dropped after Clear so that a second call stops at the check above.
			what_style.game_objects = null;
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	/// <summary>
	/// Covers all eight slots, including the four that may still be null.
	/// </summary>
	public void Clear_GameObjects() {
		try {
			Clear_GameObjects_For_Style(normal);
			Clear_GameObjects_For_Style(selected);
			Clear_GameObjects_For_Style(down);
			Clear_GameObjects_For_Style(disabled);
			Clear_GameObjects_For_Style(after);
			Clear_GameObjects_For_Style(hover_replace);
			Clear_GameObjects_For_Style(hover_over);
			Clear_GameObjects_For_Style(hover_under);
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}
} // YUI_Control_Styles
