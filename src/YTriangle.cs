/*
 * Holds a triangle of three vertices and offers geometry queries on it, ways to edit or copy it,
 * and comma-separated text export of its positions, texture coordinates and colors. Clone, the
 * Rotate methods, Translate_XYZ and Scale return a modified copy and leave this triangle
 * untouched, whereas the Set_ methods, the Reverse methods, Mirror_X_Normal_Control and the two
 * in-place Expand methods overwrite its fields. Methods with XZ in their names work on the
 * horizontal plane by zeroing or ignoring Y. The side-expansion methods take each edge, offset it
 * in XZ and build new corners or extra triangles from the offset endpoints. Because YTriangle is a
 * struct, an in-place method called on a copy, such as a value read out of a list, changes only
 * that copy.
 */
using System;
using System.Globalization;

/// <summary>
/// Plain triangle: three YVertex with no extra state.
/// </summary>
public struct YTriangle
{
    /// <summary>
    /// The a→b→c order sets the winding that Get_Normal and the Reverse methods depend on.
    /// </summary>
    public YVertex a;  
    public YVertex b;  
    public YVertex c;  
    public void Set_Zero() { a.Set_Zero(); b.Set_Zero(); c.Set_Zero(); }

    /// <summary>
    /// Flattens the triangle onto the horizontal plane at height value, leaving X and Z alone.
    /// </summary>
    public void Set_Y(float value) { a.position.y = value;  b.position.y = value;  c.position.y = value; }
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    public void Set_Color(YVector color) { a.color = color;  b.color = color;  c.color = color; }
    /// <summary>
    /// Changes only the alpha channel, so each vertex keeps its own RGB.
    /// </summary>
    public void Set_Alpha(float alpha){ a.color.a = alpha;  b.color.a = alpha;  c.color.a = alpha; }
    public void Set_Color_White() { Set_Color(new YVector(1f, 1f, 1f, 1f)); }

    /// <summary>
    /// Returns the centroid with w set to 0; for example, (0,0,0), (3,0,0) and (0,3,0) give
    /// (1,1,0).
    /// </summary>
    public YVector Get_Center()
    {
        YVector center = new YVector(
                (a.position.x + b.position.x + c.position.x) / 3f,
                (a.position.y + b.position.y + c.position.y) / 3f,
                (a.position.z + b.position.z + c.position.z) / 3f,0f);
        return center;
    }
    /// <summary>
    /// Same centroid as Get_Center, but with Y forced to 0 so that only the XZ footprint counts.
    /// </summary>
    public YVector Get_Center_XZ()
    {
        YVector center = new YVector(
                (a.position.x + b.position.x + c.position.x) / 3f,
                0f,
                (a.position.z + b.position.z + c.position.z) / 3f, 0f);
        return center;
    }
    /// <summary>
    /// Midpoint of edge AB, with w set to 0; A(0,0,0) and B(2,4,0) give (1,2,0).
    /// </summary>
    public YVector Get_AB_Center()
    {
        YVector center = new YVector(
                (a.position.x + b.position.x) / 2f,
                (a.position.y + b.position.y) / 2f,
                (a.position.z + b.position.z) / 2f, 0f);
        return center;

    }
    public YVector Get_BC_Center()
    {
        YVector center = new YVector(
                (b.position.x + c.position.x) / 2f,
                (b.position.y + c.position.y) / 2f,
                (b.position.z + c.position.z) / 2f, 0f);
        return center;

    }
    public YVector Get_CA_Center()
    {
        YVector center = new YVector(
                (c.position.x + a.position.x) / 2f,
                (c.position.y + a.position.y) / 2f,
                (c.position.z + a.position.z) / 2f, 0f);
        return center;

    }
    // ------------------- MODULE -------------------
    public void Module_Color_Black_To_White(float balance)
    {
        // Each vertex color is blended between opaque black and opaque white by balance, using the
        // vertex's own color as the starting point.
        a.color.Blend_Balanced_Self(new YVector(0,0,0,1), new YVector(1, 1, 1, 1), balance);
        b.color.Blend_Balanced_Self(new YVector(0, 0, 0, 1), new YVector(1, 1, 1, 1), balance);
        c.color.Blend_Balanced_Self(new YVector(0, 0, 0, 1), new YVector(1, 1, 1, 1), balance);
    }
    // ------------------- TRANSFORM -----------
    public YTriangle Clone()
    {
        YTriangle z = new YTriangle
        {
            a = this.a.Clone(),
            b = this.b.Clone(),
            c = this.c.Clone()
        };
        return z;
    }
    /// <summary>
    /// A clone is made first so that texture, color and normal carry over; only the three positions
    /// are rotated, and the normals keep their cloned values.
    /// </summary>
    public YTriangle Rotate_AY_3D(double angle_radians)
    {
        YTriangle mz = this.Clone();
        mz.a.position = this.a.position.Rotate_AY_3D(angle_radians);
        mz.b.position = this.b.position.Rotate_AY_3D(angle_radians);
        mz.c.position = this.c.position.Rotate_AY_3D(angle_radians);
        return mz;
    }
    public YTriangle Rotate_AX_3D(double angle_radians)
    {
        YTriangle mz = this.Clone();
        mz.a.position = this.a.position.Rotate_AX_3D(angle_radians);
        mz.b.position = this.b.position.Rotate_AX_3D(angle_radians);
        mz.c.position = this.c.position.Rotate_AX_3D(angle_radians);
        return mz;
    }
    public YTriangle Rotate_AZ_3D(double angle_radians)
    {
        YTriangle mz = this.Clone();
        mz.a.position = this.a.position.Rotate_AZ_3D(angle_radians);
        mz.b.position = this.b.position.Rotate_AZ_3D(angle_radians);
        mz.c.position = this.c.position.Rotate_AZ_3D(angle_radians);
        return mz;
    }

