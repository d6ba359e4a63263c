/*
 * Builds a tree of UI items in which each node knows its parent and creates its child list only
 * when a child is first added. Children are added through Add or AddGroup, found by a recursive
 * depth-first search on id (optionally together with group_id), counted directly or across the
 * whole subtree, and ordered by sorting_text. A node without children keeps nodes null, and the
 * methods either check for that or call Force_Nodes first.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/////////////////////////////////////////////////////////////////////////////////////////////////////////////
//
// YUI_Control_Tree_Node
//
/////////////////////////////////////////////////////////////////////////////////////////////////////////////
public class YUI_Control_Tree_Node
{
    public string id = "";
    public string group_id = "";
    public bool is_group = false;
    public bool is_visible = true;
    public bool is_enabled = true;
    public bool is_expanded = true;
    public string title = "";
    public string sub_title = "";
    public string sorting_text = "";
    public string data = "";
    public object reference = null;
    public YUI_Control_Tree_Node parent = null;
    /// <summary>
    /// Stays null until the first Add, and Clear sets it back to null; Count reports 0 in both
    /// cases.
    /// </summary>
    public List<YUI_Control_Tree_Node> nodes = null;


    public YUI_Control_Tree_Node(YUI_Control_Tree_Node custom_parent)
    {
        this.parent = custom_parent;
    }

    ~YUI_Control_Tree_Node()
    {
        try
        {
            Clear();

            this.parent = null;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// Detaches the children and sets nodes back to null. The removed children's parent fields
    /// still point to this node.
    /// </summary>
    public void Clear()
    {
        try
        {
            if (this.nodes == null) { return; }

            int i, n = Count();
            for (i = 0; i < n; i++)
            {
                this.nodes[i] = null;
            }
            this.nodes.Clear();
            this.nodes = null;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    public int Count()
    {
        if (this.nodes == null) { return 0; }
        return this.nodes.Count;
    }

    /// <summary>
    /// Counts all descendants but not the node itself: two children, one of which has three
    /// children of its own, give 2 + 3 = 5.
    /// </summary>
    public int Total_Count()
    {
        if (this.nodes == null) { return 0; }
        int ret = 0;
        for (int j = 0; j < this.nodes.Count; j++)
        {
            ret += 1 + this.nodes[j].Total_Count();
        }
        return ret;
    }

    public void Force_Nodes()
    {
        if (this.nodes != null) { return; }
        this.nodes = new List<YUI_Control_Tree_Node>();
    }

    /// <summary>
    /// This node is checked before its children, so a search from the root can return the root
    /// itself. After that the search goes depth-first in child order, and the first match wins.
    /// </summary>
    public YUI_Control_Tree_Node By_Id(string custom_id)
    {
        if (this.id == custom_id)
        {
            return this;
        }

        if (this.nodes == null) { return null; }

        for (int j = 0; j < Count(); j++)
        {
            YUI_Control_Tree_Node r = this.nodes[j].By_Id(custom_id);
            if (r != null) { return r; }
        }
        return null;
    }

    /// <summary>
    /// Both the id and the group_id must match on the same node. Apart from that, the search order
    /// is the same as in By_Id.
    /// </summary>
    public YUI_Control_Tree_Node By_Id_And_Group_Id(string custom_id, string custom_group_id)
    {
        if ((this.id == custom_id) && (this.group_id == custom_group_id))
        {
            return this;
        }

        if (this.nodes == null) { return null; }

        for (int j = 0; j < Count(); j++)
        {
            YUI_Control_Tree_Node r = this.nodes[j].By_Id_And_Group_Id(custom_id, custom_group_id);
            if (r != null) { return r; }
        }
        return null;
    }

    /// <summary>
    /// The new child gets this node as its parent and is appended after any existing children; it
    /// is not a group until Set_Group is called, as AddGroup does.
    /// </summary>
    public YUI_Control_Tree_Node Add(string custom_id = "", string custom_title = "", string custom_sub_title = "", string custom_icon = "")
    {
        YUI_Control_Tree_Node r = new YUI_Control_Tree_Node(this);
        r.id = custom_id;
        r.title = custom_title;
        r.sub_title = custom_sub_title;
        Force_Nodes();
        this.nodes.Add(r);
        return r;
    }

    public YUI_Control_Tree_Node AddGroup(string custom_id = "", string custom_title = "", string custom_sub_title = "",
                                          string custom_icon = "")
    {
        YUI_Control_Tree_Node r = Add(custom_id, custom_title, custom_sub_title, custom_icon);
        r.Set_Group(true);
        return r;
    }

    public void Set_Group(bool value = true)
    {
        this.is_group = value;
    }

    /// <summary>
    /// Orders the children by sorting_text (ordinal); with is_nodes their own children are sorted
    /// too, at every depth.
    /// </summary>
    public void Sort(bool is_nodes = false)
    {
        if (this.nodes == null) { return; }
        // List.Sort is not stable, so children with equal sorting_text may change their relative
        // order.
        this.nodes.Sort((a, b) => string.CompareOrdinal(a.sorting_text, b.sorting_text));
        if (!is_nodes) { return; }
        for (int j = 0; j < Count(); j++)
        {
            this.nodes[j].Sort(true);
        }
    }
}
