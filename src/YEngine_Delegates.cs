/*
 * Callback signatures for pointer input and UI control events. Three of them return a string
 * result to the caller.
 */
using System;

public delegate void YEngine_Pointer_Event( int index, Single x, Single y );
public delegate void YUI_Control_Delegate( YUI_Control control );
public delegate string YUI_Control_Event( YUI_Control control );
public delegate string YUI_Event( string code );
public delegate string YUI_Event_NamedParameters( string code, YNamedParameter[] parameters );
