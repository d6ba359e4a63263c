/// <summary>
/// Indexed triangle.
/// Stores only indices referencing a YVertex array.
/// </summary>
public struct YTriangleIndexed
{
    /// <summary>
    /// Reset sets each index to -1, which no valid array position can be, so -1 marks a slot as
    /// unset.
    /// </summary>
    public int a_index;    // 4 bytes
    public int b_index;    // 4 bytes
    public int c_index;    // 4 bytes
    /// <summary>
    /// Only Reset touches this flag in this struct, and it clears it to false.
    /// </summary>
    public bool flag_processed;//1 byte
    /// <summary>
    /// Reset fills all four components with NaN, and NaN compares unequal even to itself, so a
    /// reset normal never matches any real normal until one is assigned.
    /// </summary>
    public YVector normal;
    
    /// <summary>
    /// Returns true when any two corners share an index, meaning the triangle uses fewer than three
    /// distinct vertices; for example (5, 5, 9) fails, and so does a freshly reset triangle, whose
    /// indices are all -1.
    /// </summary>
    public bool is_Failed_By_Collapsed_Vertex()
    {
        if(this.a_index == this.b_index) { return true; }
        if(this.b_index == this.c_index) { return true; }
        if(this.c_index == this.a_index) { return true; }
        return false;
    }
    public void Reset()
    {
        this.a_index = -1;
        this.b_index = -1;
        this.c_index = -1;
        this.flag_processed = false;
        this.normal = new YVector(float.NaN, float.NaN, float.NaN, float.NaN);
        
    }
}

/// <summary>
/// An edge between two vertex indices, with slots for up to two triangle indices; Reset marks all
/// four as -1.
/// </summary>
public struct YTriangleRibIndexed
{
    public int first_index;    // 4 bytes
    public int second_index;    // 4 bytes
    public int triangle_one_index;    // 4 bytes
    public int triangle_two_index;    // 4 bytes
    public void Reset()
    {
        first_index = -1;
        second_index = -1;
        triangle_one_index = -1;
        triangle_two_index = -1;        
    }
    /// <summary>
    /// Endpoint order is ignored, so an edge stored as (3, 7) matches a test of (7, 3) as well as
    /// (3, 7).
    /// </summary>
    public bool is_Matching(int test_first_index, int  test_second_index)
    {
        if (this.first_index == test_first_index && this.second_index == test_second_index)
        { return true; }
        if (this.first_index == test_second_index && this.second_index == test_first_index)
        { return true; }
        return false;
    }
}

/// <summary>
/// The corners a, b, c, d run in order around the quad, and its two triangles split it along the
/// a–c diagonal.
/// </summary>
public struct YQuad
{
    public YVertex a;  
    public YVertex b;  
    public YVertex c;
    public YVertex d;

    public void Set_Zero()
    {
        a.Set_Zero();
        b.Set_Zero();
        c.Set_Zero();
        d.Set_Zero();
    }

    // ---- triangle A: A→B→C ----
    public YTriangle Get_Triangle_One()
    {
        YTriangle qz = new YTriangle();
        qz.Set_Zero();
        qz.a = this.a.Clone();
        qz.b = this.b.Clone();
        qz.c = this.c.Clone();
        return qz;
    }

    // ---- triangle B: C→D→A ----
    public YTriangle Get_Triangle_Two()
    {
        // Both triangles share the a–c diagonal and follow the quad's cyclic order a→b→c→d, so
        // they keep the same winding.
        YTriangle qz = new YTriangle();
        qz.Set_Zero();
        qz.a = this.c.Clone();
        qz.b = this.d.Clone();
        qz.c = this.a.Clone();
        return qz;
    }

