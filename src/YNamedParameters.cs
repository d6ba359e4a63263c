/*
 * Typed named settings that can be read and written as text and reset to defaults. Each parameter
 * kind (string, double, bool, lock-guarded bool, fixed-choice selector) overrides GetString,
 * SetString and Reset from YNamedParameter, so callers can treat them alike. YNamedParameterList
 * holds a flat, ordered list of them. It creates, finds or force-creates entries by name and type,
 * shows or hides them by path, and moves values in and out of XML as <a n= p= v=> elements.
 * Loading matches entries by name and hands v to SetString, so each kind decides how to parse text
 * and what to do with text it cannot read.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Reflection.Emit;
using System.Xml;
/// <summary>
/// Free-text parameter. The mode only changes what is_Color and is_Model report; SetString and
/// GetString ignore it.
/// </summary>
public class YNamedParameterString : YNamedParameter {
    public string value = null;
    public string default_value = null;
    public YNamedParameterStringMode mode = YNamedParameterStringMode.YNamedParameterStringMode_STRING;
    public List<string> options = new List<string>();
    /// <summary>
    /// When optional arguments are left out, value and default are both the empty string, so Reset
    /// on such a parameter gives "" rather than null.
    /// </summary>
    public YNamedParameterString ( string custom_name, string custom_path="", string custom_value="", string custom_default_value="", YNamedParameterStringMode mode = YNamedParameterStringMode.YNamedParameterStringMode_STRING ) : base ( custom_name, custom_path )  {
        value=custom_value;
        default_value=custom_default_value;
        this.mode = mode;
    }
    public override string GetString () {
        return value;
    }
    public override void  SetString (string s) {
        value = s;
    }
    public override void Reset() {
        value = default_value;
    }
    public bool is_Color {
        get {
            return(mode == YNamedParameterStringMode.YNamedParameterStringMode_COLOR);
        }
    }
    public bool is_Model {
        get {
            return(mode == YNamedParameterStringMode.YNamedParameterStringMode_MODEL);
        }
    }
    /// <summary>
    /// null and "" count alike as empty, and is_Not_Empty below is its exact negation.
    /// </summary>
    public bool is_Empty {
        get {
            if ( value == null ) return(true); 
            if ( value == "" ) return(true);
            return(false);
        }
    }
    public bool is_Not_Empty {
        get {
            if ( value == null ) return(false); 
            if ( value == "" ) return(false);
            return(true);
        }
    }
    /// <summary>
    /// Only checks for non-empty text. Neither the mode nor the form of the text is examined, so
    /// any non-empty value, such as "hello", counts.
    /// </summary>
    public bool is_Value_Color_String {
        get {
            return(is_Not_Empty);
        }
    }
}
/// <summary>
/// Double-valued parameter. With the constructor defaults, value and default are both NaN, so a
/// parameter built from just a name stays isNan, even after Reset, until a number is set.
/// </summary>
public class YNamedParameterFloat : YNamedParameter {
    public double value = 0;
    public double default_value = 0;
    public YNamedParameterFloat ( string custom_name, string custom_path="", double custom_value=double.NaN, double custom_default_value=double.NaN ) : base ( custom_name, custom_path )  {
        value=custom_value;
        default_value=custom_default_value;
    }
    public float value_float { get { return((float)value); } }
    /// <summary>
    /// Math.Round uses round-half-to-even by default, so 2.5 gives 2 and 3.5 gives 4. A plain cast
    /// would instead truncate 2.7 to 2.
    /// </summary>
    public int value_int { get { return((int)(System.Math.Round(value))); } }
    public bool isNan {
        get {
            if ( double.IsNaN(value) ) return(true);
            return(false);
        }   
    }
    public bool isOk {
        get {
            if ( double.IsNaN(value) ) return(false);
            return(true);
        }   
    }
    /// <summary>
    /// The invariant culture keeps the decimal separator a dot, so 1.5 is written "1.5" on any
    /// machine locale and saved XML does not depend on regional settings.
    /// </summary>
    public override string GetString () {
        return(value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }
    /// <summary>
    /// If the parse call throws, the value falls back to default_value rather than keeping the
    /// previous value.
    /// </summary>
    public override void  SetString(string s) {
        try {
            value = YVector.StringToFloatInvariantD(s,double.NaN);
        } catch(Exception) {
            value = default_value;
        }
    }
    public double max_value = double.NaN;
    public double min_value = double.NaN;
    public YNamedParameterFloatMode mode; 
    public override void Reset() {
        value = default_value;
    }
}
public class YNamedParameterBool : YNamedParameter {
    public bool value = false;
    public bool default_value = false;
    public YNamedParameterBool ( string custom_name, string custom_path, bool custom_value, bool custom_default_value ) : base ( custom_name, custom_path ) {
        value=custom_value;
        default_value=custom_default_value;
    }
    /// <summary>
    /// Writes lower-case "true" or "false", both of which SetString reads back.
    /// </summary>
    public override string GetString()  {
        if ( value==true ) return("true");
        return("false");
    }
    /// <summary>
    /// Starts from default_value and overrides it only for the recognised words, compared after
    /// lower-casing. "True", "YES" or "1" give true and "false", "no" or "0" give false. Anything
    /// else, such as "maybe" or "", leaves the default.
    /// </summary>
    public override void SetString(string s) {
        value=default_value;
        if ( s.ToLower()=="true" ) value=true;
        if ( s.ToLower()=="yes" ) value=true;
        if ( s.ToLower()=="1" ) value=true;
        if ( s.ToLower()=="false" ) value=false;
        if ( s.ToLower()=="no" ) value=false;
        if ( s.ToLower()=="0" ) value=false;
    }
    public override void Reset () {
        value = default_value;
    }
}
/// <summary>
/// Boolean parameter whose every read and write of value goes through a lock on lock_object.
/// Enable, Disable, Toggle and Reset all go through the locked value property.
/// </summary>
public class YNamedParameterBoolThreadSafe : YNamedParameter {  
    protected bool actual_value = false;
    /// <summary>
    /// Private instance used only as the monitor for value. It is protected, so only this class and
    /// subclasses can lock on it.
    /// </summary>
    protected YNamedParameter lock_object = new YNamedParameter("","");
    public YNamedParameterBoolThreadSafe ( string custom_name, string custom_path, bool custom_value, bool custom_default_value ) : base ( custom_name, custom_path ) {
        actual_value=custom_value;
        default_value=custom_default_value;
    }
    public bool value {
        get {
            // Copies the field inside the lock and returns after releasing it, so the locked
            // region covers only the single read.
            bool vtmm;
            lock (lock_object) {
                vtmm = actual_value;
            }
            return (vtmm);
        }
        set {
            lock (lock_object) {
                actual_value = value;
            }
        }
    }   
    public bool default_value = false;
    public void Set_True () {
        value = true;
    }
    public void Enable () {
        Set_True();
    }
    /// <summary>
    /// Reads the current value, then sets the opposite: true goes to false through Disable, and
    /// false goes to true through Enable.
    /// </summary>
    public void Toggle () {
        if ( value==true ) {
            Disable ();
            return;
        } else {
            Enable(); ;
            return;
        }
    }
    public void Set_False () {
        value = false;
    }
    public void Disable () {
        Set_False ();
    }
    public override string GetString()  {
        if ( value==true ) return("true");
        return("false");
    }
    public override void SetString(string s) {
        // Read with the same words as YNamedParameterBool, then stored once through the lock.
        YNamedParameterBool parsed = new YNamedParameterBool ( name, path, default_value, default_value );
        parsed.SetString ( s );
        value = parsed.value;
    }
    public override void Reset () {
        value = default_value;
    }
}
public class YNamedParameterSelector : YNamedParameter {
    public string [] values = null;
    public string value = null;
    public string default_value = null;
    public YNamedParameterSelector ( string custom_name, string custom_path, string[] values, string custom_value, string custom_default_value ) : base ( custom_name, custom_path ) {
        this.values=values;
        value=custom_value;
        default_value=custom_default_value;
    }
    public override string GetString () {
        return(value);
    }
    /// <summary>
    /// Accepts s only if it equals one of values exactly, with ordinal, case-sensitive comparison;
    /// otherwise it falls back to default_value. With values {"low","high"}, "high" is stored but
    /// "HIGH" gives the default.
    /// </summary>
    public override void SetString (string s) {
        for ( int i=0; i<values.Length; i++ ) {
            if ( values [ i ] == s ) {
                value=s;
                return;
            }
        }
        value=default_value;
    }
    public override void Reset () {
        value=default_value;
    }
}
/// <summary>
/// Ordered collection of parameters that is itself a parameter, so lists can nest through
/// Force_List_By_Name. Names are not kept unique: Create_* always appends, and lookups return the
/// first entry of the requested type with that name. Each public method rethrows failures as a new
/// Exception whose message starts with the runtime type and method name, such as
/// "YNamedParameterList.Add() - failed", followed by the inner message.
/// </summary>
public class YNamedParameterList : YNamedParameter {
    public List <YNamedParameter> list = null;
    public YNamedParameterList ( string custom_name, string custom_path="" ) : base ( custom_name, custom_path ) {
        try {
            list = new List<YNamedParameter>();
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }
    }
    ~YNamedParameterList () {
        try {
            Clear ();
            list = null;    
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }
    }
    /// <summary>
    /// Nulls each slot before clearing. The parameters themselves are not reset, so outside
    /// references to them keep their values.
    /// </summary>
    public void Clear () {
        try {
            if ( list == null ) return;
            for ( int i = 0; i < list.Count; i++ ) {
                list [ i ]=null;
            }
            list.Clear ();
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }
    }
    public void Add (YNamedParameter parameter ) {
        try {
            list.Add(parameter);
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }
    }
    public void Sort_By_Group_By_Name () {
    }
    /// <summary>
    /// Cascades to every entry, including nested lists, which reset their own children in turn.
    /// </summary>
    public override void Reset() {
        for ( int i = 0; i < list.Count; i++ ) {
            list [ i ].Reset ();
        }
    }
    /// <summary>
    /// Expects an &lt;attributes&gt; child holding &lt;a n="name" p="path" v="value"/&gt; entries;
    /// a null node or a missing &lt;attributes&gt; leaves all values untouched. Parameters not
    /// mentioned keep their current values, unlike Load_From_Xml_Node_Direct, which resets first.
    /// </summary>
    public void Load_From_Xml_Node ( XmlNode object_node ) {
        try {
            if ( object_node == null ) return;
            XmlNode attributes_node = object_node.SelectSingleNode ( "attributes" );
            if ( attributes_node == null ) return;
            foreach (XmlNode node in attributes_node.ChildNodes ) {
                // Element names are compared lower-cased, so <A> counts too; all other elements
                // are skipped.
                if ( node.Name.ToLower () != "a" ) continue;
                string n = YXML.Get_String_Node_Or_Attribute ( node, "n", "" );
                string p = YXML.Get_String_Node_Or_Attribute ( node, "p", "" );
                string v = YXML.Get_String_Node_Or_Attribute ( node, "v", "" );
                // p is read but plays no part in matching. Entries without a name are skipped.
                if ( n == "" ) continue;
                // Every entry with that name receives v whatever its type, so two parameters
                // sharing a name both get set. Names with no matching entry are ignored.
                for ( int i = 0; i < list.Count; i++ ) {
                    YNamedParameter parameter = list [ i ];
                    if ( parameter.name == n ) {
                        parameter.SetString ( v );
                    }
                }
            }
        }
        catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }   
    }
    /// <summary>
    /// Like Load_From_Xml_Node, but it reads the "a" elements directly under object_node and calls
    /// Reset first, so parameters missing from the XML go back to their defaults.
    /// </summary>
    public void Load_From_Xml_Node_Direct ( XmlNode object_node ) {
        try {
            if ( object_node == null ) return;
            // Reset runs before reading, so the result depends only on the XML and the defaults,
            // not on earlier values.
            Reset ();
            if ( object_node == null ) return;  
            foreach ( XmlNode node in object_node.ChildNodes ) {
                if ( node.Name.ToLower () != "a" ) continue;
                string n = YXML.Get_String_Node_Or_Attribute ( node, "n", "" );
                string p = YXML.Get_String_Node_Or_Attribute ( node, "p", "" );
                string v = YXML.Get_String_Node_Or_Attribute ( node, "v", "" );
                if ( n == "" ) continue;
                for ( int i = 0; i < list.Count; i++ ) {
                    YNamedParameter parameter = list [ i ];
                    if ( parameter.name == n ) {
                        parameter.SetString ( v );
                    }
                }
            }
        }
        catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }   
    }
    /// <summary>
    /// Writes one &lt;a&gt; element per entry directly under target_node, in list order. This is
    /// the layout Load_From_Xml_Node_Direct reads; Load_From_Xml_Node instead expects the elements
    /// under an &lt;attributes&gt; child. A float named scale on path view holding 1.5 becomes
    /// &lt;a n="scale" p="view" v="1.5"/&gt;.
    /// </summary>
    public void Save_To_Xml_Node_Direct ( XmlDocument xml, XmlNode target_node ) {
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                XmlElement node = xml.CreateElement ( "a" );
                target_node.AppendChild ( node );
                node.SetAttribute( "n", parameter.name );
                node.SetAttribute ( "p", parameter.path );
                node.SetAttribute ( "v", parameter.GetString () );
            }
        }
        catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }   
    }
    /// <summary>
    /// Appends without checking for an existing name and returns the new object, so callers can
    /// keep the reference instead of looking it up again.
    /// </summary>
    public YNamedParameterFloat Create_Float ( string parameter_name,string parameter_path, double parameter_value, double parameter_default_value) {
        try {
            YNamedParameterFloat parameter = new YNamedParameterFloat(parameter_name,parameter_path,parameter_value ,parameter_default_value);
            list.Add ( parameter );
            return(parameter);
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }               
    }
    public YNamedParameterString Create_String ( string parameter_name,string parameter_path="", string parameter_value="", string parameter_default_value="") {
        try {
            YNamedParameterString parameter = new YNamedParameterString(parameter_name,parameter_path,parameter_value,parameter_default_value);          
            list.Add ( parameter );
            return(parameter);
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }               
    }
    public YNamedParameterBool Create_Boolean ( string parameter_name,string parameter_path, bool parameter_value, bool parameter_default_value) {
        try {
            YNamedParameterBool parameter = new YNamedParameterBool(parameter_name,parameter_path,parameter_value ,parameter_default_value);
            list.Add ( parameter );
            return(parameter);
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }               
    }
    /// <summary>
    /// Returns the first entry that is both a YNamedParameterFloat and named parameter_name, or
    /// null. An entry with that name but another type is passed over.
    /// </summary>
    public YNamedParameterFloat Get_Float_Parameter ( string parameter_name ) {
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( ! ( parameter is YNamedParameterFloat ) ) continue;
                if ( parameter.name != parameter_name ) continue;
                return ( parameter as YNamedParameterFloat );
            }
            return ( null );
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }       
    }
    /// <summary>
    /// Same search as Get_Boolean_Parameter.
    /// </summary>
    public YNamedParameterBool Get_Bool_Parameter ( string parameter_name ) {
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( ! ( parameter is YNamedParameterBool ) ) continue;
                if ( parameter.name != parameter_name ) continue;
                return ( parameter as YNamedParameterBool );
            }
            return ( null );
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }       
    }
    public YNamedParameterString Get_String_Parameter ( string parameter_name ) {
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( !(parameter is YNamedParameterString) ) continue;
                if ( parameter.name != parameter_name ) continue;
                return ( parameter as YNamedParameterString );
            }
            return ( null );
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }       
    }
    /// <summary>
    /// default_value is returned only when no string parameter has that name. An existing one whose
    /// value is null returns null.
    /// </summary>
    public string Get_String_Parameter_Value(string parameter_name, string default_value="") {
        try {
            YNamedParameterString obj = Get_String_Parameter(parameter_name);
            if ( obj == null ) return(default_value);
            return ( obj.value );
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }       
    }
    public YNamedParameterBool Get_Boolean_Parameter ( string parameter_name ) {
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( ! ( parameter is YNamedParameterBool ) ) continue;
                if ( parameter.name != parameter_name ) continue;
                return ( parameter as YNamedParameterBool );
            }
            return ( null );
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }       
    }
    /// <summary>
    /// Matches the path exactly and hides every entry on it. Only this list's own entries are
    /// checked, not those inside nested lists.
    /// </summary>
    public void Hide_By_Path ( string path ) {
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( parameter.path != path ) continue;
                parameter.Hide ();
            }
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }       
    }
    /// <summary>
    /// Mirror of Hide_By_Path, with the same exact-path, non-nested rule.
    /// </summary>
    public void Show_By_Path ( string path ) {
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( parameter.path != path ) continue;
                parameter.Show ();
            }
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }       
    }
    /// <summary>
    /// Get-or-create: returns the first nested list with this name, or appends and returns a new
    /// empty one. A null or "" name returns null and adds nothing. An entry with this name but
    /// another type does not count, so a second entry with the same name is added.
    /// </summary>
    public YNamedParameterList Force_List_By_Name ( string forced_name ) {
        try {
            if ( forced_name == null ) return ( null );
            if ( forced_name == "" ) return ( null );
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( ! ( parameter is YNamedParameterList ) ) continue;
                if ( parameter.name != forced_name ) continue;
                return ( parameter as YNamedParameterList );
            }
            // The new list gets an empty path from the constructor default.
            YNamedParameterList parameter_list = new YNamedParameterList(forced_name);;
            list.Add ( parameter_list );
            return(parameter_list);
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }                           
    }
    /// <summary>
    /// Same get-or-create rule as Force_List_By_Name. A created entry starts with value and default
    /// both "" and the plain string mode.
    /// </summary>
    public YNamedParameterString Force_String_By_Name ( string forced_name ) {
        try {
            if ( forced_name == null ) return ( null );
            if ( forced_name == "" ) return ( null );
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( ! ( parameter is YNamedParameterString ) ) continue;
                if ( parameter.name != forced_name ) continue;
                return ( parameter as YNamedParameterString );
            }
            YNamedParameterString parameter_string = new YNamedParameterString(forced_name);;
            list.Add ( parameter_string );
            return(parameter_string);
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }                               
    }
    /// <summary>
    /// Same get-or-create rule as Force_List_By_Name. A created entry starts with value and default
    /// both NaN, so isOk is false until a number is set.
    /// </summary>
    public YNamedParameterFloat Force_Float_By_Name ( string forced_name ) {
        try {
            if ( forced_name == null ) return ( null );
            if ( forced_name == "" ) return ( null );
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( ! ( parameter is YNamedParameterFloat ) ) continue;
                if ( parameter.name != forced_name ) continue;
                return ( parameter as YNamedParameterFloat );
            }
            YNamedParameterFloat parameter_float = new YNamedParameterFloat(forced_name);;
            list.Add ( parameter_float );
            return(parameter_float);
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }                               
    }
    /// <summary>
    /// Removes only the first entry with the name, of any type; later duplicates stay.
    /// </summary>
    public void Remove_By_Name ( string parameter_name ) {
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( parameter.name != parameter_name ) continue;
                list.RemoveAt (i);
                return;
            }
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }
    }
    /// <summary>
    /// True if any entry's GetString text equals value exactly, whatever its name or type. The
    /// comparison is on text, so a float holding 2 matches "2" but not "2.0", and a bool matches
    /// "true" only in lower case.
    /// </summary>
    public bool is_The_Parameter_With_Value ( string value ) {  
        try {
            for ( int i = 0; i < list.Count; i++ ) {
                YNamedParameter parameter = list [ i ];
                if ( parameter.GetString () != value ) continue;
                return ( true );
            }
            return ( false );   
        } catch ( Exception exc ) {
            throw new Exception ( GetType ().Name + "." + System.Reflection.MethodBase.GetCurrentMethod ().Name + "() - failed\n" + exc.Message );
        }
    }
}
