/*
 * Groups the event slots a control exposes; OnClickControl uses a separate delegate type from the
 * other six.
 */
using UnityEngine;


public class YUI_Control_Events {
	public YUI_Event OnClick;
	public YUI_Control_Event OnClickControl;
	public YUI_Event OnLongClick;
	public YUI_Event OnSelectionChange;
	public YUI_Event OnKeyPress;
	public YUI_Event OnDrag;
        public YUI_Event OnScroll;
}
