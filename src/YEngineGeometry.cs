public struct YEngineTriangle
{
    public YEngineTriangleVertex a;
    public YEngineTriangleVertex b;
    public YEngineTriangleVertex c;

    public string Describe_Positions()
    {
        return
            "{" +
            "A=" + a.position.Describe() +
            ",B=" + b.position.Describe() +
            ",C=" + c.position.Describe() + "}";
    }

    /// <summary>
    /// returns an identical triangle only with reverse order
    /// for mirroring vertical normals
    /// </summary>
    /// <returns></returns>
    public YEngineTriangle Reverse_Order()
    {
        YEngineTriangle result = new YEngineTriangle();
        result.a = this.a;
        result.b = this.c;
        result.c = this.b;
        return result;
    }

    public void Set_Color(float r, float g, float b, float a)
    {
        this.a.color.Set_Values(r, g, b, a);
        this.b.color.Set_Values(r, g, b, a);
        this.c.color.Set_Values(r, g, b, a);
    }

    public void Set_Color_White()
    {
        Set_Color(1, 1, 1, 1);
    }
}

public struct YEngineQuad
{
    public YEngineTriangleVertex a;
    public YEngineTriangleVertex b;
    public YEngineTriangleVertex c;
    public YEngineTriangleVertex d;

    public void Set_Color(float r, float g, float b, float a)
    {
        this.a.color.Set_Values(r, g, b, a);
        this.b.color.Set_Values(r, g, b, a);
        this.c.color.Set_Values(r, g, b, a);
        this.d.color.Set_Values(r, g, b, a);
    }

    public void Set_Color_White()
    {
        Set_Color(1, 1, 1, 1);
    }

    /// <summary>
    /// The first half of the quad uses a, b, c and the second c, d, a, so both share the a-c
    /// diagonal with the same winding.
    /// </summary>
    public YEngineTriangle Get_Triangle_One()
    {
        YEngineTriangle result = new YEngineTriangle();
        result.a = a;
        result.b = b;
        result.c = c;

        return result;
    }

    public YEngineTriangle Get_Triangle_Two()
    {
        YEngineTriangle result = new YEngineTriangle();

        result.a = c;
        result.b = d;
        result.c = a;

        return result;
    }

    /// <summary>
    /// Set poisitons from two points and perpendicular vectors of unit length
    /// Help build floors and path tiles
    /// </summary>
    /// <param name="position_one"></param>
    /// <param name="position_two"></param>
    /// <param name="cross_one"></param>
    /// <param name="cross_two"></param>
    /// <param name="scale_one"></param>
    /// <param name="scale_two"></param>
    public void Set_Positions_Two_Points_Two_Crosses(YVector position_one, YVector position_two, YVector cross_one,
        YVector cross_two, float scale_one = 1, float scale_two = 1)
    {
        // perpendiculars should be unit length vectors
        a.position = position_one.Sub(cross_one.Scale(scale_one));
        b.position = position_two.Sub(cross_two.Scale(scale_two));
        c.position = position_two.Add(cross_two.Scale(scale_two));
        d.position = position_one.Add(cross_one.Scale(scale_one));
    }

    /// <summary>
    /// creates simple quad at place and sets up UVs
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <param name="w"></param>
    /// <param name="h"></param>
    public void Set_Positions_Center_Width_Height_XZ(float x, float y, float z, float w, float h)
    {
        // Quad lies flat in the XZ plane at height y; e.g. center 0, w 2 gives x from -1 to 1.
        a.position.Set_Values(x - w / 2, y, z + h / 2, 0);
        b.position.Set_Values(x + w / 2, y, z + h / 2, 0);
        c.position.Set_Values(x + w / 2, y, z - h / 2, 0);
        d.position.Set_Values(x - w / 2, y, z - h / 2, 0);

        a.texture.Set_Values(0, 0, 0, 0);
        b.texture.Set_Values(1, 0, 0, 0);
        c.texture.Set_Values(1, 1, 0, 0);
        d.texture.Set_Values(0, 1, 0, 0);
    }

    public void Set_Texture_To_Zero()
    {
        a.texture.Set_Zero();
        b.texture.Set_Zero();
        c.texture.Set_Zero();
        d.texture.Set_Zero();
    }
}
