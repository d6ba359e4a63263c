using UnityEngine;

/// <summary>
/// The id starts empty, not null.
/// </summary>
public class YUI_Texture_Lookup {
	// Constructor
	public YUI_Texture_Lookup() {
	}

	// Member variables
	public string id = "";
}
