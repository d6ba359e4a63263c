/// <summary>
/// Carries no state or behaviour.
/// </summary>
public class YUI_Control_Modifier {
	public YUI_Control_Modifier() {

	}

} // YUI_Control_Modifier
