using System;
using System.Linq;
using System.Xml;


public class YXML
{
    /// <summary>
    /// Returns null when the sub-node is missing; a null node throws.
    /// </summary>
    public static float[] Read_Floats_From_Xml_Path_String(XmlNode node, string node_name)
    {
        // get the string itself first:        
        XmlNode vector_node = node.SelectSingleNode(node_name);
        if (vector_node == null)
        {
            return null;
        }

        // delegate to the next function doing actual work:
        return Read_Floats_From_Xml_Node_String(vector_node);
    }

    /// <summary>
    /// Extract float from comma-separated list
    /// </summary>
    /// <param name="node"></param>
    /// <returns></returns>
    public static float[] Read_Floats_From_Xml_Node_String(XmlNode node)
    {
        // get the string itself first:
        string balance = node.InnerText;
        // Empty text returns null rather than an empty array. Each comma piece is parsed
        // invariantly, so "1.5,2" gives [1.5, 2].
        if (balance == "") return null;

        // split the string:
        string[] values_string = balance.Split(',');
        float[] values = new float[values_string.Length];
        for (int i = 0; i < values_string.Length; i++)
        {
            values[i] = YVector.StringToFloatInvariant(values_string[i]);
        }

        values_string = null;

        return values;
    }


    /// <summary>
    /// Matching is exact and case-sensitive: "True" or " yes" fall back to value_default. "-1"
    /// counts as true.
    /// </summary>
    public static bool Read_Boolean_From_Xml_Path_Default(XmlNode node, string node_name, bool value_default)
    {
        // default:
        bool result_is_present = value_default;

        // now lets see if values were even set:
        XmlNode is_present_node = node.SelectSingleNode(node_name);
        if (is_present_node != null)
        {
            // set up the values directly:
            if (is_present_node.InnerText == "true")
            {
                return true;
            }

            if (is_present_node.InnerText == "1")
            {
                return true;
            }

            if (is_present_node.InnerText == "-1")
            {
                return true;
            }

            if (is_present_node.InnerText == "y")
            {
                return true;
            }

            if (is_present_node.InnerText == "yes")
            {
                return true;
            }


            if (is_present_node.InnerText == "false")
            {
                return false;
            }

            if (is_present_node.InnerText == "0")
            {
                return false;
            }

            if (is_present_node.InnerText == "n")
            {
                return false;
            }

            if (is_present_node.InnerText == "no")
            {
                return false;
            }
        }

        return result_is_present;
    }

