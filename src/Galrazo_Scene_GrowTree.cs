/*
 * Grows a tree from the polylines in the "grow_tree2" XML resource, then sprouts leaves on it. The
 * constructor turns every object_fatline with at least two points into a node and runs a fixed
 * pipeline. That pipeline finds parents, pads splines, pins children to parents, assigns levels
 * and growth windows, squeezes the windows into the first half of the scene, and builds leaf
 * descriptors. Render sways every spline from its saved original and extends each branch within
 * its window. After time 0.5 it rebuilds all leaves as one mesh.
 */
using System.Collections.Generic;

/// <summary>
/// Leaf placement: where on its parent spline it sits, which way it points, how it flutters, and
/// its growth window in leaf time.
/// </summary>
public class TTreeNodeLeafDescriptor {
    public YVector parent_tree_position;
    public YVector parent_tree_cross;
    public TTreeNode parent_tree { get; set; }
    public float parent_tree_alpha { get; set; }
    public float size { get; set; } = 32;
    public float cross_angle { get; set; } // direction
    public float angle_phase { get; set; } // movement phase
    public float angle_speed { get; set; } // movement speed
    public float angle_amplitude { get; set; } // movement amplitude
    public float parent_tree_size { get; set; }
    public YVector color = new YVector(1, 0, 1, 1);
    public DMS_Time_Range time_range { get; set; } = new DMS_Time_Range(0.0, 1.0);
}

/// <summary>
/// One branch: its spline, an unswayed copy that Render works from, the parent and attachment
/// parameter found by Find_Parents, and a growth window.
/// </summary>
public class TTreeNode {
    public TTreeNode parent { get; set; }
    public double parent_position { get; set; } = double.NaN;
    public double level { get; set; }
    public YSpline spline_original { get; set; }
    public YSpline spline { get; set; }
    public YEngineMeshObject meshobject { get; set; }
    public float width { get; set; } = 48;
    public float sway_x { get; set; } = 22;
    public float sway_y { get; set; } = 32.1f;
    public DMS_Time_Range growth_time = new DMS_Time_Range(0, 1);
}