    public YTriangle Translate_XYZ(YVector vector)
    {
        YTriangle mz = this.Clone();
        mz.a.position = this.a.position.Add(vector);
        mz.b.position = this.b.position.Add(vector);
        mz.c.position = this.c.position.Add(vector);
        return mz;
    }
    /// <summary>
    /// Each position goes through Mul with vector, the same call Expand_Sides_XZ_Simplistic makes
    /// with (1,0,1,0) to drop Y.
    /// </summary>
    public YTriangle Scale(YVector vector)
    {
        YTriangle mz = this.Clone();
        mz.a.position = this.a.position.Mul(vector);
        mz.b.position = this.b.position.Mul(vector);
        mz.c.position = this.c.position.Mul(vector);
        return mz;
    }
    public string GetPositionString()
    {
        // The three position strings are joined with '.' characters.
        string s = this.a.position.GetString() + "." + this.b.position.GetString() + "." + this.c.position.GetString();
        return s;
    }
     /// <summary>
     /// Computes the cross product of AB and AC, so the normal's direction follows the winding; for
     /// example, A(0,0,0), B(1,0,0) and C(0,1,0) give (0,0,1), and swapping A and B gives (0,0,-1).
     /// </summary>
     public YVector Get_Normal()
    {
        YVector ab = this.b.position.Sub(this.a.position);
        YVector ac = this.c.position.Sub(this.a.position);
        YVector cross = ab.Cross_3D(ac);
        cross.Normalize_XYZ_Self();
        return cross;
    }
    /// <summary>
    /// Returns the unit direction from the centroid toward point.
    /// </summary>
    public YVector Get_Direction_Vector_From_Center_To_Point(YVector point)
    {
        return point.Sub(this.Get_Center()).Normalize_3D();
    }


    /// <summary>
    /// Negates X on every position, which reflects the triangle across the YZ plane; colors,
    /// textures and stored normals stay as they were.
    /// </summary>
    public void Mirror_X_Normal_Control()
    {
        YVector face_normal = this.Get_Normal();
        face_normal.Normalize_XYZ_Self();
        YVector mirror_normal = face_normal.Clone();
        mirror_normal.x =  0 - mirror_normal.x;
        this.a.position.x =  0 - this.a.position.x;
        this.b.position.x =  0 - this.b.position.x;
        this.c.position.x =  0 - this.c.position.x;


    }


    /// <summary>
    /// Swaps the whole a and b vertices while c stays put, which reverses the winding so that
    /// Get_Normal points the other way.
    /// </summary>
    public void Reverse_Order_Self()
    {
        // Read original A
        YVertex a0 = this.a.Clone();
        
        // Assign B to A
        this.a = this.b.Clone();
        
        // Assign original A to B
        this.b = a0.Clone();
    }
    /// <summary>
    /// Positions, textures and normals swap between a and b, but each slot keeps its original
    /// color; if a was red and b blue, slot a holds b's old position and is still red.
    /// </summary>
    public void Reverse_Order_Self_Keep_Colors()
    {
        // Read original A and B colors
        YVector a_color = this.a.color;
        YVector b_color = this.b.color;
        
        // Read original A
        YVertex a0 = this.a.Clone();
        
        // Assign B to A
        this.a = this.b.Clone();
        
        // Assign original A to B
        this.b = a0.Clone();

        //set color again
        this.a.color = a_color;
        this.b.color = b_color;

    }