    public void Set_Normals(YVector normal)
    {
        a.normal.Set_From(normal);
        b.normal.Set_From(normal);
        c.normal.Set_From(normal);
        d.normal.Set_From(normal);
    }
    public void Set_Color(YVector color)
    {
        this.a.color.Set_From(color);
        this.b.color.Set_From(color);
        this.c.color.Set_From(color);
        this.d.color.Set_From(color);
    }
    public void Set_Color_White()
    {
        this.Set_Color(new YVector(1f, 1f, 1f, 1f));
    }
    /// <summary>
    /// The same pattern is applied to position, texture, color and normal: a is combined with b by
    /// u, d with c by u, and those two results are combined by v; only these four fields of the
    /// returned vertex are set.
    /// </summary>
    public YVertex Sample_UV(float u, float v)
    {
        YVector pa = this.a.position;
        YVector pb = this.b.position;
        YVector pc = this.c.position;
        YVector pd = this.d.position;
        YVector ab = pa.Transform_XYZ(pb, u);
        YVector cd = pd.Transform_XYZ(pc, u);
        YVector x = ab.Transform_XYZ(cd, v);

        YVector ta = this.a.texture;
        YVector tb = this.b.texture;
        YVector tc = this.c.texture;
        YVector td = this.d.texture;
        YVector tuv = ta.Transform_XYZ(tb, u).Transform_XYZ(td.Transform_XYZ(tc, u), v);

        YVector ca = this.a.color;
        YVector cb = this.b.color;
        YVector cc = this.c.color;
        YVector cd2 = this.d.color;
        YVector col = ca.Transform_XYZ(cb, u).Transform_XYZ(cd2.Transform_XYZ(cc, u), v);

        YVector na = this.a.normal;
        YVector nb = this.b.normal;
        YVector nc = this.c.normal;
        YVector nd = this.d.normal;
        YVector n = na.Transform_XYZ(nb, u).Transform_XYZ(nd.Transform_XYZ(nc, u), v);

        return new YVertex
        {
            position = x,
            texture = tuv,
            color = col,
            normal = n
        };
    }

    /// <summary>
    /// The corners are sampled in a, b, c, d order at (u_from, v_from), (u_to, v_from), (u_to,
    /// v_to) and (u_from, v_to), so the cropped quad keeps the source's corner layout.
    /// </summary>
    public YQuad Crop_UV(float u_from, float u_to, float v_from, float v_to)
    {
        YVertex a = Sample_UV(u_from, v_from);
        YVertex b = Sample_UV(u_to, v_from);
        YVertex c = Sample_UV(u_to, v_to);
        YVertex d = Sample_UV(u_from, v_to);
        return new YQuad { a = a, b = b, c = c, d = d };
    }

    /// <summary>
    /// With Y pointing up, a is top-left and c is bottom-right; for example, x 0..2 and y 0..1 give
    /// a(0,1), b(2,1), c(2,0) and d(0,0), all with z and w at 0.
    /// </summary>
    public void Setup_Rect_XY(float x_from, float x_to, float y_from, float y_to)
    {
        a.position.Set(x_from, y_to, 0f, 0f);
        b.position.Set(x_to, y_to, 0f, 0f);
        c.position.Set(x_to, y_from, 0f, 0f);
        d.position.Set(x_from, y_from, 0f, 0f);
    }
   
    /// <summary>
    /// Right and top act as half-extents from the center; center (0,0,0), right (1,0,0) and top
    /// (0,1,0) give a(-1,1), b(1,1), c(1,-1) and d(-1,-1), the same layout as Setup_Rect_XY.
    /// </summary>
    public void Setup_Position_Center_Vectors(YVector center, YVector right, YVector top)
    {
        a.position = center.Sub_XYZ(right).Add_XYZ(top);
        b.position = center.Add_XYZ(right).Add_XYZ(top);
        c.position = center.Add_XYZ(right).Sub_XYZ(top);
        d.position = center.Sub_XYZ(right).Sub_XYZ(top);
    }
    /// <summary>
    /// v_top goes to a and b, which Setup_Rect_XY places at y_to, so the defaults map the whole
    /// 0..1 texture with v = 0 on the top edge.
    /// </summary>
    public void Setup_UV(float u_left = 0, float u_right = 1, float v_top = 0, float v_bottom = 1)
    {
        a.texture.Set(u_left, v_top, 0f, 0f);
        b.texture.Set(u_right, v_top, 0f, 0f);
        c.texture.Set(u_right, v_bottom, 0f, 0f);
        d.texture.Set(u_left, v_bottom, 0f, 0f);

    }
}
