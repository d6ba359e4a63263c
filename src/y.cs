/*
 * Keeps a tree of YNode objects and converts it to and from XML text, XML files, tab-separated
 * text and typed values. Each node holds a name, a text value, an ordered child list and an
 * optional attributes node whose own children are the name/value pairs. Slash- or
 * backslash-separated paths find nodes, or create them, by walking child names one level per
 * segment. Load_From_Xml_Node fills a tree from an XmlNode, while Get_String and Save_As_String
 * walk it back out as escaped XML text. The remaining classes are small helpers: a byte grid, a
 * millisecond delta timer, a task waiter and clamping math.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Threading.Tasks;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.MemoryMappedFiles;
using System.Reflection;

using static System.Globalization.NumberStyles;


/// <summary>
/// The child list and the attributes node both stay null until first needed, and count,
/// attributes_count and Attributes_Force hide that, so callers can loop on count without null
/// checks.
/// </summary>
public class YNode{
    public string name;
    public string contents;
    public List<YNode> subNodes;
    /// <summary>
    /// A nameless node from Attributes_Force; each attribute is one child whose name and contents
    /// are the attribute name and value, kept in the order they were added.
    /// </summary>
    public YNode attributes;

    /// <summary>
    /// Returns 0 both for a never-created list and for an empty one.
    /// </summary>
    public int count
    {
        get
        {
            if(subNodes==null)  return 0;
            return subNodes.Count;
        }
    }
    public int attributes_count
    {
        get
        {
            if(attributes==null)  return 0;
            return attributes.count;
        }
    }
    /// <summary>
    /// Reads as NaN when the text is empty or not numeric; the setter writes with the current
    /// culture, and a comma decimal such as "1,5" still reads back through the comma fallback in
    /// String_To_Float_Default_Extended.
    /// </summary>
    public double contents_d
    {
        get{   return String_To_Float_Default_Extended(contents);   }
        set{   contents=value.ToString();   }
    }
    public int contents_i
    {
        // Only the empty string maps to 0; text such as "1.5" or "abc" goes to Convert.ToInt32,
        // which throws.
        get{   if(contents=="")  return 0;  return Convert.ToInt32(contents);   }
        set{   contents=value.ToString();   }
    }
    public Int64 contents_i64
    {
        get{   if(contents=="")  return 0;  return Convert.ToInt64(contents);   }
        set{   contents=value.ToString();   }
    }

    // no check if we are null
    // WILL CREATE ALL of the PATH nodes if not found
    // this is the ROOT NODE
    // root_node -> path

    // root_node   "zero/first/second/third/fourth"
    public YNode Force_Path(string path)
    {
        try
        {
            // An empty path ends the recursion, so the node reached by the last segment is
            // returned.
            if (path == null)  return this;
            if (path == "")  return this;

            // Backslashes become slashes first, so "a\\b" and "a/b" split the same way.
            string[] sections = path.Replace("\\", "/").Split("/"); // make sure there are no collisions

            //identify our name
            string my_name;
            {
                my_name = sections[0];
            }

            // The remaining segments are rejoined with backslashes, and the next call turns them
            // back into slashes; "a/b/c" sends "b\\c" to the child named "a".
            string child_path = ""; // should be everything AFTER my own name
            {
                for (int x = 1; x < sections.Length; x++)
                {
                    if (x <= 1)
                    {
                        child_path += sections[x];
                    }
                    else
                    {
                        child_path += "\\";   // child path is joined with "\\"
                        child_path += sections[x];
                    }
                }
            }

            //look among our own children for a node with this name, as Path does
            YNode node = null;
            // The first child whose name matches exactly, case included, is used; later duplicates
            // are never reached.
            for (int i = 0; i < count && node == null; i++) { if (ByIndex(i).name == my_name) node = ByIndex(i); }

            if (node != null)
            {
                // pass the torch forward
                return node.Force_Path(child_path);
            }

            // we have to create a new node and pass the torch forward...

            YNode new_node = New(my_name, "");

            // A missing segment is appended as an empty node, and every later segment is then
            // created beneath it by the same recursion.
            return new_node.Force_Path(child_path);

        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }


    /// <summary>
    /// Attributes and children stay null here; New, Add or Attributes_Force create them on demand.
    /// </summary>
    public YNode(string custom_name = "", string custom_contents="")
    {
                name = custom_name;
                contents = custom_contents;
                subNodes = null;
    }

    public YNode(XmlNode node)
    {
        try
        {
            name="";
            contents="";
            // A null XmlNode gives an unnamed node with empty contents and no children.
            if(node==null)   return;
            Load_From_Xml_Node(node);
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }


    public static bool Decode_Boolean_From_String(string value)
    {
        if(value==null)  return false;
        if(value=="")  return false;
        // Matching is case-insensitive, so "YES" and "On" are true. Any text not in the true list
        // returns false, including "2" and "maybe".
        string work=value.ToLower();
        if(work=="true")  return true;
        if(work=="1")  return true;
        if(work=="-1")  return true;
        if(work=="y")  return true;
        if(work=="yes")  return true;
        if(work=="on")  return true;
        if(work=="enable")  return true;
        if(work=="enabled")  return true;
        //
        if(work=="false")  return false;
        if(work=="0")  return false;
        if(work=="n")  return false;
        if(work=="no")  return false;
        if(work=="not")  return false;
        if(work=="off")  return false;
        if(work=="disable")  return false;
        if(work=="disabled")  return false;
        return false;
    }
    public void Increase_Counter(long value=1)
    {
        // Reads through contents_i64, so empty contents count as 0; contents "41" become "42" with
        // the default step.
        contents_i64+=value;
    }


    public void Add(YNode node)
    {
        // The list is created lazily, which is why count treats null as zero.
        if(subNodes==null)  subNodes=new List<YNode>();
        subNodes.Add(node);
    }

    public YNode Clone()
    {
        YNode result;

        // snapshot ourself
        result=new YNode(name,contents);
        // Attributes and children are copied recursively, so editing the clone leaves this tree
        // unchanged; only the immutable strings are shared.
        if(attributes!=null)  result.attributes=attributes.Clone();

        // clone our children
        if(subNodes!=null)
        {
            for(int i=0;i<subNodes.Count;i++)
            {
                result.Add(subNodes[i].Clone());
            }
        }

        // now return result
        return result;
    }


    public YNode First()
    {
        // asuming we have any
        return subNodes[0];
    }
    public YNode Last()
    {
        // asuming we have any
        return subNodes[subNodes.Count-1];
    }

    // register and return for chaining
    public YNode New(string custom_name, string custom_contents="")
    {
        
        // Returns the new child rather than this node, so root.New("a").New("b") builds a under
        // root and b under a.
        YNode new_node=new YNode(custom_name, custom_contents);

        if(subNodes==null)  subNodes=new List<YNode>();
        
        subNodes.Add(new_node);

        return new_node;
    }
    public YNode New_Double(string custom_name, double custom_value=double.NaN)
    {
        // The value is written with the current culture's ToString, matching the contents_d
        // setter.
        return New(custom_name,custom_value.ToString());
    }
    public YNode New_Int(string custom_name, Int64 custom_value=0)
    {
        return New(custom_name,custom_value.ToString());
    }
    public YNode New_Bool(string custom_name, bool custom_value)
    {
        // Writes the exact words "true" and "false", which Decode_Boolean_From_String reads back.
        if(custom_value==true)
            return New(custom_name,"true");
        else
            return New(custom_name,"false");
    }

    public void Attributes_Force()
    {
        // Repeated calls keep the existing attributes node and its entries.
        if(attributes!=null)  return;

        attributes=new YNode("","");
    }

    public YNode Attributes_ByName(string attribute_name)
    {
        if(attributes==null)  return null;
        // A linear scan that returns the first exact, case-sensitive name match.
        for(int i=0;i<attributes.subNodes.Count;i++)
        {
            if(attributes.subNodes[i].name==attribute_name)  return attributes.subNodes[i];
        }
        return null;
    }

    public string Attributes_Get_String(string attribute_name, string default_value="")
    {
        YNode node=Attributes_ByName(attribute_name);
        if(node==null)  return default_value;
        return node.contents;
    }
    public double Attributes_Get_Double(string attribute_name, double default_value=double.NaN)
    {
        YNode node=Attributes_ByName(attribute_name);
        if(node==null)  return default_value;
        // A present attribute with non-numeric text yields NaN, not default_value.
        return node.contents_d;
    }

    public YNode Attributes_New(string custom_name, string custom_contents="")
    {
        Attributes_Force();
        return attributes.New(custom_name, custom_contents);
    }
    public YNode Attributes_New_Double(string custom_name, double custom_contents=double.NaN)
    {
        Attributes_Force();
        return attributes.New_Double(custom_name, custom_contents);
    }
    public YNode Attributes_New_Int(string custom_name, Int64 custom_contents=0)
    {
        Attributes_Force();
        return attributes.New_Int(custom_name, custom_contents);
    }

    // "zero"
    // / "one/two/three/four"
    // \ "one\\two\\three\\four"
    // this is the ROOT NODE
    // will search deeply, provide the deep node that is at this path
    // returns null if not found
    public YNode Path(string path, bool is_allow_creating=false)
    {
        // A null path finds nothing, while an empty path means this node itself.
        if(path==null)  return null;
        if(path=="")  return this;

        // is this a composite directory, more than one node
        int index=path.IndexOf("\\");
        // A backslash is looked for first, so "a/b\\c" splits into "a/b" and "c", and "a/b" splits
        // again on the next call.
        if(index<0)  index=path.IndexOf("/");
        if(index>=0) // "\\" slash or "/" slash
        {
                        // more than one nodes... split names, and keep splitting and composing the search further...

                        // [part A] -> parts_A_B_C
                        string part_A=path.Substring(0,index);

                        // The first segment is resolved against this node's own children; with
                        // creation on, a missing one is appended empty.
                        YNode part_A_B_C=Path(part_A,is_allow_creating);

                        if(part_A_B_C==null)  return null; // its either creation failed or this is it

                        // [part B, part C, D,...]
                        string part_B_C_D=path.Substring(index+1,path.Length-index-1);

                        // The rest is resolved from the found child, so "one/two/three" becomes
                        // Path("one") and then Path("two/three") on that node. A trailing
                        // separator leaves an empty rest, which returns the found node.
                        return part_A_B_C.Path(part_B_C_D,is_allow_creating);
        }
        else // this is the final name from the path
        {
            // is there a child node with name == path
                        if(subNodes==null)
                        {
                            // With no children yet, creation adds the first child; otherwise the
                            // lookup fails with null.
                            if(is_allow_creating)  return New(path);
                            return null;
                        }
                        for(int i=0;i<subNodes.Count;i++)
                        {
                            // Duplicate names resolve to the earliest child.
                            if(subNodes[i].name==path)  return subNodes[i];
                        }
                        if(is_allow_creating)  return New(path);
                        return null;
        }

    }

    public string Path_Get_String(string path, string default_value="")
    {
        YNode node=Path(path);
        if(node==null)  return default_value;
        return node.contents;
    }
    public double Path_Get_Double(string path, double default_value=double.NaN)
    {
        YNode node=Path(path);
        if(node==null)  return default_value;
        // Unlike contents_d, an unparsable value falls back to default_value; "1,5" still reads as
        // 1.5.
        return String_To_Float_Default_Extended(node.contents,default_value);
    }
    public float Path_Get_Single(string path, float default_value=float.NaN)
    {
        // The double result is narrowed to float, and NaN stays NaN.
        return (float)(this.Path_Get_Double(path,default_value));
    }
    public int Path_Get_Int(string path, int default_value=0)
    {
        YNode node=Path(path);
        if(node==null)  return default_value;
        // The cast truncates toward zero, so "3.9" gives 3 and "-3.9" gives -3.
        return (int)String_To_Float_Default_Extended(node.contents,default_value);
    }



    // removes all nodes and reset data
    public void Clear()
    {
        // The name is kept; contents, children and attributes are dropped.
        try
        {
            contents="";
            if(subNodes!=null)
            {
                for(int i=0;i<subNodes.Count;i++)
                {
                    // Each child is emptied recursively before its slot is cleared, so a reference
                    // to a child held elsewhere ends up holding an empty node.
                    subNodes[i].Clear();                
                    subNodes[i]=null;
                }
                subNodes.Clear();
                subNodes=null;
            }
            if(attributes!=null)
            {
                attributes.Clear();
                attributes=null;
            }
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }


    // find a node by name
    public YNode Find_By_Name(string what_name)
    {
        try
        {
            // The comparison ignores case and checks this node before its children in depth-first
            // order, so under a(B, c(b)) a search for "b" returns B.
            if(name.ToLower()==what_name.ToLower())  return this;
            for(int i=0;i<this.count;i++)
            {
                YNode node=ByIndex(i).Find_By_Name(what_name);
                if(node!=null)  return node;
            }
            return null;
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }


    // find a node by name
    public List<YNode> Find_By_Name_All(string what_name)
    {
        List<YNode> result=new List<YNode>();

        void Walker(YNode what_node)
        {        
            // Matches are collected in depth-first pre-order, this node included when its name
            // matches.
            if(what_node.name.ToLower()==what_name.ToLower())  result.Add(what_node);
            for(int i=0;i<what_node.count;i++)
            {
                Walker(what_node.ByIndex(i));
            }
        }

        Walker(this);

        return result;
    }



    // find a node by attribute name and value
    public YNode Find_By_Attribyte_Name_And_Value(string aName, string aValue, bool is_fail_if_null=false)
    {
        try
        {
            YNode result=null;
            void Walker(YNode what_node)
            {
                YNode ok=what_node.Attributes_ByName(aName);
                // The attribute value must match exactly, case included.
                if(ok!=null && ok.contents==aValue)  {result=what_node;return;}
                for(int i=0;i<what_node.count;i++)
                {
                    Walker(what_node.ByIndex(i));
                }
            }
            Walker(this);
            // With is_fail_if_null set, a missed search throws with the name, value and this
            // node's name in the message.
            if(is_fail_if_null && result==null)  throw new Exception("could not find "+aName+"="+aValue+" in "+name);
            return result;
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }



    // Everything()
    // list EVERY node
    public List<YNode> Everything()
    {
        List<YNode> result=new List<YNode>();

        void Walker(YNode what_node)
        {        
            // Each node is added before its children, so a(b(c), d) lists a, b, c, d.
            result.Add(what_node);
            for(int i=0;i<what_node.count;i++)
            {
                Walker(what_node.ByIndex(i));
            }
        }

        Walker(this);

        return result;
    }


    public static string XmlSafeString_Encode(string value)
    {
        // xml safe encode onlyapos accepted!
        // it is <> and & and quote only
        if(value==null)  return "";
        if(value=="")  return "";

        // The ampersand is replaced first so the ampersands of the later entities are not escaped
        // twice; "a<b&c" becomes "a&lt;b&amp;c".
        return value.Replace("&","&amp;").Replace("'","&apos;").Replace("<","&lt;").Replace(">","&gt;").Replace("\"","&quot;");
    }


    public string Get_String(bool is_formatted=true, int offset_level=0)
    {
        string offset="";
        if(is_formatted)
        {
            // Four spaces of indent per level when formatted; unformatted output has no indent and
            // no line breaks.
            for(int i=0;i<offset_level;i++)  offset=offset+"    ";
        }

        string result;

        bool remember_using_format_and_children=false;

        result=offset+"<"+name; // do not close just yet, first complete any attributes

        if(attributes!=null)
        {
            for(int i=0;i<attributes.subNodes.Count;i++)
            {
                // Attribute values are escaped, but names are written as they are.
                result=result+" "+attributes.subNodes[i].name+"=\""+XmlSafeString_Encode(attributes.subNodes[i].contents)+"\""; // now issue the attribute
            }
            result=result+">";
        }else{
            result=result+">";
        }

        // check if we have children or just one leaf node with contents
        if(subNodes!=null && subNodes.Count>0)
        {
            // A node with children is written as its children only, and its own contents are left
            // out.
            remember_using_format_and_children=true;
        }

        // if we had formatting...
        if(remember_using_format_and_children)
        {
            if(is_formatted==true)  result=result+"\n";

            // now process all children
            for(int i=0;i<subNodes.Count;i++)
            {
                // Children are written one level deeper, so their indent grows by four spaces.
                result=result+subNodes[i].Get_String(is_formatted,offset_level+1);
            }

            // emit the closing tag
            if(is_formatted==true)
            {
                result=result+offset+"    </"+name+">\n";
                // add a line end...
            }else{
                result=result+"</"+name+">";
            }

            // now return that
            return result;
        }

        // this is an unformatted node... with a value...
        string safe_contents=XmlSafeString_Encode(contents);
        // A leaf writes its escaped contents inline between the tags, e.g. <a>x</a>.
        result=result+safe_contents;

        if(is_formatted==true)
        {
            result=result+"</"+name+">\n"; // format and be inline!
        }else{
            result=result+"</"+name+">";
        }

        return result;
    }


    public void Load_From_Xml_String(string xml_string)
    {
        try
        {
            XmlDocument doc=new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched
            // during the load.
            doc.XmlResolver=null;
        
            doc.LoadXml(xml_string);

            // The document's last child is used, which is the root element when an XML declaration
            // or comment comes before it.
            Load_From_Xml_Node(doc.LastChild);

            doc=null;
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }

    public void Load_From_Xml_File(string file_name)
    {
        try
        {
            XmlDocument doc=new XmlDocument();
            doc.XmlResolver=null;
            doc.Load(file_name);

            Load_From_Xml_Node(doc.LastChild);

            doc=null;
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }

    public void Load_From_Xml_Node(XmlNode node)
    {
        try
        {

            if(node==null)
            {
                name="";
                contents="";
                Clear();
                return;
            }

            name = node.Name;
            contents = "";

            // attributes
            if(node is XmlElement)
            {
                XmlElement element = node as XmlElement;
                if(element.Attributes.Count>0)
                {
                    Attributes_Force();
                    for(int i = 0; i < element.Attributes.Count; i++)
                    {
                        // Attributes are added in document order, so an empty attribute list
                        // leaves attributes null.
                        attributes.New(element.Attributes[i].Name, element.Attributes[i].Value);
                    }
                }
            }

            
            // simple text nodes (no child nodes)
            if(node.ChildNodes.Count == 1 && node.LastChild.NodeType == XmlNodeType.Text)
            {
                // An element whose only child is text, such as <a>hi</a>, gets contents "hi" and
                // no children.
                contents = node.LastChild.Value;
                return;
            }

            // nodes with children
            for(int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode child_node = node.ChildNodes[i];
                // Text and CDATA pieces between the children belong to this node's contents.
                if(child_node.NodeType == XmlNodeType.Text || child_node.NodeType == XmlNodeType.CDATA) { contents += child_node.Value; continue; }
                this.New(child_node.Name, "").Load_From_Xml_Node(child_node);
            }
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }

    public void Load_From_CSV_Tab_String(string data)
    {
        try
        {
            // Existing contents are cleared first, so the rows replace any earlier data.
            Clear();

            // Lines are split on '\n' only, and the '\r' left by CRLF endings is removed from the
            // last header and from every value.
            string[] lines = data.Split('\n');
            string[] column_names = lines[0].Split('\t');

            column_names[column_names.Length-1]=column_names[column_names.Length-1].Replace("\n","").Replace("\r","");

            // process lines
            for(int i = 1; i < lines.Length; i++)
            {
                string[] values = lines[i].Split('\t');

                // Each line after the header becomes one "row" child; "Name\tAge\r\nBob\t5" gives
                // a row with children name="Bob" and age="5".
                YNode node = New("row","");
                for(int j = 0; j < values.Length; j++)
                {
                    // Column names are lowercased and used as child names, and values are matched
                    // to headers by position.
                    node.New(column_names[j].ToLower(),values[j].Replace("\n","").Replace("\r",""));
                }
            }
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }

    public string Get_Attributes_String_Display()
    {
        try
        {
            if(attributes_count>0)
            {
                string result="";
                for(int i=0;i<attributes_count;i++)
                {
                    if(i>0)  result=result+" ";
                    // Values are not escaped here, so this text is for display and not for parsing
                    // as XML.
                    result=result+attributes.subNodes[i].name+"=\""+attributes.subNodes[i].contents+"\"";
                }
                return result;
            }
            return "";
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }

    public string Get_Opening_Tag_Display()
    {
        string attributes_display=Get_Attributes_String_Display();
        if(attributes_display!="")  attributes_display=" "+attributes_display;
        // A node named item with attribute id "7" gives <item id="7">; with no attributes it gives
        // <item>.
        return ("<"+name)+attributes_display+">";
    }
    public string Get_Closing_Tag_Display()
    {
        return ("</"+name+">");
    }
    public string Get_Complete_Tag_Display()
    {
        // Contents are put between the tags as they are, without escaping, and children are not
        // included.
        return Get_Opening_Tag_Display()+contents+Get_Closing_Tag_Display();
    }

    /// <summary> Attempts to parse out a clean float, also with ',' or '.' as the decimal separator.
    ///   <para>Returns: the parsed value or default_value if parsing fails</para> 
    ///   </summary>
    public static double String_To_Float_Default_Extended(string s, double default_value=double.NaN)
    {

        // Null and empty text return default_value without parsing.
        if(s==null)  return default_value;
        if(s=="")  return default_value;
        double result=double.NaN;

        // The invariant culture is tried first, so "1.5" and "1e3" parse as they are;
        // NumberStyles.Float allows surrounding spaces and an exponent.
        if (Double.TryParse(s, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result))  return result;
        // must not use spaces for numbers...
        s = s.Replace(" ","");
        // Inner spaces are removed and commas are turned into dots, so " 1 000,5" becomes
        // "1000.5".
        if (Double.TryParse(s.Replace(',', '.'), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result)) return result;
        if(Double.TryParse(s.Replace('.',','), NumberStyles.Float, NumberFormatInfo.InvariantInfo, out result))   return result;

        return default_value;
    }





    // legacy binary helpers and data conversions --------->
    public void Contents_Set_Binary_As_HEX(byte[] data)
    {
        if(data==null)
        {
            contents="";
            return;
        }

        // Bytes are written as uppercase hex with two characters each; {0x0A, 0xFF} gives "0AFF".
        contents=Convert.ToHexString(data);
    }



    public void Contents_Set_Binary_As_BASE64(byte[] data)
    {
        if(data==null)
        {
            contents="";
            return;
        } 

        contents=Convert.ToBase64String(data);
    }
    public byte[] Cotents_Get_Binary_From_BASE64()
    {
        // Throws a FormatException when the contents are not valid Base64.
        return Convert.FromBase64String(contents);
    }


    public static XmlNode XMLDOC_AddNewChild(XmlDocument xml_doc, XmlNode parent_xml_node, string node_name, string node_value=null)
    {
        // Missing inputs return null instead of throwing.
        if(xml_doc==null)  return null;
        if(parent_xml_node==null)  return null;
        if(node_name==null)  return null;
        if(node_name=="")  return null;

        XmlElement child=xml_doc.CreateElement(node_name);

        parent_xml_node.AppendChild(child);

        // InnerText escapes markup characters in the value, so it is stored as text and not as
        // child elements.
        if(node_value!=null)
            child.InnerText=node_value;

        return child; // yes, success
    }

    public static void XMLDOC_AddAttributeToNode(XmlDocument xml_doc, XmlNode xml_node, string attribute_name, string attribute_value)
    {
        if(xml_doc==null)  return;
        if(xml_node==null)  return;
        if(attribute_name==null)  return;
        if(attribute_value==null)  return;
        if(attribute_name=="")  return;

        XmlAttribute xml_attribute=xml_doc.CreateAttribute(attribute_name);
        xml_attribute.Value=attribute_value;
        xml_node.Attributes.Append(xml_attribute);
    }


    public YNode ByIndex(int index)
    {
        // Throws when there are no children, because the list is still null.
        return subNodes[index];
    }


    public string Serialize_Get_Safe_Attribute_Name(string what_attribute_name)
    {
        // Node and attribute names pass through unchanged; only values and contents are escaped.
        return what_attribute_name;
    }
    public string Serialize_Get_Safe_Attribute_Value(string what_attribute_value)
    {
        return XmlSafeString_Encode(what_attribute_value);
    }
    public string Serialize_Get_Safe_Node_Name(string what_node_name)
    {
        return what_node_name;
    }
    public string Serialize_Get_Safe_Node_Contents(string what_node_contents)
    {
        return XmlSafeString_Encode(what_node_contents);
    }


    // ----- LEGACY SAVE

    private struct ag{
        public string aName;
        public string aValue;
    }

    public void Save_As_String_Walker(StringBuilder sb, YNode what_node)
    {
        // is this a composite node
        string use_node_name=Serialize_Get_Safe_Node_Name(what_node.name);
        // Writes compact XML with no whitespace between tags, unlike formatted Get_String.
        sb.Append("<"+use_node_name);

        // check and add attributes if we have any
        for(int i=0;i<what_node.attributes_count;i++)
        {
            YNode attribute=what_node.attributes.ByIndex(i);
            // Names are written as they are; attribute values and contents are escaped by the
            // Serialize_Get_Safe_* methods, so "<", "&" and quotes load back.
            sb.Append(" "+Serialize_Get_Safe_Attribute_Name(attribute.name)+"=\""+Serialize_Get_Safe_Attribute_Value(attribute.contents)+"\"");
        }

        // check if we have any child nodes or just one contents node
        if(what_node.count>0)
        {
            // we close the "<name attributes" tag
            sb.Append(">");
            // and emit all the child nodes
            for(int i=0;i<what_node.count;i++)
            {
                // As in Get_String, a node with children drops its own contents, so a with
                // contents "x" and child b is saved as <a><b/></a>.
                Save_As_String_Walker(sb,what_node.ByIndex(i));
            }
            // and we close it off
            sb.Append("</"+use_node_name+">");
        
            return;
        }

        // if we are empty, just close it without content and without closing tag
        if(what_node.contents=="")
        {
            // empty node, so we close and return
            sb.Append("/>");
            // An empty leaf is written as <name/>, which Load_From_Xml_Node reads back as empty
            // contents with no children.
            return;
        }

        // we have contents...
        sb.Append(">");
        // Contents are escaped, so text such as "a<b" is written as "a&lt;b".
        sb.Append(Serialize_Get_Safe_Node_Contents(what_node.contents));
        sb.Append("</"+use_node_name+">");
    }
    public string Save_As_String()
    {
        try
        {
            StringBuilder sb=new StringBuilder();
            // Only the tree is written, with no XML declaration in front.
            Save_As_String_Walker(sb,this);    
            string result=sb.ToString();
            sb.Clear();
            sb=null;
            return result;
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }

    public void Save_As_String_To_File(string file_name)
    {
        string text=Save_As_String();
        // File.WriteAllText creates or overwrites the file and writes UTF-8 text.
        File.WriteAllText(file_name,text);
    }

}

public class YBytePlaneLine
{
        public byte[] data;

        public YBytePlaneLine(int width)
        {
            // A new row's bytes are all zero.
            this.data=new byte[width];
        }
}

public class YBytePlane
{
    public int width;
    public int height;
    /// <summary>
    /// One row object per y, each width bytes long, so a byte is read as lines[y].data[x].
    /// </summary>
    public YBytePlaneLine[] lines;

    public YBytePlane()
    {
        try
        {
            width=0;
            height=0;
            lines=null;
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }

    public void SetSize(int target_width, int target_height)
    {
        try
        {
            // Resizing drops the old rows, so every byte starts at zero; SetSize(3, 2) gives two
            // rows of three bytes.
            Clear();

            width=target_width;
            height=target_height;

            lines=new YBytePlaneLine[height];
            for(int i=0;i<lines.Length;i++)
            {
                lines[i]=new YBytePlaneLine(width);
            }
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }

    public void Clear()
    {
        try
        {
            if(lines!=null)
            {
                for(int i=0;i<lines.Length;i++)
                {
                    // Row buffers are released before the array, and width and height are reset to
                    // 0.
                    lines[i].data=null;
                }
            }
            lines=null;

            width=0;
            height=0;
        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }
    }
}

public class YPerformanceDelta
{
    /// <summary>
    /// Timing starts when the object is constructed.
    /// </summary>
    private Stopwatch sw=Stopwatch.StartNew();
    private long previous_reading=0;
    public int Get_Delta()
    {
        long reading=sw.ElapsedMilliseconds;
        long difference=reading-previous_reading;
        previous_reading=reading;
        // The first call returns the milliseconds since construction, and each later call returns
        // the time since the previous call, cast to int.
        return (int)difference;
    }

}

public class YTasker
{
        protected List<Task> tasks=new List<Task>();
        public void Add(Task task)
        {
            this.tasks.Add(task);
        }

        public void Wait()
        {
            // Tasks are waited on in the order they were added, and each is removed before its
            // wait, so a throw leaves only the tasks not yet reached in the list.
            while(this.tasks.Count>0)
            {
                Task t=this.tasks[0];
                this.tasks.RemoveAt(0);
                t.Wait();
                if(t.IsFaulted)  throw new Exception("YTasker found an exception: "+t.Exception.Message);
            }
        }
}

public class YMath
{
    public static double Clamp_Normal_Range(double value)
    {
        // it is undefined, we return default range of normal
        if(double.IsNaN(value))  return 0;
        // NaN and negative values map to 0, and values above 1 map to 1, so the result always lies
        // in [0, 1].
        if(double.IsPositiveInfinity(value))  return 1;
        if(double.IsNegativeInfinity(value))  return 0;

        if(value<0)  return 0;
        if(value>1)  return 1;
        return value;
    }

    public static double Sine_Half_Period_Curve(double value_normalized, double value_power=1, double output_power=1)
    {
        // The clamped input is raised to value_power, scaled by pi, passed to sine, and the sine
        // is raised to output_power. Input 0.5 with both powers 1 gives sin(pi/2) = 1, and 0.25
        // gives about 0.7071; with value_power 2, input 0.5 becomes 0.25 and also gives about
        // 0.7071.
        return Math.Pow(Math.Sin(Math.Pow(YMath.Clamp_Normal_Range(value_normalized),value_power)*3.14159265358979323846),output_power);
    }
}