    public bool is_Position_Inside_Barycentric_XZ(YVector test_position, double expansion_factor = 1)
    {
        bool is_inside = YVector.BarycentricIsInside_XZ(this.a.position, this.b.position, this.c.position, test_position, expansion_factor);
        return is_inside;
    }
    /// <summary>
    /// True when any two corners coincide in XZ according to is_The_Same_XZ, meaning the triangle
    /// seen from above has collapsed to a segment or a point.
    /// </summary>
    public bool is_Any_Position_Same_XZ()
    {
        if (this.a.position.is_The_Same_XZ(this.b.position)) { return true; };
        if (this.b.position.is_The_Same_XZ(this.c.position)) { return true; };
        if (this.c.position.is_The_Same_XZ(this.a.position)) { return true; };
        return false;
    }

    /// <summary>
    /// Tests each edge of this triangle (AB, BC, CA) against ordered pairs of the other triangle's
    /// corners, and returns the length of the longest edge whose two endpoints both match, or 0
    /// when no edge is shared.
    /// </summary>
    public float Get_Longest_Shared_Edge(YTriangle other_triangle)
    {
        float result = 0f;
        // This group compares against the other triangle's a→b pair.
        if(this.a.position.is_The_Same_XYZ(other_triangle.a.position) && this.b.position.is_The_Same_XYZ(other_triangle.b.position)) {result = MathF.Max(result, this.a.position.Distance_To_XYZ(this.b.position));}
        if (this.b.position.is_The_Same_XYZ(other_triangle.a.position) && this.c.position.is_The_Same_XYZ(other_triangle.b.position)) { result = MathF.Max(result, this.b.position.Distance_To_XYZ(this.c.position)); }
        if (this.c.position.is_The_Same_XYZ(other_triangle.a.position) && this.a.position.is_The_Same_XYZ(other_triangle.b.position)) { result = MathF.Max(result, this.c.position.Distance_To_XYZ(this.a.position)); }
        
        // The groups that follow repeat the check for the other's pairs (b,a), (b,c), (c,b), (c,a)
        // and (a,c), so a shared edge counts whichever direction either triangle runs it.
        if (this.a.position.is_The_Same_XYZ(other_triangle.b.position) && this.b.position.is_The_Same_XYZ(other_triangle.a.position)) { result = MathF.Max(result, this.a.position.Distance_To_XYZ(this.b.position)); }
        if (this.b.position.is_The_Same_XYZ(other_triangle.b.position) && this.c.position.is_The_Same_XYZ(other_triangle.a.position)) { result = MathF.Max(result, this.b.position.Distance_To_XYZ(this.c.position)); }
        if (this.c.position.is_The_Same_XYZ(other_triangle.b.position) && this.a.position.is_The_Same_XYZ(other_triangle.a.position)) { result = MathF.Max(result, this.c.position.Distance_To_XYZ(this.a.position)); }
        
        if (this.a.position.is_The_Same_XYZ(other_triangle.b.position) && this.b.position.is_The_Same_XYZ(other_triangle.c.position)) { result = MathF.Max(result, this.a.position.Distance_To_XYZ(this.b.position)); }
        if (this.b.position.is_The_Same_XYZ(other_triangle.b.position) && this.c.position.is_The_Same_XYZ(other_triangle.c.position)) { result = MathF.Max(result, this.b.position.Distance_To_XYZ(this.c.position)); }
        if (this.c.position.is_The_Same_XYZ(other_triangle.b.position) && this.a.position.is_The_Same_XYZ(other_triangle.c.position)) { result = MathF.Max(result, this.c.position.Distance_To_XYZ(this.a.position)); }

        if (this.a.position.is_The_Same_XYZ(other_triangle.c.position) && this.b.position.is_The_Same_XYZ(other_triangle.b.position)) { result = MathF.Max(result, this.a.position.Distance_To_XYZ(this.b.position)); }
        if (this.b.position.is_The_Same_XYZ(other_triangle.c.position) && this.c.position.is_The_Same_XYZ(other_triangle.b.position)) { result = MathF.Max(result, this.b.position.Distance_To_XYZ(this.c.position)); }
        if (this.c.position.is_The_Same_XYZ(other_triangle.c.position) && this.a.position.is_The_Same_XYZ(other_triangle.b.position)) { result = MathF.Max(result, this.c.position.Distance_To_XYZ(this.a.position)); }

        if (this.a.position.is_The_Same_XYZ(other_triangle.c.position) && this.b.position.is_The_Same_XYZ(other_triangle.a.position)) { result = MathF.Max(result, this.a.position.Distance_To_XYZ(this.b.position)); }
        if (this.b.position.is_The_Same_XYZ(other_triangle.c.position) && this.c.position.is_The_Same_XYZ(other_triangle.a.position)) { result = MathF.Max(result, this.b.position.Distance_To_XYZ(this.c.position)); }
        if (this.c.position.is_The_Same_XYZ(other_triangle.c.position) && this.a.position.is_The_Same_XYZ(other_triangle.a.position)) { result = MathF.Max(result, this.c.position.Distance_To_XYZ(this.a.position)); }


        if (this.a.position.is_The_Same_XYZ(other_triangle.a.position) && this.b.position.is_The_Same_XYZ(other_triangle.c.position)) { result = MathF.Max(result, this.a.position.Distance_To_XYZ(this.b.position)); }
        if (this.b.position.is_The_Same_XYZ(other_triangle.a.position) && this.c.position.is_The_Same_XYZ(other_triangle.c.position)) { result = MathF.Max(result, this.b.position.Distance_To_XYZ(this.c.position)); }
        if (this.c.position.is_The_Same_XYZ(other_triangle.a.position) && this.a.position.is_The_Same_XYZ(other_triangle.c.position)) { result = MathF.Max(result, this.c.position.Distance_To_XYZ(this.a.position)); }

        return result;
    }

