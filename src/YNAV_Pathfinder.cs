/*
 * Finds a route through a graph of linked nodes and turns it into drawable geometry. Generate_Path
 * spreads accumulated distances out from a start node one step layer at a time, calling Advance
 * until a pass changes nothing. Decode_Path_ByDistanceMatch then walks back from the finish
 * through neighbours one step lower, filling path and path_as_points. A Generate_Spline variant
 * turns those into path_spline, and the mesh builders stamp copies of path_mesh_point or
 * path_mesh_arrow along it into path_mesh, recording direction_points, which Get_Results gathers
 * into a separate object. A method that fails rethrows a new Exception whose message is prefixed
 * with the class and method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class YNAV_Pathfinder
{
    /// <summary>
    /// Counter stamped into a node's generation whenever its distance is set; Generate_Path
    /// restarts it at 1 and each successful relaxation in Advance increments it first, so later
    /// updates carry larger numbers.
    /// </summary>
    public long UID;
    /// <summary>
    /// Set to true by both mesh builders as soon as they clear path_mesh, even when they then
    /// return early; nothing in this class sets it back to false.
    /// </summary>
    public bool path_mesh_was_updated; //to prevent race conditions of multithreaded/delayed calls

    /// <summary>
    /// Upper bound on the markers Generate_Path_Mesh_As_Arrows places; on a longer spline the
    /// markers are spread further apart instead of growing in number.
    /// </summary>
    public int settings_maximum_number_of_points_in_resulting_path = 1000;

    public YNAV_Pathfinder_Node_List nodes = new YNAV_Pathfinder_Node_List();

    /// <summary>
    /// Segments of the decoded route, each from a node to its predecessor, in order from the decode
    /// start back toward the search start, labelled with the distance at the node they leave.
    /// </summary>
    public YNAV_Barrier_Line_List path = new YNAV_Barrier_Line_List();
    /// <summary>
    /// Node positions of the decoded route in the same order as path; x, y and z hold x, elevation
    /// and z, and the fourth component holds the node's accumulated distance.
    /// </summary>
    public List<YVector> path_as_points = new List<YVector>();

    public YSpline path_spline = new YSpline("");


    /// <summary>
    /// YNAV_Pathfinder_Thread sets this to -1 just before it builds a new route.
    /// </summary>
    public float path_mesh_scale = -1f; //dots need to be regenerated when distance changes

    /// <summary>
    /// Output mesh that both mesh builders clear and refill; path_mesh_point and path_mesh_arrow
    /// below are templates that are cloned, scaled and moved for each marker.
    /// </summary>
    public YTriangle_Mesh path_mesh = new YTriangle_Mesh(0);
    public YTriangle_Mesh path_mesh_point = new YTriangle_Mesh(0);
    public YTriangle_Mesh path_mesh_arrow = new YTriangle_Mesh(0);

    public double metrics_path_length;
    public string metrics_path_length_human_readable = "0m";

    public double metrics_path_seconds;
    public string metrics_path_seconds_human_readable = "0s";

    public YTriangle_Mesh user_mesh_reference { get; set; }
    public double user_x;
    public double user_z;
    public bool is_active;

    /// <summary>
    /// Position, size and rotation of each marker placed by Generate_Path_Mesh_As_Arrows; cleared
    /// at the start of each run and read by Get_Results.
    /// </summary>
    protected List<YNAV_Pathfinder_Direction_Point> direction_points = new List<YNAV_Pathfinder_Direction_Point>();

    public YNAV_Pathfinder()
    {
        try
        {
            user_mesh_reference = null;
        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }



    /// <summary>
    /// Same relaxation pass as Advance, but with no finish node to skip: every node at the current
    /// step spreads to all of its neighbours.
    /// </summary>
    public bool Advance_pre20230904(int current_step_index)
    {
        try
        {

            bool is_generation_increase_made = false;



            for (int i = 0; i < nodes.list.Count; i++)
            {
                YNAV_Pathfinder_Node n1 = nodes.list[i];



                if (n1.step_index == current_step_index)
                {


                    for (int j = 0; j < n1.linked_nodes.Count; j++)
                    {
                        YNAV_Pathfinder_Node n2 = n1.linked_nodes[j];


                        if (double.IsNaN(n2.accumulated_distance))
                        {

                            UID++;

                            n2.step_index = current_step_index + 1;
                            n2.accumulated_distance = n1.accumulated_distance + n1.DistanceTo(n2);
                            n2.generation = UID;

                            is_generation_increase_made = true;

                        }

                        else
                        {
                            double new_distance = n1.accumulated_distance + n1.DistanceTo(n2);

                            if (new_distance < n2.accumulated_distance)
                            {

                                UID++;

                                n2.step_index = current_step_index + 1;
                                n2.accumulated_distance = new_distance;
                                n2.generation = UID;

                                is_generation_increase_made = true;

                            }

                        }




                    }








                }

            }


            return is_generation_increase_made;


        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    /// <summary>
    /// One relaxation pass. Each node whose step_index equals current_step_index, except
    /// final_node, offers each linked neighbour its own distance plus the link length. A neighbour
    /// takes the offer if it has no distance yet (NaN) or the offer is strictly shorter, and then
    /// moves to step current_step_index + 1. Returns true if any neighbour changed. Nodes moved in
    /// this pass carry the next step index, so the same pass does not expand them again.
    /// </summary>
    public bool Advance(int current_step_index, YNAV_Pathfinder_Node final_node)
    {
        try
        {

            bool is_generation_increase_made = false;



            for (int i = 0; i < nodes.list.Count; i++)
            {
                YNAV_Pathfinder_Node n1 = nodes.list[i];

                if (n1 != final_node) //prohibit going further then finish node we are looking for
                {

                if (n1.step_index == current_step_index)
                {


                    for (int j = 0; j < n1.linked_nodes.Count; j++)
                    {
                        YNAV_Pathfinder_Node n2 = n1.linked_nodes[j];


                        if (double.IsNaN(n2.accumulated_distance))
                        {

                            UID++;

                            n2.step_index = current_step_index + 1;
                            n2.accumulated_distance = n1.accumulated_distance + n1.DistanceTo(n2);
                            n2.generation = UID;

                            is_generation_increase_made = true;

                        }

                        else
                        {
                            double new_distance = n1.accumulated_distance + n1.DistanceTo(n2);

                            // Only a strictly shorter distance replaces the old one, so
                            // equal-length alternatives never overwrite a node, and the repeated
                            // passes in Generate_Path end once no distance can drop.
                            if (new_distance < n2.accumulated_distance)
                            {

                                UID++;

                                n2.step_index = current_step_index + 1;
                                n2.accumulated_distance = new_distance;
                                n2.generation = UID;

                                is_generation_increase_made = true;

                            }

                        }




                    }








                }
                
                }

            }


            return is_generation_increase_made;


        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    /// <summary>
    /// Looks up nodes for both positions with Find_By_XZ (last argument 0), searches from the first
    /// to the second, then decodes back from the second. The decoder runs whatever Generate_Path
    /// returned, and the method returns true unless something throws.
    /// </summary>
    public bool Generate_Path_By_XZ(double from_x, double to_x, double from_z, double to_z)
    {
        try
        {

            YNAV_Pathfinder_Node n1 = nodes.Find_By_XZ(from_x, from_z, 0);
            YNAV_Pathfinder_Node n2 = nodes.Find_By_XZ(to_x, to_z, 0);


            Generate_Path(n1, n2);
            Decode_Path_ByDistanceMatch(n2, true);



            return true;



        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }






    public bool Generate_Path(YNAV_Pathfinder_Node node_start, YNAV_Pathfinder_Node node_finish)
    {
        try
        {


            // Reset and UID = 1 run before the argument checks, so they take effect even when the
            // call then returns false.
            nodes.Reset();
            UID = 1;



            if (node_start == null) { return false; }
            if (node_finish == null) { return false; }

            if (node_start == node_finish) { return false; } //start = finish



            // The start gets distance 0 at step 1, the layer the first Advance pass expands.
            node_start.accumulated_distance = 0;
            node_start.step_index = 1;
            node_start.generation = UID;




            int step = node_start.step_index;
            bool i = Advance(step, node_finish);

            step++;
            // Example with links A-B 3, A-C 1 and C-B 1, starting at A: pass 1 gives B 3 and C 1
            // at step 2; pass 2 expands C and lowers B to 2 at step 3; pass 3 expands B, changes
            // nothing and returns false, which ends the loop.
            while (i)
            {
                i = Advance(step, node_finish);


                step++;
            }



            // A finish still at NaN was never offered a distance, so no chain of links reached it
            // from the start.
            if (double.IsNaN(node_finish.accumulated_distance)) { return false; } //path wasn't generated





            return true;



        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }




    /// <summary>
    /// Replaces path_spline with a plain polyline of the path segments at height 0: the first
    /// segment's from point, then the to point of every segment, so n segments give n + 1 points.
    /// An empty path leaves a new, empty spline.
    /// </summary>
    public void Generate_Spline_Simple()
    {

        path_spline = new YSpline("");
        if (path.list.Count <= 0) { return; } //no points in path

        path_spline.Set_Size(path.list.Count + 1);

        for (int i = 0; i < path.list.Count; i++)
        {

            if (i == 0)
            {
                path_spline.points[i] = new YVector((float)path.list[i].x_from, 0, (float)path.list[i].z_from, 0);
            }

            path_spline.points[i + 1] = new YVector((float)path.list[i].x_to, 0, (float)path.list[i].z_to, 0);

        }



    }
    /// <summary>
    /// Builds path_spline from path_as_points. When a custom world position is given, the final
    /// path point is replaced by the average of that position and the last two path points, and the
    /// position itself is appended. Each is skipped if it matches the previous point in x and z.
    /// Example: points (0,0), (10,0), (20,10) and position (30,0) give (0,0), (10,0), (20,3.33),
    /// (30,0).
    /// </summary>
    public void Generate_Spline(double distance_criteria, double custom_world_start_x = double.NaN, double custom_world_start_z = double.NaN)
    {
        try
        {


            path_spline.Clear();
            // With fewer than two points, path_spline is left cleared.
            if (path_as_points.Count <= 1) { return; } //no points in path




            List<YVector> list = new List<YVector>();


            for (int i = 0; i < path_as_points.Count - 1; i++)
            {
                YVector p = path_as_points[i];
                list.Add(p);
            }



            // Despite the names, last holds the second-to-last point and before_last the final
            // one; before_last is re-added unchanged only when no position is given.
            YVector last = path_as_points[path_as_points.Count - 2];
            YVector before_last = path_as_points[path_as_points.Count - 1];
            if (double.IsNaN(custom_world_start_x) || double.IsNaN(custom_world_start_z))
            {

                list.Add(before_last);

            }
            else
            {
                YVector dot = new YVector((float)custom_world_start_x, 0, (float)custom_world_start_z, 0);
                YVector artificial = new YVector((float)((dot.x + last.x + before_last.x) / 3),0,(float)((dot.z + last.z + before_last.z) / 3),0);

                if (artificial.x != list[list.Count - 1].x || artificial.z != list[list.Count - 1].z)
                {
                    list.Add(artificial);
                }

                if (dot.x != list[list.Count - 1].x || dot.z != list[list.Count - 1].z)
                {
                    list.Add(dot);
                }

            }




            //prep points for movement

            YSpline simple = new YSpline("");
            simple.Create_CTML_From_List_Of_YVectors(list, false, false);


            double length = simple.Get_CTML_Spline_Length_Straight_XZ();

            // Resamples into path_spline with a spacing of one seventh of the average gap per
            // input point: a straight length of 70 over 4 points gives 70 / 4 / 7 = 2.5.
            simple.Saturate_Points_CTML_Spline_XZ(path_spline, length / (double)(list.Count) / 7d);


        }
        catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    /// <summary>
    /// Builds path_spline from the path segments instead of path_as_points. Long segments are cut
    /// into equal pieces no longer than distance_criteria, a custom world position is optionally
    /// appended, and the points are then resampled into path_spline with equal spacing.
    /// </summary>
    public void Generate_Spline_Vanilla(double distance_criteria, double custom_world_start_x = double.NaN, double custom_world_start_z = double.NaN)
    {
        try
        {


            path_spline.Clear();



            List<YVector> list = new List<YVector>();

            for (int i = 0; i < path.list.Count; i++)
            {
                YNAV_Barrier_Line path_piece = path.list[i]; //node a - node b

                  // The first segment starts at the finish node, so its from point opens the list.
                  if (i == 0) //tour start
                  {
                      list.Add(new YVector((float)path_piece.x_from, 0, (float)path_piece.z_from, 0));
                  }


                double length = path_piece.Get_Length_XZ();

                // A segment exactly distance_criteria long is kept whole.
                if (length <= distance_criteria)
                {
                    //add as is
                    list.Add(new YVector((float)path_piece.x_to, 0, (float)path_piece.z_to, 0));

                }
                else
                {
                    //split into chunks shorter than criteria


                    float int_division_check = (float)Math.Floor(length / (double)distance_criteria) + 1f;



                    // The piece count is floor(length / criteria) + 1: length 35 with criteria 15
                    // gives 3, adding points at 1/3, 2/3 and the end, about 11.7 apart. Starting j
                    // at 1 skips the segment's start point, which is already in the list.
                    for (int j = 1; j <= int_division_check; j++)
                    {

                        double normalized_split = ((double)j / (double)int_division_check);

                        YVector v_new = new YVector((float)path_piece.Interpolate_X(normalized_split),0,(float)path_piece.Interpolate_Z(normalized_split),0);

                        list.Add(v_new);



                    }


                }
            }

            // With one point or none, nothing is built and path_spline stays cleared.
            if (list.Count <= 1) { list = null;  return; } //no points in path




            //ad end point for seamless
            if (!double.IsNaN(custom_world_start_x) && !double.IsNaN(custom_world_start_z))
            {
                list.Add(new YVector((float)custom_world_start_x, 0, (float)custom_world_start_z, 0));
            }




            //prep points for movement

            YSpline simple = new YSpline("");
            simple.Set_Size(list.Count);

            for (int i = 0; i < list.Count; i++)
            {
                simple.points[i] = list[i];
            }
            
            simple.Append_Border_Points_For_CTML_Spline();

            simple.Generate_equal_space_ctml_spline(path_spline, 1024, 1024);




            simple.Clear();
            simple = null;


            list = null;


        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }



    /// <summary>
    /// Walks back from node_finish one step at a time, recursing into the chosen neighbour and
    /// appending a segment each time; is_start clears path only on the first call. Candidates are
    /// neighbours that have a distance, are not farther and sit exactly one step lower. Of these,
    /// it keeps the one whose distance gap differs least from the link length. Recursion ends once
    /// no neighbour is one step lower. Only path is filled, not path_as_points.
    /// </summary>
    public void Decode_Path(YNAV_Pathfinder_Node node_finish, bool is_start)
    {
        try
        {


            if (is_start) { path.list.Clear(); }



            YNAV_Pathfinder_Node best = null;


            for (int i = 0; i < node_finish.linked_nodes.Count; i++)
            {
                YNAV_Pathfinder_Node check = node_finish.linked_nodes[i];


                if (double.IsNaN(check.accumulated_distance)) { continue; }
                if (check.accumulated_distance > node_finish.accumulated_distance) { continue; } //we are looking for previous part of path
                if (check.step_index != (node_finish.step_index - 1)) { continue; } //generation should be off by 1



                if (best == null)
                {
                    best = check;
                    continue;
                }

                // Among the candidates, this keeps the one whose gap in accumulated distance best
                // matches its link length.
                if (Math.Abs(Math.Abs(node_finish.accumulated_distance - check.accumulated_distance) - node_finish.DistanceTo(check)) < Math.Abs(Math.Abs(node_finish.accumulated_distance - best.accumulated_distance) - node_finish.DistanceTo(best)))
                {
                    best = check;
                    continue;
                }



            }





        // The fallback drops the distance check and takes the first neighbour that is one step
        // lower.
        if (best == null) //if stuck, just find a way
        {

            for (int i = 0; i < node_finish.linked_nodes.Count; i++)
            {
                YNAV_Pathfinder_Node check = node_finish.linked_nodes[i];

                if (double.IsNaN(check.accumulated_distance)) { continue; }
                if (check.step_index != (node_finish.step_index - 1)) { continue; } //generation should be off by 1

                if (best == null)
                {
                    best = check;
                    break;
                }

            }

        }



        if (best != null)
        {
            // Each segment runs from the current node to its predecessor and is labelled with the
            // current node's distance to one decimal, such as 12.3m.
            path.Add_New(node_finish.x, best.x, node_finish.z, best.z, node_finish.accumulated_distance.ToString("0.0") + "m");
            Decode_Path(best, false);
        }






        }
        catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
    /// <summary>
    /// Walks back from node_finish like Decode_Path but also fills path_as_points, starting with
    /// node_finish itself when is_start is true. A neighbour whose distance gap equals the link
    /// length within a ratio of 1 ± 0.000001 is one whose distance plus the link gives
    /// node_finish's distance, so it is taken at once. Example: node_finish at 10 with a neighbour
    /// at 7 linked by 3 gives 3 / 3 = 1. Without such a match, it keeps the candidate with the
    /// largest gap, then uses the same first-found fallback as Decode_Path.
    /// </summary>
    public void Decode_Path_ByDistanceMatch(YNAV_Pathfinder_Node node_finish, bool is_start)
    {
        try
        {


            if (is_start) 
            { 
                path.list.Clear();
                path_as_points.Clear();
                path_as_points.Add(new YVector((float)node_finish.x, (float)node_finish.elevation, (float)node_finish.z, (float)node_finish.accumulated_distance));
            }

            YNAV_Pathfinder_Node best = null;

            for (int i = 0; i < node_finish.linked_nodes.Count; i++)
            {



                YNAV_Pathfinder_Node check = node_finish.linked_nodes[i];

                if (double.IsNaN(check.accumulated_distance)) { continue; }
                if (check.accumulated_distance > node_finish.accumulated_distance) { continue; } //we are looking for previous part of path
                if (check.step_index != (node_finish.step_index - 1)) { continue; } //generation should be off by 1



                //how close distances to finish are of node to node
                {
                    double distance_gap_nodes = node_finish.DistanceTo(check);
                    double distance_gap_custom = Math.Abs(node_finish.accumulated_distance - check.accumulated_distance);

                    // A zero-length link would divide by zero, so it skips the match test and can
                    // only be picked as an ordinary candidate.
                    if (distance_gap_nodes != 0)
                    {
                        double d = distance_gap_custom / distance_gap_nodes;

                        if (d >= 0.999999 && d <= 1.000001)
                        {
                            best = check; //straight on
                            YVector v = new YVector((float)best.x, (float)best.elevation, (float)best.z, (float)best.accumulated_distance);
                            path_as_points.Add(v);
                            path.Add_New(node_finish.x, best.x, node_finish.z, best.z, node_finish.accumulated_distance.ToString("0.0") + "m");

                            Decode_Path_ByDistanceMatch(best, false);
                            // Returning right after the recursion stops this loop from adding a
                            // second predecessor.
                            return;
                        }
                    }
                }

                if (best == null)
                {
                    best = check;
                    continue;
                }

                // Here the larger gap wins, whereas Decode_Path keeps the gap closest to the link
                // length.
                if (Math.Abs(node_finish.accumulated_distance - check.accumulated_distance) > Math.Abs(node_finish.accumulated_distance - best.accumulated_distance))
                {
                    best = check;
                    continue;
                }



            }


            if (best == null) //if stuck, just find a way
            {

                for (int i = 0; i < node_finish.linked_nodes.Count; i++)
                {
                    YNAV_Pathfinder_Node check = node_finish.linked_nodes[i];

                    if (double.IsNaN(check.accumulated_distance)) { continue; }
                    if (check.step_index != (node_finish.step_index - 1)) { continue; } //generation should be off by 1

                    if (best == null)
                    {
                        best = check;
                        break;
                    }

                }
                
            }



            if (best != null)
            {
                YVector v = new YVector((float)best.x, (float)best.elevation, (float)best.z, (float)best.accumulated_distance);
                path_as_points.Add(v);
                path.Add_New(node_finish.x, best.x, node_finish.z, best.z, node_finish.accumulated_distance.ToString("0.0") + "m");
                Decode_Path_ByDistanceMatch(best, false);
            }






        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }



    /// <summary>
    /// Clearing first means that a null node, or one not named "nodes", leaves an empty graph and
    /// no path. Each child becomes one node read from uid, oid, x, z, e and c, looked up as a child
    /// node or attribute; a missing uid becomes -1.
    /// </summary>
    public void Load_From_Xml_Node(System.Xml.XmlNode node)
    {
        try
        {


            nodes.list.Clear();
            path.list.Clear();




            if (node == null) { return; } //nothing to load
            if (node.Name != "nodes") { return; }



            foreach (System.Xml.XmlNode child in node.ChildNodes)
            {

                YNAV_Pathfinder_Node n = new YNAV_Pathfinder_Node();


                n.uid = Convert.ToInt32(YXML.Get_String_Node_Or_Attribute(child, "uid", "-1"));
                // Only the owner id text is loaded; the object reference is left null.
                n.owner_object = null;
                n.owner_object_id = YXML.Get_String_Node_Or_Attribute(child, "oid", "");
                n.x = YVector.StringToFloatInvariantD(YXML.Get_String_Node_Or_Attribute(child, "x"), 0);
                n.z = YVector.StringToFloatInvariantD(YXML.Get_String_Node_Or_Attribute(child, "z"), 0);
                n.elevation = YVector.StringToFloatInvariantD(YXML.Get_String_Node_Or_Attribute(child, "e"), 0);
                n.linked_nodes_csv = YXML.Get_String_Node_Or_Attribute(child, "c");

                nodes.list.Add(n);
            }

            // Runs after the loop, so every node is in the list before the link text is turned
            // into node references.
            nodes.Decode_CSV_Links_Into_Real_Links(); // CSV to REAL links




        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }



    /// <summary>
    /// Fills path_mesh with copies of path_mesh_point spaced along path_spline. The count is
    /// round(length / (point_size + gap_size)), and the loop runs from 0 to count inclusive, so
    /// count + 1 copies land at parameters i / count, covering both ends. Example: length 30 with
    /// sizes 1 and 2 gives 11 copies. Each copy is scaled by point_size and lifted to y = 2 *
    /// point_size.
    /// </summary>
    public void Generate_Path_Mesh_As_Points(float point_size = 1, float gap_size = 2)
    {
        try
        {

            // Without a template there is nothing to copy, so path_mesh is left as it was.
            if (path_mesh_point == null) { return; }
            if (path_mesh_point.triangles.Count <= 0) { return; }


            if (path_mesh == null) { path_mesh = new YTriangle_Mesh(0); }
            path_mesh.Clear();
            // The mesh counts as updated once cleared, even if an empty spline makes the method
            // return on the next check.
            path_mesh_was_updated = true;




            //based on path spline length
            if (path_spline.points_count <= 0) { return; }





            int count = (int)Math.Round(path_spline.Get_ctml_spline_length(1024) / (point_size + gap_size));
            // A spline shorter than half a spacing still gets count 1, which places copies at both
            // ends.
            if (count <= 0) { count = 1; }

            for (int i = 0; i <= count; i++)
            {
                YVector v = path_spline.Get_Spline_CTML((double)i / (double)count);

                YTriangle_Mesh new_mesh = path_mesh_point.Clone();
                new_mesh.Scale_Self(new YVector(point_size, point_size, point_size, 0));
                new_mesh.Translate_XYZ_Self(new YVector(v.x, point_size * 2, v.z, 0));

                path_mesh.Append_Mesh(new_mesh);

                new_mesh.Clear();
                new_mesh = null;
            }


        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }    
    /// <summary>
    /// Like Generate_Path_Mesh_As_Points, but resamples path_spline to equal spacing first and
    /// places count markers at parameters 0, 1/count and so on up to (count-1)/count, so none sits
    /// exactly at the end. The first marker is a copy of the point mesh; each later one is an arrow
    /// turned to the local direction. Each marker's position, size and rotation also go into
    /// direction_points. Example: length 300 with size 2 and gap 4 gives count 50, with markers
    /// every 0.02.
    /// </summary>
    public void Generate_Path_Mesh_As_Arrows(float point_size = 1, float gap_size = 2)
    {
        try
        {



            // Cleared before the template checks, so an early return leaves no markers from an
            // earlier run.
            direction_points.Clear();



            if (path_mesh_arrow == null) { return; }
            if (path_mesh_arrow.triangles.Count <= 0) { return; }


            if (path_mesh == null) { path_mesh = new YTriangle_Mesh(0); }
            path_mesh.Clear();
            path_mesh_was_updated = true;




            //based on path spline length
            if (path_spline.points_count <= 0) { return; }



            YSpline path_spline_EQUAL = new YSpline("");

            // Markers are placed at equal parameter steps, so they are read from this equally
            // spaced copy rather than from path_spline.
            path_spline.Generate_equal_space_ctml_spline(path_spline_EQUAL, 1024, 1024);



            int count = (int)Math.Round(path_spline_EQUAL.Get_ctml_spline_length(1024) / (point_size + gap_size));
            if (count <= 0) { count = 1; }



            if (count > settings_maximum_number_of_points_in_resulting_path)
            {
                count = settings_maximum_number_of_points_in_resulting_path;
            }





            for (int i = 0; i <= count - 1; i++)
            {


                YNAV_Pathfinder_Direction_Point new_direction_point;
                new_direction_point = new YNAV_Pathfinder_Direction_Point();

                double dir_calc_split = ((double)i / (double)count);
                if (dir_calc_split > 1) { dir_calc_split = 1; }
                else if (dir_calc_split < 0) { dir_calc_split = 0; }



                YVector dot_position = path_spline_EQUAL.Get_Spline_CTML((double)dir_calc_split);




                //need rotation and normal vector
                new_direction_point.x = (float)dot_position.x;
                new_direction_point.z = (float)dot_position.z;

                new_direction_point.s = point_size;




                YTriangle_Mesh new_mesh = null;






                if (i == 0) //barrier marker instead of the arrow
                {
                    new_mesh = path_mesh_point.Clone();
                }
                else
                {
                    new_mesh = path_mesh_arrow.Clone();

                    // The direction is sampled over a parameter span of 0.15 / count, a small
                    // fraction of the step between markers.
                    YVector spline_direction = path_spline_EQUAL.Get_Direction_Vector((float)dir_calc_split, (float)(0.15 / (double)count));







                    float spline_direction_azimuth = spline_direction.Get_Azimuth_XZ();
                    // The mesh turns by π minus the azimuth about the vertical axis; r stores the
                    // negation of that same angle.
                    new_mesh.Rotate_AY_3D_Self(-spline_direction_azimuth + Math.PI); //rotate up axis, better direction


                    new_direction_point.r = -(float)(-spline_direction_azimuth + Math.PI);
                }


                new_mesh.Scale_Self(new YVector(point_size, point_size, point_size, 0));
                // Markers sit at y = point_size here, half the lift used by
                // Generate_Path_Mesh_As_Points.
                new_mesh.Translate_XYZ_Self(new YVector(dot_position.x, point_size, dot_position.z, 0));

                path_mesh.Append_Mesh(new_mesh);

                new_mesh.Clear();
                new_mesh = null;





                direction_points.Add(new_direction_point);
            }







            path_spline_EQUAL.Clear();
            path_spline_EQUAL = null;








        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    /// <summary>
    /// Gathers the current spline, meshes, metrics, spline bounds and direction points into a new
    /// YNAV_Pathfinder_Results, taking the spline and meshes through Clone. tag is the current
    /// local time in the round-trip "o" format.
    /// </summary>
    public YNAV_Pathfinder_Results Get_Results()
    {
        try
        {

            YNAV_Pathfinder_Results r = new YNAV_Pathfinder_Results();

            r.tag = DateTime.Now.ToString("o");


            if (path_spline != null) { r.path_spline = this.path_spline.Clone(); }
            else { r.path_spline = null;  }


            if (path_mesh_point != null) { r.path_mesh_point = this.path_mesh_point.Clone(); }
            else { r.path_mesh_point = null; }


            if (path_mesh_arrow != null) { r.path_mesh_arrow = this.path_mesh_arrow.Clone(); }
            else { r.path_mesh_arrow = null; }


            if (path_mesh != null) { r.path_mesh = this.path_mesh.Clone(); }
            else { r.path_mesh = null; }




            r.metrics_path_length = this.metrics_path_length;
            r.metrics_path_length_human_readable = this.metrics_path_length_human_readable;
            r.metrics_path_seconds = this.metrics_path_seconds;
            r.metrics_path_seconds_human_readable = this.metrics_path_seconds_human_readable;


            r.path_spline_min = path_spline.Get_Min_Position();
            r.path_spline_max = path_spline.Get_Max_Position();



            // Entries go into r's own list one by one, so a later Clear of direction_points does
            // not empty the results.
            for (int i = 0; i < direction_points.Count; i++)
            {
                r.direction_points.Add(direction_points[i]);
            }


            return r;


        } catch (Exception e) { throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

}