public class Galrazo_Scene_GrowTree : DMS_Timed_Object {
    public List<TTreeNode> tree_nodes { get; set; } = new List<TTreeNode>();
    public List<TTreeNodeLeafDescriptor> list_leaves { get; set; } = new List<TTreeNodeLeafDescriptor>();
    public YEngineMeshObject mo_leaves { get; set; }
    public void Find_Parents() {
        try {
            int found_parents = 0;
            engine.Log("NODES TOTAL = " + tree_nodes.Count.ToString());
            for (int i = 0; i < tree_nodes.Count; i++) {
                TTreeNode n = tree_nodes[i];
                // Every node is reset first, so calling this again starts with no parents.
                n.parent = null;
                n.parent_position = 0;
                n.level = -1;
                YVector pos = n.spline.points[0];
                // Only a node whose first point has z >= 0 looks for a parent, so one starting
                // below zero stays a root. Among all other nodes, the one whose linear projection
                // of that point lies closest wins, and ties go to the earlier node.
                if (pos.z >= 0) {
                    double min_dist_square = double.MaxValue;
                    for (int j = 0; j < tree_nodes.Count; j++) {
                        if (j != i) {
                            TTreeNode o = tree_nodes[j];
                            float found_position = o.spline.Project_Linear_US(pos);
                            YVector point_on_spline = o.spline.Get_Linear_Spline(found_position);
                            float dist_sqr = pos.Distance_To_XYZ_Square(point_on_spline);
                            if (dist_sqr < min_dist_square) {
                                min_dist_square = dist_sqr;
                                n.parent = o;
                                n.parent_position = found_position;
                            }
                        }
                    }
                    if (n.parent != null) {
                        found_parents++;
                    }
                }
            }
            engine.Log("PARENTS FOUND = " + found_parents.ToString());
        } catch (System.Exception e) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
    /// <summary>
    /// Must run after Find_Parents, which reads points[0] before padding. The copy taken here
    /// replaces the constructor's clone and is what Render sways from.
    /// </summary>
    public void Expand_Splines() {
        try {
            foreach (var o in tree_nodes) {
                o.spline.Append_Border_Points_For_CTML_Spline();
                o.spline_original = o.spline.Clone();
            }
        } catch (System.Exception ex) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message); }
    }
    public void Clamp_Splines() {
        try {
            foreach (var node in tree_nodes) {
                if (node.parent != null) {
                    // Once padded, index 1 is the point pinned onto the parent spline;
                    // spline_original keeps the unpinned point.
                    node.spline.points[1] = node.parent.spline.Get_Spline_CTMLf((float)node.parent_position);
                }
            }
        } catch (System.Exception e) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
    public void Calculate_Levels() {
        try {
            foreach (var node in tree_nodes) {
                // Parentless nodes become level-0 roots growing over the full 0 to 1 window; all
                // others start at -1.
                node.level = -1;
                if (node.parent == null) {
                    node.level = 0;
                    node.growth_time.Set_Range(0, 1);
                }
            }
            int found_level_for = 0;
            // Four passes carry levels down from the roots, at least four levels deep; deeper ones
            // depend on list order. Children already reached are re-assigned with a fresh random
            // duration every pass, and found_level_for counts repeats.
            for (int safe_crawl = 0; safe_crawl < 4; safe_crawl++) {
                foreach (var node in tree_nodes) {
                    if (node.level >= 0) {
                        foreach (var destination_node in tree_nodes) {
                            if (destination_node.parent == node) {
                                // A child is thinner the further out it attaches: parent width 48
                                // and parent_position 0.5 give 48 * 0.5 * 0.75 = 18. Its window
                                // starts at the parent's window sampled at that position and lasts
                                // 1 to 1.2.
                                destination_node.width = (float)(node.width * (1 - destination_node.parent_position)) * 0.75f;
                                destination_node.level = node.level + 1;
                                double parent_growth_time = node.growth_time.Sample(destination_node.parent_position);
                                destination_node.growth_time.Set_Range(
                                    parent_growth_time,
                                    parent_growth_time + dms_reference.rnd.Linear_Range_D(1, 1.2)
                                    );
                                found_level_for++;
                            }
                        }
                    }
                }
            }
            engine.Log("LEVELS FOUND = " + found_level_for.ToString());
        } catch (System.Exception ex) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message); }
    }

    public void Calculate_Growth_Times() {
        try {
            // Scaling by 0.5 / time_max moves the latest growth end to 0.5. A root at 0–1 and a
            // child at 0.4–1.5 become 0–0.333 and 0.133–0.5, leaving the second half for leaves.
            double time_max = 0;
            foreach (var node in tree_nodes) {
                time_max = System.Math.Max(time_max, node.growth_time.Sample(1));
            }
            foreach (var node in tree_nodes) {
                node.growth_time.time_from = node.growth_time.time_from / time_max * 0.5f;
                node.growth_time.time_to = node.growth_time.time_to / time_max * 0.5f;
                // Sway rates are redrawn to 2 to 3.5 cycles over the scene, replacing the field
                // defaults.
                node.sway_x = (float)dms_reference.rnd.Linear_Range_D(4, 7) / 2;
                node.sway_y = (float)dms_reference.rnd.Linear_Range_D(4, 7) / 2;
            }
        } catch (System.Exception e) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    public void Calculate_Leaves() {
        DMS_Galrazo galrazo = dms_reference as DMS_Galrazo;
        // Uses group, which the constructor creates before this runs.
        mo_leaves = engine.Create_MeshObject_With_Mesh_And_Material("leaves", "texca", true);
        mo_leaves.Set_Texture(engine.Create_Texture_From_Resource("broad0", true));
        mo_leaves.Set_Queue(1100);
        mo_leaves.Set_Group(group);
        int max_leaf_size = 30;
        int max_leaf_step_length = 22;
        foreach (var node in tree_nodes) {
            // Roughly one leaf slot per 22 units of straight XZ length, so 220 units gives 10
            // slots.
            int leaves_count = (int)System.Math.Round(node.spline.Get_CTML_Spline_Length_Straight_XZ() / max_leaf_step_length);
            for (int i = 1; i <= leaves_count; i++) {

                TTreeNodeLeafDescriptor tld = new TTreeNodeLeafDescriptor();
                tld.size = (float)dms_reference.rnd.Linear_Range_D(max_leaf_size, max_leaf_size * 1.41);
                tld.parent_tree = node;
                // Slot i sits at i/count with jitter of amplitude 0.475/count, so slot 5 of 10
                // lands near 0.5 and the last slot near the tip.
                tld.parent_tree_alpha = (float)((i + dms_reference.rnd.Linear_Amplitude_D(0.475)) / leaves_count);
                tld.parent_tree_position = node.spline.Get_Spline_CTMLf(tld.parent_tree_alpha);
                tld.parent_tree_cross = node.spline.Get_ctrl_spline_cross_2d_XZ(tld.parent_tree_alpha, 0.001);

                // Leaves point within PI/4 of the cross direction, on either side at random; the
                // tip leaf points at -PI/2 instead.
                tld.cross_angle = (float)dms_reference.rnd.Linear_Range_D(-System.Math.PI / 4, System.Math.PI / 4);
                if (dms_reference.rnd.TrueOrFalse()) {
                    tld.cross_angle = (float)dms_reference.rnd.Linear_Range_D(-System.Math.PI / 4, System.Math.PI / 4) + (float)System.Math.PI;
                }
                if(i == leaves_count) {
                    tld.cross_angle = -(float)System.Math.PI / 2;
                }
                tld.angle_phase = (float)dms_reference.rnd.Linear_Range_D(0, 1);
                tld.angle_amplitude = (float)dms_reference.rnd.Linear_Range_D(System.Math.PI / 12, System.Math.PI / 8);
                tld.angle_speed = (float)dms_reference.rnd.Linear_Range_D(4, 6);
                // Offset that puts the leaf outside the branch's tapering width.
                tld.parent_tree_size = node.width * (1 - tld.parent_tree_alpha);
                // Each leaf starts somewhere in the first third of leaf time and finishes at 0.75.
                tld.time_range.Set_Range(galrazo.rnd.Linear_Range_D(0, 0.333), 0.75f);

                float var = (float)dms_reference.rnd.Linear_Range_D(0, 0.1);
                tld.color.Set(var, var, var, 1);

                // Only leaves on thin parts, with an offset under 32, or the tip leaf are kept;
                // for width 48 that means alpha above 1/3. Dropped slots still consume random
                // draws.
                if(tld.parent_tree_size < 32 || i == leaves_count) {
                    list_leaves.Add(tld);
                }


            }
        }
    }

    public Galrazo_Scene_GrowTree(DMS custom_dms) : base(custom_dms) {
        try {
            YNode node = engine.nodes.New("scene_grow_tree_loader", "");
            node.New("starting", "");
            // create root object
            group = engine.Create_Group_Object("scene_grow_tree_obj");

            // deserialize XML lines from file
            engine.Log("1");
            YNode nl = new YNode();
            try {
                node.New("readging_xml", "");
                string xml_string = engine.Resources_Get_XML("grow_tree2");
                node.New("decoding_xml", xml_string.Length.ToString());
                nl.Load_From_Xml_String(xml_string);
                node.New("done", "");
            } catch (System.Exception ex) { throw new System.Exception("loading - failed\n" + ex.Message); }
            // get anchors from nodes
            try {
                engine.Log("2");
                List<YNode> root_nodes = nl.Find_By_Name_All("object_fatline");
                engine.Log("3");
                foreach (var n in root_nodes) {
                    node.New("processing_fatline", "");
                    TTreeNode tree_node = new TTreeNode();

                    try {
                        YNode points_node = n.Find_By_Name("points");
                        if (points_node == null) {
                            throw new System.Exception("points not found!");
                        }
                        tree_node.spline = new YSpline("");
                        tree_node.spline.Set_From_Node(points_node);
                    } catch (System.Exception ex) { throw new System.Exception("points - failed\n" + ex.Message); }
                    // add node to tree nodes
                    node.New("processed_fatline", "");
                    // Lines with fewer than two points are dropped.
                    if (tree_node.spline.points_count >= 2) {
                        tree_node.spline_original = tree_node.spline.Clone();
                        tree_nodes.Add(tree_node);
                    }
                }
                node.New("processed_all_fatlines", "");

                // Order matters: parents are found on raw splines, padding follows, pinning uses
                // padded indices, levels need parents, rescaling needs levels, and leaves read the
                // final widths.
                Find_Parents();
                Expand_Splines();
                Clamp_Splines();
                Calculate_Levels();
                Calculate_Growth_Times();
                Calculate_Leaves();

            } catch (System.Exception ex) { throw new System.Exception("fatline processor - failed\n" + ex.Message); }
            // create mesh objects for branches
            engine.Log("x");
            nl.Clear();
            nl = null;
            engine.Log("xx");
            {
                YEngineTexture tex = engine.Create_Texture_From_Resource("black", true);
                for (int i = 0; i < tree_nodes.Count; i++) {
                    TTreeNode n = tree_nodes[i];
                    // Each branch gets its own empty mesh, black texture and queue 1200; Render
                    // fills it once the branch starts growing.
                    n.meshobject = engine.Create_MeshObject("grow_branch_" + i.ToString());
                    n.meshobject.Create_Mesh();
                    n.meshobject.mesh.model = new YTriangle_Mesh();
                    n.meshobject.Create_Render();
                    n.meshobject.Set_Material(dms_reference.engine.materials.By_Id("texa"));
                    n.meshobject.Set_Texture(tex);
                    n.meshobject.Set_Group(group);
                    n.meshobject.Set_Queue(1200);
                }
                node.New("finished", "");
            }

        } catch (System.Exception e) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
    public override void Render(double time_normalized) {
        try {
            DMS_Galrazo galrazo = dms_reference as DMS_Galrazo;

            if (time_normalized < 0.0) {
                time_normalized = 0.0;
            }
            if (time_normalized > 1.0) {
                time_normalized = 1.0;
            }
            for (int m = 0; m < tree_nodes.Count; m++) {
               
                TTreeNode n = tree_nodes[m];
                // Position of the time inside this node's growth window; 0 or less means not
                // started, and the mesh is left as is.
                double wt = n.growth_time.Get_Normalized(time_normalized);

                // One sway offset per node with amplitude 1.333 times its width. It is weighted
                // i/(n-1) along the points, so the base barely moves and the last point moves
                // fully; index 0 is never touched.
                YVector wg = new YVector(
                    (float)(n.width * 1.333 * System.Math.Sin(n.sway_x * System.Math.PI * 2 * time_normalized)),
                    0,
                    (float)(n.width * 1.333 * System.Math.Sin(n.sway_y * System.Math.PI * 2 * time_normalized))
                    );
                for (int i = 1; i < n.spline.points.Length; i++) {
                    n.spline.points[i] = n.spline_original.points[i].Add_XYZ(wg.Scale_XYZ((float)i / (n.spline.points.Length - 1)));
                }
                // Re-pinning to the parent's current spline keeps the joint attached while both
                // sway. A parent listed later in tree_nodes is not yet updated this frame, so its
                // child follows the previous frame's shape.
                if (n.parent != null) {
                    n.spline.points[1] = n.parent.spline.Get_Spline_CTMLf((float)n.parent_position);
                }
                if (wt > 0) {
                    if (wt > 1) {
                        wt = 1;
                    }
                    // Double cosine easing. The path runs from 0 to wt along the spline with width
                    // scaled by wt, so the branch lengthens and thickens together, then turns by
                    // PI/2 about X.
                    wt = YVector.Remap_To_Cosine((float)wt, 1);
                    wt = YVector.Remap_To_Cosine((float)wt, 1);
                    n.meshobject.mesh.model.Generate_Width2_Path_XZ_From_Spline(n.spline, 0f, (float)wt, 0.01f, n.width * (float)wt, 2 * (float)wt);
                    n.meshobject.mesh.model.Rotate_AX_3D_Self(System.Math.PI / 2);
                    n.meshobject.Disable_Mesh_Normal_Recalculation();
                    n.meshobject.Update_Mesh();
                }
            }

            // Every growth window ends by 0.5, so leaves appear only on a finished tree; leaf time
            // maps 0.5..1 onto 0..1.
            if(time_normalized > 0.5) {
                double time_leaves = (time_normalized - 0.5) * 2;
                mo_leaves.Set_Group(group);
                YTriangle_Mesh tm = mo_leaves.model;
                tm.Clear();
                YQuad q = new YQuad();
                // r steps every 1/64 of leaf time and shifts the pink and punk picks below, so the
                // highlighted leaves hop around; i3 counts every leaf, shown or not.
                int r = (int)(time_leaves * 64);
                int i3 = 0;
                foreach (var leaf in list_leaves) {
                    i3++;
                    double wl = leaf.time_range.Get_Normalized(time_leaves);
                    if (wl > 0.0) {
                        if (wl > 1.0) {
                            wl = 1.0;
                        }
                        // Re-read from the swayed parent spline so leaves ride the branch. The
                        // direction gets the fixed angle plus a flutter of amplitude PI/12 to PI/8
                        // at 4 to 6 cycles per unit leaf time.
                        leaf.parent_tree_position = leaf.parent_tree.spline.Get_Spline_CTMLf(leaf.parent_tree_alpha);
                        leaf.parent_tree_cross = leaf.parent_tree.spline.Get_ctrl_spline_cross_2d_XZ(leaf.parent_tree_alpha, 0.001);
                        YVector index_cross = leaf.parent_tree_cross.Rotate_AY_3D(leaf.cross_angle);
                        index_cross = index_cross.Rotate_AY_3D(leaf.angle_amplitude * System.Math.Sin((leaf.angle_phase + leaf.angle_speed * time_leaves) * System.Math.PI * 2));
                        float index_size = (float)(leaf.size * YVector.Remap_To_CosineX((float)wl, 1));
                        // The center sits parent_tree_size plus the current size out along the
                        // direction, and the two vectors span the leaf across and along it.
                        q.Setup_Position_Center_Vectors(
                                leaf.parent_tree_position.Add_XYZ(index_cross.Scale_XYZ(leaf.parent_tree_size + index_size)),
                                index_cross.Rotate_AY_3D(System.Math.PI / 2).Scale_XYZ(index_size),
                                index_cross.Scale_XYZ(index_size)
                                );
                        if ((r + i3) % 17 == 0) {
                            q.Set_Color(galrazo.Color_Pink());
                        } else if ((r + i3) % 23 == 0) {
                            q.Set_Color(galrazo.Color_Punk());
                        } else {
                            q.Set_Color(leaf.color);
                        }
                        q.Setup_UV(0, 1, 0, 1);
                        tm.Add(q);
                    }

                }
                // Built in the same plane as the branches, so the same PI/2 turn about X lines
                // them up.
                tm.Rotate_AX_3D_Self(System.Math.PI / 2);
                mo_leaves.Update_Mesh();
            }
        } catch (System.Exception e) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
}