    /// <summary>
    /// The invariant culture keeps '.' as the decimal separator whatever the locale, so the ','
    /// separators stay unambiguous; the output is nine values with a trailing comma, such as
    /// "1,2.5,0,...,".
    /// </summary>
    public string Get_XYZ_String(string fmt = "0.#####")
    {
        string res = this.a.position.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.a.position.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.a.position.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        res += this.b.position.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.b.position.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.b.position.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        res += this.c.position.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.c.position.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.c.position.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        return res;
    }
    public string Get_UVW_String(string fmt = "0.#####")
    {
        string res = this.a.texture.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.a.texture.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.a.texture.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        res += this.b.texture.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.b.texture.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.b.texture.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        res += this.c.texture.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.c.texture.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.c.texture.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        return res;
    }

    /// <summary>
    /// Each coordinate is scaled and then cast to int, which truncates toward zero; x = 1.237 with
    /// factor 100 gives 123, and x = -1.237 gives -123.
    /// </summary>
    public string Get_XYZ_String_Int_Factor(double factor)
    {
        string res = ((int)(this.a.position.x * factor)).ToString() + "," + ((int)(this.a.position.y * factor)).ToString() + "," + ((int)(this.a.position.z * factor)).ToString() + ",";
        res += ((int)(this.b.position.x * factor)).ToString() + "," + ((int)(this.b.position.y * factor)).ToString() + "," + ((int)(this.b.position.z * factor)).ToString() + ",";
        res += ((int)(this.c.position.x * factor)).ToString() + "," + ((int)(this.c.position.y * factor)).ToString() + "," + ((int)(this.c.position.z * factor)).ToString() + ",";
        return res;
    }
    public string Get_RGB_String(string fmt = "0.##")
    {
        string res = this.a.color.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.a.color.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.a.color.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        res += this.b.color.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.b.color.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.b.color.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        res += this.c.color.x.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.c.color.y.ToString(fmt, CultureInfo.InvariantCulture) + "," + this.c.color.z.ToString(fmt, CultureInfo.InvariantCulture) + ",";
        return res;
    }

    /// <summary>
    /// Checks a, b and c in turn and returns true at the first position within xyz_flexibility of
    /// what_vertex.
    /// </summary>
    public bool is_Vertex_Matching_XYZ_Flexible(YVector what_vertex, float xyz_flexibility)
    {
        if (this.a.position.is_Matching_XYZ_Flexible_Delta(what_vertex, xyz_flexibility))
        { return true; }
        if (this.b.position.is_Matching_XYZ_Flexible_Delta(what_vertex, xyz_flexibility))
        { return true; }
        if (this.c.position.is_Matching_XYZ_Flexible_Delta(what_vertex, xyz_flexibility))
        { return true; }

        return false;
    }


