using System.Linq;
using System.Xml.Serialization;
using UnityEngine;

//
// Specified interface for the scalars
// used on the PC-side ONLY
//
public class YNamedParameter
{
    // reference name:
    public string name;
    // root path within template composef of YGameObject object template info:
    public string path;

    /// <summary>
    /// Base for typed parameters; GetString, SetString and Reset do nothing until overridden.
    /// </summary>
    public YNamedParameter(string custom_name, string custom_path)
    {
        name = custom_name;
        path = custom_path;
    }

    // interface to deal with particular strangly typed ancestors
    // to set and get the parameter and not to bother about its real type

    // string (any type can be represenetd as string for now anyway)
    public virtual string GetString() { return ""; }
    public virtual void SetString(string s) { }

    // Reset parameter to initial state at creation time:
    public virtual void Reset() { }

    // basic information to exclude the parameter from editor
    public bool is_hidden = false;

    public void Hide()
    {
        is_hidden = true;
    }

    public void Show()
    {
        is_hidden = false;
    }

    public void Set_Name_If_Empty(string new_name)
    {
        // Only an exactly empty name is replaced; a null name stays null.
        if (name == "")
        {
            name = new_name;
        }
    }
}
