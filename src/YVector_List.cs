/*
 * Stores an ordered list of YVector points used as an open path or a closed loop, with helpers
 * that add, search, interpolate, split and densify points, mostly measuring in the XZ plane.
 * Positions along the path are addressed either as a segment index plus an alpha in [0,1] or as a
 * normalised distance in which every segment counts as an equal share, whatever its length.
 * boundaries_cube is not kept in step with edits; it changes only in the constructor, Clear and
 * Update_Boundaries. The wrapping helpers treat the list as circular by taking indices modulo
 * Count.
 */
using System;
using System.Collections.Generic;

public class YVector_List
{
    /// <summary>
    /// Refreshed only by Update_Boundaries; appends, inserts, removals and Translate leave it
    /// stale.
    /// </summary>
    public YVector_Boundaries_Cube boundaries_cube;
    public List<YVector> list;
    public String id;
    public String data;
    public bool loop;

    public YVector_List(int preallocate_capacity = 0)
    {
        try
        {
            if (preallocate_capacity <= 0)
            {
                list = new List<YVector>();
            }
            else
            {
                list = new List<YVector>(preallocate_capacity);
            }
            boundaries_cube = new YVector_Boundaries_Cube();
            boundaries_cube.Reset();
            id = "";
            data = "";

        }
        catch (Exception exception)
        {
            // Rethrows with the class and method name prefixed to the inner message; the other try
            // blocks wrap failures the same way.
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    ~YVector_List()
    {
        Clear();
        list = null;
    }

    public void Clear()
    {
        list.Clear();
        boundaries_cube.Reset();
    }

    public int Count
    {
        get
        {
            return list.Count;
        }
    }

    /// <summary>
    /// Copies only the points; id, data, loop and boundaries_cube start fresh as in the
    /// constructor.
    /// </summary>
    public YVector_List Clone()
    {
        try
        {
            YVector_List clone_polygon = new YVector_List();
            for (int i = 0; i < list.Count; i++)
            {
                clone_polygon.list.Add(list[i]);
            }
            return clone_polygon;
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    public void Append_From_List(List<YVector> other_list)
    {
        try
        {
            if (other_list == null)
            {
                return;
            }

            for (int i = 0; i < other_list.Count; i++)
            {
                list.Add(other_list[i]);
            }
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    public void Appned_XYZW(float x, float y = 0.0f, float z = 0.0f, float w = 0.0f)
    {
        list.Add(new YVector(x, y, z, w));
    }

    public void Append_XYZWd(double x, double y = 0.0f, double z = 0.0f, double w = 0.0f)
    {
        list.Add(new YVector((float)x, (float)y, (float)z, (float)w));
    }


    /// <summary>
    /// Scans the whole list on every call, so adding n points this way costs quadratic time; the
    /// first point that is_The_Same_XYZ matches stops the add.
    /// </summary>
    public void Append_Skip_Existing_XYZ(YVector v)
    {
        foreach (YVector vector in list)
        {
            if (vector.is_The_Same_XYZ(v))
            {
                return;
            }
        }

        list.Add(v);
    }

    /// <summary>
    /// Resets and regrows the range from every point before recomputing center and radius; on an
    /// empty list nothing is expanded, so the range stays as Reset left it.
    /// </summary>
    public void Update_Boundaries()
    {
        try
        {
            boundaries_cube.Reset();
            for (int i = 0; i < list.Count; i++)
            {
                boundaries_cube.Expand(list[i]);
            }
            boundaries_cube.Recalculate_Center_And_Radius();
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    /// <summary>
    /// Returns -1 for an empty list; on equal distances the strict comparison keeps the lowest
    /// index.
    /// </summary>
    public int Get_Closest_Index_To_XZ(float xx, float zz)
    {
        float min = float.MaxValue;
        int min_index = -1;

        for (int i = 0; i < list.Count; i++)
        {
            YVector v = list[i];
            float len = MathF.Sqrt((v.x - xx) * (v.x - xx) + (v.z - zz) * (v.z - zz));

            if (len < min)
            {
                min = len;
                min_index = i;
            }
        }

        return min_index;
    }

    /// <summary>
    /// Valid for indices from -Count upwards: with Count 5, -1 maps to 4 and 7 to 2, but -6 gives
    /// -1 because C# % keeps the dividend's sign; Count 0 throws DivideByZeroException.
    /// </summary>
    public int Wrapped_Index(int index)
    {
        return (index + list.Count) % list.Count;
    }

    /// <summary>
    /// Splits at the point alpha along segment index: for 4 points, index 1 and alpha 0.25, the
    /// before part is p0, p1, mix(p1,p2,0.25) and the after part is that mix, p2, p3. With alpha 0
    /// the before part ends at p[index] and the after part starts at the same position, so both
    /// halves share it.
    /// </summary>
    public YVector_List Split_By_Linear_Index_Alpha(int index, float alpha, bool is_before)
    {
        try
        {
            YVector_List pc = new YVector_List();

            if (is_before)
            {
                for (int i = 0; i <= index; i++)
                {
                    pc.list.Add(By_Index(i).Clone());
                }

                if (alpha > 0.0f)
                {
                    pc.list.Add(Get_Linear_Index_Alpha(index, alpha));
                }
            }
            else
            {
                pc.list.Add(Get_Linear_Index_Alpha(index, alpha));

                for (int i = index + 1; i < list.Count; i++)
                {
                    pc.list.Add(By_Index(i).Clone());
                }
            }

            return pc;
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    /// <summary>
    /// Clamps out-of-range input instead of failing: an index below 0 returns the first point, an
    /// index at or past Count - 1 returns the last, and alpha is held to [0,1]. An empty list
    /// throws.
    /// </summary>
    public YVector Get_Linear_Index_Alpha(int index, float alpha)
    {
        if (index < 0)
        {
            return list[0];
        }

        if (index >= list.Count - 1)
        {
            return list[Count - 1];
        }

        if (alpha < 0.0f)
        {
            alpha = 0.0f;
        }
        if (alpha > 1.0f)
        {
            alpha = 1.0f;
        }

        YVector v1 = list[index].Clone();
        YVector v2 = list[index + 1].Clone();

        return YVector.Mix(v1, v2, alpha);
    }

    /// <summary>
    /// Brute-force search: each segment is sampled at alpha 0, 1/iterations and so on up to
    /// (iterations - 1)/iterations, e.g. 0, 0.25, 0.5, 0.75 for 4. With fewer than two points, or
    /// iterations of zero or less, it reports index 0 and alpha 0.
    /// </summary>
    public void Find_Nearest_Linear_Iterative_XZ(float xx, float zz, int iterations, out int output_index, out float output_alpha)
    {
        int output_closest_index = 0;
        float output_closest_alpha = 0.0f;
        float closest_distance = float.MaxValue;

        YVector test_position = new YVector();
        test_position.x = xx;
        test_position.y = 0.0f;
        test_position.z = zz;
        test_position.w = 0.0f;

        for (int idx = 0; idx < list.Count - 1; idx++)
        {
            for (int i = 0; i < iterations; i++)
            {
                YVector v = Get_Linear_Index_Alpha(idx, ((float)i) / iterations);
                float distance = v.Distance_To_XZ(test_position);
                if (distance < closest_distance)
                {
                    closest_distance = distance;
                    output_closest_alpha = ((float)i) / iterations;
                    output_closest_index = idx;
                }
            }
        }

        output_index = output_closest_index;
        output_alpha = output_closest_alpha;
    }

    /// <summary>
    /// Finds the closest point on the path to test_position, measuring every distance between
    /// mask-multiplied vectors. Each vertex is compared, and each non-degenerate segment's
    /// projection is compared when it falls strictly inside (0,1). The result carries offset (that
    /// distance), the index and alpha of the hit, and distance as (index + alpha) / (Count - 1),
    /// the measure Get_By_Distance reads: 5 points with a hit on segment 2 at alpha 0.5 give 0.625.
    /// </summary>
    public YVector_Projection_Result Get_Nearest_Offset_To_Point(YVector test_position, YVector mask)
    {
        try
        {
            YVector_Projection_Result pr = new YVector_Projection_Result();
            pr.Reset();

            if (list.Count <= 0)
            {
                return pr;
            }

            YVector v1 = list[0].Clone();
            pr.offset = v1.Mul(mask).Distance_To_XYZ(test_position.Mul(mask));
            pr.distance = 0.0f;
            pr.index = 0.0f;
            pr.alpha = 0.0f;

            if (list.Count == 1)
            {
                return pr;
            }

            for (int i = 1; i < list.Count; i++)
            {
                YVector v0 = list[i - 1].Clone();
                YVector v1x = list[i].Clone();

                float offset = v1x.Mul(mask).Distance_To_XYZ(test_position.Mul(mask));
                if (offset < pr.offset)
                {
                    pr.offset = offset;
                    pr.index = i;
                    pr.alpha = 0.0f;
                    pr.distance = ((float)i) / ((float)(list.Count - 1));
                }

                if (v1x.Mul(mask).is_The_Same(v0.Mul(mask)))
                {
                    continue;
                }

                float t = YVector.Project_Point_To_Segment_XYZ_As_Alpha(test_position.Mul(mask), v0.Mul(mask), v1x.Mul(mask));

                if (float.IsNaN(t))
                {
                    continue;
                }

                if (t <= 0.0f)
                {
                    continue;
                }

                if (t >= 1.0f)
                {
                    continue;
                }

                {
                    YVector projected = YVector.Mix(v0, v1x, t);
                    float projected_offset = projected.Mul(mask).Distance_To_XYZ(test_position.Mul(mask));

                    if (projected_offset < pr.offset)
                    {
                        pr.offset = projected_offset;
                        pr.index = i - 1;
                        pr.alpha = t;
                        pr.distance = ((float)(i - 1 + t)) / ((float)(list.Count - 1));
                    }
                }
            }

            return pr;
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    /// <summary>
    /// Inverse of the distance in Get_Nearest_Offset_To_Point: the value is scaled by Count - 1,
    /// its integer part picks the segment and the fraction is the alpha. With 5 points, 0.625 gives
    /// 2.5, so segment 2 at alpha 0.5; every segment gets an equal share whatever its length.
    /// </summary>
    public YVector Get_By_Distance(float distance_normalized)
    {
        //  [0..1]
        if (float.IsNaN(distance_normalized))
        {
            return new YVector(float.NaN, float.NaN, float.NaN, float.NaN);
        }

        if (list.Count <= 0)
        {
            return new YVector(float.NaN, float.NaN, float.NaN, float.NaN);
        }

        if (distance_normalized <= 0.0f)
        {
            return list[0].Clone();
        }

        if (distance_normalized >= 1.0f)
        {
            return list[list.Count - 1].Clone();
        }

        int list_index = (int)((list.Count - 1) * distance_normalized);
        float local_alpha = ((list.Count - 1) * distance_normalized) - list_index;

        YVector v1 = list[list_index];
        YVector v2 = list[list_index + 1];

        return YVector.Mix(v1, v2, local_alpha);
    }

    /// <summary>
    /// Treats the list as closed, pairing the last point with the first, and inserts the XZ
    /// crossing with the given segment right after the crossed segment's start point. Returns how
    /// many points were inserted. A positive threshold skips crossings within that distance of
    /// either end of the crossed segment.
    /// </summary>
    public int Insert_Loop_Subdivision_By_Segment_XZ(YVector segment_a, YVector segment_b, float minimum_offset_threshold = 0.0f)
    {
        try
        {
            if (list.Count <= 1)
            {
                return 0;
            }

            int delta = 0;

            for (int i = 0; i < list.Count; i++)
            {
                YVector a = list[i];
                YVector b = list[(i + 1) % list.Count];

                YVector intersection = YVector.Cross_Line_Segments_2d_XZ(a, b, segment_a, segment_b, true);

                if (!intersection.is_NaN_XYZ())
                {
                    if (minimum_offset_threshold <= 0.0f)
                    {
                        list.Insert(i + 1, intersection);
                        delta += 1;
                        // Steps over the new point so the two halves of the segment just split are
                        // not tested again.
                        i += 1;
                    }
                    else
                    {
                        if (Math.Min(intersection.Distance_To_XZ(a), intersection.Distance_To_XZ(b)) > minimum_offset_threshold)
                        {
                            list.Insert(i + 1, intersection);
                            delta += 1;
                            i += 1;
                        }
                    }
                }
            }

            return delta;
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    /// <summary>
    /// Removes only consecutive XZ duplicates, keeping the first of each run, and does not compare
    /// the last point with the first: A, A, B, A becomes A, B, A.
    /// </summary>
    public bool Remove_Duplicated_Points_XZ()
    {
        try
        {
            int i = 1;
            bool removed = false;

            while (i < list.Count)
            {
                YVector v1 = list[i - 1];
                YVector v2 = list[i];

                if (v1.is_The_Same_XZ(v2))
                {
                    list.RemoveAt(i);
                    removed = true;
                }
                else
                {
                    i++;
                }
            }

            return removed;
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }

    }

    /// <summary>
    /// Walks backwards from the second-to-last point so each insert only shifts indices already
    /// visited. One pass adds at most one midpoint per gap: with criteria 1, a gap of 3 becomes two
    /// halves of 1.5 that stay above criteria.
    /// </summary>
    public void SubDivideGaps(double criteria)
    {
        for (int i = Count - 1 - 1; i >= 0; i--)
        {
            YVector v = list[i].Clone();
            if (v.Distance_To_XZ(list[i + 1]) > criteria)
            {
                v = list[i].Clone();
                v = v.Add_XYZ(list[i + 1]);
                YVector center = v.Scale_XYZ(0.5f);
                list.Insert(i + 1, center);
            }
        }
    }

    /// <summary>
    /// Adding 2 * Count allows indices down to -2 * Count: with 4 points, -1 gives 3 and 5 gives 1.
    /// </summary>
    public YVector By_Index(int index)
    {
        return list[(index + 2 * list.Count) % list.Count];
    }

    /// <summary>
    /// The last pass runs the closing last-to-first segment for loops and open paths alike, so open
    /// paths still wrap once and add the last point as a start of a closing segment.
    /// </summary>
    public YVector_List Saturate_Points_XZ(float criteria, bool is_loop)
    {
        try
        {
            YVector_List result = new YVector_List();

            // Index Count - 1 already pairs the last point with the first.
            for (int i = 0; i < list.Count; i++)
            {
                YVector p0 = By_Index(i);
                YVector p1 = By_Index(i + 1);

                float distance = p0.Distance_To_XZ(p1);
                if (distance <= criteria)
                {
                    result.list.Add(p0);
                    continue;
                }

                // Each long segment contributes p0 and parts - 1 interpolated points but never p1,
                // which the next pass adds. With criteria 1 and a length of 2.4, Round gives 2,
                // parts is 3, and points land at alpha 0, 1/3 and 2/3, 0.8 apart.
                int parts = ((int)Math.Round(distance / criteria)) + 1;
                for (int p = 0; p < parts; p++)
                {
                    float alpha = ((float)(p)) / ((float)parts);

                    YVector p1_p0_alpha = YVector.Mix(p0, p1, alpha);

                    result.list.Add(p1_p0_alpha);
                }
            }

            return result;
        }
        catch (Exception exception)
        {
            throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exception.Message);
        }
    }

    /// <summary>
    /// First and Last throw on an empty list.
    /// </summary>
    public YVector First()
    {
        return list[0];
    }


    public YVector Last()
    {
        return list[list.Count - 1];
    }

    /// <summary>
    /// Moves every point but not boundaries_cube; call Update_Boundaries afterwards if the box is
    /// needed.
    /// </summary>
    public void Translate(YVector delta)
    {
        for (int i = 0; i < Count; i++)
        {
            list[i] = list[i].Add(delta);
        }
    }
}
