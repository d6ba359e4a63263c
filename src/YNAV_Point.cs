/*
 * Describes editable points on the XZ plane whose values live in a named parameter list, so a
 * point is saved to and loaded from XML through that list. The constructor creates the list and
 * registers x, z, flag_in, flag_out and mask in it, keeping a typed reference to each entry.
 * YNAV_Point_List owns the points: it writes each one as a "point" element under a given node, or
 * rebuilds itself from that node's children.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml;

/////////////////////////////////////////////////////////////////////////////////////////////////////////////
//
// YNAV_Point, YNAV_Point_List
//
/////////////////////////////////////////////////////////////////////////////////////////////////////////////
public class YNAV_Point
{
    public YNamedParameterFloat x;
    public YNamedParameterFloat z;
    public YNamedParameterBool flag_in;
    public YNamedParameterBool flag_out;
    public YNamedParameterString mask;
    public YNamedParameterList parameters;

    /// <summary>
    /// Not part of the parameter list, so it is neither saved nor loaded with the point.
    /// </summary>
    public object reference = null;
    public bool is_reference_interactive = false;
    public bool is_mouse_over = false;

    public YNAV_Point()
    {
        try
        {
            this.parameters = new YNamedParameterList("parameters", "");

            this.x = this.parameters.Create_Float("x", "", 0, 0);
            this.z = this.parameters.Create_Float("z", "", 0, 0);
            this.flag_in = this.parameters.Create_Boolean("flag_in", "", true, true);
            this.flag_out = this.parameters.Create_Boolean("flag_out", "", true, true);
            this.mask = this.parameters.Create_String("mask", "", "", "");
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// The finalizer empties the parameter list and drops the reference to it.
    /// </summary>
    ~YNAV_Point()
    {
        try
        {
            this.parameters.Clear();
            this.parameters = null;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }
}

public class YNAV_Point_List
{
    public List<YNAV_Point> list;

    public YNAV_Point_List()
    {
        try
        {
            this.list = new List<YNAV_Point>();
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    ~YNAV_Point_List()
    {
        try
        {
            Clear();
            this.list = null;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// Each slot is set to null before the list itself is emptied.
    /// </summary>
    public void Clear()
    {
        try
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                this.list[i] = null;
            }
            this.list.Clear();
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// Elements are appended without removing the node's existing children, so saving twice into
    /// the same node writes every point twice.
    /// </summary>
    public void Save_To_Xml_Node(XmlDocument xml, XmlNode node)
    {
        try
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                YNAV_Point point = this.list[i];

                XmlElement node_point = xml.CreateElement("point");
                node.AppendChild(node_point);
                point.parameters.Save_To_Xml_Node_Direct(xml, node_point);
            }
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// The list is cleared before the null check, so a null node leaves the list empty rather than
    /// keeping the old points. Each child node, whatever its name and including any comment or text
    /// node, becomes one point.
    /// </summary>
    public void Load_From_Xml_Node(XmlNode node)
    {
        try
        {
            Clear();

            if (node == null) { return; }

            foreach (XmlNode node_point in node.ChildNodes)
            {
                YNAV_Point point = new YNAV_Point();

                point.parameters.Load_From_Xml_Node_Direct(node_point);

                this.list.Add(point);
            }
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// The new point goes to the end of the list and is returned so the caller can set its values.
    /// </summary>
    public YNAV_Point Add_New()
    {
        try
        {
            YNAV_Point point = new YNAV_Point();
            this.list.Add(point);
            return point;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// Only the first entry that is the same object is removed; a point that is not in the list
    /// leaves it unchanged.
    /// </summary>
    public void Delete_Point(YNAV_Point point)
    {
        try
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                if (this.list[i] == point) { this.list.RemoveAt(i);  return;  }
            }
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }
}
