/*
 * Keeps an axis-aligned box as a YVector_MinMax together with a derived center and bounding
 * radius, and answers sphere-overlap and XZ rectangle queries against it. Expand only grows the
 * range; center, radius and radius_square change only in Reset and Recalculate_Center_And_Radius,
 * so callers expand first and recalculate before any radius-based test. Reset, or recalculating on
 * a NaN range, leaves all derived values NaN, which is_Overlapping_XZ reads as no overlap.
 */
using System;

[Serializable]
public struct YVector_Boundaries_Cube
{
    public YVector_MinMax range;
    public YVector center;
    float radius;
    float radius_square;

    public void Reset()
    {
        range.Reset();
        center.Set_NaN();

        radius = float.NaN;
        radius_square = float.NaN;
    }

    public void Recalculate_Center_And_Radius()
    {
        center.Set_NaN();

        radius = float.NaN;
        radius_square = float.NaN;

        if (range.is_NaN())
        {
            return;
        }

        center.x = (range.min_vector.x + range.max_vector.x) / 2.0f;
        center.y = (range.min_vector.y + range.max_vector.y) / 2.0f;
        center.z = (range.min_vector.z + range.max_vector.z) / 2.0f;
        center.w = 0.0f;

        // The radius is the full min-to-max diagonal, not half of it: a box from (0,0,0) to
        // (2,2,1) gives radius 3 and radius_square 9.
        radius = range.min_vector.Distance_To_XYZ(range.max_vector);
        radius_square = radius * radius;
    }

    /// <summary>
    /// Tests whether a sphere at (x,y,z) with radius r meets the sphere around center, comparing
    /// squared distances first so the square root runs only when neither centre lies inside the
    /// other's sphere. Example: center at origin, radius 2, point (3,0,0), r 1.5: 9 exceeds both 4
    /// and 2.25, then 3 &lt; 3.5 returns true.
    /// </summary>
    public bool is_Hit_By_Overlapping_Radiuses_Unsafe(float x, float y, float z, float r)
    {
        //  points are very close  -> early drop
        float dxx_dyy_dzz = (x - center.x) * (x - center.x) + (y - center.y) * (y - center.y) + (z - center.z) * (z - center.z);

        if (dxx_dyy_dzz <= radius_square)
        {
            return true;
        }
        if (dxx_dyy_dzz <= r * r)
        {
            return true;
        }

        //  all the other cases
        float distance = MathF.Sqrt(dxx_dyy_dzz);

        if (distance < r + radius)
        {
            return true;
        }

        return false;
    }

    public void Expand(YVector position)
    {
        range.Expand(position);
    }

    public void Expand(YVector_Boundaries_Cube other_boundaries)
    {
        Expand(other_boundaries.range.min_vector);
        Expand(other_boundaries.range.max_vector);
    }

    public bool is_Overlapping_XZ(float x_from, float x_to, float z_from, float z_to)
    {
        // A NaN radius means the derived values come from Reset or from a NaN range, so nothing
        // overlaps; edges that only touch still count as overlap below.
        if (float.IsNaN(radius))
        {
            return false;
        }

        // test if lines don't overlap
        if (x_to < range.min_vector.x)
        {
            return false;
        }
        if (x_from > range.max_vector.x)
        {
            return false;
        }

        if (z_to < range.min_vector.z)
        {
            return false;
        }
        if (z_from > range.max_vector.z)
        {
            return false;
        }

        return true; // line segment overlaps
    }

    public bool is_Position_Inside_XZ_Rect(float x, float z)
    {
        if (range.is_NaN())
        {
            return false;
        }

        if (x < range.min_vector.x)
        {
            return false;
        }
        if (z < range.min_vector.z)
        {
            return false;
        }

        if (x > range.max_vector.x)
        {
            return false;
        }
        if (z > range.max_vector.z)
        {
            return false;
        }

        return true;
    }

    public YNode Get_Simple_Description_Node()
    {
        YNode n = new YNode("boundaries_cube_description");
        n.Add(range.Get_Simple_Description_Node());
        return n;
    }

    /// <summary>
    /// Returns the largest of 0 and the six corner coordinates, not an extent: a box from
    /// (-5,-5,-5) to (-1,-1,-1) gives 0.
    /// </summary>
    public float Max_Dimension()
    {
        return Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(Math.Max(0.0f, range.min_vector.x), range.min_vector.y), range.min_vector.z), range.max_vector.x), range.max_vector.y), range.max_vector.z);
    }
}
