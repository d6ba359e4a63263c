/*
 * Keeps a graph of walkable nodes on the XZ plane for pathfinding. Nodes are matched or created by
 * position, numbered with Set_Unique_Node_Ids_For_All_Nodes, and linked either directly in
 * linked_nodes or through the comma-separated uid text in linked_nodes_csv, which
 * Decode_CSV_Links_Into_Real_Links turns back into references. The per-search fields step_index,
 * accumulated_distance and generation are cleared by Reset on one node or on the whole list. Every
 * lookup is a linear scan of the list.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

/////////////////////////////////////////////////////////////////////////////////////////////////////////////
//
// YNAV_Pathfinder_Node
//
/////////////////////////////////////////////////////////////////////////////////////////////////////////////
public class YNAV_Pathfinder_Node
{
    // Serializable
    public int uid = -1;                                                //* Unique node ID, this MUST be unique per node, and always positive
    public string owner_object_id = "";
    public double accumulated_distance = double.NaN;
    public double x = double.NaN;
    public double z = double.NaN;
    public double elevation = double.NaN;
    public List<YNAV_Pathfinder_Node> linked_nodes = new List<YNAV_Pathfinder_Node>();
    /// <summary>
    /// Get_Comma_Separated_Links_UIDs writes this format from linked_nodes, and
    /// Decode_CSV_Links_Into_Real_Links rebuilds linked_nodes from it.
    /// </summary>
    public string linked_nodes_csv = ""; // The string equivalent of all IDs of all nodes that this node can walk to (general path, not specific to an NPC)

    // Pathfinding
    public object owner_object = null;
    public int step_index = -1;
    public long generation = -1;

    // General
    public bool is_mouse_over = false;

    /// <summary>
    /// Only the search fields go back to their defaults; position, uid, owner and links stay as
    /// they are.
    /// </summary>
    public void Reset()
    {
        try
        {
            this.step_index = -1;
            this.accumulated_distance = double.NaN;
            this.generation = -1;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    public double DistanceToXZ(double other_x, double other_z)
    {
        double ox = this.x - other_x;
        double oz = this.z - other_z;
        return Math.Sqrt((ox * ox) + (oz * oz));
    }

    public double DistanceTo(YNAV_Pathfinder_Node other_node) { return DistanceToXZ(other_node.x, other_node.z); }

    /// <summary>
    /// Links are compared by reference and in one direction only, so a link from other_node back to
    /// this node is not seen here.
    /// </summary>
    public bool is_There_A_Link_Between(YNAV_Pathfinder_Node other_node)
    {
        try
        {
            if (other_node == null) { return false; }

            for (int i = 0; i < this.linked_nodes.Count; i++)
            {
                if (this.linked_nodes[i] == other_node) { return true; }
            }

            return false;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// Links with uids 1000000 and 1000002 give "1000000,1000002"; a node with no links gives an
    /// empty string.
    /// </summary>
    public string Get_Comma_Separated_Links_UIDs()
    {
        try
        {
            string ret = "";
            for (int i = 0; i < this.linked_nodes.Count; i++)
            {
                YNAV_Pathfinder_Node link= this.linked_nodes[i];
                if (i > 0)
                {
                    ret += "," + link.uid.ToString();
                }
                else
                {
                    ret += link.uid.ToString();
                }
            }
            return ret;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }
}

public class YNAV_Pathfinder_Node_List
{
    public List<YNAV_Pathfinder_Node> list = new List<YNAV_Pathfinder_Node>();

    public void Reset()
    {
        try
        {
            foreach (YNAV_Pathfinder_Node node in this.list)
            {
                node.Reset();
            }
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// The match is per axis, a square of half-width precision rather than a radius: with precision
    /// 0.5 a node 0.4 off on both X and Z, about 0.57 away, still matches.
    /// </summary>
    public YNAV_Pathfinder_Node Find_By_XZ(double x, double z, double precision)
    {
        try
        {
            // We must go top to bottom because bottom nodes are newer, and, in case of nodes in the same X,Z space, we want to favor newer nodes
            for (int i = this.list.Count - 1; i >= 0; i--)
            {
                YNAV_Pathfinder_Node node = this.list[i];
                if ((Math.Abs(node.x - x) <= precision) && (Math.Abs(node.z - z) <= precision)) { return node;  }
            }

            return null;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// A node created here keeps uid -1 and has no links. It is appended at the end of the list, so
    /// later Find_By_XZ calls near this point return it ahead of older nodes.
    /// </summary>
    public YNAV_Pathfinder_Node Force_By_XZRef(double x, double z, object reference_for_new_nodes, double precision)
    {
        try
        {
            YNAV_Pathfinder_Node ret = Find_By_XZ(x, z, precision);
            if (ret != null ) { return ret;  }

            // Create a new node
            ret = new YNAV_Pathfinder_Node();
            ret.x = x;
            ret.z = z;
            ret.elevation = 0; // as XML loading gives when "e" is absent
            ret.owner_object = reference_for_new_nodes;

            this.list.Add(ret);

            return ret;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// The strict comparison keeps the earliest node on ties, and a node whose distance is NaN
    /// never replaces the current nearest.
    /// </summary>
    public YNAV_Pathfinder_Node Find_Nearest_By_XZ(double x, double z)
    {
        try
        {
            if (this.list.Count == 0) { return null; }
            if (this.list.Count == 1) { return this.list[0]; }

            double nearest = this.list[0].DistanceToXZ(x, z);
            YNAV_Pathfinder_Node nearest_node = this.list[0];
            for (int i = 1; i < this.list.Count; i++)
            {
                YNAV_Pathfinder_Node node = this.list[i];
                double current = node.DistanceToXZ(x, z);
                if (current < nearest)
                {
                    nearest = current;
                    nearest_node = node;
                }
            }
            return nearest_node;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// The first node with the uid wins. A uid of -1 matches the first node that has not been
    /// numbered yet.
    /// </summary>
    public YNAV_Pathfinder_Node Find_By_UID(int uid)
    {
        try
        {
            foreach (YNAV_Pathfinder_Node node in this.list)
            {
                if (node.uid == uid) { return node; }
            }
            return null;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// A null or empty id returns null at once, so nodes left with the default empty
    /// owner_object_id are never found through this method.
    /// </summary>
    public YNAV_Pathfinder_Node Find_By_Object_ID(string oid)
    {
        try
        {
            if (oid == null) { return null; }
            if (oid == "") { return null; }

            foreach (YNAV_Pathfinder_Node node in this.list)
            {
                if (node.owner_object_id == oid) { return node; }
            }
            return null;
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }

    /// <summary>
    /// Numbers nodes in list order from 1000000 upward; three nodes get 1000000, 1000001 and
    /// 1000002. Existing uids are overwritten, so link text taken from
    /// Get_Comma_Separated_Links_UIDs before this call still names the old uids.
    /// </summary>
    public void Set_Unique_Node_Ids_For_All_Nodes()
    {
        try
        {
            int last_id = 1000000;
            for (int i = 0; i < this.list.Count; i++)
            {
                this.list[i].uid = last_id;
                last_id++;
            }
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }

    }

    public void Decode_CSV_Links_Into_Real_Links()
    {
        try
        {
            for (int i = 0; i < this.list.Count; i++)
            {
                YNAV_Pathfinder_Node node = this.list[i];

                // Clearing first makes repeated calls rebuild each node's links instead of
                // appending duplicates.
                node.linked_nodes.Clear();

                if (node.linked_nodes_csv != null)
                    if (node.linked_nodes_csv != "")
                        foreach (string s in node.linked_nodes_csv.Split(','))
                        {
                            // Text that is not a number makes Convert.ToInt32 throw, which ends
                            // the whole decode; nodes already handled keep their rebuilt links. A
                            // uid with no matching node is skipped by the null check. Each uid is
                            // resolved by a full scan in Find_By_UID.
                            int uid = Convert.ToInt32(s);
                            YNAV_Pathfinder_Node link = Find_By_UID(uid);
                            if (link != null)
                            {
                                node.linked_nodes.Add(link);
                            }
                        }
            }
        }
        catch (Exception e) { throw new Exception(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + e.Message); }
    }
}