    /// <summary>
    /// Strict read: a null node, an empty name or a missing sub-node all throw, and every error is
    /// wrapped with node_name. With is_discard the node is emptied after reading.
    /// </summary>
    public static string Read_String_From_Xml_Path(XmlNode node, string node_name, bool is_discard = false)
    {
        try
        {
            // check the node is allowed first:
            if (node == null)
            {
                throw new Exception("node is null");
            }
            if (node_name == null)
            {
                throw new Exception("invalid (null) subnode name");
            }

            if (node_name == "")
            {
                throw new Exception("invalid (empty) subnode name");
            }

            XmlNode item_node = node.SelectSingleNode(node_name);
            if (item_node == null)
            {
                throw new Exception("no subnode [" + node_name + "] in [" + node.Name + "]");
            }

            string r = item_node.InnerText;
            if (is_discard)
            {
                item_node.InnerText = "";
            }

            return r;
        }
        catch (Exception e)
        {
            throw new Exception("YXML.Read_String_From_Xml_Path(" + node_name + ") failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Lenient read: a null node or missing sub-node returns value_default; an empty node returns
    /// "".
    /// </summary>
    public static string Read_String_From_Xml_Path_Default(XmlNode node, string node_name, string value_default, bool is_discard = false)
    {
        // set the default:
        string result = value_default;

        if (node == null)
        {
            return result;
        }

        // safely look for the node 
        XmlNode item_node = node.SelectSingleNode(node_name);
        if (item_node != null)
        {
            // only if specified:
            result = item_node.InnerText;
            if (is_discard)
            {
                item_node.InnerText = "";
            }
        }

        // and this is it:
        return result;
    }


    public static double Read_Float_From_Xml_Path_Default(XmlNode node, string node_name, double value_default)
    {
        // set the default:
        double result = value_default;

        if (node == null)
        {
            return result;
        }

        if (node_name == null)
        {
            return result;
        }

        if (node_name == "")
        {
            return result;
        }


        // safely look for the node 
        XmlNode item_node = node.SelectSingleNode(node_name);
        if (item_node == null)
        {
            return result;
        }

        // convert it:
        result = YVector.StringToFloatInvariantD(item_node.InnerText, value_default);

        // and this is it:
        return result;
    }

    /// <summary>
    ///  returns the default value if can't found attribute
    /// </summary>
    public static string Get_Attribute_Value_String(XmlNode node, string attribute_name, string default_value = "")
    {
        // Expects an XmlElement; any other node kind makes the cast null and this line throws.
        if (!(node as XmlElement).HasAttribute(attribute_name))
            return default_value;

        return node.Attributes[attribute_name].Value;
    }

    public static float Get_Attribute_Value_Float(XmlNode node, string attribute_name, float default_value = float.NaN)
    {
        string result_string;

        result_string = YXML.Get_Attribute_Value_String(node, attribute_name, "");
        if (result_string == "")
        {
            // empty string - return default value:
            return default_value;
        }

        float result = default_value;
        try
        {
            // safe conversion with invariant culture:
            result = (float)Convert.ToSingle(result_string, System.Globalization.CultureInfo.InvariantCulture);
        }
        catch
        {
            result = default_value;
        }

        return result;
    }

    /// <summary>
    /// Assumes text description is embeeded as either node or attribute
    /// </summary>
    /// <param name="node">node</param>
    /// <param name="name">node or attribute name</param>
    /// <param name="default_value">value to use if no matches were found</param>
    /// <returns></returns>
    public static string Get_String_Node_Or_Attribute(XmlNode node, string name, string default_value = "")
    {
        if (node == null)
        {
            return default_value; // default
        }

        // first: check node as embeeded as node:
        if (node.SelectSingleNode(name) != null)
        {
            return node.SelectSingleNode(name).InnerText;
        }

        // second: check node as embeeded as attribute:
        if (!(node as XmlElement).HasAttribute(name))
            return default_value; // default

        return node.Attributes[name].Value;

    }

    public static void Add_String_Node(XmlDocument xml, XmlNode parent_node, string name, string value)
    {
        if (xml == null)
        {
            throw new Exception("xml reference is null");
        }

        if (parent_node == null)
        {
            throw new Exception("parent_node reference is null");
        }

        if (name == null)
        {
            throw new Exception("name is null");
        }

        if (name == "")
        {
            throw new Exception("name is empty");
        }

        if (value == null)
        {
            throw new Exception("value is null");
        }

        // The value is set as text, so XML special characters are escaped on output.
        XmlElement new_ext_node = xml.CreateElement(name);
        parent_node.AppendChild(new_ext_node);
        new_ext_node.InnerText = value;
    }

    /// <summary>
    /// No argument checks here, unlike Add_String_Node; null inputs surface as framework
    /// exceptions.
    /// </summary>
    public static void Add_Bool_Node_0_1(XmlDocument xml, XmlNode parent_node, string name, bool value)
    {
        XmlElement new_ext_node = xml.CreateElement(name);
        parent_node.AppendChild(new_ext_node);
        if (value)
        {
            new_ext_node.InnerText = "1";
        }
        else
        {
            new_ext_node.InnerText = "0";
        }
    }
    public static void Add_Bool_Node_y_n(XmlDocument xml, XmlNode parent_node, string name, bool value)
    {
        XmlElement new_ext_node = xml.CreateElement(name);
        parent_node.AppendChild(new_ext_node);
        if (value)
        {
            new_ext_node.InnerText = "y";
        }
        else
        {
            new_ext_node.InnerText = "n";
        }
    }


    public static void Add_Bool_Node_true_false(XmlDocument xml, XmlNode parent_node, string name, bool value)
    {
        XmlElement new_ext_node = xml.CreateElement(name);
        parent_node.AppendChild(new_ext_node);
        if (value)
        {
            new_ext_node.InnerText = "true";
        }
        else
        {
            new_ext_node.InnerText = "false";
        }
    }

    public static void Add_String_Node_If_Not_Empty(XmlDocument xml, XmlNode parent_node, string name, string value)
    {
        if (value == null)
        {
            return;
        }

        if (value == "")
        {
            return;
        }

        Add_String_Node(xml, parent_node, name, value);
    }

    public static void Add_Int_Node(XmlDocument xml, XmlNode parent_node, string name, Int64 value)
    {
        string value_string = value.ToString();
        Add_String_Node(xml, parent_node, name, value_string);
    }

    public static void Add_Float_Node(XmlDocument xml, XmlNode parent_node, string name, double value, int custom_precision = -1)
    {
        string value_string;
        if (custom_precision <= 0)
        {
            // Uses the invariant culture, so the decimal separator is always a dot, which the
            // invariant readers above parse back.
            value_string = value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        else
        {
            // Rounds, it does not pad: 2.5 with precision 3 writes "2.5". Precision 0 or less
            // writes the full value.
            value_string = Math.Round(value, custom_precision).ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
        Add_String_Node(xml, parent_node, name, value_string);
    }

    /// <summary>
    /// Read node content if node is not null
    /// or return the default value (empty string by default)
    /// </summary>
    /// <param name="node"></param>
    /// <param name="default_value"></param>
    /// <returns></returns>
    public static string Get_Node_InnerText_Safe(XmlNode node, string default_value = "")
    {
        if (node == null)
        {
            return default_value;
        }

        return node.InnerText;
    }

    /// <summary>
    /// Returns true if the sub-node with the given name exists
    /// </summary>
    /// <param name="node"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static bool Node_Exists(XmlNode node, string name)
    {
        if (node == null)
        {
            return false;
        }

        if (node.SelectSingleNode(name) == null)
        {
            return false;
        }

        return true;
    }
}
