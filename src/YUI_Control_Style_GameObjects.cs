/*
 * Holds nine pad templates and one mask template for a style id, each null until assigned. Clear
 * calls Clear on each set template and then nulls it, so a second Clear does nothing. Show and
 * Hide pass the call to every set template, pads 0 to 8 first and the mask last, and skip null
 * slots. Get_Description builds a YNode tree holding the id and a pads child that lists the nine
 * pads only.
 */
using System;

public class YUI_Control_Style_GameObjects {

	public YGameObject_Template pad_0 = null;
	public YGameObject_Template pad_1 = null;
	public YGameObject_Template pad_2 = null;
	public YGameObject_Template pad_3 = null;
	public YGameObject_Template pad_4 = null;
	public YGameObject_Template pad_5 = null;
	public YGameObject_Template pad_6 = null;
	public YGameObject_Template pad_7 = null;
	public YGameObject_Template pad_8 = null;
	public YGameObject_Template mask = null;
	/// <summary>
	/// Replaced by the constructor argument.
	/// </summary>
	public string id = "";

	public YUI_Control_Style_GameObjects(string id) {
		this.id = id;
	}

	public void Clear() {
		try {
			// Each slot is checked on its own, so a set with only some templates assigned clears
			// without error.
			if (pad_0 != null) {
				pad_0.Clear();
				pad_0 = null;
			}

			if (pad_1 != null) {
				pad_1.Clear();
				pad_1 = null;
			}

			if (pad_2 != null) {
				pad_2.Clear();
				pad_2 = null;
			}

			if (pad_3 != null) {
				pad_3.Clear();
				pad_3 = null;
			}

			if (pad_4 != null) {
				pad_4.Clear();
				pad_4 = null;
			}

			if (pad_5 != null) {
				pad_5.Clear();
				pad_5 = null;
			}

			if (pad_6 != null) {
				pad_6.Clear();
				pad_6 = null;
			}

			if (pad_7 != null) {
				pad_7.Clear();
				pad_7 = null;
			}

			if (pad_8 != null) {
				pad_8.Clear();
				pad_8 = null;
			}

			if (mask != null) {
				mask.Clear();
				mask = null;
			}
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	/// <summary>
	/// After Clear every slot is null, so this does nothing until templates are assigned again.
	/// </summary>
	public void Show() {
		try {
			if (pad_0 != null) { pad_0.Show();}
			if (pad_1 != null) { pad_1.Show();}
			if (pad_2 != null) { pad_2.Show();}
			if (pad_3 != null) { pad_3.Show();}
			if (pad_4 != null) { pad_4.Show();}
			if (pad_5 != null) { pad_5.Show();}
			if (pad_6 != null) { pad_6.Show();}
			if (pad_7 != null) { pad_7.Show();}
			if (pad_8 != null) { pad_8.Show();}

			if (mask != null) { mask.Show();}
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	public void Hide() {
		try {
			if (pad_0 != null) { pad_0.Hide();}
			if (pad_1 != null) { pad_1.Hide();}
			if (pad_2 != null) { pad_2.Hide();}
			if (pad_3 != null) { pad_3.Hide();}
			if (pad_4 != null) { pad_4.Hide();}
			if (pad_5 != null) { pad_5.Hide();}
			if (pad_6 != null) { pad_6.Hide();}
			if (pad_7 != null) { pad_7.Hide();}
			if (pad_8 != null) { pad_8.Hide();}

			if (mask != null) { mask.Hide();}
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	public YNode Get_Description() {
		// The root node is named control_style_gameobjects and has an empty value.
		var n = new YNode("control_style_gameobjects", "");

		// The id node stays under n; the variable is then reused for the pads container.
		var pads = n.New("id", id);

		pads = n.New("pads");

		// A missing pad becomes a leaf with the value "is null"; a set pad becomes a child node
		// that holds that template's own description.
		if (pad_0 == null) {
			pads.New("pad_0", "is null");
		} else {
			pads.New("pad_0").Add(pad_0.Get_Description());
		}

		if (pad_1 == null) {
			pads.New("pad_1", "is null");
		} else {
			pads.New("pad_1").Add(pad_1.Get_Description());
		}

		if (pad_2 == null) {
			pads.New("pad_2", "is null");
		} else {
			pads.New("pad_2").Add(pad_2.Get_Description());
		}

		if (pad_3 == null) {
			pads.New("pad_3", "is null");
		} else {
			pads.New("pad_3").Add(pad_3.Get_Description());
		}

		if (pad_4 == null) {
			pads.New("pad_4", "is null");
		} else {
			pads.New("pad_4").Add(pad_4.Get_Description());
		}

		if (pad_5 == null) {
			pads.New("pad_5", "is null");
		} else {
			pads.New("pad_5").Add(pad_5.Get_Description());
		}

		if (pad_6 == null) {
			pads.New("pad_6", "is null");
		} else {
			pads.New("pad_6").Add(pad_6.Get_Description());
		}

		if (pad_7 == null) {
			pads.New("pad_7", "is null");
		} else {
			pads.New("pad_7").Add(pad_7.Get_Description());
		}
		if (pad_8 == null) {
			pads.New("pad_8", "is null");
		} else {
			pads.New("pad_8").Add(pad_8.Get_Description());
		}

		return(n);
	}
} // YUI_Control_Style_GameObjects
