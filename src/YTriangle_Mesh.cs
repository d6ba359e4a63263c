/*
 * Holds a list of triangles and the editing, generation, import and export operations applied to
 * it. Most operations walk the list by index: they take a triangle out, change its vertices and
 * store it back at the same position. Generators append new triangles, and filters rebuild or
 * replace the list. The boundaries field is refreshed only by Boundaries_Update, so methods that
 * read it either call that first or depend on the caller having done so. Comma-separated lists,
 * PLY lines and OBJ text are read in; OBJ text and per-triangle strings are written out. Polygon
 * outlines in the XZ plane are triangulated by ear clipping, one ear per pass.
 */
using System.Collections.Generic;
using System;
using System.Text;
using System.Globalization;
using UnityEngine;
using System.IO;
using System.Threading.Tasks;

/// <summary>
/// Each triangle carries its own three vertices with position, color, texture and normal. There are
/// no shared vertex indices, so moving one triangle's corner never moves a neighbour's.
/// </summary>
public class YTriangle_Mesh
{  
    /// <summary>
    /// Public backing list. Optimization_Remove_Triangles_Below_Y_Value and
    /// Filter_Out_Direction_Facing_Triangles replace it with a new list, so a reference a caller
    /// holds can stop being this mesh's list after those calls.
    /// </summary>
    public List<YTriangle> triangles;

    public int Count
    {
        get { return triangles.Count; }
    }

    /// <summary>
    /// The same count as a float, for callers that mix it into float arithmetic without a cast of
    /// their own.
    /// </summary>
    public float CountFloat
    {
        get { return (float)triangles.Count; }
    }

    /// <summary>
    /// Bounds over all vertex positions. They are only current right after Boundaries_Update;
    /// translations, rotations, scaling and appends here leave them stale.
    /// </summary>
    public YVector_Boundaries_Cube boundaries;

    public string id { get; set; }
    public string material { get; set; }
    public string data { get; set; }