    // Expands all three vertices outward from the XZ center.
    // Each vertex moves along its own outward radial direction from center.
    // Y is unchanged.
    public void Expand_From_Center_XZ_Self(float factor)
    {
        YVector center = Get_Center_XZ();

        // Scales each corner's XZ offset from the centroid; with center x = 1, a.x = 3 and factor
        // 2, the offset of 2 becomes 4 and a.x becomes 5, while factor 1 leaves the corner in
        // place and 0 collapses it onto the center.
        YVector dir_a = new YVector(
            (a.position.x - center.x) * factor,
            0.0f,
            (a.position.z - center.z) * factor,0f);

        YVector dir_b = new YVector(
            (b.position.x - center.x) * factor,
            0.0f,
            (b.position.z - center.z) * factor,0f);

        YVector dir_c = new YVector(
            (c.position.x - center.x) * factor,
            0.0f,
            (c.position.z - center.z) * factor,0f);

        // Y is copied back from the original position, and w is set to 0.
        a.position = new YVector(
            center.x + dir_a.x,
            a.position.y,
            center.z + dir_a.z,0f);

        b.position = new YVector(
            center.x + dir_b.x,
            b.position.y,
            center.z + dir_b.z,0f);

        c.position = new YVector(
            center.x + dir_c.x,
            c.position.y,
            center.z + dir_c.z,0f);
    }



    /// <summary>
    /// Computes the same centroid as Get_Center.
    /// </summary>
    public YVector Get_Center_Position_XYZ()
    {
        YVector pos = new YVector(
            (a.position.x + b.position.x + c.position.x) / 3f,
            (a.position.y + b.position.y + c.position.y) / 3f,
            (a.position.z + b.position.z + c.position.z) / 3f,0f);
        return pos;
    }
    /// <summary>
    /// These edge vectors run B−A, C−B and A−C, so AB + BC + CA is always the zero vector.
    /// </summary>
    public YVector Get_AB_XYZ()
    {
        
        YVector pos = new YVector(
            b.position.x - a.position.x,
            b.position.y - a.position.y,
            b.position.z - a.position.z, 0f);
        return pos;
    }
    public YVector Get_BC_XYZ()
    {

        YVector pos = new YVector(
            c.position.x - b.position.x,
            c.position.y - b.position.y,
            c.position.z - b.position.z, 0f);
        return pos;
    }
    public YVector Get_CA_XYZ()
    {

        YVector pos = new YVector(
            a.position.x - c.position.x,
            a.position.y - c.position.y,
            a.position.z - c.position.z, 0f);
        return pos;
    }

