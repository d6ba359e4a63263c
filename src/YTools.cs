/*
 * Builds triangle geometry and loads it from text. Two generators append triangles to a caller's
 * list: a cylinder around a segment, and a raised road strip with coloured walls along a spline.
 * The fence generators make a new YTriangle_Mesh. Most of them first resample the input spline
 * into an evenly spaced copy. For each step they clone a template mesh, scale it to the chord
 * between two sampled points, turn it about Y to face along that chord, move it onto the chord's
 * start in X and Z, and append it. Loaders read triangles from XML attributes or PLY text, and
 * small XML helpers return a default when a node is missing. All members are static and share no
 * state, so calls need no order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.IO;



/// <summary>
/// Stateless static helpers; every method works only on its arguments and on objects it creates
/// itself.
/// </summary>
public class YTools
{


    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static string TAG_layer
    {
        get
        {
            return "layer";
        }
    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    static public void Generator_Simple_3d_Cylinder(YVector start_point, YVector final_point, float radius, int segments, List<YTriangle> triangles)
    {


        // v1 is the axis from start_point to final_point and keeps its length; v2 is the same
        // direction as a unit vector and is used as the rotation axis further down.
        YVector v1 = final_point.Sub(start_point);
        YVector v2 = v1.Normalize_3D();
        // World up (0,1,0), used only to find a direction perpendicular to the axis.
        YVector v3 = new YVector(0.0f, 1.0f, 0.0f, 0.0f);
        // Crossing the axis with up gives a vector at right angles to the axis; after it is
        // normalised and scaled, v6 is the radius offset that gets rotated into each ring point.
        YVector v4 = v1.Cross_3D(v3);
        YVector v5 = v4.Normalize_3D();
        YVector v6 = v5.Scale(radius);

        // Emits two triangles per segment and no end caps. The list is appended to and never
        // cleared, and a segments value of zero or less adds nothing.
        for (int i = 0; i < segments; i++)
        {
            // angle1 and angle2 are the fractions of a full turn at the two edges of this slice,
            // and they also serve as the V texture coordinate. With segments = 8 and i = 2, angle1
            // = 0.25, which is π/2 rad, and angle2 = 0.375.
            float angle1 = (float)i / segments;
            float angle2 = (float)(i + 1) / segments;
            float ang1_rad = (float)(2.0 * Math.PI * (angle1));
            float ang2_rad = (float)(2.0 * Math.PI * (angle2));

            YVector v7 = v6.Rotate_Around_Axis_3D(v2, ang1_rad);
            YVector v8 = v6.Rotate_Around_Axis_3D(v2, ang2_rad);

            // s1 and s2 lie on the ring around start_point and s3 and s4 on the ring around
            // final_point, at the two slice angles. Together they form the quad s1-s2-s4-s3 on the
            // side of the cylinder.
            YVector s1 = new YVector(start_point.x + v7.x, start_point.y + v7.y, start_point.z + v7.z);
            YVector s2 = new YVector(start_point.x + v8.x, start_point.y + v8.y, start_point.z + v8.z);
            YVector s3 = new YVector(final_point.x + v7.x, final_point.y + v7.y, final_point.z + v7.z);
            YVector s4 = new YVector(final_point.x + v8.x, final_point.y + v8.y, final_point.z + v8.z);

            YTriangle tris;

            //--- S1 S2 S4 A
            tris = new YTriangle();
            tris.Set_Zero();
            tris.Set_Color_White();
            // Positions are cloned so that the two triangles of the slice never hold the same
            // YVector instance. U is 0 on the start ring and 1 on the final ring.
            tris.a.position = s1.Clone();
            tris.a.texture = new YVector(0.0f, angle1);
            tris.b.position = s2.Clone();
            tris.b.texture = new YVector(0.0f, angle2);
            tris.c.position = s4.Clone();
            tris.c.texture = new YVector(1.0f, angle2);

            triangles.Add(tris);

            //---- S4 S3 S1 B
            tris = new YTriangle();
            tris.Set_Zero();
            tris.Set_Color_White();
            // The second triangle closes the quad across the s1-s4 diagonal that the first
            // triangle shares.
            tris.a.position = s4.Clone();
            tris.a.texture = new YVector(1.0f, angle2);
            tris.b.position = s3.Clone();
            tris.b.texture = new YVector(1.0f, angle1);
            tris.c.position = s1.Clone();
            tris.c.texture = new YVector(0.0f, angle1);

            triangles.Add(tris);


        }








    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    static public void Generator_Spline_Flat_Road_Top_Side(YSpline spline, int iterations, float road_width, float road_height, List<YTriangle> triangles)
    {
        // With no spline, or fewer than two points, nothing is added to the list.
        if (spline == null) return;
        if (spline.points_count < 2) return;

        // Up vector; crossing each travel direction with it gives the sideways direction across
        // the road.
        YVector m0 = new YVector(0.0f, 1.0f, 0.0f, 0.0f);


        YVector v0 = new YVector();
        YVector v1 = new YVector();
        YVector v2 = new YVector();
        // The first direction is taken from the start point toward a sample half a step along (0.5
        // / iterations), so the first cross-section has a side vector before the loop begins.
        spline.Get_Spline_CTML(ref v0, 0);
        YVector vmid = new YVector();
        spline.Get_Spline_CTML(ref vmid, (double)(0.5f / iterations));
        v1 = vmid.Sub(v0);
        v1.Normalize_XYZ_Self();
        // v2 is the side direction at v0, the trailing edge of each quad; the loop carries it
        // forward from one step to the next.
        v2 = v1.Cross_3D(m0);
        v2.Normalize_XYZ_Self();

        // One road quad per step, sampled at q = 1/iterations … 1. For example, iterations = 4
        // samples q = 0.25, 0.5, 0.75 and 1.0 and appends 4 × 6 = 24 triangles.
        for (int i = 1; i <= iterations; i++)
        {
            float q = i / (float)iterations;

            YVector v3 = new YVector();
            spline.Get_Spline_CTML(ref v3, q);

            // The side vector at the leading edge comes from the chord from the previous point to
            // this one, so the road follows the spline's turns one step late.
            YVector v4 = v3.Sub(v0);
            v4.Normalize_XYZ_Self();
            YVector v5 = new YVector();
            v5 = v4.Cross_3D(m0);
            v5.Normalize_XYZ_Self();


            // The road edges sit road_width on each side of the centre line, so the full width is
            // 2 × road_width. Only the X and Z of the side vector are used, so the offset stays
            // horizontal, and the top is lifted by road_height above the spline.
            float s1x = v0.x - v2.x * road_width;
            float s1z = v0.z - v2.z * road_width;
            float s1y = v0.y + road_height;

            float s2x = v0.x + v2.x * road_width;
            float s2z = v0.z + v2.z * road_width;
            float s2y = v0.y + road_height;

            float s3x = v3.x - v5.x * road_width;
            float s3z = v3.z - v5.z * road_width;
            float s3y = v3.y + road_height;

            float s4x = v3.x + v5.x * road_width;
            float s4z = v3.z + v5.z * road_width;
            float s4y = v3.y + road_height;

            YTriangle tris = new YTriangle();


            //--- S1 S2 S4 --- A
            tris = new YTriangle();
            // The top surface is two white triangles, s1-s2-s4 and s4-s3-s1.
            tris.Set_Zero();
            tris.Set_Color_White();
            tris.a.position = new YVector(s1x, s1y, s1z);
            tris.b.position = new YVector(s2x, s2y, s2z);
            tris.c.position = new YVector(s4x, s4y, s4z);
            triangles.Add(tris);

            //--- S4 S3 S1 --- B
            tris = new YTriangle();
            tris.Set_Zero();
            tris.Set_Color_White();
            tris.a.position = new YVector(s4x, s4y, s4z);
            tris.b.position = new YVector(s3x, s3y, s3z);
            tris.c.position = new YVector(s1x, s1y, s1z);
            triangles.Add(tris);


            //--- left side, first half
            tris = new YTriangle();
            // The left wall is red and hangs from the s1-s3 edge down to the spline's own heights
            // (v0.y and v3.y) in two triangles.
            tris.Set_Zero();
            tris.Set_Color(new YVector(1, 0, 0, 1));
            tris.a.position = new YVector(s1x, v0.y, s1z);
            tris.b.position = new YVector(s1x, s1y, s1z);
            tris.c.position = new YVector(s3x, s3y, s3z);
            triangles.Add(tris);

            //--- left side, second half
            tris = new YTriangle();
            tris.Set_Zero();
            tris.Set_Color(new YVector(1, 0, 0, 1));
            tris.a.position = new YVector(s3x, v3.y + road_height, s3z);
            tris.b.position = new YVector(s3x, v3.y, s3z);
            tris.c.position = new YVector(s1x, v0.y, s1z);
            triangles.Add(tris);

            //--- right side, first half
            tris = new YTriangle();
            tris.Set_Zero();
            tris.Set_Color(new YVector(0, 0, 1, 1));
            // In the blue right wall, c is set before b, so the stored order is a = base at s2, b
            // = top at s4, c = top at s2. This runs the other way from the left wall's order.
            tris.a.position = new YVector(s2x, v0.y, s2z);
            tris.c.position = new YVector(s2x, s2y, s2z);
            tris.b.position = new YVector(s4x, s4y, s4z);
            triangles.Add(tris);

            //--- right side, second half
            tris = new YTriangle();
            tris.Set_Zero();
            tris.Set_Color(new YVector(0, 0, 1, 1));
            tris.a.position = new YVector(s4x, s4y, s4z);
            tris.c.position = new YVector(s4x, v3.y, s4z);
            tris.b.position = new YVector(s2x, v0.y, s2z);
            triangles.Add(tris);

            // The leading edge becomes the next step's trailing edge, so neighbouring quads share
            // exact edge positions and side vectors.
            v0 = v3.Clone();
            v2 = v5.Clone();
            v1 = v4;


        }





    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    static public List<YTriangle> Load_XML_Trianges(XmlDocument xml)
    {
        // Uses the document's last top-level node as the container, which in a plain document is
        // the root element; each of its children is read as one triangle.
        return Load_XML_Triangles_Node(xml.LastChild);
    }
    /// <summary>
    /// Every child must be an element that carries all 21 attributes: ax..cz for positions and
    /// ar..ca for colours. A missing attribute gives a null, and reading .Value from it throws.
    /// </summary>
    static public List<YTriangle> Load_XML_Triangles_Node(XmlNode xml_node)
    {

        List<YTriangle> triangles = new List<YTriangle>();

        // Makes one triangle per child in document order; a container with no children yields an
        // empty list.
        for (int i = 0; i < xml_node.ChildNodes.Count; i++)
        {
            XmlNode node = xml_node.ChildNodes[i];

            YTriangle tris = new YTriangle();



            // Coordinates are parsed with the invariant helper, so '.' is the decimal separator
            // whatever the machine's culture.
            float ax = (float)YVector.StringToFloatInvariant(node.Attributes["ax"].Value);
            float ay = (float)YVector.StringToFloatInvariant(node.Attributes["ay"].Value);
            float az = (float)YVector.StringToFloatInvariant(node.Attributes["az"].Value);

            float bx = (float)YVector.StringToFloatInvariant(node.Attributes["bx"].Value);
            float by = (float)YVector.StringToFloatInvariant(node.Attributes["by"].Value);
            float bz = (float)YVector.StringToFloatInvariant(node.Attributes["bz"].Value);

            float cx = (float)YVector.StringToFloatInvariant(node.Attributes["cx"].Value);
            float cy = (float)YVector.StringToFloatInvariant(node.Attributes["cy"].Value);
            float cz = (float)YVector.StringToFloatInvariant(node.Attributes["cz"].Value);

            // Colour channels are stored as 0–255 and scaled to 0–1. For example, 255 becomes 1.0
            // and 128 becomes about 0.502.
            float ar = (float)(YVector.StringToFloatInvariant(node.Attributes["ar"].Value) / 255.0f);
            float ag = (float)(YVector.StringToFloatInvariant(node.Attributes["ag"].Value) / 255.0f);
            float ab = (float)(YVector.StringToFloatInvariant(node.Attributes["ab"].Value) / 255.0f);
            float aa = (float)(YVector.StringToFloatInvariant(node.Attributes["aa"].Value) / 255.0f);

            float br = (float)(YVector.StringToFloatInvariant(node.Attributes["br"].Value) / 255.0f);
            float bg = (float)(YVector.StringToFloatInvariant(node.Attributes["bg"].Value) / 255.0f);
            float bb = (float)(YVector.StringToFloatInvariant(node.Attributes["bb"].Value) / 255.0f);
            float ba = (float)(YVector.StringToFloatInvariant(node.Attributes["ba"].Value) / 255.0f);

            float cr = (float)(YVector.StringToFloatInvariant(node.Attributes["cr"].Value) / 255.0f);
            float cg = (float)(YVector.StringToFloatInvariant(node.Attributes["cg"].Value) / 255.0f);
            float cb = (float)(YVector.StringToFloatInvariant(node.Attributes["cb"].Value) / 255.0f);
            float ca = (float)(YVector.StringToFloatInvariant(node.Attributes["ca"].Value) / 255.0f);

            // The triangle is zeroed first so that fields not read from XML start from a known
            // state before positions and colours are set.
            tris.Set_Zero();
            tris.a.position = new YVector(ax, ay, az);
            tris.b.position = new YVector(bx, by, bz);
            tris.c.position = new YVector(cx, cy, cz);

            tris.a.color = new YVector(ar, ag, ab, aa);
            tris.b.color = new YVector(br, bg, bb, ba);
            tris.c.color = new YVector(cr, cg, cb, ca);

            triangles.Add(tris);

        }
        return triangles;
    }
    static public List<YTriangle> Load_XML_Triangles_String(string xml_string)
    {
        XmlDocument xml = new XmlDocument();
        // LoadXml throws on malformed text before any triangle is built.
        xml.LoadXml(xml_string);
        return Load_XML_Trianges(xml);
    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static YTriangle_Mesh Generate_Fence_v0(YSpline spline, YTriangle_Mesh mesh, float mesh_size)
    {

        // The result is a new mesh; the template mesh is only cloned and is never changed.
        YTriangle_Mesh fence_mesh = new YTriangle_Mesh(0);

        YSpline fence_spline = new YSpline("");

        // Works on an evenly spaced copy of the spline, so equal steps of t give chords of roughly
        // equal length. The numeric arguments are passed through as they stand.
        spline.Generate_equal_space_ctml_spline(fence_spline, 1000, 1000);

        double spline_length = fence_spline.Get_ctml_spline_length(1234);

        // The number of copies is fixed at 15, placed at t = 0, 1/15, …, 14/15. Neither mesh_size
        // nor the spline's length changes it.
        int items_desire = 15;

        for (int i = 0; i < items_desire; i++)
        {
            double t1 = (i + 0.0) / items_desire;
            double t2 = (i + 1.0) / items_desire;


            YVector p1 = fence_spline.Get_Spline_CTML(t1);
            YVector p2 = fence_spline.Get_Spline_CTML(t2);

            // The direction of the chord to the next sample gives an azimuth in the XZ plane,
            // which sets the copy's turn about Y.
            YVector p3 = p2.Sub(p1).Normalize_3D();
            var a = p3.Get_Azimuth_XZ();

            // Each copy is cloned from the template so that rotations and translations never add
            // up on the template itself.
            YTriangle_Mesh mesh2 = mesh.Clone();

            // This variant turns by π − azimuth, while the later variants use π/2 − azimuth, so
            // templates modelled for one are not aligned the same way by the other.
            mesh2.Rotate_AY_3D_Self(-a + Math.PI);
            // Only X and Z are moved; Y is 0, so each copy keeps its own modelled height instead
            // of following the spline's height.
            mesh2.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));

            fence_mesh.Append_Mesh(mesh2);

            mesh2.Clear();
            mesh2 = null;


        }

        fence_spline.Clear();
        fence_spline = null;



        return fence_mesh;
    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static YTriangle_Mesh Generate_Fence_v1_Repeated(YSpline spline, YTriangle_Mesh mesh, int repetitions_count)
    {
        YTriangle_Mesh fence_mesh = new YTriangle_Mesh(0);

        // Boundaries are refreshed first, so the length read next matches the template's current
        // geometry.
        mesh.Boundaries_Update();

        // The template's maximum X is treated as its length along the fence.
        YVector mesh_boundaries_range = mesh.boundaries.range.max_vector;

        YSpline fence_spline = new YSpline("");

        spline.Generate_equal_space_ctml_spline(fence_spline, 1000, 1000);

        double spline_length = fence_spline.Get_ctml_spline_length(1234);
        double division = spline_length / repetitions_count;


        for (int i = 0; i < repetitions_count; i++)
        {
            double t1 = (i + 0.0) / repetitions_count;
            double t2 = (i + 1.0) / repetitions_count;


            YVector p1 = fence_spline.Get_Spline_CTML(t1);
            YVector p2 = fence_spline.Get_Spline_CTML(t2);



            YVector p2_p1 = p2.Sub(p1);




            float p2_p1_d = p2_p1.Length_3D();

            YVector p3 = p2_p1.Normalize_3D();
            var a = p3.Get_Azimuth_XZ();


            YTriangle_Mesh mesh2 = mesh.Clone();



            // Each copy is scaled evenly so its maximum X matches the chord length. For example, a
            // template reaching x = 2 placed on a chord of 5 gets a factor of 2.5 on all three
            // axes, so it also becomes 2.5 times taller.
            float scale_factor = p2_p1_d / mesh_boundaries_range.x;

            mesh2.Scale_Self(new YVector(scale_factor, scale_factor, scale_factor));

            // Turning by π/2 − azimuth lays the template's X axis along the chord.
            mesh2.Rotate_AY_3D_Self(-a + (Math.PI * 0.5));
            mesh2.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));

            fence_mesh.Append_Mesh(mesh2);

            mesh2.Clear();
            mesh2 = null;


        }

        fence_spline.Clear();
        fence_spline = null;



        return fence_mesh;
    }

    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static YTriangle_Mesh Generate_Fence_v1_Repeated_Components(YSpline spline, YTriangle_Mesh mesh_segment, YTriangle_Mesh mesh2, bool is_start_post, bool is_finish_post, bool is_dual_side, int repetitions_count)
    {
        // Only the segment's bounds set the scale; the post is scaled with the same factor, so it
        // keeps its size relative to the segment.
        mesh_segment.Boundaries_Update();


        YTriangle_Mesh fence_mesh = new YTriangle_Mesh(0);

        YVector mesh_boundaries_range = mesh_segment.boundaries.range.max_vector;

        YSpline fence_spline = new YSpline("");

        spline.Generate_equal_space_ctml_spline(fence_spline, 1000, 1000);

        double spline_length = fence_spline.Get_ctml_spline_length(1234);
        double division = spline_length / repetitions_count;


        for (int i = 0; i < repetitions_count; i++)
        {
            double t1 = (i + 0.0) / repetitions_count;
            double t2 = (i + 1.0) / repetitions_count;


            YVector p1 = fence_spline.Get_Spline_CTML(t1);
            YVector p2 = fence_spline.Get_Spline_CTML(t2);



            YVector p2_p1 = p2.Sub(p1);




            float p2_p1_d = p2_p1.Length_3D();

            YVector p3 = p2_p1.Normalize_3D();
            var a = p3.Get_Azimuth_XZ();


            YTriangle_Mesh mesh_seg = mesh_segment.Clone();
            // One post is made per step and placed at the chord's start point p1.
            YTriangle_Mesh mesh_pos = mesh2.Clone();



            float scale_factor = p2_p1_d / mesh_boundaries_range.x;

            mesh_seg.Scale_Self(new YVector(scale_factor, scale_factor, scale_factor));
            // The same factor goes to both clones so that posts and panels stay in proportion.
            mesh_pos.Scale_Self(new YVector(scale_factor, scale_factor, scale_factor));

            mesh_seg.Rotate_AY_3D_Self(-a + (Math.PI * 0.5));
            mesh_pos.Rotate_AY_3D_Self(-a + (Math.PI * 0.5));


            mesh_seg.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));
            mesh_pos.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));

            fence_mesh.Append_Mesh(mesh_seg);

            // When dual-sided, the segment is appended a second time after Reverse_Order_Self, so
            // it appears twice in the result.
            if (is_dual_side == true)
            {
                mesh_seg.Reverse_Order_Self();
                fence_mesh.Append_Mesh(mesh_seg);
            }

            // A post goes at every inner joint. At the first point (i = 0) a post is added only
            // when is_start_post is set, so joints are not doubled.
            if (i > 0)
            {
                fence_mesh.Append_Mesh(mesh_pos);
            }
            else
            {
                if (is_start_post == true)
                {
                    fence_mesh.Append_Mesh(mesh_pos);
                }

            }

            // On the last step with is_finish_post set, the same post clone is moved from p1 to p2
            // and appended again, closing the run. With 3 repetitions and both flags set, posts
            // stand at t = 0, 1/3, 2/3 and 1, which is 4 posts for 3 panels.
            if (is_finish_post == true && i == (repetitions_count - 1))
            {
                // Taking p1 away and then adding p2 moves the post in X and Z only and leaves its
                // Y as scaled.
                mesh_pos.Translate_XYZ_Self(new YVector(-p1.x, 0, -p1.z));
                mesh_pos.Translate_XYZ_Self(new YVector(p2.x, 0, p2.z));
                fence_mesh.Append_Mesh(mesh_pos);
            }

            mesh_seg.Clear();
            mesh_seg = null;
            mesh_pos.Clear();
            mesh_pos = null;


        }

        fence_spline.Clear();
        fence_spline = null;



        return fence_mesh;
    }







    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static YTriangle_Mesh Generate_Fence_v2_Repeated_Components(YSpline spline, YTriangle_Mesh mesh_segment, YTriangle_Mesh mesh_post, bool is_start_post, bool is_finish_post, bool is_dual_side, int repetitions_count, float forced_height)
    {

        // Every failure below, including checks raised here and exceptions from the calls, ends up
        // in the catch at the bottom.
        try
        {
            // These checks stop early on a null, empty or NaN-bearing spline, before any
            // resampling is done.
            if (spline == null) throw new Exception("spline is null");
            if (spline.is_Empty()) throw new Exception("spline is empty");
            if (spline.is_NAN_Any()) throw new Exception("spline has nan points");


            YTriangle_Mesh fence_mesh = new YTriangle_Mesh(0);
            mesh_segment.Boundaries_Update();
            mesh_post.Boundaries_Update();
            if (mesh_segment.boundaries.range.is_NaN()) throw new Exception("mesh segment boundaries are nan");
            if (mesh_post.boundaries.range.is_NaN()) throw new Exception("mesh segment boundaries are nan");
            YVector mesh_segment_boundaries_range = mesh_segment.boundaries.range.max_vector;
            // Height reference is the taller top of the post and segment, so with forced_height
            // the tallest part is the one that reaches that height.
            float mesh_segment_max_y = (float)Math.Max(mesh_post.boundaries.range.max_vector.y, mesh_segment_boundaries_range.y);

            YSpline fence_spline = new YSpline("");
            spline.Generate_equal_space_ctml_spline(fence_spline, 1000, 1000);

            // The resampled spline is checked again, since resampling can bring in NaNs of its
            // own.
            if (fence_spline.is_NAN_Any()) throw new Exception("nans are in eqspaced");

            double spline_length = fence_spline.Get_ctml_spline_length(1234);
            double division = spline_length / repetitions_count;


            for (int i = 0; i < repetitions_count; i++)
            {
                double t1 = (i + 0.0) / repetitions_count;
                double t2 = (i + 1.0) / repetitions_count;


                YVector p1 = fence_spline.Get_Spline_CTML(t1);
                YVector p2 = fence_spline.Get_Spline_CTML(t2);



                YVector p2_p1 = p2.Sub(p1);




                float p2_p1_d = p2_p1.Length_3D();

                YVector p3 = p2_p1.Normalize_3D();
                var a = p3.Get_Azimuth_XZ();

                // A NaN azimuth becomes 0 so that the copy is still turned by a finite π/2 rather
                // than spreading NaN into every vertex.
                if (float.IsNaN(a)) a = 0;


                YTriangle_Mesh mesh_seg = mesh_segment.Clone();
                YTriangle_Mesh mesh_pos = mesh_post.Clone();



                float scale_factor_horizontal = p2_p1_d / mesh_segment_boundaries_range.x;
                float scale_factor_vertical;
                // A positive forced_height fixes the height on its own, apart from the horizontal
                // stretch. For example, forced_height = 2 with a tallest top of 1.6 gives a
                // vertical factor of 1.25, so the highest point of either mesh ends at 2.
                if (forced_height > 0)
                {
                    scale_factor_vertical = forced_height / mesh_segment_max_y;
                }
                else
                {
                    // With no forced height the scale is even, so height follows chord length as
                    // in the v1 variants.
                    scale_factor_vertical = scale_factor_horizontal;
                }


                // A NaN factor can come from a template whose X or Y extent is zero (0 / 0); it is
                // rejected here before scaling.
                if (float.IsNaN(scale_factor_vertical)) throw new Exception("vsf is nan");


                mesh_seg.Scale_Self(new YVector(scale_factor_horizontal, scale_factor_vertical, scale_factor_horizontal));
                mesh_pos.Scale_Self(new YVector(scale_factor_horizontal, scale_factor_vertical, scale_factor_horizontal));

                mesh_seg.Rotate_AY_3D_Self(-a + (Math.PI * 0.5));
                mesh_pos.Rotate_AY_3D_Self(-a + (Math.PI * 0.5));


                mesh_seg.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));
                mesh_pos.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));
                // Both clones are checked after they are transformed, so a NaN that appears in any
                // step is caught before it is appended.
                if (mesh_seg.is_NAN_XYZ()) throw new Exception("mshseg has nan");
                if (mesh_pos.is_NAN_XYZ()) throw new Exception("mshseg has nan");

                fence_mesh.Append_Mesh(mesh_seg);

                if (is_dual_side == true)
                {
                    mesh_seg.Reverse_Order_Self();
                    fence_mesh.Append_Mesh(mesh_seg);
                }

                if (i > 0)
                {
                    fence_mesh.Append_Mesh(mesh_pos);
                }
                else
                {
                    if (is_start_post == true)
                    {
                        fence_mesh.Append_Mesh(mesh_pos);
                    }

                }

                if (is_finish_post == true && i == (repetitions_count - 1))
                {
                    mesh_pos.Translate_XYZ_Self(new YVector(-p1.x, 0, -p1.z));
                    mesh_pos.Translate_XYZ_Self(new YVector(p2.x, 0, p2.z));
                    fence_mesh.Append_Mesh(mesh_pos);
                }

                mesh_seg.Clear();
                mesh_seg = null;
                mesh_pos.Clear();
                mesh_pos = null;


            }

            fence_spline.Clear();
            fence_spline = null;



            return fence_mesh;

        }
        catch (Exception e)
        {
            // Callers get a plain Exception whose message is this prefix, a newline and the
            // original message.
            throw new Exception("FGEN() - failed\n" + e.Message);
        }







    }





    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static YTriangle_Mesh Generate_Fence_v2_Repeated_Components_Straight(YSpline spline, YTriangle_Mesh mesh_segment, YTriangle_Mesh mesh_post, bool is_start_post, bool is_finish_post, bool is_dual_side, float forced_height)
    {





        YTriangle_Mesh fence_mesh = new YTriangle_Mesh(0);
        mesh_segment.Boundaries_Update();
        mesh_post.Boundaries_Update();

        YVector mesh_segment_boundaries_range = mesh_segment.boundaries.range.max_vector;
        float mesh_segment_max_y = (float)Math.Max(mesh_post.boundaries.range.max_vector.y, mesh_segment_boundaries_range.y);


        // Uses the spline's control points directly, with no resampling: one panel for each pair
        // of neighbouring points, points_count_m1 in total. For example, 4 points give 3 panels.
        int repetitions_count = spline.points_count_m1;

        for (int i = 0; i < repetitions_count; i++)
        {
            double t1 = (i + 0.0) / repetitions_count;
            double t2 = (i + 1.0) / repetitions_count;


            // Each chord runs between stored points, so panels can differ in length and each is
            // stretched to its own chord. Unlike the v2 variant, this one has no NaN checks.
            YVector p1 = spline.points[i];
            YVector p2 = spline.points[i + 1];



            YVector p2_p1 = p2.Sub(p1);




            float p2_p1_d = p2_p1.Length_3D();

            YVector p3 = p2_p1.Normalize_3D();
            var a = p3.Get_Azimuth_XZ();


            YTriangle_Mesh mesh_seg = mesh_segment.Clone();
            YTriangle_Mesh mesh_pos = mesh_post.Clone();



            // The horizontal factor is set per chord. Vertical scaling follows the same
            // forced_height rule as Generate_Fence_v2_Repeated_Components.
            float scale_factor_horizontal = p2_p1_d / mesh_segment_boundaries_range.x;
            float scale_factor_vertical;
            if (forced_height > 0)
            {
                scale_factor_vertical = forced_height / mesh_segment_max_y;
            }
            else
            {
                scale_factor_vertical = scale_factor_horizontal;
            }

            mesh_seg.Scale_Self(new YVector(scale_factor_horizontal, scale_factor_vertical, scale_factor_horizontal));
            mesh_pos.Scale_Self(new YVector(scale_factor_horizontal, scale_factor_vertical, scale_factor_horizontal));

            mesh_seg.Rotate_AY_3D_Self(-a + (Math.PI * 0.5));
            mesh_pos.Rotate_AY_3D_Self(-a + (Math.PI * 0.5));


            mesh_seg.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));
            mesh_pos.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));

            fence_mesh.Append_Mesh(mesh_seg);

            if (is_dual_side == true)
            {
                mesh_seg.Reverse_Order_Self();
                fence_mesh.Append_Mesh(mesh_seg);
            }

            if (i > 0)
            {
                fence_mesh.Append_Mesh(mesh_pos);
            }
            else
            {
                if (is_start_post == true)
                {
                    fence_mesh.Append_Mesh(mesh_pos);
                }

            }

            if (is_finish_post == true && i == (repetitions_count - 1))
            {
                mesh_pos.Translate_XYZ_Self(new YVector(-p1.x, 0, -p1.z));
                mesh_pos.Translate_XYZ_Self(new YVector(p2.x, 0, p2.z));
                fence_mesh.Append_Mesh(mesh_pos);
            }

            mesh_seg.Clear();
            mesh_seg = null;
            mesh_pos.Clear();
            mesh_pos = null;


        }





        return fence_mesh;
    }





    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static YTriangle_Mesh Generate_Fence_v2_Repeated(YSpline spline, YTriangle_Mesh mesh, float size_factor)
    {
        YTriangle_Mesh fence_mesh = new YTriangle_Mesh(0);

        mesh.Boundaries_Update();

        YVector mesh_boundaries_range = mesh.boundaries.range.max_vector;

        YSpline fence_spline = new YSpline("");

        spline.Generate_equal_space_ctml_spline(fence_spline, 1000, 1000);

        double spline_length = fence_spline.Get_ctml_spline_length(1234);

        // The number of copies comes from the length of the spline divided by the wanted size,
        // then rounded. For example, a length of 23.4 with size_factor 5 gives 4.68, which rounds
        // to 5 copies, each stretched to about 4.68. Math.Round rounds halves to even, so 2.5
        // becomes 2, and a length under half of size_factor gives 0 copies and an empty mesh.
        int repetitions_count = (int)Math.Round(spline_length / size_factor);
        double division = spline_length / repetitions_count;


        for (int i = 0; i < repetitions_count; i++)
        {
            double t1 = (i + 0.0) / repetitions_count;
            double t2 = (i + 1.0) / repetitions_count;


            YVector p1 = fence_spline.Get_Spline_CTML(t1);
            YVector p2 = fence_spline.Get_Spline_CTML(t2);



            YVector p2_p1 = p2.Sub(p1);




            float p2_p1_d = p2_p1.Length_3D();

            YVector p3 = p2_p1.Normalize_3D();
            var a = p3.Get_Azimuth_XZ();


            YTriangle_Mesh mesh2 = mesh.Clone();



            // Each copy is scaled evenly to its chord, so the final size is near size_factor but
            // not exactly it.
            float scale_factor = p2_p1_d / mesh_boundaries_range.x;

            mesh2.Scale_Self(new YVector(scale_factor, scale_factor, scale_factor));

            mesh2.Rotate_AY_3D_Self(-a + (Math.PI * 0.5));
            mesh2.Translate_XYZ_Self(new YVector(p1.x, 0, p1.z));

            fence_mesh.Append_Mesh(mesh2);

            mesh2.Clear();
            mesh2 = null;


        }

        fence_spline.Clear();
        fence_spline = null;



        return fence_mesh;
    }








    //==============================================================================
    //==============================================================================
    //==============================================================================
    static public YTriangle_Mesh Load_PLY_From_String(string[] lines)
    {
        YTriangle_Mesh mesh = new YTriangle_Mesh(0);

        // header_end holds the index of the "end_header" line. The vertex block is read from the
        // line after it, and the face block follows straight after the vertices.
        int header_end = -1;
        int vertex_count = 0;
        int face_count = 0;


        for (int i = 0; i < lines.Length; i++)
        {
            // Header keywords are matched without regard to case. The count is taken as the third
            // token when the line is split on single spaces; for example, "element vertex 8" gives
            // 8.
            string line = lines[i].ToLower();
            if (line.IndexOf("element vertex") >= 0)
            {
                vertex_count = Convert.ToInt32(line.Split(' ')[2]);
            }
            if (line.IndexOf("element face") >= 0)
            {
                face_count = Convert.ToInt32(line.Split(' ')[2]);
            }

            // The line must equal "end_header" exactly once lowercased, with no extra whitespace,
            // or the scan goes on past it.
            if (lines[i].ToLower() == "end_header")
            {
                header_end = i;
                break;
            }
        }

        List<YVertex> vertices = new List<YVertex>();

        for (int i = 0; i < vertex_count; i++)
        {
            // Each vertex line must hold at least seven tokens, separated by single spaces: x y z
            // followed by r g b a.
            string[] v = lines[header_end + 1 + i].Split(' ');

            YVertex vertex;
            vertex = new YVertex();
            vertex.Set_Zero();
            vertex.position = new YVector(
                (float)YVector.StringToFloatInvariant(v[0]),
                (float)YVector.StringToFloatInvariant(v[1]),
                (float)YVector.StringToFloatInvariant(v[2]));
            // Colours are scaled from 0–255 to 0–1, as in the XML loader.
            vertex.color = new YVector(
                (float)(YVector.StringToFloatInvariant(v[3]) / 255.0f),
                (float)(YVector.StringToFloatInvariant(v[4]) / 255.0f),
                (float)(YVector.StringToFloatInvariant(v[5]) / 255.0f),
                (float)(YVector.StringToFloatInvariant(v[6]) / 255.0f));
            vertices.Add(vertex);
        }

        for (int i = 0; i < face_count; i++)
        {
            // Face lines come right after the vertex_count vertex lines, and each begins with its
            // own vertex count.
            string[] tri = lines[header_end + vertex_count + 1 + i].Split(' ');

            // Only triangles (3) and quads (4) make geometry; faces with any other count are
            // skipped without notice.
            var vertex_per_face = Convert.ToInt32(tri[0]);

            if (vertex_per_face == 3)
            {
                int id1 = Convert.ToInt32(tri[1]);
                int id2 = Convert.ToInt32(tri[2]);
                int id3 = Convert.ToInt32(tri[3]);
                YVertex v1 = vertices[id1];
                YVertex v2 = vertices[id2];
                YVertex v3 = vertices[id3];

                YTriangle triangle = new YTriangle();
                // Vertices are cloned per triangle, so triangles that share a PLY index still hold
                // their own vertex objects. An index out of range throws from the list indexer.
                triangle.a = v1.Clone();
                triangle.b = v2.Clone();
                triangle.c = v3.Clone();
                mesh.triangles.Add(triangle);
            }

            if (vertex_per_face == 4)
            {
                int id1 = Convert.ToInt32(tri[1]);
                int id2 = Convert.ToInt32(tri[2]);
                int id3 = Convert.ToInt32(tri[3]);
                int id4 = Convert.ToInt32(tri[4]);
                YVertex v1 = vertices[id1];
                YVertex v2 = vertices[id2];
                YVertex v3 = vertices[id3];
                YVertex v4 = vertices[id4];

                // A quad is split across the diagonal between its first and third vertices. For
                // example, "4 0 1 2 3" gives the triangles (0,1,2) and (2,3,0).
                YTriangle triangle1 = new YTriangle();
                triangle1.a = v1.Clone();
                triangle1.b = v2.Clone();
                triangle1.c = v3.Clone();
                mesh.triangles.Add(triangle1);

                // The second triangle keeps the first one's turning order around the quad.
                YTriangle triangle2 = new YTriangle();
                triangle2.a = v3.Clone();
                triangle2.b = v4.Clone();
                triangle2.c = v1.Clone();
                mesh.triangles.Add(triangle2);
            }




        }





        vertices.Clear();
        vertices = null;


        return mesh;
    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    static public YTriangle_Mesh Load_PLY_From_XML_String(string xml)
    {


        XmlDocument xml_doc = new XmlDocument();
        xml_doc.LoadXml(xml);

        // PLY text is the inner text of the last child of the document's last top-level node.
        string ply_string = xml_doc.LastChild.LastChild.InnerText;

        // Lines are split on '\n' only, so any '\r' stays at the end of each line.
        string[] lines = ply_string.Split('\n');

        return Load_PLY_From_String(lines);
    }

    static public YTriangle_Mesh Load_PLY_From_File(string file_name)
    {
        // File.ReadAllLines splits on both '\n' and "\r\n", so the parser gets lines without
        // line-ending characters.
        return Load_PLY_From_String(File.ReadAllLines(file_name));
    }



    //==============================================================================
    //==============================================================================
    //==============================================================================

    public static YVector Read_Vector_From_Attributes(XmlNode node, string ax, string ay, string az)
    {
        // All three attributes must be present, since reading .Value from a missing one throws.
        // Values are parsed as double and narrowed to float.
        XmlNode aa = node.Attributes[ax];
        var x = YVector.StringToFloatInvariantD((aa.Value));
        var y = YVector.StringToFloatInvariantD((node.Attributes[ay]).Value);
        var z = YVector.StringToFloatInvariantD((node.Attributes[az]).Value);

        return new YVector((float)x, (float)y, (float)z);
    }




    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static YTriangle_Mesh Get_Mesh_From_Mesh_Library(XmlNode root, string model_id)
    {

        // Entries are scanned in document order, and the first entry whose id matches wins.
        for (int i = 0; i < root.ChildNodes.Count; i++)
        {
            XmlNode node = root.ChildNodes[i];

            var b = node;
            // An entry's first child holds its id as text, and the match is exact and
            // case-sensitive.
            var mid = b.FirstChild.InnerText;

            if (mid == model_id)
            {
                YTriangle_Mesh mesh = new YTriangle_Mesh(0);

                // The entry's last child holds the PLY text that Load_From_PLY_XYZC_String parses.
                // Each call parses it again and returns a new mesh.
                string inner_text = node.LastChild.InnerText;

                string[] lines = inner_text.Split('\n');

                mesh.Load_From_PLY_XYZC_String(lines);


                // Every mesh returned from the library has had Mirror_X_With_Normal_Control
                // applied after loading.
                mesh.Mirror_X_With_Normal_Control();



                return mesh;
            }

        }
        // Returns null, not an empty mesh, when no entry matches, so callers must check for it.
        return null;
    }


    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static string XML_GetAttributeStringByName(XmlNode node, string attribute_name)
    {
        if (node == null)
            return null;

        // Looks only at the child element named "attributes"; a node without one returns null.
        XmlNode attributes_node = node.SelectSingleNode("attributes");
        if (attributes_node == null)
            return null;

        // Each child is a name/value pair held in its "n" and "v" attributes, and children without
        // "n" are passed over.
        foreach (XmlNode attr_node in attributes_node.ChildNodes)
        {
            if (attr_node.Attributes["n"] != null)
            {
                if (attr_node.Attributes["n"].Value == attribute_name)
                {
                    // Returns the value of the first matching name, so later duplicates are never
                    // reached.
                    return attr_node.Attributes["v"].Value;
                }
            }

        }

        // Null means "not found", which is kept apart from an empty string value.
        return null;
    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static string XML_GetString(XmlNode node, string node_name, string default_value)
    {
        // node_name is used as an XPath relative to node, and the first match's InnerText is
        // returned. An empty element gives "", not the default.
        XmlNode node_sub = node.SelectSingleNode(node_name);
        if (node_sub == null)
            return default_value;

        return node_sub.InnerText;
    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    public static double XML_GetDouble(XmlNode node, string node_name, double default_value)
    {
        // Asks for "" as the default, so a missing node and an empty one both end in
        // default_value.
        string node_string = XML_GetString(node, node_name, "");

        if (node_string == null) return default_value;
        if (node_string == "") return default_value;

        double value = default_value;
        try
        {
            // The invariant parser gets the same default, and any exception it throws also falls
            // back to default_value, so this method does not throw for bad text.
            value = YVector.StringToFloatInvariantD(node_string, default_value);
        }
        catch
        {
            value = default_value;
        }

        return value;
    }
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================
    //==============================================================================






}
