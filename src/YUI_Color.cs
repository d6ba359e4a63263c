using System;
using System.Reflection;
using UnityEngine;

public class YUI_Color {
	// Constructor
	public YUI_Color(string web_color = "#000000", float alpha = 1.0f) {
		try {
			// Set the color
			Set(web_color, alpha);
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Set
	public void Set(string web_color, float alpha = 1.0f) {
		try {
			// We need to store the original string for some handy functionality, such as comparison
			webstring = web_color;
			r = 255.0f;
			g = 0.0f;
			b = 255.0f;
			a = alpha;

			// Valid web color string is seven letters
			if (web_color.Length == 7) {
				// Convert e.g. "#FF0000" to red, green and blue values
				web_color = web_color.TrimStart('#').ToUpper();
				string rstring = web_color[0].ToString() + web_color[1].ToString();
				string gstring = web_color[2].ToString() + web_color[3].ToString();
				string bstring = web_color[4].ToString() + web_color[5].ToString();
				r = Convert.ToInt32(rstring, 16);
				g = Convert.ToInt32(gstring, 16);
				b = Convert.ToInt32(bstring, 16);
			}
		} catch (Exception ex) {
			throw new Exception(this.GetType().Name + "." +  MethodInfo.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
		}
	}

	// Clone
	public YUI_Color Clone() {
		return new YUI_Color
		{
			r = this.r,
			g = this.g,
			b = this.b,
			a = this.a,
			webstring = this.webstring
		};
	}

	// Member variables
	public float r;
	public float g;
	public float b;
	public float a;
	// Web string
	public string webstring = "";
}