    // Expands all three sides outward in XZ.
    // Each side moves by distance along the direction from the center to its midpoint;
    // the new corners are where the moved sides cross.
    public void Expand_Sides_XZ_Seft(float distance)
    {
        // The centroid's Y is ignored below, because every direction is built with Y set to 0.
        YVector center = this.Get_Center_Position_XYZ();
        YVector a = Get_AB_Center();
        YVector b = Get_BC_Center();
        YVector c = Get_CA_Center();

        YVector dir_a, dir_b, dir_c;
        YVector dir_xz;

        // The push direction for side AB runs from the centroid to the AB midpoint, flattened and
        // normalized; it is generally not perpendicular to AB, so the side moves sideways by at
        // most distance.
        dir_xz = new YVector(a.x - center.x, 0.0f, a.z - center.z, 0f);
        dir_xz = dir_xz.Normalize_XYZ();
        dir_a = dir_xz.Scale_XYZ(distance);

        dir_xz = new YVector(b.x - center.x, 0.0f, b.z - center.z, 0f); ;
        dir_xz = dir_xz.Normalize_XYZ();
        dir_b = dir_xz.Scale_XYZ(distance);

        dir_xz = new YVector(c.x - center.x, 0.0f, c.z - center.z, 0f);
        dir_xz = dir_xz.Normalize_XYZ();
        dir_c = dir_xz.Scale_XYZ(distance);


        YVector P1, P2, P3, P4, P5, P6, P7, P8, P9, P10, P11, P12;


        // P1–P2 is AB shifted by dir_a, P3–P4 is BC shifted by dir_b, and P5–P6 is CA shifted by
        // dir_c, each built with Y set to 0.
        dir_xz = new YVector(this.a.position.x, 0f, this.a.position.z, 0f);
        P1 = dir_xz.Add_XYZ(dir_a);

        dir_xz = new YVector(this.b.position.x, 0f, this.b.position.z, 0f);
        P2 = dir_xz.Add_XYZ(dir_a);

        dir_xz = new YVector(this.b.position.x, 0f, this.b.position.z, 0f);
        P3 = dir_xz.Add_XYZ(dir_b);

        dir_xz = new YVector(this.c.position.x, 0f, this.c.position.z, 0f);
        P4 = dir_xz.Add_XYZ(dir_b);

        dir_xz = new YVector(this.c.position.x, 0f, this.c.position.z, 0f);
        P5 = dir_xz.Add_XYZ(dir_c);

        dir_xz = new YVector(this.a.position.x, 0f, this.a.position.z, 0f);
        P6 = dir_xz.Add_XYZ(dir_c);

        // P7 crosses shifted AB with shifted BC, P8 crosses shifted BC with shifted CA, and P9
        // crosses shifted CA with shifted AB.
        P7 = YVector.Cross_Line_Segments_2d_XZ(P1, P2, P3, P4, false);
        P8 = YVector.Cross_Line_Segments_2d_XZ(P3, P4, P5, P6, false);
        P9 = YVector.Cross_Line_Segments_2d_XZ(P5, P6, P1, P2, false);

        this.a.position = P7;
        this.b.position = P8;
        this.c.position = P9;

    }
    /// <summary>
    /// Returns a new mesh of nine triangles around this one and leaves this triangle unchanged: for
    /// each side, a two-triangle strip between the original edge and its offset copy, plus one
    /// triangle at each corner.
    /// </summary>
    public YTriangle_Mesh Expand_Sides_XZ_Simplistic(float distance, float y_modulation, int corner_sides) 
    {
        YTriangle_Mesh result = new YTriangle_Mesh(0);
        YVector center = this.Get_Center_Position_XYZ();
        YVector Ad = Get_AB_Center();
        YVector Bd = Get_BC_Center();
        YVector Cd = Get_CA_Center();

        YVector a, b, c, P1, P2, P3, P4, P5, P6;
        YVector dir_xz;
        YTriangle abc;


        // Edge AB is flattened by multiplying Y by 0, then normalized, scaled to distance, and
        // turned a quarter turn about Y, which gives an offset perpendicular to AB in XZ whose
        // side depends on the winding.
        dir_xz = Get_AB_XYZ();
        dir_xz = dir_xz.Mul(new YVector(1f, 0f, 1f, 0f));
        dir_xz = dir_xz.Normalize_XYZ();
        dir_xz = dir_xz.Scale_XYZ(distance);
        a = dir_xz.Rotate_AY_3D(Math.PI / 2.0);


        dir_xz = Get_BC_XYZ();
        dir_xz = dir_xz.Mul(new YVector(1f, 0f, 1f, 0f));
        dir_xz = dir_xz.Normalize_XYZ();
        dir_xz = dir_xz.Scale_XYZ(distance);
        b = dir_xz.Rotate_AY_3D(Math.PI / 2.0);


        dir_xz = Get_CA_XYZ();
        dir_xz = dir_xz.Mul(new YVector(1f, 0f, 1f, 0f));
        dir_xz = dir_xz.Normalize_XYZ();
        dir_xz = dir_xz.Scale_XYZ(distance);
        c = dir_xz.Rotate_AY_3D(Math.PI / 2.0);



        // P1–P2 is AB moved by offset a, P3–P4 is BC moved by b, and P5–P6 is CA moved by c; their
        // Y values of 0 are replaced when each triangle is filled in.
        dir_xz = new YVector(this.a.position.x, 0f, this.a.position.z, 0f);
        P1 = dir_xz.Add_XYZ(a);

        dir_xz = new YVector(this.b.position.x, 0f, this.b.position.z, 0f);
        P2 = dir_xz.Add_XYZ(a);

        dir_xz = new YVector(this.b.position.x, 0f, this.b.position.z, 0f);
        P3 = dir_xz.Add_XYZ(b);

        dir_xz = new YVector(this.c.position.x, 0f, this.c.position.z, 0f);
        P4 = dir_xz.Add_XYZ(b);

        dir_xz = new YVector(this.c.position.x, 0f, this.c.position.z, 0f);
        P5 = dir_xz.Add_XYZ(c);

        dir_xz = new YVector(this.a.position.x, 0f, this.a.position.z, 0f);
        P6 = dir_xz.Add_XYZ(c);


        // abc is cloned once, so every added triangle carries this triangle's colors, textures and
        // normals, and only positions are rewritten; because YTriangle is a struct, each Add
        // receives a copy, and reusing abc leaves earlier entries unchanged.
        abc = this.Clone();
        abc.a.position = this.a.position;
        abc.b.position = P1;
        abc.c.position = P2;

        // Original corners keep their own Y, and each offset point takes the Y of the corner it
        // came from plus y_modulation; for A.y = 1 and y_modulation = 0.5, P1 ends up at 1.5.
        abc.a.position.y = this.a.position.y;
        abc.b.position.y = this.a.position.y + y_modulation;
        abc.c.position.y = this.b.position.y + y_modulation;
        result.triangles.Add(abc);

        // (P2, B, A) together with the previous (A, P1, P2) covers the quad A, P1, P2, B along
        // side AB.
        abc.a.position = P2;
        abc.b.position = this.b.position;
        abc.c.position = this.a.position;

        abc.a.position.y = this.b.position.y + y_modulation;
        abc.b.position.y = this.b.position.y;
        abc.c.position.y = this.a.position.y;
        result.triangles.Add(abc);


        // The same two-triangle strip is built for side BC, using P3 and P4.
        abc.a.position = this.b.position;
        abc.b.position = P3;
        abc.c.position = P4;

        abc.a.position.y = this.b.position.y;
        abc.b.position.y = this.b.position.y + y_modulation;
        abc.c.position.y = this.c.position.y + y_modulation;
        result.triangles.Add(abc);


        abc.a.position = P4;
        abc.b.position = this.c.position;
        abc.c.position = this.b.position;

        abc.a.position.y = this.c.position.y + y_modulation;
        abc.b.position.y = this.c.position.y;
        abc.c.position.y = this.b.position.y;
        result.triangles.Add(abc);



        // The same two-triangle strip is built for side CA, using P5 and P6.
        abc.a.position = this.c.position;
        abc.b.position = P5;
        abc.c.position = P6;

        abc.a.position.y = this.c.position.y;
        abc.b.position.y = this.c.position.y + y_modulation;
        abc.c.position.y = this.a.position.y + y_modulation;
        result.triangles.Add(abc);

        abc.a.position = P6;
        abc.b.position = this.a.position;
        abc.c.position = this.c.position;

        abc.a.position.y = this.a.position.y + y_modulation;
        abc.b.position.y = this.a.position.y;
        abc.c.position.y = this.c.position.y;
        result.triangles.Add(abc);


        // Corner triangles fill the gap at each original corner between the end of one strip and
        // the start of the next, here P6 from CA and P1 from AB at A.
        abc.a.position = this.a.position;
        abc.b.position = P6;
        abc.c.position = P1;

        abc.a.position.y = this.a.position.y;
        abc.b.position.y = this.a.position.y + y_modulation;
        abc.c.position.y = this.a.position.y + y_modulation;
        result.triangles.Add(abc);

        abc.a.position = this.b.position;
        abc.b.position = P2;
        abc.c.position = P3;

        abc.a.position.y = this.b.position.y;
        abc.b.position.y = this.b.position.y + y_modulation;
        abc.c.position.y = this.b.position.y + y_modulation;
        result.triangles.Add(abc);

        abc.a.position = this.c.position;
        abc.b.position = P4;
        abc.c.position = P5;

        abc.a.position.y = this.c.position.y;
        abc.b.position.y = this.c.position.y + y_modulation;
        abc.c.position.y = this.c.position.y + y_modulation;
        result.triangles.Add(abc);


        return result;
    }

    public YVector Get_Indexed_Position(int index)
    {
        // The index wraps modulo 3, so 4 maps to b; a negative index gives a negative remainder,
        // such as -1, which matches no case and returns an all-NaN vector.
        int position = index % 3;
        if (position == 0) { return this.a.position; }
        if (position == 1) { return this.b.position; }
        if (position == 2) { return this.c.position; }
        return new YVector(float.NaN, float.NaN, float.NaN, float.NaN);
    }
}