    /// <summary>
    /// A capacity of zero or less uses the list's default growth. A positive value presizes it;
    /// Reproject_By_Vectors passes the source count so that adding its results never reallocates.
    /// </summary>
    public YTriangle_Mesh(int custom_capacity = 0)
    {
        try
        {
            id = "";
            material = "";
            data = "";

            if (custom_capacity <= 0)
            {
                triangles = new List<YTriangle>();
            }
            else
            {
                triangles = new List<YTriangle>(custom_capacity);
            }

            // Puts the bounds into their reset state, so a new mesh starts without extents from
            // anything else.
            boundaries.Reset();
        }
        catch (Exception e)
        {
            // Inside a constructor GetCurrentMethod reports the name .ctor. Every catch in this
            // class uses this pattern, which carries over only the inner message text, not the
            // exception object or its stack trace.
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }    

    /// <summary>
    /// Adds a new triangle.
    /// </summary>
    /// <param name="triangle">The triangle.</param>
    public void Add(YTriangle triangle)
    {
        triangles.Add(triangle);
    }

    /// <summary>
    /// Adds a new quad.
    /// </summary>
    /// <param name="quad">The quad.</param>
    public void Add(YQuad quad)
    {
        // A quad contributes two triangles, split the way YQuad's Get_Triangle_One and
        // Get_Triangle_Two define.
        triangles.Add(quad.Get_Triangle_One());
        triangles.Add(quad.Get_Triangle_Two());
    }

    /// <summary>
    /// Adds the reversed quad.
    /// </summary>
    /// <param name="quad">The quad.</param>
    public void AddReversed(YQuad quad)
    {
        // Each half of the quad has its vertex order reversed before it is stored. This flips the
        // facing of both triangles relative to Add(YQuad).
        YTriangle q;

        q = quad.Get_Triangle_One();
        q.Reverse_Order_Self();
        triangles.Add(q);

        q = quad.Get_Triangle_Two();
        q.Reverse_Order_Self();
        triangles.Add(q);
    }

    /// <summary>
    /// Appends count copies of the mesh side by side along +X, each one placed right after the
    /// previous. Trace: a mesh spanning x 2..5 gives a snapshot at 0..3, which is 3 wide. Copy 0 is
    /// shifted by 5 to 5..8, and copy 1 by 5+3=8 to 8..11. A count of zero or less only refreshes
    /// the bounds.
    /// </summary>
    public void Add_Repetitions_By_X_Self(int count)
    {
        try
        {
            YTriangle_Mesh source_mesh, clone_mesh;

            // Fresh extents are needed because current_max_x is read from them, and the max X of
            // the unmoved mesh is where the first copy begins.
            Boundaries_Update();

            // Copies come from this snapshot, so triangles appended in one iteration are never
            // repeated again in later iterations.
            source_mesh = Clone();

            // Shifting the snapshot to start at x 0 makes its max x equal to its width. That width
            // is the step between consecutive copies.
            source_mesh.Translate_Self_Shift_To_Zero_X_Origin(true);

            float last_max_x = source_mesh.boundaries.range.max_vector.x;
            float current_max_x = boundaries.range.max_vector.x;

            for (int i = 0; i < count; i++)
            {
                float current_x_shift_value = current_max_x + last_max_x * i;

                // A fresh clone per copy keeps each translation from moving the snapshot or copies
                // already appended.
                clone_mesh = source_mesh.Clone();

                clone_mesh.Translate_X_Self(current_x_shift_value);

                Append_Mesh(clone_mesh);
                // Clearing the temporary mesh empties only its own list. The triangles already
                // appended to this mesh stay in place.
                clone_mesh.Clear();
                clone_mesh = null;
            }

            // Extents now cover the original plus every appended copy.
            Boundaries_Update();
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Builds a separate mesh by cloning every triangle in order. Boundaries are copied as they
    /// stand, so stale bounds stay stale in the copy. The id, material and data properties are not
    /// copied and come back as empty strings from the constructor.
    /// </summary>
    public YTriangle_Mesh Clone()
    {
        try
        {
            YTriangle_Mesh clone = new YTriangle_Mesh();

            for (int i = 0; i < triangles.Count; i++)
            {
                clone.triangles.Add(triangles[i].Clone());
            }

            clone.boundaries = boundaries;

            return clone;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Replaces the mesh with triangles read from comma-separated numbers, nine per triangle: x, y,
    /// z for each of the three corners. When colors are given, they are read from the same
    /// positions in the RGB list and get custom_alpha as w. Texture and normal are zeroed.
    /// </summary>
    public void Set_From_XYZ_RGB_String(string xyz_string, string rgb_string,float custom_alpha = 1f)
    {
        try
        {
            string p, q, r;
            string x, y, z;
            string u, v, w;
            
            // The mesh is emptied before any input check, so a null or empty xyz_string leaves it
            // with no triangles at all.
            Clear();

            if (xyz_string == null)
            {
                return;
            }

            if (xyz_string == "")
            {
                return;
            }

            // Colors are optional: a null or empty rgb_string gives every vertex opaque white
            // instead.
            bool process_colors = true;

            if (rgb_string == null)
            {
                process_colors = false;
            }
            else if (rgb_string == "")
            {
                process_colors = false;
            }

            string[] split_xyz = xyz_string.Split(',');
            string[] split_rgb = null;

            if (process_colors == true)
            {
                split_rgb = rgb_string.Split(',');
            }

            YTriangle q1;

            int triangle_index;
            int triangle_count;

            // Integer division drops a trailing partial triangle. For example, 20 values give 2
            // triangles and the last two numbers are ignored, while fewer than 9 values give none.
            triangle_count = split_xyz.Length / 9;

            if (triangle_count <= 0)
            {
                return;
            }

            for (triangle_index = 0; triangle_index < triangle_count; triangle_index++)
            {
                q1 = new YTriangle();

                // Base index of this triangle's nine numbers; triangle 2, for example, starts at
                // value 18.
                int i2 = triangle_index * 9;

                p = split_xyz[i2 + 0];
                q = split_xyz[i2 + 1];
                r = split_xyz[i2 + 2];

                x = split_xyz[i2 + 3];
                y = split_xyz[i2 + 4];
                z = split_xyz[i2 + 5];

                u = split_xyz[i2 + 6];
                v = split_xyz[i2 + 7];
                w = split_xyz[i2 + 8];

                // Each corner takes three consecutive values as x, y, z, with w set to 0.
                q1.a.position = new YVector(YVector.StringToFloatInvariant(p), YVector.StringToFloatInvariant(q), YVector.StringToFloatInvariant(r), 0);
                q1.b.position = new YVector(YVector.StringToFloatInvariant(x), YVector.StringToFloatInvariant(y), YVector.StringToFloatInvariant(z), 0);
                q1.c.position = new YVector(YVector.StringToFloatInvariant(u), YVector.StringToFloatInvariant(v), YVector.StringToFloatInvariant(w), 0);


                if (process_colors == true)
                {

                    // The RGB list is indexed with the same base, so it must hold at least as many
                    // values as the positions use. A shorter list fails on indexing and surfaces
                    // as the wrapped exception.
                    p = split_rgb[i2 + 0];
                    q = split_rgb[i2 + 1];
                    r = split_rgb[i2 + 2];

                    x = split_rgb[i2 + 3];
                    y = split_rgb[i2 + 4];
                    z = split_rgb[i2 + 5];

                    u = split_rgb[i2 + 6];
                    v = split_rgb[i2 + 7];
                    w = split_rgb[i2 + 8];

                    // Parsed colours get a w of custom_alpha, while the white default has a w of 1.
                    q1.a.color = new YVector(YVector.StringToFloatInvariant(p), YVector.StringToFloatInvariant(q), YVector.StringToFloatInvariant(r), custom_alpha);
                    q1.b.color = new YVector(YVector.StringToFloatInvariant(x), YVector.StringToFloatInvariant(y), YVector.StringToFloatInvariant(z), custom_alpha);
                    q1.c.color = new YVector(YVector.StringToFloatInvariant(u), YVector.StringToFloatInvariant(v), YVector.StringToFloatInvariant(w), custom_alpha);
                }
                else
                {
                    q1.a.color = new YVector(1, 1, 1, 1);
                    q1.b.color = new YVector(1, 1, 1, 1);
                    q1.c.color = new YVector(1, 1, 1, 1);
                }

                // This variant has no UV input, so texture and normal are both set to zero for
                // every corner.
                q1.a.texture = new YVector(0, 0, 0, 0);
                q1.b.texture = new YVector(0, 0, 0, 0);
                q1.c.texture = new YVector(0, 0, 0, 0);

                q1.a.normal = new YVector(0, 0, 0, 0);
                q1.b.normal = new YVector(0, 0, 0, 0);
                q1.c.normal = new YVector(0, 0, 0, 0);

                triangles.Add(q1);
            }


            split_rgb = null;
            split_xyz = null;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Uses the same nine-values-per-triangle layout as Set_From_XYZ_RGB_String, with a third
    /// optional list supplying texture coordinates. The mesh is cleared first, and null or empty
    /// positions leave it empty.
    /// </summary>
    public void Set_From_XYZ_RGB_UVW_String(string xyz_string, string rgb_string, string uvw_string)
    {
        try
        {
            string p, q, r;
            string x, y, z;
            string u, v, w;

            Clear();

            if (xyz_string == null)
            {
                return;
            }

            if (xyz_string == "")
            {
                return;
            }

            bool process_colors = true;
            bool process_textures = true;

            if (rgb_string == null)
            {
                process_colors = false;
            }
            else if (rgb_string == "")
            {
                process_colors = false;
            }

            // Texture input is optional in the same way as color: null or empty leaves every
            // vertex at texture (0,0,0,0).
            if(uvw_string ==null)
            {
                process_textures = false;
            }
            else if(uvw_string =="")
            {
                process_textures = false;
            }

            string[] split_xyz = xyz_string.Split(',');
            string[] split_rgb = null;
            string[] split_uvw = null;

            if (process_colors == true)
            {
                split_rgb = rgb_string.Split(',');
            }

            if(process_textures == true)
            {
                split_uvw = uvw_string.Split(',');
            }

            YTriangle q1;

            int triangle_index;
            int triangle_count;

            triangle_count = split_xyz.Length / 9;

            if (triangle_count <= 0)
            {
                return;
            }

            for (triangle_index = 0; triangle_index < triangle_count; triangle_index++)
            {
                q1 = new YTriangle();

                int i2 = triangle_index * 9;

                p = split_xyz[i2 + 0];
                q = split_xyz[i2 + 1];
                r = split_xyz[i2 + 2];

                x = split_xyz[i2 + 3];
                y = split_xyz[i2 + 4];
                z = split_xyz[i2 + 5];

                u = split_xyz[i2 + 6];
                v = split_xyz[i2 + 7];
                w = split_xyz[i2 + 8];

                q1.a.position = new YVector(YVector.StringToFloatInvariant(p), YVector.StringToFloatInvariant(q), YVector.StringToFloatInvariant(r), 0);
                q1.b.position = new YVector(YVector.StringToFloatInvariant(x), YVector.StringToFloatInvariant(y), YVector.StringToFloatInvariant(z), 0);
                q1.c.position = new YVector(YVector.StringToFloatInvariant(u), YVector.StringToFloatInvariant(v), YVector.StringToFloatInvariant(w), 0);


                if (process_colors == true)
                {

                    p = split_rgb[i2 + 0];
                    q = split_rgb[i2 + 1];
                    r = split_rgb[i2 + 2];

                    x = split_rgb[i2 + 3];
                    y = split_rgb[i2 + 4];
                    z = split_rgb[i2 + 5];

                    u = split_rgb[i2 + 6];
                    v = split_rgb[i2 + 7];
                    w = split_rgb[i2 + 8];

                    // Unlike the two-string reader, parsed colors here get w 0 rather than a
                    // caller-chosen alpha, while the white default still has w 1.
                    q1.a.color = new YVector(YVector.StringToFloatInvariant(p), YVector.StringToFloatInvariant(q), YVector.StringToFloatInvariant(r), 0);
                    q1.b.color = new YVector(YVector.StringToFloatInvariant(x), YVector.StringToFloatInvariant(y), YVector.StringToFloatInvariant(z), 0);
                    q1.c.color = new YVector(YVector.StringToFloatInvariant(u), YVector.StringToFloatInvariant(v), YVector.StringToFloatInvariant(w), 0);
                }
                else
                {
                    q1.a.color = new YVector(1, 1, 1, 1);
                    q1.b.color = new YVector(1, 1, 1, 1);
                    q1.c.color = new YVector(1, 1, 1, 1);
                }

                if (process_textures == true)
                {

                    // UVW values come in triples per vertex just like positions, so this list also
                    // needs nine numbers per triangle. The third value of each triple goes into
                    // the texture's z.
                    p = split_uvw[i2 + 0];
                    q = split_uvw[i2 + 1];
                    r = split_uvw[i2 + 2];

                    x = split_uvw[i2 + 3];
                    y = split_uvw[i2 + 4];
                    z = split_uvw[i2 + 5];

                    u = split_uvw[i2 + 6];
                    v = split_uvw[i2 + 7];
                    w = split_uvw[i2 + 8];

                    q1.a.texture = new YVector(YVector.StringToFloatInvariant(p), YVector.StringToFloatInvariant(q), YVector.StringToFloatInvariant(r), 0);
                    q1.b.texture = new YVector(YVector.StringToFloatInvariant(x), YVector.StringToFloatInvariant(y), YVector.StringToFloatInvariant(z), 0);
                    q1.c.texture = new YVector(YVector.StringToFloatInvariant(u), YVector.StringToFloatInvariant(v), YVector.StringToFloatInvariant(w), 0);
                }
                else
                {
                    q1.a.texture = new YVector(0, 0, 0, 0);
                    q1.b.texture = new YVector(0, 0, 0, 0);
                    q1.c.texture = new YVector(0, 0, 0, 0);
                }

                // Normals are left at zero; nothing in this reader derives them from the geometry.
                q1.a.normal = new YVector(0, 0, 0, 0);
                q1.b.normal = new YVector(0, 0, 0, 0);
                q1.c.normal = new YVector(0, 0, 0, 0);

                triangles.Add(q1);
            }


            split_rgb = null;
            split_xyz = null;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }


    /// <summary>
    /// Builds the string of triangle position data in string format.
    /// </summary>
    /// <returns>The triangle position string.</returns>
    public string Get_XYZ_String()
    {
        try
        {
            // Concatenates each triangle's own XYZ text in list order with nothing inserted
            // between triangles. Any separators must come from YTriangle.Get_XYZ_String.
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < triangles.Count; i++)
            {
                string q = triangles[i].Get_XYZ_String();
                sb.Append(q);
            }

            string result = sb.ToString();

            sb.Clear();
            sb = null;

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Same concatenation as Get_XYZ_String, over each triangle's UVW text in list order.
    /// </summary>
    public string Get_UVW_String()
    {
        try
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < triangles.Count; i++)
            {
                string q = triangles[i].Get_UVW_String();
                sb.Append(q);
            }

            string result = sb.ToString();

            sb.Clear();
            sb = null;

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public string Get_XYZ_String_IntFactor(double factor)
    {
        try
        {

            string result;

            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < triangles.Count; i++)
            {
                string q = triangles[i].Get_XYZ_String();
                sb.Append(q);
            }

            result = sb.ToString();

            sb.Clear();
            sb = null;

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Builds the string of triangle color data in string format.
    /// </summary>
    /// <param name="precision">Precision.</param>
    /// <returns>The RGB string.</returns>
    public string Get_RGB_String(int precision = 0)
    {
        try
        {
            // Concatenates each triangle's RGB text in list order, with no separator added between
            // triangles.
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < triangles.Count; i++)
            {
                string q = triangles[i].Get_RGB_String();
                sb.Append(q);
            }

            string result = sb.ToString();

            sb.Clear();
            sb = null;

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Swaps the first two vertices of each triangle.
    /// </summary>
    public void Reorder_Self()
    {
        // Swapping a and b reverses each triangle's winding, which flips its face direction; c
        // stays where it is.
        for (int i = 0; i < triangles.Count; i++)
        {
            YTriangle q = triangles[i];

            YVertex w = q.a.Clone();
            q.a = q.b.Clone();
            q.b = w.Clone();

            triangles[i] = q;
        }
    }

    /// <summary>
    /// Returns a new mesh whose positions use xv, yv and zv as axes: each position becomes xv·x +
    /// yv·y + zv·z. With xv=(0,1,0), yv=(1,0,0) and zv=(0,0,1), the point (2,5,7) maps to (5,2,7).
    /// Only positions are recomputed; the other vertex attributes come from the source triangles.
    /// </summary>
    public YTriangle_Mesh Reproject_By_Vectors(YVector xv, YVector yv, YVector zv)
    {
        // Presized to the source count, since every source triangle yields exactly one result
        // triangle.
        YTriangle_Mesh result = new YTriangle_Mesh(triangles.Count);

        foreach (YTriangle q in triangles)
        {
            YTriangle q2 = q;

            q2.a.position = xv.Scale(q.a.position.x).Add_XYZ(yv.Scale(q.a.position.y)).Add_XYZ(zv.Scale(q.a.position.z));
            q2.b.position = xv.Scale(q.b.position.x).Add_XYZ(yv.Scale(q.b.position.y)).Add_XYZ(zv.Scale(q.b.position.z));
            q2.c.position = xv.Scale(q.c.position.x).Add_XYZ(yv.Scale(q.c.position.y)).Add_XYZ(zv.Scale(q.c.position.z));

            result.triangles.Add(q2);
        }

        return result;
    }


    /// <summary>
    /// Gives every vertex the same texture coordinate (u, v, 0, 0), so the whole mesh samples one
    /// point of the texture.
    /// </summary>
    public void Set_UV(double u, double v)
    {
        for (int i = 0; i < triangles.Count; i++)
        {
            YTriangle q = triangles[i];

            q.a.texture.SetD(u, v, 0, 0);
            q.b.texture.SetD(u, v, 0, 0);
            q.c.texture.SetD(u, v, 0, 0);

            triangles[i] = q;
        }
    }

    /// <summary>
    /// Generates a circular mesh in the XY space.
    /// </summary>
    /// <param name="x">The x coordinate of the center.</param>
    /// <param name="y">The y coordinate of the center.</param>
    /// <param name="radius_inner">The inner radius.</param>
    /// <param name="radius_outer">The outer radius.</param>
    /// <param name="segments">The number of segments to generate.</param>
    /// <param name="start_angle">The start angle.</param>
    /// <param name="final_angle">The final angle.</param>
    public void Generate_Round_Strip_XY(double x, double y, double radius_inner, double radius_outer, double segments, double start_angle = 0, double final_angle = 360, double u_from = 0, double u_to = 1)
    {
        try
        {
            // The loop count is segments rounded, but the angle fraction divides by the unrounded
            // value. Segments 4 over 0..360 degrees gives quads spanning 0-90, 90-180, 180-270 and
            // 270-360. Segments 3.5 gives 4 quads, and the last one ends at about 411 degrees.
            int count = (int)System.Math.Round(segments);

            double delta_angle = final_angle - start_angle;
            double delta_u = u_to - u_from;

            // One quad object is reused for every segment: its positions and UVs are overwritten
            // on each pass, and Add reads its two triangles at that moment.
            YQuad q = new YQuad();

            q.Set_Color_White();

            for (int i = 0; i < count; i++)
            {
                double alpha0 = ((double)i / segments);
                double alpha1 = ((double)(i + 1) / segments);

                // Angles here are in degrees and are converted to radians, unlike the polar remap
                // and the spline fan, which take radians.
                double angle0 = ((double)start_angle + delta_angle * alpha0) * System.Math.PI / 180.0;
                double angle1 = ((double)start_angle + delta_angle * alpha1) * System.Math.PI / 180.0;

                double u0 = u_from + delta_u * alpha0;
                double u1 = u_from + delta_u * alpha1;


                // Corners a and d sit on the inner radius, b and c on the outer. Each quad
                // therefore spans one ring slice between angle0 and angle1.
                q.a.position.Set_As_Center_Radius_Angle_XY(x, y, radius_inner, angle0);
                q.b.position.Set_As_Center_Radius_Angle_XY(x, y, radius_outer, angle0);

                q.c.position.Set_As_Center_Radius_Angle_XY(x, y, radius_outer, angle1);
                q.d.position.Set_As_Center_Radius_Angle_XY(x, y, radius_inner, angle1);

                // U runs along the strip from u_from to u_to. V is 0 on the inner edge and 1 on
                // the outer edge.
                q.a.texture.SetD(u0, 0);
                q.b.texture.SetD(u0, 1);

                q.c.texture.SetD(u1, 1);
                q.d.texture.SetD(u1, 0);

                Add(q);
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Clears the list of triangles.
    /// </summary>
    public void Clear()
    {
        try
        {
            // A null list is treated as already empty, so the method returns without touching the
            // bounds.
            if (triangles == null)
            {
                return;
            }

            triangles.Clear();

            // Recomputing the bounds over the now empty list leaves them in their reset state.
            Boundaries_Update();
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="YTriangle_Mesh"/> class.
    /// </summary>
    ~YTriangle_Mesh()
    {
        try
        {
            // Empties the list and drops the reference when the object is finalized.
            Clear();
            triangles = null;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Appends the mesh.
    /// </summary>
    /// <param name="what_mesh">What mesh.</param>
    public void Append_Mesh(YTriangle_Mesh what_mesh)
    {
        try
        {
            // The source count is read once. Appending a mesh to itself therefore adds each
            // existing triangle exactly once instead of chasing a growing list. Bounds are not
            // refreshed afterwards.
            int count = what_mesh.triangles.Count;

            for (int i = 0; i < count; i++)
            {
                triangles.Add(what_mesh.triangles[i]);
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Remaps the position into the polar coordinate system.
    /// </summary>
    /// <returns>The position in polar coordinates.</returns>
    /// <param name="what_position">What position.</param>
    /// <param name="center_x">Center x.</param>
    /// <param name="center_y">Center y.</param>
    /// <param name="radius">Radius.</param>
    /// <param name="radius_scale">Radius scale.</param>
    /// <param name="source_mesh_x_from">Source mesh x from.</param>
    /// <param name="source_mesh_x_to">Source mesh x to.</param>
    /// <param name="source_mesh_y_addition">Source mesh y addition.</param>
    /// <param name="target_angle_from">Target angle from.</param>
    /// <param name="target_angle_to">Target angle to.</param>
    public static YVector Remap_Position_Into_Polar_Coordinates(YVector what_position, double center_x, double center_y,
    double radius,
    double radius_scale,
    double source_mesh_x_from,
    double source_mesh_x_to,
    double source_mesh_y_addition,
    double target_angle_from, double target_angle_to)
    {
        // Position of x within the source span, 0 at source_mesh_x_from and 1 at source_mesh_x_to.
        // The span must not have zero width.
        double x_alpha = (what_position.x - source_mesh_x_from) / (source_mesh_x_to - source_mesh_x_from);
        // The angle is used in radians by the Sin and Cos calls below, with no conversion from
        // degrees.
        double angle = target_angle_from + (target_angle_to - target_angle_from) * x_alpha;

        // Source y becomes the distance from the center: radius plus the shifted y, scaled by
        // radius_scale.
        double calculated_radius = radius + ((what_position.y + source_mesh_y_addition) * radius_scale);

        // Sin goes to x and Cos to y, so angle 0 points along +Y and positive angles turn toward
        // +X. Trace: x 5 in 0..10 gives alpha 0.5, and angles 0..π give π/2. Radius 2 with y 1,
        // addition 0 and scale 1 gives 3, so the result is (center_x+3, center_y). z is kept
        // unchanged.
        YVector result = new YVector((float)(center_x + calculated_radius * System.Math.Sin(angle)), (float)(center_y + calculated_radius * System.Math.Cos(angle)), what_position.z);

        return result;
    }

    /// <summary>
    /// Applies the polar remap to the three corner positions. Color, texture and normal are carried
    /// over from the input triangle.
    /// </summary>
    public static YTriangle Remap_Triangle_Into_Polar_Coordinates(
    YTriangle what_triangle, double center_x, double center_y,
    double radius,
    double radius_scale,
    double source_mesh_x_from,
    double source_mesh_x_to,
    double source_mesh_y_addition,
    double target_angle_from, double target_angle_to)
    {
        YTriangle result = what_triangle;

        result.a.position.Set_From(Remap_Position_Into_Polar_Coordinates(what_triangle.a.position, center_x, center_y, radius, radius_scale, source_mesh_x_from, source_mesh_x_to, source_mesh_y_addition, target_angle_from, target_angle_to));
        result.b.position.Set_From(Remap_Position_Into_Polar_Coordinates(what_triangle.b.position, center_x, center_y, radius, radius_scale, source_mesh_x_from, source_mesh_x_to, source_mesh_y_addition, target_angle_from, target_angle_to));
        result.c.position.Set_From(Remap_Position_Into_Polar_Coordinates(what_triangle.c.position, center_x, center_y, radius, radius_scale, source_mesh_x_from, source_mesh_x_to, source_mesh_y_addition, target_angle_from, target_angle_to));

        return result;
    }

    /// <summary>
    /// Appends the mesh radially mapped in XY.
    /// </summary>
    /// <param name="what_mesh">What mesh.</param>
    /// <param name="center_x">Center x.</param>
    /// <param name="center_y">Center y.</param>
    /// <param name="radius">Radius.</param>
    /// <param name="radius_scale">Radius scale.</param>
    /// <param name="source_mesh_x_from">Source mesh x from.</param>
    /// <param name="source_mesh_x_to">Source mesh x to.</param>
    /// <param name="source_mesh_y_addition">Source mesh y addition.</param>
    /// <param name="target_angle_from">Target angle from.</param>
    /// <param name="target_angle_to">Target angle to.</param>
    public void Append_Mesh_Radial_Mapped_XY(YTriangle_Mesh what_mesh, double center_x, double center_y,
    double radius,
    double radius_scale,
    double source_mesh_x_from,
    double source_mesh_x_to,
    double source_mesh_y_addition,
    double target_angle_from, double target_angle_to)
    {
        try
        {
            // Appends each remapped triangle after the existing ones in source order; bounds are
            // not refreshed.
            for (int i = 0; i < what_mesh.triangles.Count; i++)
            {
                YTriangle q = Remap_Triangle_Into_Polar_Coordinates(what_mesh.triangles[i], center_x, center_y, radius, radius_scale, source_mesh_x_from, source_mesh_x_to, source_mesh_y_addition, target_angle_from, target_angle_to);
                triangles.Add(q);
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Appends a quad with a given color.
    /// This is done without support of any other mesh attributes.
    /// </summary>
    /// <param name="quad">Quad.</param>
    /// <param name="color">Color.</param>
    public void Append_Quad_Simple_Color(YVectorQuad quad, YVector color)
    {
        // Splits the quad along the p0–p2 diagonal into (p2, p1, p0) and (p0, p3, p2), which have
        // the same winding. Only positions and color are set; texture and normal stay as a new
        // YTriangle has them.
        YTriangle q1;
        q1 = new YTriangle();

        q1.a.position = quad.p2;
        q1.b.position = quad.p1;
        q1.c.position = quad.p0;

        q1.Set_Color(color);

        triangles.Add(q1);

        YTriangle q2;
        q2 = new YTriangle();

        q2.a.position = quad.p0;
        q2.b.position = quad.p3;
        q2.c.position = quad.p2;

        q2.Set_Color(color);

        triangles.Add(q2);
    }

    /// <summary>
    /// Appends a quad with color.
    /// 
    /// This is done without support for all other mesh attributes.
    /// </summary>
    /// <param name="a">The top-left position of the quad.</param>
    /// <param name="b">The top-right position of the quad.</param>
    /// <param name="c">The bottom-right position of the quad.</param>
    /// <param name="d">The bottom-left position of the quad.</param>
    /// <param name="color">Color.</param>
    public void Append_Quad_Simple_Color(YVector a, YVector b, YVector c, YVector d, YVector color)
    {
        YVectorQuad p_quad;
        p_quad = new YVectorQuad();

        // Maps a→p0, b→p1, c→p2 and d→p3, so the triangles come out as (c, b, a) and (a, d, c).
        p_quad.p0 = a;
        p_quad.p1 = b;
        p_quad.p2 = c;
        p_quad.p3 = d;

        Append_Quad_Simple_Color(p_quad, color);
    }

    /// <summary>
    /// Flips V only, so 0.25 becomes 0.75 and 1 becomes 0. U is passed back unchanged.
    /// </summary>
    public void Invert_UV()
    {
        for (int i = 0; i < triangles.Count; i++)
        {
            YTriangle q = triangles[i];

            q.a.texture.Set(q.a.texture.x, 1.0f - q.a.texture.y);
            q.b.texture.Set(q.b.texture.x, 1.0f - q.b.texture.y);
            q.c.texture.Set(q.c.texture.x, 1.0f - q.c.texture.y);

            triangles[i] = q;
        }
    }

    /// <summary>
    /// Reverses the triangle list order.
    /// </summary>
    public void Reverse_Triangle_List_Order()
    {
        // Swaps ends toward the middle. With 5 triangles it swaps 0↔4 and 1↔3 and leaves index 2;
        // an empty or single-element list is left untouched.
        for (int i = 0; i < Count / 2; i++)
        {
            YTriangle q = triangles[i];
            triangles[i] = triangles[triangles.Count - 1 - i];
            triangles[triangles.Count - 1 - i] = q;
        }
    }

    /// <summary>
    /// Rotates self mesh on the Y axis.
    /// </summary>
    /// <param name="angle_radians">The angle in radians.</param>
    public void Rotate_AY_3D_Self(double angle_radians)
    {
        try
        {
            int i;

            for (i = 0; i < triangles.Count; i++)
            {
                // Each triangle is replaced by the rotated result returned from
                // YTriangle.Rotate_AY_3D; bounds are not refreshed.
                YTriangle q = triangles[i].Rotate_AY_3D(angle_radians);
                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    public void Rotate_AYDegrees_3D_Self(double angle_degrees)
    {
        // Degrees to radians: 90 becomes π/2 before the Y rotation is applied.
        Rotate_AY_3D_Self(angle_degrees * Math.PI / 180.0);
    }

    public void Rotate_AX_3D_Self(double angle_radians)
    {
        try
        {
            int i;

            for (i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i].Rotate_AX_3D(angle_radians);
                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Rotate_AXDegrees_3D_Self(double angle_degrees)
    {
        Rotate_AX_3D_Self(angle_degrees * Math.PI / 180.0);
    }

    public void Rotate_AZ_3D_Self(double angle_radians)
    {
        try
        {
            int i;

            for (i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i].Rotate_AZ_3D(angle_radians);
                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Remaps the uv.
    /// </summary>
    /// <param name="u_from">U from.</param>
    /// <param name="u_to">U to.</param>
    /// <param name="v_from">V from.</param>
    /// <param name="v_to">V to.</param>
    public void Remap_UV_Self(double u_from, double u_to, double v_from, double v_to, bool is_multithreaded = false)
    {
        try
        {
            // The parallel path does the same per-triangle work as the sequential loop below. Each
            // iteration reads and writes only its own index, and the list length does not change
            // while it runs.
            if (is_multithreaded == true)
            {
                System.Threading.Tasks.Parallel.For(0, triangles.Count, (int external_index) =>
                {
                    int i = external_index;
                    YTriangle q = triangles[i];

                    // Current coordinates are treated as lying in 0..1 and mapped into the
                    // requested ranges. For example, u 0.5 with u_from 0.2 and u_to 0.6 lands at
                    // 0.4.
                    q.a.texture.Remap_X_Self(0.0f, 1.0f, (float)u_from, (float)u_to);
                    q.a.texture.Remap_Y_Self(0.0f, 1.0f, (float)v_from, (float)v_to);

                    q.b.texture.Remap_X_Self(0.0f, 1.0f, (float)u_from, (float)u_to);
                    q.b.texture.Remap_Y_Self(0.0f, 1.0f, (float)v_from, (float)v_to);

                    q.c.texture.Remap_X_Self(0.0f, 1.0f, (float)u_from, (float)u_to);
                    q.c.texture.Remap_Y_Self(0.0f, 1.0f, (float)v_from, (float)v_to);

                    triangles[i] = q;
                });

                // Returning here skips the sequential loop, which would otherwise remap every
                // coordinate a second time.
                return;
            }


            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                q.a.texture.Remap_X_Self(0.0f, 1.0f, (float)u_from, (float)u_to);
                q.a.texture.Remap_Y_Self(0.0f, 1.0f, (float)v_from, (float)v_to);

                q.b.texture.Remap_X_Self(0.0f, 1.0f, (float)u_from, (float)u_to);
                q.b.texture.Remap_Y_Self(0.0f, 1.0f, (float)v_from, (float)v_to);

                q.c.texture.Remap_X_Self(0.0f, 1.0f, (float)u_from, (float)u_to);
                q.c.texture.Remap_Y_Self(0.0f, 1.0f, (float)v_from, (float)v_to);

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }


    /// <summary>
    /// Remaps the X coordinates of self mesh.
    /// </summary>
    /// <param name="x_from">X from.</param>
    /// <param name="x_to">X to.</param>
    public void Remap_X_Self(double x_from, double x_to)
    {
        try
        {
            // The source range comes from fresh bounds, so the mesh's current min and max X are
            // stretched onto x_from..x_to. With x spanning -1..3 and target 0..8, x 1 maps to 4.
            Boundaries_Update();

            // A mesh of zero width has no X span to scale from, so it is left as is.
            if (boundaries.range.min_vector.x == boundaries.range.max_vector.x)
            {
                return;
            }


            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                q.a.position.Remap_X_Self(boundaries.range.min_vector.x, boundaries.range.max_vector.x, (float)x_from, (float)x_to);
                q.b.position.Remap_X_Self(boundaries.range.min_vector.x, boundaries.range.max_vector.x, (float)x_from, (float)x_to);
                q.c.position.Remap_X_Self(boundaries.range.min_vector.x, boundaries.range.max_vector.x, (float)x_from, (float)x_to);
                
                triangles[i] = q;
            }

            Boundaries_Update();
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Removes the triangles below the given Y threshold.
    /// </summary>
    /// <param name="y_value">The Y value.</param>
    public void Optimization_Remove_Triangles_Below_Y_Value(double y_value)
    {
        try
        {
            List<YTriangle> new_triangles = new List<YTriangle>();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                // A triangle survives if any corner reaches the threshold. Only triangles lying
                // entirely below y_value are dropped, so one that straddles it stays whole.
                if (q.a.position.y >= y_value || q.b.position.y >= y_value || q.c.position.y >= y_value)
                {
                    new_triangles.Add(q);
                }
            }

            triangles.Clear();
            // The list is replaced by a new instance rather than edited in place.
            triangles = new_triangles;

            Boundaries_Update();
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Pushes every vertex away from the plane x = x_position by x_delta. Vertices with greater x
    /// move by +x_delta, and all others, including those exactly on the plane, move by -x_delta.
    /// With x_position 0 and delta 1: x 2 → 3, x 0 → -1, x -2 → -3. A triangle crossing the plane
    /// is stretched by 2·x_delta.
    /// </summary>
    public void Expand_From_X_Value_Self(float x_position, float x_delta)
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                if (q.a.position.x > x_position)
                {
                    q.a.position.Add_XYZ_Self(new YVector(x_delta, 0, 0));
                }
                else
                {
                    q.a.position.Add_XYZ_Self(new YVector( -x_delta, 0, 0));
                }

                if (q.b.position.x > x_position)
                {
                    q.b.position.Add_XYZ_Self(new YVector(x_delta, 0, 0));
                }
                else
                {
                    q.b.position.Add_XYZ_Self(new YVector( - x_delta, 0, 0));
                }

                if (q.c.position.x > x_position)
                {
                    q.c.position.Add_XYZ_Self(new YVector(x_delta, 0, 0));
                }
                else
                {
                    q.c.position.Add_XYZ_Self(new YVector( - x_delta, 0, 0));
                }

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Finds the triangle that shares the longest edge with the reference triangle. It returns -1
    /// if no other triangle shares an edge of positive length. On equal lengths the earlier index
    /// wins, because only a strictly longer edge replaces the current match.
    /// </summary>
    public int Find_Quad_Matching_Triangle_By_Triangle_Diagonal_Indexed(int reference_index)
    {
        try
        {
            int matching_index = -1;
            float max_shared_length = 0;

            // An out-of-range reference index fails here and comes back as the wrapped exception.
            YTriangle q1 = triangles[reference_index];

            for (int i = 0; i < triangles.Count; i++)
            {
                if (i != reference_index)
                {
                    YTriangle q2 = triangles[i];

                    float shared_length = q1.Get_Longest_Shared_Edge(q2);

                    if (shared_length > max_shared_length)
                    {
                        matching_index = i;
                        max_shared_length = shared_length;
                    }
                }
            }

            return matching_index;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Translates self mesh by a given vector.
    /// </summary>
    /// <param name="vector">The translation vector.</param>
    public void Translate_XYZ_Self(YVector vector)
    {
        // Each triangle is replaced by YTriangle.Translate_XYZ's result; bounds are not refreshed.
        for (int i = 0; i < triangles.Count; i++)
        {
            YTriangle q = triangles[i].Translate_XYZ(vector);
            triangles[i] = q;
        }
    }

    public void Translate_X_Self(float value)
    {
        Translate_XYZ_Self(new YVector()
        {
            x = value,
            y = 0,
            z = 0
        });
    }

    public void Translate_Y_Self(float value)
    {
        Translate_XYZ_Self(new YVector()
        {
            x = 0,
            y = value,
            z = 0
        });
    }

    public void Translate_Z_Self(float value)
    {
        Translate_XYZ_Self(new YVector()
        {
            x = 0,
            y = 0,
            z = value
        });
    }

    /// <summary>
    /// Translates self mesh along the X axis so that it starts at zero.
    /// </summary>
    /// <param name="update_boundaries_before_and_after">If set to <c>true</c> update boundaries before and after.</param>
    public void Translate_Self_Shift_To_Zero_X_Origin(bool update_boundaries_before_and_after = true)
    {
        try
        {
            // With the flag false, the shift uses whatever bounds are stored, so the caller must
            // have them current.
            if (update_boundaries_before_and_after == true)
            {
                Boundaries_Update();
            }

            // Moving by -min x puts the leftmost vertex at x 0; a mesh spanning 3..7 ends up
            // spanning 0..4.
            Translate_XYZ_Self(new YVector(-boundaries.range.min_vector.x, 0, 0));

            if (update_boundaries_before_and_after == true)
            {
                Boundaries_Update();
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Translates self mesh in the X axis and the Z axis simultaneously.
    /// This leaves the center on 0 in X and Z.
    /// </summary>
    /// <param name="update_boundaries_before_and_after">If set to <c>true</c> update boundaries before and after.</param>
    public void Translate_Self_Recenter_XZ(bool update_boundaries_before_and_after = true)
    {
        try
        {
            if (update_boundaries_before_and_after == true)
            {
                Boundaries_Update();
            }

            // Subtracting the bounds center on X and Z puts the box center on the Y axis; Y is
            // untouched.
            Translate_XYZ_Self(new YVector(-boundaries.range.center_x, 0, -boundaries.range.center_z));

            if (update_boundaries_before_and_after == true)
            {
                Boundaries_Update();
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }


    /// <summary>
    /// Translates self mesh in the X axis.
    /// This leaves the center on 0 in X.
    /// </summary>
    /// <param name="update_boundaries_before_and_after">If set to <c>true</c> update boundaries before and after.</param>
    public void Translate_Self_Recenter_X(bool update_boundaries_before_and_after = true)
    {
        try
        {
            if (update_boundaries_before_and_after == true)
            {
                Boundaries_Update();
            }

            // Only X moves. A mesh spanning 2..6, with center 4, ends up spanning -2..2.
            Translate_XYZ_Self(new YVector(-boundaries.range.center_x, 0, 0));

            if (update_boundaries_before_and_after == true)
            {
                Boundaries_Update();
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// Centers on all three axes using the stored bounds and refreshes them neither before nor
    /// after. Call Boundaries_Update first for the result to reflect current geometry.
    /// </summary>
    public void Translate_Self_Recenter()
    {
        try
        {
            Translate_XYZ_Self(new YVector(-boundaries.range.center_x, -boundaries.range.center_y, -boundaries.range.center_z));
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }


    /// <summary>
    /// Scales the self mesh by a given scaling factor.
    /// </summary>
    /// <param name="scale">The scale.</param>
    public void Scale_Self(float scale)
    {
        // The same factor on all three axes gives uniform scaling through the vector overload.
        Scale_Self(new YVector(scale, scale, scale));
    }

    /// <summary>
    /// Scales self mesh by a given scaling vector.
    /// </summary>
    /// <param name="vector">The scaling vector.</param>
    public void Scale_Self(YVector vector)
    {
        try
        {
            // Each triangle is replaced by YTriangle.Scale's result with the per-axis factors;
            // bounds are not refreshed.
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i].Scale(vector);
                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Adds a value of delta in the Y axis AND ONLY depending which side.
    /// </summary>
    /// <param name="add_value">Add value.</param>
    public void YAdd_Symmetrical_Self(float add_value)
    {
        try
        {
            // Runs in parallel. Each iteration reads and writes only its own index, and the list
            // length stays fixed throughout.
            Parallel.For(0, triangles.Count, (int iterator_index) =>
            {
                int i = iterator_index;
                YTriangle q = triangles[i];

                // Positive y moves further up and negative y further down by add_value, pushing
                // both halves away from y 0; vertices exactly at 0 stay put. With add_value 0.5: 1
                // → 1.5, -1 → -1.5, 0 → 0. A negative add_value draws vertices toward 0 and can
                // carry them past it.
                if (q.a.position.y > 0)
                {
                    q.a.position.y = q.a.position.y + add_value;
                }
                else if (q.a.position.y < 0)
                {
                    q.a.position.y = q.a.position.y - add_value;
                }

                if (q.b.position.y > 0)
                {
                    q.b.position.y = q.b.position.y + add_value;
                }
                else if (q.b.position.y < 0)
                {
                    q.b.position.y = q.b.position.y - add_value;
                }

                if (q.c.position.y > 0)
                {
                    q.c.position.y = q.c.position.y + add_value;
                }
                else if (q.c.position.y < 0)
                {
                    q.c.position.y = q.c.position.y - add_value;
                }

                triangles[i] = q;
            });
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }


    /// <summary>
    /// Adds a value of delta in the Z axis AND ONLY depending which side.
    /// </summary>
    /// <param name="add_value">Add value.</param>
    public void ZAdd_Symmetrical_Self(float add_value)
    {
        try
        {
            Parallel.For(0, triangles.Count, (int iterator_index) =>
            {
                int i = iterator_index;
                YTriangle q = triangles[i];

                // Same rule as the Y version on z. With add_value 2, z 3 → 5 and z -3 → -5, which
                // widens the gap around z 0 by 4 in total.
                if (q.a.position.z > 0)
                {
                    q.a.position.z = q.a.position.z + add_value;
                }
                else if (q.a.position.z < 0)
                {
                    q.a.position.z = q.a.position.z - add_value;
                }

                if (q.b.position.z > 0)
                {
                    q.b.position.z = q.b.position.z + add_value;
                }
                else if (q.b.position.z < 0)
                {
                    q.b.position.z = q.b.position.z - add_value;
                }

                if (q.c.position.z > 0)
                {
                    q.c.position.z = q.c.position.z + add_value;
                }
                else if (q.c.position.z < 0)
                {
                    q.c.position.z = q.c.position.z - add_value;
                }

                triangles[i] = q;
            });
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }


    /// <summary>
    /// Appends triangles from ASCII PLY lines whose vertices carry x y z r g b a. The mesh is not
    /// cleared first and bounds are not refreshed. Faces with three indices become one triangle and
    /// faces with four become two; other sizes are skipped.
    /// </summary>
    public void Load_From_PLY_XYZC_String(string[] lines)
    {
        int lines_to_skip = -1;
        int number_of_vertices = 0, number_of_faces = 0;

        for (int i = 0; i < lines.Length; i++)
        {
            // Header keywords are matched case-insensitively by lowercasing each line first.
            string q = lines[i].ToLower();

            if (q.IndexOf("element vertex") >= 0)
            {
                // The count is the third space-separated token, so the header line must read
                // "element vertex N" with single spaces.
                string[] q2 = q.Split(' ');
                number_of_vertices = System.Convert.ToInt32(q2[2]);
            }

            if (q.IndexOf("element face") >= 0)
            {
                string[] q2 = q.Split(' ');
                number_of_faces = System.Convert.ToInt32(q2[2]);
            }

            // The line must equal end_header exactly after lowercasing. If no line matches,
            // lines_to_skip stays -1 and vertex data is read from the first line onward.
            if (lines[i].ToLower() == "end_header")
            {
                lines_to_skip = i;
                break;
            }
        }

        List<YVertex> all_vertices;
        all_vertices = new List<YVertex>();

        for (int i = 0; i < number_of_vertices; i++)
        {
            // Vertex i is on the line right after the header plus i, with fields split on single
            // spaces.
            string[] split_line = lines[lines_to_skip + 1 + i].Split(' ');

            YVertex all_vertices_iteration;
            all_vertices_iteration = new YVertex();

            // Fields that can't be parsed become NaN through the fallback argument rather than
            // failing the load.
            all_vertices_iteration.position = new YVector(YVector.StringToFloatInvariant(split_line[0], float.NaN
                ), YVector.StringToFloatInvariant(split_line[1], float.NaN), YVector.StringToFloatInvariant(split_line[2], float.NaN));
            // Color bytes 0..255 are scaled to 0..1, alpha included, so 128 becomes about 0.502. A
            // vertex line with fewer than seven fields fails on indexing.
            all_vertices_iteration.color = new YVector(
                YVector.StringToFloatInvariant(split_line[3], float.NaN) / 255.0f,
                YVector.StringToFloatInvariant(split_line[4], float.NaN) / 255.0f,
                YVector.StringToFloatInvariant(split_line[5], float.NaN) / 255.0f
                , YVector.StringToFloatInvariant(split_line[6], float.NaN) / 255.0f);

            // Normals and texture coordinates aren't read from the file and are set to zero.
            all_vertices_iteration.normal = new YVector(0.0f, 0.0f, 0.0f);
            all_vertices_iteration.texture = new YVector(0.0f, 0.0f, 0.0f);

            all_vertices.Add(all_vertices_iteration);
            split_line = null;
        }

        for (int i = 0; i < number_of_faces; i++)
        {
            // Face lines follow directly after the vertex block.
            string[] split_line = lines[(lines_to_skip + number_of_vertices + 1 + i)].Split(' ');

            // The first field is the number of vertex indices on this face.
            int i_index = System.Convert.ToInt32(split_line[0]);

            if (i_index == 3)
            {
                int index0 = System.Convert.ToInt32(split_line[1]);
                int index1 = System.Convert.ToInt32(split_line[2]);
                int index2 = System.Convert.ToInt32(split_line[3]);

                YVertex q = all_vertices[index0];
                YVertex w = all_vertices[index1];
                YVertex e = all_vertices[index2];

                YTriangle new_triangle = new YTriangle();
                // Each triangle takes clones of the PLY vertices, so vertices shared between faces
                // in the file become separate copies per triangle.
                new_triangle.a = q.Clone();
                new_triangle.b = w.Clone();
                new_triangle.c = e.Clone();
                triangles.Add(new_triangle);
            }

            if (i_index == 4)
            {
                int index0 = System.Convert.ToInt32(split_line[1]);
                int index1 = System.Convert.ToInt32(split_line[2]);
                int index2 = System.Convert.ToInt32(split_line[3]);
                int index3 = System.Convert.ToInt32(split_line[4]);

                YVertex q = all_vertices[index0];
                YVertex w = all_vertices[index1];
                YVertex e = all_vertices[index2];
                YVertex r = all_vertices[index3];

                YTriangle new_triangle = new YTriangle();
                new_triangle.a = q.Clone();
                new_triangle.b = w.Clone();
                new_triangle.c = e.Clone();
                triangles.Add(new_triangle);

                // The quad face is split along its third-to-first diagonal into (0,1,2) and
                // (2,3,0) in the face's own index order, which keeps its winding.
                YTriangle new_triangle_b = new YTriangle();
                new_triangle_b.a = e.Clone();
                new_triangle_b.b = r.Clone();
                new_triangle_b.c = q.Clone();
                triangles.Add(new_triangle_b);
            }


            split_line = null;
        }

        all_vertices.Clear();
        all_vertices = null;
        lines = null;
    }

    /// <summary>
    /// Loads from an OBJ string which contains the mesh data.
    /// Doesn't consider MTL files or custom colors.
    /// </summary>
    /// <param name="obj_data">Object data in form of string</param>
    /// <param name="is_append">This mesh is cleared before the object is loaded, pass true to disable the clearing phase</param>
    public void Load_From_OBJ_String(string obj_data, bool is_append = false, YNode colors_by_name = null, YNode colors_by_material = null)
    {
        try
        {
            // Without is_append the mesh is emptied first. With it, the file's triangles are added
            // after the existing ones.
            if (is_append == false)
            {
                Clear();
            }

            // Parsing is done by the JALDENOR OBJ reader, and its triangles are then copied out
            // mesh by mesh in file order.
            JALDENOR.OBJObject q = new JALDENOR.OBJObject();
            q.Load_OBJ_String(obj_data);

            for (int i = 0; i < q.Count(); i++)
            {
                JALDENOR.OBJMesh w = q.meshes[i];

                for (int j = 0; j < w.Count(); j++)
                {
                    // Each face is resolved into a triangle with its own three vertices by its
                    // index within the source mesh.
                    YTriangle e = w.Resolve_Triangle_By_Index(j);

                    triangles.Add(e);
                }
            }

            q.Clear();
            q = null;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Writes every triangle with its own three v lines and three vt lines and no vertex sharing. A
    /// mesh of n triangles produces 3n positions, 3n UVs and n faces. Normals and colors aren't
    /// written.
    /// </summary>
    public string Save_As_OBJ_String(string object_name, string material_name)
    {
        StringBuilder sb = new StringBuilder();

        sb.AppendLine("o " + object_name);

        for (int i = 0; i < this.triangles.Count; i++)
        {
            // Floats are formatted with the invariant culture, so the decimal separator is always
            // a dot.
            sb.AppendLine("v " + this.triangles[i].a.position.x.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].a.position.y.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].a.position.z.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("v " + this.triangles[i].b.position.x.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].b.position.y.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].b.position.z.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("v " + this.triangles[i].c.position.x.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].c.position.y.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].c.position.z.ToString(CultureInfo.InvariantCulture));
        }

        for (int i = 0; i < this.triangles.Count; i++)
        {
            // Only texture x and y are written; z and w are dropped.
            sb.AppendLine("vt " + this.triangles[i].a.texture.x.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].a.texture.y.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("vt " + this.triangles[i].b.texture.x.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].b.texture.y.ToString(CultureInfo.InvariantCulture));
            sb.AppendLine("vt " + this.triangles[i].c.texture.x.ToString(CultureInfo.InvariantCulture) + " " + this.triangles[i].c.texture.y.ToString(CultureInfo.InvariantCulture));
        }

        sb.AppendLine("usemtl " + material_name);

        // OBJ indices are 1-based, and each triangle's vertices are consecutive. Triangle k
        // therefore refers to 3k+1..3k+3 for both position and UV; the second triangle, for
        // example, writes "f 4/4 5/5 6/6".
        int index = 0;

        for (int i = 0; i < this.triangles.Count; i++)
        {
            sb.AppendLine("f " + (index + 1).ToString() + "/" + (index + 1).ToString() + " " + (index + 2).ToString() + "/" + (index + 2).ToString() + " " + (index + 3).ToString() + "/" + (index + 3).ToString());
            index += 3;
        }

        string q = sb.ToString();

        sb.Clear();
        sb = null;

        return q;
    }

    public void Save_As_OBJ_File(string object_name, string material_name, string file_name)
    {
        try
        {
            // File.WriteAllText creates the file or replaces any existing file with the same name.
            File.WriteAllText(file_name, Save_As_OBJ_String(object_name, material_name));
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Boundaries_Reset()
    {
        boundaries.Reset();
    }

    /// <summary>
    /// Updates the boundaries of self mesh.
    /// </summary>
    public void Boundaries_Update()
    {
        try
        {
            // Starting from reset and expanding over every position means an empty mesh leaves the
            // bounds in their reset state.
            Boundaries_Reset();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                boundaries.Expand(q.a.position);
                boundaries.Expand(q.b.position);
                boundaries.Expand(q.c.position);
            }

            // Center and radius are derived once, after all positions have been taken in.
            boundaries.Recalculate_Center_And_Radius();
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Mirrors every triangle across the plane x = 0 and restores the face direction where
    /// mirroring reversed the winding.
    /// </summary>
    public void Mirror_X_With_Normal_Control()
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i].Clone();

                // The expected normal after mirroring is the original unit normal with x negated.
                YVector n0 = q.Get_Normal();
                n0.Normalize_XYZ_Self();
                YVector nm = n0.Clone();
                nm.x = 0 - nm.x;

                q.a.position.x = 0 - q.a.position.x;
                q.b.position.x = 0 - q.b.position.x;
                q.c.position.x = 0 - q.c.position.x;

                // The unit normal of the mirrored geometry, computed with the winding it actually
                // has now.
                YVector n1 = q.Get_Normal();
                n1.Normalize_XYZ_Self();

                // If the two unit normals don't agree closely (dot product at or below 0.999), b
                // and c are swapped to flip the winding so the face points the mirrored way.
                if (n1.x * nm.x + n1.y * nm.y + n1.z * nm.z <= 0.999)
                {
                    YVertex w = q.b;
                    q.b = q.c;
                    q.c = w;
                }

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Mirror_Texture_Vs()
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i].Clone();

                YVector n0 = q.Get_Normal();
                n0.Normalize_XYZ_Self();
                YVector nm = n0.Clone();
                nm.x = 0 - nm.x;

                // Flips each V as 1 − v; positions and winding are not changed.
                q.a.texture.y = 1.0f - q.a.texture.y;
                q.b.texture.y = 1.0f - q.b.texture.y;
                q.c.texture.y = 1.0f - q.c.texture.y;

                YVector n1 = q.Get_Normal();
                n1.Normalize_XYZ_Self();

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Reverses the vertex order inside each triangle and leaves the list order as it is, the
    /// converse of Reverse_Triangle_List_Order.
    /// </summary>
    public void Reverse_Order_Self()
    {
        for (int i = 0; i < triangles.Count; i++)
        {
            YTriangle q = triangles[i];
            q.Reverse_Order_Self();
            triangles[i] = q;
        }
    }

    /// <summary>
    /// Flattens the mesh onto the plane y = value and keeps x and z.
    /// </summary>
    public void Set_Y_Value(float value)
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i].Clone();

                q.a.position.y = value;
                q.b.position.y = value;
                q.c.position.y = value;

                triangles[i] = q.Clone();
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Raises every vertex by value; x, z and the other attributes stay as they were.
    /// </summary>
    public void Add_Y_Value(float value)
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i].Clone();

                q.a.position.y = q.a.position.y + value;
                q.b.position.y = q.b.position.y + value;
                q.c.position.y = q.c.position.y + value;

                triangles[i] = q.Clone();
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Gives every vertex of every triangle the same color.
    /// </summary>
    public void Set_Color(YVector color)
    {
        int count = this.triangles.Count;

        for (int i = 0; i < this.triangles.Count; i++)
        {
            YTriangle q = triangles[i];

            q.Set_Color(color);

            triangles[i] = q;
        }
    }

    public void Set_Color(float r, float g, float b, float a)
    {
        this.Set_Color(new YVector(r, g, b, a));
    }

    public void Set_Color_Gradient(YVector color_from, YVector color_to, double transition_power = 1)
    {
        int max_triangles_index = this.triangles.Count;
        double upper_boundary = ((double)max_triangles_index) - 1;

        for (int i = 0; i < max_triangles_index; i++)
        {
            YTriangle q = triangles[i];

            // Colors triangles by list position, from color_from at the first to color_to at the
            // last, with transition_power bending the curve. With 5 triangles and power 2,
            // triangle 2 gets progression (2/4)² = 0.25. With a single triangle the ratio is 0/0,
            // which is NaN in double arithmetic.
            double progression = System.Math.Pow((double)i / upper_boundary, transition_power);

            YVector a = color_from.Transform(color_to, (float)progression);

            q.Set_Color(a);

            triangles[i] = q;
        }
    }

    public void Set_Color_Strobed(YVector color, int strobe, int offset = 0, int divisor = 1)
    {
        int count = this.Count;

        for (int i = 0; i < count; i++)
        {
            // Colors triangle i when i / divisor + offset, using integer division, is a multiple
            // of strobe. With strobe 3, divisor 2 and offset 0, indices 0–1 and 6–7 are colored
            // and 2–5 keep their color. Both divisor and strobe must be non-zero, since integer
            // division and modulo by zero fail.
            if (((int)((i / divisor) + offset)) % strobe == 0)
            {
                YTriangle q = triangles[i];

                q.Set_Color(color);

                triangles[i] = q;
            }
        }
    }

    public void Set_Color_White()
    {
        this.Set_Color(1, 1, 1, 1);
    }

    /// <summary>
    /// Sets opaque black, (0, 0, 0, 1), on every vertex.
    /// </summary>
    public void Set_Black_White()
    {
        this.Set_Color(0, 0, 0, 1);
    }

    /// <summary>
    /// Sets the color of self mesh by a given web color string normalized
    /// </summary>
    /// <param name="web_color">Normalized web color between 0.0f and 1.0f for each of RGB components</param>
    public void Set_Color_Web_Normalized(string web_color)
    {
        try
        {
            // Parsing of the web color string is left to YVector; any failure comes back wrapped.
            YVector q = YVector.Create_From_WebColorNormalized(web_color);
            Set_Color(q);
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Filter_Out_Same_XZ_Triangles()
    {
        try
        {
            // A snapshot is taken and the mesh cleared, then only qualifying triangles are
            // re-added from it.
            YTriangle_Mesh cache_mesh = Clone();

            // Clear also resets the bounds, and they aren't recomputed after the triangles are
            // re-added.
            Clear();

            for (int i = 0; i < cache_mesh.triangles.Count; i++)
            {
                bool test_failed = false;

                YTriangle q = cache_mesh.triangles[i];

                // Drops triangles where any two corners coincide in X and Z, that is, triangles
                // that collapse to a line or point seen from above, vertical faces included. Y is
                // ignored.
                if (q.a.position.is_The_Same_XZ(q.b.position))
                {
                    test_failed = true;
                }

                if (q.b.position.is_The_Same_XZ(q.c.position))
                {
                    test_failed = true;
                }

                if (q.c.position.is_The_Same_XZ(q.a.position))
                {
                    test_failed = true;
                }

                if (test_failed == false)
                {
                    triangles.Add(q);
                }
            }

            cache_mesh.Clear();
            cache_mesh = null;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Filter_Out_Same_XYZ_Triangles()
    {
        try
        {
            YTriangle_Mesh cache_mesh = Clone();

            Clear();

            for (int i = 0; i < cache_mesh.triangles.Count; i++)
            {
                bool test_failed = false;

                YTriangle q = cache_mesh.triangles[i];

                // Drops only triangles with two identical corners on all three axes; unlike the XZ
                // filter, vertical faces survive.
                if (q.a.position.is_The_Same_XYZ(q.b.position))
                {
                    test_failed = true;
                }

                if (q.b.position.is_The_Same_XYZ(q.c.position))
                {
                    test_failed = true;
                }

                if (q.c.position.is_The_Same_XYZ(q.a.position))
                {
                    test_failed = true;
                }

                if (test_failed == false)
                {
                    triangles.Add(q);
                }
            }

            cache_mesh.Clear();
            cache_mesh = null;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Apply_Vertex_Precision_XYZ(int digits)
    {
        try
        {
            // A null or empty list returns early without touching anything.
            if (triangles == null)
            {
                return;
            }

            if(triangles.Count<=0)
            {
                return;
            }

            for (int i=0;i<triangles.Count;i++)
            {
                YTriangle q = triangles[i];

                // Rounding to the given number of digits is done by YVector on each corner
                // position.
                q.a.position.Set_Precision_XYZ(digits);
                q.b.position.Set_Precision_XYZ(digits);
                q.c.position.Set_Precision_XYZ(digits);

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Apply_Texture_Precision_XYZ(int digits)
    {
        try
        {
            if (triangles == null)
            {
                return;
            }

            if (triangles.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                // Same rounding applied to the texture coordinates instead of the positions.
                q.a.texture.Set_Precision_XYZ(digits);
                q.b.texture.Set_Precision_XYZ(digits);
                q.c.texture.Set_Precision_XYZ(digits);

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Apply_Fixed_Step_XZ(float step_size)
    {
        try
        {
            if (triangles == null)
            {
                return;
            }

            if (triangles.Count <= 0)
            {
                return;
            }

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                // Snaps X and Z of each position by YVector's step function; Y is not changed.
                q.a.position.Fixed_Step_Self_No_Offset_XZ(step_size);
                q.b.position.Fixed_Step_Self_No_Offset_XZ(step_size);
                q.c.position.Fixed_Step_Self_No_Offset_XZ(step_size);

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Apply_Fixed_Step_XYZ(float step_size)
    {
        try
        {
            if (triangles == null)
            {
                return;
            }

            if (triangles.Count <= 0)
            {
                return;
            }

            // Parallel over triangles. Each iteration reads and writes only its own index, and the
            // list length stays fixed.
            System.Threading.Tasks.Parallel.For(0, triangles.Count, (int index) =>
            {
                YTriangle q = triangles[index];

                q.a.position.Fixed_Step_Self_No_Offset_XYZ(step_size);
                q.b.position.Fixed_Step_Self_No_Offset_XYZ(step_size);
                q.c.position.Fixed_Step_Self_No_Offset_XYZ(step_size);

                triangles[index] = q;
            });
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Modulate_Color_Black_To_White(float balance)
    {
        try
        {
            for (int i=0;i<triangles.Count;i++)
            {
                // The color change is delegated to each triangle, which receives balance
                // unchanged.
                YTriangle q = triangles[i].Clone();

                q.Module_Color_Black_To_White(balance);

                triangles[i] = q.Clone();
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Set_Color_Variation_Per_Triangle(YVector color, float variation = 0.2f)
    {
        // A new Random per call, drawn once per triangle, so all three corners get the same
        // multiplier and each triangle stays flat-colored.
        System.Random random_generator = new System.Random();

        for (int i = 0; i < triangles.Count; i++)
        {
            YTriangle q = triangles[i];

            // The multiplier is uniform in [1 − variation, 1 + variation). With variation 0.2 this
            // is 0.8..1.2, so a red of 0.9 becomes 0.72..1.08 before the cap.
            float multiplier = (float)((1.0 - variation) + random_generator.NextDouble() * variation * 2);

            YVector color2 = color;

            color2.x *= multiplier;
            color2.y *= multiplier;
            color2.z *= multiplier;

            // Components are capped at 1 but have no lower clamp. w keeps the input value, since
            // only x, y and z are scaled.
            if (color2.x > 1.0)
            {
                color2.x = 1;
            }

            if (color2.y > 1.0)
            {
                color2.y = 1;
            }

            if (color2.z > 1.0)
            {
                color2.z = 1;
            }

            q.Set_Color(color2);

            triangles[i] = q;
        }
    }

    public void Set_Color_Variation_Per_Vertex(YVector color, float variation = 0.2f)
    {
        System.Random random_generator = new System.Random();

        for (int i = 0; i < triangles.Count; i++)
        {
            YTriangle q = triangles[i];

            // The modifier is uniform in [−variation, variation) and drawn separately for each
            // corner, so colors vary across a triangle. It is passed to Mix_Symmetric with opaque
            // black and opaque white as the two ends.
            double modifier = (random_generator.NextDouble() - 0.5) * 2 * variation;
            YVector color_final = YVector.Mix_Symmetric(color, new YVector(0, 0, 0, 1), new YVector(1, 1, 1, 1), (float)modifier);
            q.a.color.Set_Values(color_final.x, color_final.y, color_final.z, color_final.w);

            modifier = (random_generator.NextDouble() - 0.5) * 2 * variation;
            color_final = YVector.Mix_Symmetric(color, new YVector(0, 0, 0, 1), new YVector(1, 1, 1, 1), (float)modifier);
            q.b.color.Set_Values(color_final.x, color_final.y, color_final.z, color_final.w);

            modifier = (random_generator.NextDouble() - 0.5) * 2 * variation;
            color_final = YVector.Mix_Symmetric(color, new YVector(0, 0, 0, 1), new YVector(1, 1, 1, 1), (float)modifier);
            q.c.color.Set_Values(color_final.x, color_final.y, color_final.z, color_final.w);

            triangles[i] = q;
        }
    }



    /// <summary>
    /// Wraps any index into 0..Count−1; with 5 points, -1 gives 4 and 7 gives 2. The list must not
    /// be empty: the loop adds Count to a negative index until it is non-negative, and the modulo
    /// needs a non-zero Count.
    /// </summary>
    public int Tesselate_WrapIndex(List<YVector> list, int index)
    {
        try
        {
            int i = index;

            while (i < 0)
            {
                i += list.Count;
            }

            i %= list.Count;

            return i;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Sign of the 2D cross product of (b − a) and (testPoint − a) in the XZ plane: 1, 0 or -1.
    /// With a=(0,0), b=(1,0) and testPoint at x 0, z 1, it is 1·1 − 0·0 = 1. Collinear points give
    /// 0.
    /// </summary>
    public int Tesselate_isLeft(YVector a, YVector b, YVector testPoint)
    {
        return System.Math.Sign((b.x - a.x) * (testPoint.z - a.z) - (b.z - a.z) * (testPoint.x - a.x));
    }

    /// <summary>
    /// Tests whether any other contour vertex lies inside the triangle formed by the vertex at
    /// index and its two neighbours.
    /// </summary>
    public bool Tesselate_areAnyPointsInside(List<YVector> list, int index)
    {
        int A = Tesselate_WrapIndex(list, index - 1);
        int B = Tesselate_WrapIndex(list, index);
        int C = Tesselate_WrapIndex(list, index + 1);

        for (int i = 0; i < list.Count; i++)
        {
            // The candidate triangle's own three corners are skipped.
            if (i != A && i != B && i != C)
            {
                int numCrossings = 0;
                var testRay_A = list[i].Clone();
                var testRay_B = testRay_A.Clone();

                // The test ray is a finite segment reaching 100000 units toward +X from the tested
                // point.
                testRay_B.x += 100000.0f;

                if (YVector.isLineCrossed_2D_XZ(testRay_A, testRay_B, list[A], list[B]))
                {
                    numCrossings++;
                }

                if (YVector.isLineCrossed_2D_XZ(testRay_A, testRay_B, list[B], list[C]))
                {
                    numCrossings++;
                }

                if (YVector.isLineCrossed_2D_XZ(testRay_A, testRay_B, list[C], list[A]))
                {
                    numCrossings++;
                }

                // Exactly one edge crossing means the point is inside the candidate triangle; zero
                // or two means outside.
                if (numCrossings == 1)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Reports whether the diagonal from indexA to indexB crosses any contour edge (i, i+1) that
    /// doesn't touch either endpoint.
    /// </summary>
    public bool Tesselate_areAnyCrossings(List<YVector> list, int indexA, int indexB)
    {
        for (int i = 0; i < list.Count; i++)
        {
            if (i != indexA && i != indexB && Tesselate_WrapIndex(list, i + 1) != indexA && Tesselate_WrapIndex(list, i + 1) != indexB && YVector.isLineCrossed_2D_XZ(list[indexA], list[indexB], list[Tesselate_WrapIndex(list, i)], list[Tesselate_WrapIndex(list, i + 1)]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// A vertex is an ear when its corner turns the accepted way, no other contour vertex lies
    /// inside its triangle, and its closing diagonal crosses no edge.
    /// </summary>
    public bool Tesselate_isVertexAnEar(List<YVector> list, int index)
    {
        bool result = false;

        int A = Tesselate_WrapIndex(list, index - 1);
        int B = Tesselate_WrapIndex(list, index);
        int C = Tesselate_WrapIndex(list, index + 1);

        var aCopy = list[A].Clone();
        var bCopy = list[B].Clone();
        var cCopy = list[C].Clone();

        // Only a strictly negative turn passes, so collinear corners are rejected. The contour's
        // winding must make convex corners negative in this sign convention.
        if (Tesselate_isLeft(aCopy, bCopy, cCopy) >= 0)
        {
            return result;
        }

        if (Tesselate_areAnyPointsInside(list, B))
        {
            return result;
        }

        if (Tesselate_areAnyCrossings(list, A, C))
        {
            return result;
        }

        result = true;

        return result;
    }

    /// <summary>
    /// Removes exactly one ear per call: the first qualifying vertex, scanning from index 0. It
    /// adds the triangle (previous, vertex, next) and deletes the vertex. If none qualifies, the
    /// list is unchanged, which callers treat as failure.
    /// </summary>
    public void Tesselate_CutEar(List<YVector> list)
    {
        try
        {
            for (int i = 0; i < list.Count; i++)
            {
                bool isEar;

                // Three remaining points are always the last triangle, so the ear test is skipped.
                if (list.Count == 3)
                {
                    isEar = true;
                }
                else
                {
                    isEar = Tesselate_isVertexAnEar(list, i);
                }

                if (isEar)
                {
                    YTriangle q;
                    q = new YTriangle();

                    // Positions are cloned, so the triangle doesn't keep the contour's vector
                    // instances.
                    q.a.position = list[Tesselate_WrapIndex(list, i - 1)].Clone();
                    q.b.position = list[Tesselate_WrapIndex(list, i)].Clone();
                    q.c.position = list[Tesselate_WrapIndex(list, i + 1)].Clone();

                    triangles.Add(q);

                    // i is already within range here, so the wrap returns i itself.
                    list.RemoveAt(Tesselate_WrapIndex(list, i));

                    break;
                }


            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Triangulates a simple polygon outline in the XZ plane by ear clipping and replaces the mesh
    /// contents. It returns false for null input, fewer than three points, or a pass that finds no
    /// ear; triangles cut before that stay in the mesh. On success, n points produce n − 2
    /// triangles, so a square gives 2.
    /// </summary>
    public bool Tesselate_2D_XZ(List<YVector> points)
    {
        try
        {
            // The mesh is cleared before the input is checked, so failing input leaves it empty.
            Clear();

            if (points == null)
            {
                return false;
            }

            if (points.Count < 3)
            {
                return false;
            }

            List<YVector> poly_contour;
            poly_contour = new List<YVector>();

            // The working contour is a separate list, so the caller's list keeps all its points
            // while ears are removed.
            for (int i = 0; i < points.Count; i++)
            {
                poly_contour.Add(points[i]);
            }

            bool triangulation_error_happened = false;


            while (poly_contour.Count > 2)
            {
                int last_count = poly_contour.Count;
                Tesselate_CutEar(poly_contour);

                // No ear removed means no further progress is possible, so the loop stops instead
                // of repeating forever.
                if (last_count == poly_contour.Count)
                {
                    triangulation_error_happened = true;
                    break;
                }
            }

            poly_contour.Clear();
            poly_contour = null;

            return !triangulation_error_happened;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Same ear clipping, but after each cut the contour's first point moves to the end. The next
    /// search therefore starts one position further round, spreading cuts around the outline
    /// instead of clipping near index 0 each time.
    /// </summary>
    public bool Tesselate_2D_XZ_Rolling(List<YVector> points)
    {
        try
        {
            Clear();

            if (points == null)
            {
                return false;
            }

            if (points.Count < 3)
            {
                return false;
            }

            List<YVector> poly_contour;
            poly_contour = new List<YVector>();

            for (int i = 0; i < points.Count; i++)
            {
                poly_contour.Add(points[i]);
            }

            bool triangulation_error_happened = false;


            while (poly_contour.Count > 2)
            {
                int last_count = poly_contour.Count;
                Tesselate_CutEar(poly_contour);

                YVector q = poly_contour[0];

                poly_contour.RemoveAt(0);
                poly_contour.Add(q);

                // The rotation keeps the count unchanged, so this comparison still measures only
                // the cut.
                if (last_count == poly_contour.Count)
                {
                    triangulation_error_happened = true;
                    break;
                }
            }

            poly_contour.Clear();
            poly_contour = null;

            return !triangulation_error_happened;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public bool Tesselate_2D_XZ_Random(List<YVector> points)
    {
        try
        {
            throw new Exception("unfinished");
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Appends a ring of quads in the XY plane between a spline-shaped inner edge and a circle of
    /// outer_radius. Angles are in radians, with Sin on x and Cos on y. At fraction a, the inner
    /// radius is inner_radius + spline.x(a)·inner_spline_scale; inner 1, scale 0.5 and spline x 0.4
    /// give 1.2. All quads face (0,0,-1) and share one color, and texture coordinates aren't set
    /// here.
    /// </summary>
    public void Generate_Circular_Fan_Inner_Spline_XY(double center_x, double center_y, double inner_radius, double outer_radius, double start_angle, double final_angle, YSpline inner_spline, double inner_spline_scale, int segments, YVector color)
    {
        try
        {
            double total_angle = final_angle - start_angle;

            YQuad q;
            q = new YQuad();
            q.Set_Normals(new YVector(0, 0, -1));
            q.Set_Color(color);

            for (int i = 0; i < segments; i++)
            {
                double a_0 = (((double)i + 0.0) / (double)segments);
                double a_1 = (((double)i + 1.0) / (double)segments);

                double angle_0 = start_angle + (total_angle * a_0);
                double angle_1 = start_angle + (total_angle * a_1);

                // The spline is sampled at the same 0..1 fraction as the angle, so its whole
                // length spans start_angle to final_angle.
                double spline_0 = inner_spline.Get_Spline_CTML(a_0).x;
                double spline_1 = inner_spline.Get_Spline_CTML(a_1).x;

                spline_0 = inner_radius + spline_0 * inner_spline_scale;
                spline_1 = inner_radius + spline_1 * inner_spline_scale;

                q.a.position.SetD(center_x + (spline_0 * System.Math.Sin(angle_0)), center_y + (spline_0 * System.Math.Cos(angle_0)), 0.0);
                q.b.position.SetD(center_x + (outer_radius * System.Math.Sin(angle_0)), center_y + (outer_radius * System.Math.Cos(angle_0)), 0.0);
                q.c.position.SetD(center_x + (outer_radius * System.Math.Sin(angle_1)), center_y + (outer_radius * System.Math.Cos(angle_1)), 0.0);
                q.d.position.SetD(center_x + (spline_1 * System.Math.Sin(angle_1)), center_y + (spline_1 * System.Math.Cos(angle_1)), 0.0);

                Add(q);
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// True when each corner lies within some triangle of this mesh by the barycentric test.
    /// Corners may sit in different triangles, so a test triangle spanning a gap between them can
    /// still pass.
    /// </summary>
    public bool is_Triangle_Inside_XZBRC(YTriangle test_triangle, double expansion_factor = 1.0f)
    {
        if (is_Position_Inside_Barycentric_XZ(test_triangle.a.position, expansion_factor) &&
            is_Position_Inside_Barycentric_XZ(test_triangle.b.position, expansion_factor) &&
            is_Position_Inside_Barycentric_XZ(test_triangle.c.position, expansion_factor))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Side-test version with no expansion. A one-argument call resolves here rather than to the
    /// overload with a defaulted expansion_factor, because C# prefers the candidate that needs no
    /// default arguments.
    /// </summary>
    public bool is_Triangle_Inside_XZ(YTriangle test_triangle)
    {
        if (is_Position_Inside_XZ(test_triangle.a.position) && is_Position_Inside_XZ(test_triangle.b.position) && is_Position_Inside_XZ(test_triangle.c.position))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when at least one corner lies in the mesh by the side test. A triangle that overlaps
    /// only through its edges, with all corners outside, is not caught.
    /// </summary>
    public bool is_Triangle_Overlaps_XZ(YTriangle test_triangle)
    {
        if (is_Position_Inside_XZ(test_triangle.a.position))
        {
            return true;
        }

        if (is_Position_Inside_XZ(test_triangle.b.position))
        {
            return true;
        }

        if (is_Position_Inside_XZ(test_triangle.c.position))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// Same test as is_Triangle_Inside_XZBRC; this overload is reached only when expansion_factor
    /// is passed explicitly.
    /// </summary>
    public bool is_Triangle_Inside_XZ(YTriangle test_triangle, double expansion_factor = 1)
    {
        if (is_Position_Inside_Barycentric_XZ(test_triangle.a.position, expansion_factor)
       && is_Position_Inside_Barycentric_XZ(test_triangle.b.position, expansion_factor)
       && is_Position_Inside_Barycentric_XZ(test_triangle.c.position, expansion_factor))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Stops at the first position with a NaN component. Only positions are checked, not colors or
    /// UVs.
    /// </summary>
    public bool is_NAN_XYZ()
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                if (q.a.position.isNan() == true)
                {
                    return true;
                }

                q = triangles[i];

                if (q.b.position.isNan() == true)
                {
                    return true;
                }

                q = triangles[i];

                if (q.c.position.isNan() == true)
                {
                    return true;
                }
            }

            return false;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Keeps only triangles whose normal is less aligned with direction than threshold. With the
    /// default 0.75 and direction (0,1,0), faces whose normal has a y component of 0.75 or more are
    /// removed. The direction is normalized here; the triangle normal is used as Get_Normal returns
    /// it. The list is replaced by a new one.
    /// </summary>
    public void Filter_Out_Direction_Facing_Triangles(YVector direction, float threshold = 0.75f)
    {
        try
        {
            direction = direction.Normalize_3D();

            List<YTriangle> filtered_list;
            filtered_list = new List<YTriangle>();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                YVector n = q.Get_Normal();

                if (YVector.Dot_XYZ(direction, n) < threshold)
                {
                    filtered_list.Add(q);
                }
            }

            triangles = filtered_list;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Returns a new mesh holding the triangles of this mesh whose three corners all fall inside
    /// template in XZ by the side test; this mesh isn't changed.
    /// </summary>
    public YTriangle_Mesh Generate_Submesh_Inner_XZ(YTriangle_Mesh template, List<YVector> outline)
    {
        try
        {
            YTriangle_Mesh q = new YTriangle_Mesh();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle w = triangles[i];

                if (template.is_Triangle_Inside_XZ(w) == true)
                {
                    q.triangles.Add(w);
                }
            }

            return q;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Like the inner version, but keeps triangles with at least one corner inside template, so
    /// triangles lying across its border are included too.
    /// </summary>
    public YTriangle_Mesh Generate_Submesh_Outer_XZ(YTriangle_Mesh template, List<YVector> outline)
    {
        try
        {
            YTriangle_Mesh q = new YTriangle_Mesh();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle w = triangles[i];

                if (template.is_Triangle_Overlaps_XZ(w) == true)
                {
                    q.triangles.Add(w);
                }
            }

            return q;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Uses the same any-corner test as Generate_Submesh_Outer_XZ, so for the same template the two
    /// return the same selection.
    /// </summary>
    public YTriangle_Mesh Generate_Submesh_Exact_XZ(YTriangle_Mesh template, List<YVector> outline)
    {
        try
        {
            YTriangle_Mesh q = new YTriangle_Mesh();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle w = triangles[i];

                if (template.is_Triangle_Overlaps_XZ(w) == true)
                {
                    q.triangles.Add(w);
                }
            }

            return q;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }

    }

    /// <summary>
    /// True on the first triangle whose barycentric XZ test accepts the point; expansion_factor is
    /// passed through to YTriangle unchanged.
    /// </summary>
    public bool is_Position_Inside_Barycentric_XZ(YVector test_position, double expansion_factor = 1)
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                if (q.is_Position_Inside_Barycentric_XZ(test_position, expansion_factor))
                {
                    return true;
                }
            }

            return false;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public bool is_Any_Vertex_In_Proximity_XZ(float x, float z, float span)
    {
        try
        {
            YVector p;

            p = new YVector(x, 0, z);

            // Compares squared XZ distances against span² to avoid square roots. Span 2 accepts
            // vertices within squared distance 4, that is, up to 2 units away; Y is ignored.
            float diff_depth = span * span;

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                if (q.a.position.Distance_To_XZ_Squared(p) <= diff_depth)
                {
                    return true;
                }

                if (q.b.position.Distance_To_XZ_Squared(p) <= diff_depth)
                {
                    return true;
                }

                if (q.c.position.Distance_To_XZ_Squared(p) <= diff_depth)
                {
                    return true;
                }
            }

            return false;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Side-based containment against each triangle in turn, ignoring Y; an empty mesh contains
    /// nothing.
    /// </summary>
    public bool is_Position_Inside_XZ(YVector test_position)
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                if (YVector.Triangle_IsPositionInside_XZ_Sides(test_position, q.a.position, q.b.position, q.c.position))
                {
                    return true;
                }
            }

            return false;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Makes one pass that halves every triangle with an edge longer than max_edge_length across
    /// its longest edge, and reports whether anything was split. One pass can leave edges that are
    /// still too long, so repeating the call until it returns false brings every edge under the
    /// limit.
    /// </summary>
    public bool Subdivide_By_Longest_Edge_Criteria_Self(double max_edge_length, double mid_fuzz=0.0)
    {
        try
        {
            var rand = new System.Random();

            bool has_something_changed;
            has_something_changed = false;

            YTriangle_Mesh new_mesh;
            new_mesh = new YTriangle_Mesh();

            for (int i = 0; i < triangles.Count; i++)
            {
                var q = triangles[i];

                double length_ab = q.a.position.Distance_To_XYZ(q.b.position);
                double length_bc = q.b.position.Distance_To_XYZ(q.c.position);
                double length_ca = q.c.position.Distance_To_XYZ(q.a.position);

                if (length_ab > max_edge_length || length_bc > max_edge_length || length_ca > max_edge_length)
                {
                    has_something_changed = true;

                    double maximum = length_ab;

                    YTriangle re_q;
                    re_q = q.Clone();

                    // The corners are rotated cyclically so the longest edge becomes a–b while the
                    // winding is kept. Trace: ab 1, bc 3, ca 2 makes bc the longest, and re_q
                    // becomes (b, c, a). Ties keep the earlier edge, because only a strictly
                    // longer one takes over.
                    if (length_bc > maximum)
                    {
                        maximum = length_bc;

                        re_q.a = q.b;
                        re_q.b = q.c;
                        re_q.c = q.a;
                    }

                    if (length_ca > maximum )
                    {
                        maximum = length_ca;

                        re_q.a = q.c;
                        re_q.b = q.a;
                        re_q.c = q.b;
                    }

                    YTriangle left, right;

                    left = new YTriangle();
                    right = new YTriangle();

                    // The new vertex averages both ends of the longest edge, attributes as well as
                    // position.
                    YVertex middle_vertex = YVertex.Average(re_q.a, re_q.b);

                    // With mid_fuzz, only the position is slid to a random point at fraction 0.5 ±
                    // mid_fuzz along the edge; mid_fuzz 0.1 gives 0.4..0.6. The other attributes
                    // keep the plain average.
                    if (mid_fuzz > 0)
                    {
                        double fuzz = ((rand.NextDouble() - 0.5) * 2) * mid_fuzz;
                        middle_vertex.position = YVector.Mix(re_q.a.position, re_q.b.position, (float)(fuzz + 0.5));
                    }

                    // The halves (a, m, c) and (m, b, c) share edge m–c and keep the source
                    // winding.
                    left.a = re_q.a.Clone();
                    left.b = middle_vertex.Clone();
                    left.c = re_q.c.Clone();

                    new_mesh.triangles.Add(left);

                    right.a = middle_vertex.Clone();
                    right.b = re_q.b.Clone();
                    right.c = re_q.c.Clone();

                    new_mesh.triangles.Add(right);
                }
                else
                {
                    new_mesh.triangles.Add(q.Clone());
                    // add the triangle asis
                }
            }

            // The list object stays the same and only its contents are swapped for the new set;
            // bounds aren't refreshed.
            triangles.Clear();

            for (int i = 0; i < new_mesh.triangles.Count; i++)
            {
                triangles.Add(new_mesh.triangles[i].Clone());
            }

            return has_something_changed;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Weighted mean of all vertex positions strictly within radius of center, each weighted 1 −
    /// distance/radius. A vertex at the center counts 1 and one at half the radius counts 0.5. A
    /// vertex shared by several triangles counts once per triangle. With no vertex in range, the
    /// divisor is 0.
    /// </summary>
    public YVector Get_Average_In_Radial_Volume(YVector center, float radius)
    {
        try
        {
            YVector masked_average = new YVector();

            float total_amount = 0;

            // Squared distances are compared first, so the square root is taken only for vertices
            // inside the radius.
            float radius_square = radius * radius;

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                float distance_a = center.Distance_To_XYZ_Square(q.a.position);
                float distance_b = center.Distance_To_XYZ_Square(q.b.position);
                float distance_c = center.Distance_To_XYZ_Square(q.c.position);

                if (distance_a < radius_square)
                {
                    float m = (float)(1.0 - (System.Math.Sqrt(distance_a) / radius));
                    masked_average.x += q.a.position.x * m;
                    masked_average.y += q.a.position.y * m;
                    masked_average.z += q.a.position.z * m;
                    total_amount += m;
                }

                if (distance_b < radius_square)
                {
                    float m = (float)(1.0 - (System.Math.Sqrt(distance_b) / radius));
                    masked_average.x += q.b.position.x * m;
                    masked_average.y += q.b.position.y * m;
                    masked_average.z += q.b.position.z * m;
                    total_amount += m;
                }

                if (distance_c < radius_square)
                {
                    float m = (float)(1.0 - (System.Math.Sqrt(distance_c) / radius));
                    masked_average.x += q.c.position.x * m;
                    masked_average.y += q.c.position.y * m;
                    masked_average.z += q.c.position.z * m;
                    total_amount += m;
                }
            }

            return masked_average.Div(new YVector(total_amount, total_amount, total_amount));
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Smooths the points towards their average in radial distance.
    /// </summary>
    /// <param name="radius">The radius.</param>
    /// <param name="factor">The smoothing factor.</param>
    public void Smooth_Radial_Volume_Self(float radius, float factor)
    {
        try
        {
            // Averages come from an unmodified copy. Vertices moved earlier in the loop therefore
            // don't pull on later ones, and the result doesn't depend on list order.
            YTriangle_Mesh cache  = Clone();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                YVector average_a = cache.Get_Average_In_Radial_Volume(q.a.position, radius);
                YVector average_b = cache.Get_Average_In_Radial_Volume(q.b.position, radius);
                YVector average_c = cache.Get_Average_In_Radial_Volume(q.c.position, radius);

                // The factor sets how far each corner moves toward its average, through YVector's
                // blend. Each corner lies at distance 0 from itself, so with a positive radius its
                // average always includes its own weight of 1.
                q.a.position.Blend_XYZ_Self(average_a, factor);
                q.b.position.Blend_XYZ_Self(average_b, factor);
                q.c.position.Blend_XYZ_Self(average_c, factor);

                triangles[i] = q;
            }

            cache.Clone();
            cache = null;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Collapses vertices within the same grid, by packing them into a single vertex.
    /// </summary>
    /// <param name="radius">Distance tolerance.</param>
    public void Collapse_Grid_Volume_Self(float radius)
    {
        try
        {
            YTriangle_Mesh cache = Clone();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                // Each position is snapped on all three axes by YVector's grid step of size
                // radius, so vertices falling in the same cell end up at the same point.
                q.a.position.Collapse_XYZ_Grid_Step_Self(radius);
                q.b.position.Collapse_XYZ_Grid_Step_Self(radius);
                q.c.position.Collapse_XYZ_Grid_Step_Self(radius);

                triangles[i] = q;
            }

            cache.Clone();
            cache = null;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Generates a 3D cylinder along a straight spline.
    /// </summary>
    /// <param name="spline">The straight control spline object. Can have any number of control points in 3D space.</param>
    /// <param name="radius">The radius of the cylinder.</param>
    /// <param name="radial_segments_count">The number of quads around each spline segment.</param>
    public void Generate_3d_Cylinder_By_Straight_Spline(YSpline spline, float radius, int radial_segments_count)
    {
        try
        {
            // Replaces the mesh with one tube section per pair of consecutive spline points, each
            // made of radial_segments_count quads. Three points and 8 radial segments give 2·8·2 =
            // 32 triangles. Sections aren't joined, so at a bend the rings at the shared point lie
            // in different planes.
            Clear();

            if (spline == null)
            {
                return;
            }

            if (spline.is_Empty() == true)
            {
                return;
            }

            // A spline with a single point has no segment and yields no triangles.
            int segments_count = spline.points_count - 1;

            YVector up;
            up = new YVector();
            up.x = 0;
            up.y = 1;
            up.z = 0;

            for (int i = 0; i < segments_count; i++)
            {
                float u_from;
                float u_to;

                u_from = (float)i / (float)segments_count;
                u_to = (float)(i + 1) / (float)segments_count;

                YVector from_point = spline.points[i];
                YVector to_point = spline.points[i + 1];

                // Each section has its own frame: forward runs along the segment, and side is
                // perpendicular to forward and world up. For a segment pointing straight along Y
                // the cross product is zero, so side has no direction.
                YVector forward = to_point.Sub(from_point).Normalize_3D();
                YVector side = forward.Cross_3D(up).Normalize_3D();

                for (int j = 0; j < radial_segments_count; j++)
                {
                    float v_from = (float)j / (float)radial_segments_count;
                    float v_to = (float)(j + 1) / (float)radial_segments_count;

                    float angle_from = (float)(2.0 * System.Math.PI * v_from);
                    float angle_to = (float)(2.0 * System.Math.PI * v_to);

                    // Ring offsets come from rotating side around forward by 2π·v, so v 0.25 is a
                    // quarter turn.
                    YVector offset_from = side.Rotate_Around_Axis_3D(forward, angle_from).Normalize_3D().Scale(radius);
                    YVector offset_to = side.Rotate_Around_Axis_3D(forward, angle_to).Normalize_3D().Scale(radius);

                    YQuad q;
                    q = new YQuad();
                    q.Set_Zero();

                    q.a.position = from_point.Add(offset_from);
                    q.b.position = to_point.Add(offset_from);
                    q.c.position = to_point.Add(offset_to);
                    q.d.position = from_point.Add(offset_to);

                    // U runs along the spline, 0 at the first point and 1 at the last. V runs once
                    // around the tube.
                    q.a.texture.Set_Values(u_from, v_from, 0, 0);
                    q.b.texture.Set_Values(u_to, v_from, 0, 0);
                    q.c.texture.Set_Values(u_to, v_to, 0, 0);
                    q.d.texture.Set_Values(u_from, v_to, 0, 0);

                    // Every vertex gets the same fixed color, (1, 0.5, 0.25, 1).
                    q.a.color.Set_Values(1, 0.5f, 0.25f, 1);
                    q.b.color.Set_Values(1, 0.5f, 0.25f, 1);
                    q.c.color.Set_Values(1, 0.5f, 0.25f, 1);
                    q.d.color.Set_Values(1, 0.5f, 0.25f, 1);

                    triangles.Add(q.Get_Triangle_One());
                    triangles.Add(q.Get_Triangle_Two());
                }
            }

        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Generates a 3D cylinder along a straight spline and bridges the joints between neighbouring segments.
    /// </summary>
    /// <param name="spline">The straight control spline object.</param>
    /// <param name="radius">The radius of the cylinder.</param>
    /// <param name="radial_segments_count">The number of quads around each spline segment.</param>
    public void Generate_3d_Cylinder_By_Straight_Spline_No_Gaps(YSpline spline, float radius, int radial_segments_count)
    {
        try
        {
            // Builds the same sections as Generate_3d_Cylinder_By_Straight_Spline. From the second
            // section on, it also adds a ring of bridge quads from the previous section's end ring
            // to this section's start ring. That gives (2·segments − 1)·radial·2 triangles, so 3
            // points and 8 radial segments give 48.
            Clear();

            if (spline == null)
            {
                return;
            }

            if (spline.is_Empty() == true)
            {
                return;
            }

            int segments_count = spline.points_count - 1;

            YVector up = new YVector(0, 1, 0, 0);

            // The last_* values carry the previous section's end point and frame. Their zero
            // starting values are never read, because bridging begins at i 1.
            YVector last_to_point = new YVector(0, 0, 0, 0);
            YVector last_forward = new YVector(0, 0, 0, 0);
            YVector last_side = new YVector(0, 0, 0, 0);

            for (int i = 0; i < segments_count; i++)
            {
                float u_from = (float)i / (float)segments_count;
                float u_to = (float)(i + 1) / (float)segments_count;

                YVector from_point = spline.points[i];
                YVector to_point = spline.points[i + 1];

                YVector forward = to_point.Sub(from_point).Normalize_3D();
                // The operand order is up × forward and the angles below are negative. Side is
                // therefore the negative of the other generator's, and the ring is walked the
                // other way round.
                YVector side = up.Cross_3D(forward).Normalize_3D();

                for (int j = 0; j < radial_segments_count; j++)
                {
                    float v_from = (float)j / (float)radial_segments_count;
                    float v_to = (float)(j + 1) / (float)radial_segments_count;

                    float angle_from = -(float)(2.0 * System.Math.PI * v_from);
                    float angle_to = -(float)(2.0 * System.Math.PI * v_to);

                    YVector offset_from = side.Rotate_Around_Axis_3D(forward, angle_from).Normalize_3D().Scale(radius);
                    YVector offset_to = side.Rotate_Around_Axis_3D(forward, angle_to).Normalize_3D().Scale(radius);

                    YQuad q;
                    q = new YQuad();
                    q.Set_Zero();

                    q.a.position = from_point.Add(offset_from);
                    q.b.position = to_point.Add(offset_from);
                    q.c.position = to_point.Add(offset_to);
                    q.d.position = from_point.Add(offset_to);

                    q.a.texture.Set_Values(u_from, v_from, 0, 0);
                    q.b.texture.Set_Values(u_to, v_from, 0, 0);
                    q.c.texture.Set_Values(u_to, v_to, 0, 0);
                    q.d.texture.Set_Values(u_from, v_to, 0, 0);

                    q.a.color.Set_Values(1, 0.5f, 0.25f, 1);
                    q.b.color.Set_Values(1, 0.5f, 0.25f, 1);
                    q.c.color.Set_Values(1, 0.5f, 0.25f, 1);
                    q.d.color.Set_Values(1, 0.5f, 0.25f, 1);

                    triangles.Add(q.Get_Triangle_One());
                    triangles.Add(q.Get_Triangle_Two());
                }

                if (i > 0)
                {
                    // bridge the end ring of the previous segment to the start ring of this one
                    for (int j = 0; j < radial_segments_count; j++)
                    {
                        float v_from = (float)j / (float)radial_segments_count;
                        float v_to = (float)(j + 1) / (float)radial_segments_count;

                        float angle_from = -(float)(2.0 * System.Math.PI * v_from);
                        float angle_to = -(float)(2.0 * System.Math.PI * v_to);

                        YVector offset_from = side.Rotate_Around_Axis_3D(forward, angle_from).Normalize_3D().Scale(radius);
                        YVector offset_to = side.Rotate_Around_Axis_3D(forward, angle_to).Normalize_3D().Scale(radius);

                        // The same angle on the previous frame gives the matching vertex on the
                        // previous end ring, so each bridge quad joins corresponding points of the
                        // two rings.
                        YVector last_offset_from = last_side.Rotate_Around_Axis_3D(last_forward, angle_from).Normalize_3D().Scale(radius);
                        YVector last_offset_to = last_side.Rotate_Around_Axis_3D(last_forward, angle_to).Normalize_3D().Scale(radius);

                        YQuad q;
                        q = new YQuad();
                        q.Set_Zero();

                        q.a.position = last_to_point.Add(last_offset_from);
                        q.b.position = from_point.Add(offset_from);
                        q.c.position = from_point.Add(offset_to);
                        q.d.position = last_to_point.Add(last_offset_to);

                        // Bridge quads reuse this section's U range rather than having a range of
                        // their own.
                        q.a.texture.Set_Values(u_from, v_from, 0, 0);
                        q.b.texture.Set_Values(u_to, v_from, 0, 0);
                        q.c.texture.Set_Values(u_to, v_to, 0, 0);
                        q.d.texture.Set_Values(u_from, v_to, 0, 0);

                        q.a.color.Set_Values(1, 0.5f, 0.25f, 1);
                        q.b.color.Set_Values(1, 0.5f, 0.25f, 1);
                        q.c.color.Set_Values(1, 0.5f, 0.25f, 1);
                        q.d.color.Set_Values(1, 0.5f, 0.25f, 1);

                        triangles.Add(q.Get_Triangle_One());
                        triangles.Add(q.Get_Triangle_Two());
                    }
                }

                // Saved for the bridge built at the start of the next section.
                last_to_point = to_point;
                last_forward = forward;
                last_side = side;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Replaces the triangles with a ribbon along the spline from parameter u_from to u_to. Its
    /// width comes from the cross vector the spline returns, scaled by width. The list is cleared
    /// directly, so bounds aren't reset. Zero or negative segments leave the mesh empty.
    /// </summary>
    public void Generate_Width_Path_XZ_From_Spline(YSpline spline, float u_from, float u_to, float cross_span, float width, int segments)
    {
        try
        {
            triangles.Clear();

            double delta_x = cross_span;

            float last_u = u_from;
            float last_v_u = 0.0f;

            // Cross vector at a parameter, scaled by width. Vertices sit at spline − cross and
            // spline + cross, so the ribbon spans twice the scaled cross.
            YVector last_cross = spline.Get_ctrl_spline_cross_2d_XZ(last_u, delta_x).Scale_XYZ(width);
            YVector last_spline = spline.Get_Spline_CTMLf(last_u);

            YQuad Q_cache;
            Q_cache = new YQuad();
            Q_cache.a.color.Set_One();
            Q_cache.b.color.Set_One();
            Q_cache.c.color.Set_One();
            Q_cache.d.color.Set_One();

            for (int i = 0; i < segments; i++)
            {
                // Parameter of this step's far end: u_from 0, u_to 1 and segments 4 give 0.25,
                // 0.5, 0.75 and 1.
                float current_u = u_from + ((u_to - u_from) * (i + 1) / segments);
                float current_v_u = (float)(i + 1) / (float)segments;

                YVector current_cross = spline.Get_ctrl_spline_cross_2d_XZ(current_u, delta_x).Scale_XYZ(width);
                YVector current_spline = spline.Get_Spline_CTMLf(current_u);

                Q_cache.a.position.Set(last_spline.x - last_cross.x, last_spline.y - last_cross.y, last_spline.z - last_cross.z);
                Q_cache.b.position.Set(current_spline.x - current_cross.x, current_spline.y - current_cross.y, current_spline.z - current_cross.z);
                Q_cache.c.position.Set(current_spline.x + current_cross.x, current_spline.y + current_cross.y, current_spline.z + current_cross.z);
                Q_cache.d.position.Set(last_spline.x + last_cross.x, last_spline.y + last_cross.y, last_spline.z + last_cross.z);

                // Texture U runs 0..1 along the ribbon regardless of u_from and u_to. V is 1 on
                // the minus side and 0 on the plus side.
                Q_cache.a.texture.Set(last_v_u, 1);
                Q_cache.b.texture.Set(current_v_u,1);
                Q_cache.c.texture.Set(current_v_u, 0);
                Q_cache.d.texture.Set(last_v_u, 0);

                triangles.Add(Q_cache.Get_Triangle_One());
                triangles.Add(Q_cache.Get_Triangle_Two());

                // The end of this step becomes the start of the next, so each cross vector and
                // spline point is evaluated only once.
                last_cross = current_cross;
                last_spline = current_spline;

                last_u = current_u;
                last_v_u = current_v_u;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Same ribbon as Generate_Width_Path_XZ_From_Spline, with the width interpolated linearly from
    /// width_from at the start to width_to at the end. With widths 1 to 3 and 4 segments, the step
    /// ends use 1.5, 2, 2.5 and 3, while the very first start uses 1.
    /// </summary>
    public void Generate_Width2_Path_XZ_From_Spline(YSpline spline, float u_from, float u_to, float cross_span, float width_from, float width_to, int segments = 200)
    {
        try
        {
            // At least one segment is built, so the loop always runs and the ribbon is never
            // empty.
            if(segments<1)
            {
                segments = 1;
            }

            triangles.Clear();

            double delta_x = cross_span;

            float last_width = width_from;

            float last_u = u_from;
            float last_v_u = 0.0f;

            YVector last_cross = spline.Get_ctrl_spline_cross_2d_XZ(last_u, delta_x).Scale_XYZ(last_width);
            YVector last_spline = spline.Get_Spline_CTMLf(last_u);

            YQuad Q_cache;
            Q_cache = new YQuad();
            Q_cache.a.color.Set_One();
            Q_cache.b.color.Set_One();
            Q_cache.c.color.Set_One();
            Q_cache.d.color.Set_One();

            // The segment count and parameter span are held as floats, keeping the parameter
            // division in floating point.
            float pass_segments = segments;
            float pass_u_delta = u_to - u_from;

            for (int i = 0; i < segments; i++)
            {
                float current_u = u_from + (pass_u_delta * (i +1) / pass_segments);
                float current_v_u = (float)(i + 1) / (float)segments;

                float current_width = width_from + ((width_to - width_from) * (i+1) / segments);

                YVector current_cross = spline.Get_ctrl_spline_cross_2d_XZ(current_u, delta_x).Scale_XYZ(current_width);
                YVector current_spline = spline.Get_Spline_CTMLf(current_u);

                Q_cache.a.position.Set(last_spline.x - last_cross.x, last_spline.y - last_cross.y, last_spline.z - last_cross.z);
                Q_cache.b.position.Set(current_spline.x - current_cross.x, current_spline.y - current_cross.y, current_spline.z - current_cross.z);
                Q_cache.c.position.Set(current_spline.x + current_cross.x, current_spline.y + current_cross.y, current_spline.z + current_cross.z);
                Q_cache.d.position.Set(last_spline.x + last_cross.x, last_spline.y + last_cross.y, last_spline.z + last_cross.z);

                Q_cache.a.texture.Set(last_v_u, 1);
                Q_cache.b.texture.Set(current_v_u,1);
                Q_cache.c.texture.Set(current_v_u, 0);
                Q_cache.d.texture.Set(last_v_u, 0);

                triangles.Add(Q_cache.Get_Triangle_One());
                triangles.Add(Q_cache.Get_Triangle_Two());

                last_width = current_width;
                last_cross = current_cross;
                last_spline = current_spline;

                last_u = current_u;
                last_v_u = current_v_u;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Generates a mesh by pairing coordinates of triangle ends to each other
    /// considering each edge to be extruded away from the "triangle" and expanded by expansion value.
    /// 
    /// EXPERIMENTAL ALGORITHM FOR EXPANDING PLATEAU EDGES.
    /// </summary>
    /// <returns>A pair of triangles on each edge</returns>
    /// <param name="expansion_value">Expansion value.</param>
    public YTriangle_Mesh Procss_Expand_Edges_Equally_Outside(float expansion_value)
    {
        try
        {
            // Collects strips for the three edges of every triangle into a new mesh; this mesh
            // isn't changed. An edge gets a strip only on a side where the probe point falls
            // outside this mesh. Edges shared by two triangles are therefore skipped on their
            // inner side, while outline edges get an outward strip.
            YTriangle_Mesh q = new YTriangle_Mesh();

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q_cache = triangles[i];

                Add_Line_Rect_Segment_XZ_Outside(q, q_cache.a.position, q_cache.b.position, expansion_value);
                Add_Line_Rect_Segment_XZ_Outside(q, q_cache.b.position, q_cache.c.position, expansion_value);
                Add_Line_Rect_Segment_XZ_Outside(q, q_cache.c.position, q_cache.a.position, expansion_value);
            }

            return q;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Appends a w by h rectangle centred on (x, z) at y 0 as two triangles. They are split along
    /// the diagonal from (x+w/2, z−h/2) to (x−w/2, z+h/2), with UV running 0..1 across the
    /// rectangle, so the corner (x−w/2, z+h/2) maps to (0,1).
    /// </summary>
    public void Add_Quad_Center_Size_Color_XZ(float x, float z, float w, float h, float r = 1, float g = 1, float b = 1, float a = 1)
    {
        YTriangle q;
        q = new YTriangle();

        q.a.position.Set_Values(x - w * 0.5f, 0, z + h * 0.5f, 0);
        q.b.position.Set_Values(x + w * 0.5f, 0, z + h * 0.5f, 0);
        q.c.position.Set_Values(x + w * 0.5f, 0, z - h * 0.5f, 0);

        q.a.texture.Set_Values(0, 1, 0, 0);
        q.b.texture.Set_Values(1, 1, 0, 0);
        q.c.texture.Set_Values(1, 0, 0, 0);

        q.Set_Color(new YVector(r, g, b, a));

        triangles.Add(q);

        q.a.position.Set_Values(x + w * 0.5f, 0, z - h * 0.5f, 0);
        q.b.position.Set_Values(x - w * 0.5f, 0, z - h * 0.5f, 0);
        q.c.position.Set_Values(x - w * 0.5f, 0, z + h * 0.5f, 0);

        q.a.texture.Set_Values(1, 0, 0, 0);
        q.b.texture.Set_Values(0, 0, 0, 0);
        q.c.texture.Set_Values(0, 1, 0, 0);

        q.Set_Color(new YVector(r, g, b, a));

        triangles.Add(q);
    }

    /// <summary>
    /// Appends an axis-aligned rectangle in the XY plane as one quad's two triangles, with a single
    /// color on every vertex.
    /// </summary>
    public void Add_Rect_XY(float x_from, float x_to, float y_from, float y_to, float r = 1.0f, float g = 1.0f, float b = 1.0f, float a = 1.0f, float u_from = 0.0f, float u_to = 1.0f, float v_from = 1.0f, float v_to = 0.0f)
    {
        YQuad q;
        q = new YQuad();

        q.Setup_Rect_XY(x_from, x_to, y_from, y_to);

        q.Setup_UV(u_from, u_to, v_to, v_from);
        q.Set_Color(new YVector(r, g, b, a));

        this.Add(q);
    }

    /// <summary>
    /// For the segment from_point→to_point, adds a radius-wide rectangle of two triangles to
    /// output_mesh on each side that lies outside this mesh in XZ. Each side is probed with a point
    /// 0.1·radius off the segment's midpoint. With radius 1 and the segment (0,0,0)→(2,0,0), the
    /// probes sit 0.1 to either side of (1,0,0).
    /// </summary>
    public void Add_Line_Rect_Segment_XZ_Outside(YTriangle_Mesh output_mesh, YVector from_point, YVector to_point, float radius, float y_override_value = float.NaN, float y_addition_value = float.NaN)
    {
        try
        {
            // get the direction between the from and to point
            YVector segment_direction = to_point.Sub(from_point);
            segment_direction = segment_direction.Normalize_3D();

            // direction is a unit vector, rotate it by 90 degrees
            YVector rotated = segment_direction.Rotate_AY_3D(System.Math.PI / 2.0);
            rotated = rotated.Normalize_3D();
            rotated = rotated.Scale(radius);

            // Check coordinate
            YVector check_position = from_point.Add(to_point);
            check_position = check_position.Scale(0.5f);
            check_position = check_position.Add(rotated.Scale(0.1f));

            // A probe outside every triangle marks that side as open, so the strip is built there.
            if (is_Position_Inside_Barycentric_XZ(check_position) == false)
            {
                YTriangle q_cache;
                q_cache = new YTriangle();

                q_cache.a.position = from_point.Add(rotated);
                q_cache.b.position = to_point.Add(rotated);
                q_cache.c.position = to_point;

                output_mesh.triangles.Add(q_cache);

                q_cache = new YTriangle();

                q_cache.a.position = to_point;
                q_cache.b.position = from_point;
                q_cache.c.position = from_point.Add(rotated);

                output_mesh.triangles.Add(q_cache);
            }

            // Check coordinate
            check_position = from_point.Add(to_point);
            check_position = check_position.Scale(0.5f);
            // The second probe checks the opposite side by subtracting the perpendicular instead
            // of adding it.
            check_position = check_position.Sub(rotated.Scale(0.1f));

            if (is_Position_Inside_Barycentric_XZ(check_position) == false)
            {
                YTriangle q_cache;
                q_cache = new YTriangle();

                q_cache.a.position = to_point.Sub(rotated);
                q_cache.b.position = from_point.Sub(rotated);
                q_cache.c.position = from_point;
                output_mesh.triangles.Add(q_cache);

                q_cache = new YTriangle();

                q_cache.a.position = from_point;
                q_cache.b.position = to_point;
                q_cache.c.position = to_point.Sub(rotated);
                output_mesh.triangles.Add(q_cache);
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Injects a subdivide vertex into self triangle mesh.
    /// </summary>
    /// <returns><c>true</c>, if mesh is updated, <c>false</c> otherwise.</returns>
    /// <param name="position">The position to inject as a vertex. It is added between two other vertices which form a triangle.</param>
    public bool Inject_Subdivision_Point_XZ(YVector position)
    {
        try
        {
            // A NaN x or z can't be located in any triangle, so the mesh is left unchanged.
            if(float.IsNaN(position.x))
            {
                return false;
            }

            if(float.IsNaN(position.z))
            {
                return false;
            }    

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                YVertex middle_point;
                middle_point = new YVertex();

                // Only the position is set on the new vertex; its color, texture and normal are
                // whatever a new YVertex holds. Its y is taken from position rather than from the
                // triangle's surface.
                middle_point.position = position.Clone();

                // The first triangle containing the point in XZ is split into a fan of three
                // around it: (a,b,m), (b,c,m) and (c,a,m), each keeping the source winding. Only
                // one triangle is split per call.
                if (YVector.is_Position_Hits_Triangle_XZ_Geometry_Test(q.a.position, q.b.position, q.c.position, position))
                {
                    // declare 3 new triangles

                    YTriangle q_new;

                    q_new = new YTriangle();
                    q_new.a = q.a.Clone();
                    q_new.b = q.b.Clone();
                    q_new.c = middle_point.Clone();
                    // New triangles go to the end of the list, so index i still refers to the
                    // original triangle when it is removed below.
                    triangles.Add(q_new);

                    q_new = new YTriangle();
                    q_new.a = q.b.Clone();
                    q_new.b = q.c.Clone();
                    q_new.c = middle_point.Clone();
                    triangles.Add(q_new);

                    q_new = new YTriangle();
                    q_new.a = q.c.Clone();
                    q_new.b = q.a.Clone();
                    q_new.c = middle_point.Clone();
                    triangles.Add(q_new);

                    // remove old triangle
                    triangles.RemoveAt(i);

                    return true;
                }
            }

            return false;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Returns, in ascending order, the indices of triangles that have a corner within
    /// xyz_allowance of vertex; the matching rule itself is in YTriangle.
    /// </summary>
    public List<int> Generate_List_Of_Indexes_Sharing_Vertex(YVector vertex, float xyz_allowance = 0.001f)
    {
        try
        {
            List<int> result = new List<int>();

            for (int i = 0; i < triangles.Count; i++)
            {
                if (triangles[i].is_Vertex_Matching_XYZ_Flexible(vertex, xyz_allowance))
                {
                    result.Add(i);
                }
            }

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Samples the mesh as a height field: the first triangle containing (x, z) gives y by
    /// barycentric interpolation of its corner heights. Returns NaN when no triangle contains the
    /// point or the interpolation gives NaN.
    /// </summary>
    public float Get_Y_Value_By_XZ(float x, float z)
    {
        try
        {
            YVectorD target;
            target = new YVectorD(x, z);

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                if (YVector.Triangle_IsPositionInside_XZ(q.a.position, q.b.position, q.c.position, new YVector(x, 0, z)) == true)
                {
                    // apply linear polynomials pass
                    YVectorD result = YVectorD.GetBarycentric_UV_XY(
                        new YVectorD(q.a.position.x, q.a.position.z),
                        new YVectorD(q.b.position.x, q.b.position.z),
                        new YVectorD(q.c.position.x, q.c.position.z),
                        new YVectorD(q.a.position.x, q.a.position.y, q.a.position.z),
                        new YVectorD(q.b.position.x, q.b.position.y, q.b.position.z),
                        new YVectorD(q.c.position.x, q.c.position.y, q.c.position.z),
                        target);

                    // A NaN result moves on to the next containing triangle rather than returning
                    // straight away.
                    if (result.is_NaN_X() == false)
                    {
                        return (float)result.y;
                    }
                }
            }

            return float.NaN;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Reports the triangle count and the stored bounds, which reflect the last Boundaries_Update
    /// and may not match the current geometry.
    /// </summary>
    public YNode Get_Simple_Description_Node()
    {
        try
        {
            YNode n;

            n = new YNode("mesh_description", "");

            n.New_Int("triangles", this.triangles.Count);
            n.Add(boundaries.Get_Simple_Description_Node());

            return n;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Serializes the description node to text and clears the node afterwards.
    /// </summary>
    public string Get_Simple_Description_String()
    {
        try
        {
            YNode q;

            q = Get_Simple_Description_Node();
            string result = q.Save_As_String();
            q.Clear();

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// This function expands each triangle away from its center by a given value of scale.
    /// Values smaller than 1.0f make the triangle contracted.
    /// Values larger than 1.0f expand the triangle making it bigger.
    /// This is done only for the X and Z axis without compromising Y coordinate.
    /// </summary>
    /// <param name="factor">Factor.</param>
    public void Expand_Triangles_From_Center_XZ(float factor)
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                // Each triangle scales about its own center. Neighbours that shared edges
                // therefore drift apart when the factor is below 1 and overlap when it is above 1.
                q.Expand_From_Center_XZ_Self(factor);

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public float Get_Y_Amplitude()
    {
        try
        {
            // Largest absolute y over all vertices, and 0 for an empty mesh; with y values -3 and
            // 2 it returns 3.
            float result = 0;

            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                result = (float)System.Math.Max(result, System.Math.Abs(q.a.position.y));
                result = (float)System.Math.Max(result, System.Math.Abs(q.b.position.y));
                result = (float)System.Math.Max(result, System.Math.Abs(q.c.position.y));
            }

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Scales y and z of each vertex by a factor interpolated along X, from scale_from at the
    /// bounds' min x to scale_to at max x. It reads the stored bounds without refreshing them, so
    /// call Boundaries_Update first. With scale_from 1 and scale_to 0, a vertex a quarter of the
    /// way along gets 0.75. x isn't changed.
    /// </summary>
    public void Apply_Linear_Scale_Gradient_Along_X(float scale_from, float scale_to)
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                YVector ta;
                ta = q.a.position;
                YVector tb;
                tb = q.b.position;
                YVector tc;
                tc = q.c.position;

                float alpha_a = boundaries.range.Get_X_Alpha(ta.x, true);

                float scale_a = scale_from * (1.0f - alpha_a) + scale_to * (alpha_a);

                ta.y = ta.y * scale_a;
                ta.z = ta.z * scale_a;
                q.a.position = ta;

                float alpha_b = boundaries.range.Get_X_Alpha(tb.x, true);

                float scale_b = scale_from * (1.0f - alpha_b) + scale_to * (alpha_b);

                tb.y = tb.y * scale_b;
                tb.z = tb.z * scale_b;
                q.b.position = tb;

                float alpha_c = boundaries.range.Get_X_Alpha(tc.x, true);

                float scale_c = scale_from * (1.0f - alpha_c) + scale_to * (alpha_c);

                tc.y = tc.y * scale_c;
                tc.z = tc.z * scale_c;
                q.c.position = tc;

                triangles[i] = q;
            }

        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Shears every vertex along (dx, dz) in proportion to the square of its height fraction, so
    /// the base at y 0 stays put and higher vertices move more.
    /// </summary>
    public void Transform_Self_XZ_Wind_Bend_Simple(float max_height, float dx, float dz)
    {
        try
        {
            for (int i = 0; i < triangles.Count; i++)
            {
                YTriangle q = triangles[i];

                Transform_Self_XZ_Wind_Bend_Transformation(ref q.a.position, max_height, dx, dz);
                Transform_Self_XZ_Wind_Bend_Transformation(ref q.b.position, max_height, dx, dz);
                Transform_Self_XZ_Wind_Bend_Transformation(ref q.c.position, max_height, dx, dz);

                triangles[i] = q;
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    static void Transform_Self_XZ_Wind_Bend_Transformation(ref YVector what, float max_height, float dx, float dz)
    {
        // h_0 = (y / max_height)². At y = max_height/2 it is 0.25, so dx 2 moves x by 0.5; at y =
        // max_height the full dx applies, and vertices above it move further. max_height must be
        // non-zero.
        float h_0 = what.y / max_height;
        h_0 *= h_0;
        what.x = what.x + dx * h_0;
        what.z = what.z + dz * h_0;
    }
}
