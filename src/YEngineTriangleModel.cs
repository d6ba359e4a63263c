/*
 * Stores triangles as a list of structs. Because YEngineTriangle is a value type, Set_Y and
 * Set_Color copy each element out, change the copy and write it back. Assigning to a field of
 * triangles[i] directly would not compile.
 */
using System.Collections.Generic;

public class YEngineTriangleModel
{
    public List<YEngineTriangle> triangles = new List<YEngineTriangle>();

    public int Count
    {
        get { return triangles.Count; }
    }

    /// <summary>
    /// Flattens every vertex of every triangle to one height.
    /// </summary>
    public void Set_Y(float value)
    {
        for (int i = 0; i < triangles.Count; i++)
        {
            YEngineTriangle tmp = triangles[i];
            tmp.a.position.y = value;
            tmp.b.position.y = value;
            tmp.c.position.y = value;
            triangles[i] = tmp;
        }
    }


    public void Clear()
    {
        triangles.Clear();
    }

    public void Add_Triange(YEngineTriangle t)
    {
        triangles.Add(t);
    }

    /// <summary>
    /// Splits quad a, b, c, d into triangles (a, b, c) and (c, d, a); both share the a–c diagonal
    /// and keep the same winding.
    /// </summary>
    public void Add_Quad(YEngineQuad q)
    {
        triangles.Add(q.Get_Triangle_One());
        triangles.Add(q.Get_Triangle_Two());
    }

    /// <summary>
    /// Color of the whole model
    /// </summary>
    /// <param name="c"></param>
    public void Set_Color(YVector c)
    {
        for (int i = 0; i < triangles.Count; i++)
        {
            YEngineTriangle tmp = triangles[i];

            // x, y, z and w of the vector are used as red, green, blue and alpha.
            tmp.Set_Color(c.x, c.y, c.z, c.w);

            triangles[i] = tmp;
        }
    }
}
