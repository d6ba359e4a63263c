/*
 * Holds a control's primary and secondary colors, built from web color strings when the instance
 * is constructed and set to null again in the finalizer.
 */
using System;
using System.Reflection;


public class YUI_Control_Style_Colors {
	// Constructor
	public YUI_Control_Style_Colors() {
		try {
			// Class instances
			primary = new YUI_Color("#202020", 1.0f);
			secondary = new YUI_Color("#00F000", 1.0f);
		} catch (Exception ex) {
			// Rethrows with the class and method name prefixed to the inner message, so the
			// failing step is visible.
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Destructor
	~YUI_Control_Style_Colors() {
		try {
			// Class instances
			primary = null;
			secondary = null;
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Member variables
	public YUI_Color primary;
	public YUI_Color secondary;
}
