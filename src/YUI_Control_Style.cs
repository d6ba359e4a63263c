/*
 * Bundles the colours, background and optional game objects for one control state. The constructor
 * always creates colours and background, while game_objects starts null. The finalizer clears
 * game_objects only if it is set.
 */
using System;


public class YUI_Control_Style {
	public YUI_Control_Style_Colors colors;
	public YUI_Control_Style_Background background;
	public YUI_Control_Style_GameObjects game_objects = null;

	public YUI_Control_Style() {
		try {
			this.colors = new YUI_Control_Style_Colors();
			this.background = new YUI_Control_Style_Background();
		} catch (Exception e) {throw new Exception(GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message);}
	}

	~YUI_Control_Style() {
		try {
			colors = null;
			background = null;

			// Only a set game_objects needs Clear; if that call throws, the catch below drops the
			// reference without rethrowing.
			if (game_objects != null) {
				game_objects.Clear();
				game_objects = null;
			}
		} catch (Exception) {game_objects = null;} // a finalizer must not throw
	}
} // YUI_Control_Style
