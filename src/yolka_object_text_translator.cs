/*
 * Holds one text per language and converts them to and from XML. Get_Text looks up an exact
 * language code and otherwise falls back. Save_To_Xml_Node writes one text_entry element per text,
 * and Load_From_Xml_Node reads those elements back, replacing the current list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

public class Yolka_Object_Text_Translator
{

    public List<Yolka_Object_Text> texts = new List<Yolka_Object_Text>();



    public bool is_Empty()
    {
        try
        {
                if (texts == null) { return true; } //uninitialized
                if (texts.Count <= 0) { return true; } //no texts

            return false; //non-zero otherwise
        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
    /// <summary>
    /// Returns the first text whose code matches exactly, with case counting. Otherwise an empty
    /// default_text means no default, so the first stored text is returned, or "" when there is
    /// none. Example: with en "Hi" and de "Hallo", asking for fr gives "Hi", or "?" when
    /// default_text is "?".
    /// </summary>
    public string Get_Text(string languge_code, string default_text = "")
    {
        try
        {
            for (int i = 0; i < texts.Count; i++)
            {
                if (texts[i].language_code == languge_code)
                {
                    return texts[i].text;
                }
            }



            if (default_text == "")
            {
                if (texts.Count > 0)
                {
                    return texts[0].text;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return default_text;
            }



        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }



    public void Clear()
    {
        this.texts.Clear();
    }



    /// <summary>
    /// Appends under object_node one text_entry element with code, text and modified children for
    /// each text; existing children of object_node are not removed.
    /// </summary>
    public void Save_To_Xml_Node(XmlDocument xml_document, XmlNode object_node)
    {
        try
        {
            if (xml_document == null) { return; } //nothing to append
            if (object_node == null) { return; } //no node to append to




            for (int i = 0; i < texts.Count; i++)
            {
                Yolka_Object_Text t = texts[i];


                XmlElement e0 = xml_document.CreateElement("text_entry");

                object_node.AppendChild(e0);

                XmlElement e1 = xml_document.CreateElement("code");
                e1.InnerText = t.language_code;
                e0.AppendChild(e1);


                XmlElement e2 = xml_document.CreateElement("text");
                e2.InnerText = t.text;
                e0.AppendChild(e2);



                XmlElement e3 = xml_document.CreateElement("modified");
                e3.InnerText = t.modified_tag;
                e0.AppendChild(e3);


            }




        }
        catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
    public void Load_From_Xml_Node(XmlNode object_node)
    {
        try
        {
            this.texts.Clear();
            if (object_node == null) { return; }



            // Only direct text_entry children are selected, matching what Save_To_Xml_Node writes.
            XmlNodeList list = object_node.SelectNodes("text_entry");
            for (int i = 0; i < list.Count; i++)
            {

                XmlNode current_node = list[i];


                XmlNode code = current_node.SelectSingleNode("code");
                XmlNode text = current_node.SelectSingleNode("text");
                XmlNode modified = current_node.SelectSingleNode("modified");




                // An entry without a text child is skipped; a missing code or modified child
                // leaves that field as an empty string.
                if (text != null)
                {
                    Yolka_Object_Text new_text = new Yolka_Object_Text();


                    new_text.text = text.InnerText;

                    if (code != null) { new_text.language_code = code.InnerText; }
                    if (modified != null) { new_text.modified_tag = modified.InnerText; }

                    this.texts.Add(new_text);
                }




            }



        }
        catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }



    public void Add_Entry(string code, string text)
    {

        Yolka_Object_Text new_text = new Yolka_Object_Text();

        new_text.text = text;
        new_text.language_code = code;
        // New entries are stamped with the current local time in the round-trip "o" format, which
        // is the value saved as modified. Duplicate codes are kept, and Get_Text returns the
        // earlier one.
        new_text.modified_tag = DateTime.Now.ToString("o");

        texts.Add(new_text);



    }

}
