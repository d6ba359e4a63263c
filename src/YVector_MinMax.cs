/*
 * Describes an axis-aligned box by its min and max corners, with point-in-box tests on the XY and
 * XZ planes, centre and size readings, and mapping between normalised coordinates and positions
 * inside the box. Reset sets both corners to NaN, and Expand grows them one position at a time.
 * Sizes use absolute differences, while centres, alphas and UVW mappings use min and max as given.
 */
using System;

[Serializable]
public struct YVector_MinMax
{
    public YVector min_vector;
    public YVector max_vector;

    public void Reset()
    {
        min_vector.Set_NaN();
        max_vector.Set_NaN();
    }

    public bool is_NaN()
    {
        if (min_vector.is_NaN_XYZ())
        {
            return true;
        }

        if (max_vector.is_NaN_XYZ())
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Bounds are inclusive in both hit tests. With NaN bounds every comparison is false, so the
    /// test reports a hit for any point.
    /// </summary>
    public bool is_Hit_XY(float x, float y)
    {
        if (x < min_vector.x)
        {
            return false;
        }
        if (x > max_vector.x)
        {
            return false;
        }
        if (y < min_vector.y)
        {
            return false;
        }
        if (y > max_vector.y)
        {
            return false;
        }

        return true;
    }

    public bool is_Hit_XZ(float x, float z)
    {
        if (x < min_vector.x)
        {
            return false;
        }
        if (x > max_vector.x)
        {
            return false;
        }
        if (z < min_vector.z)
        {
            return false;
        }
        if (z > max_vector.z)
        {
            return false;
        }

        return true;
    }

    public void Expand(YVector position)
    {
        min_vector.Apply_Min_NanSafe_Self(position);
        max_vector.Apply_Max_NanSafe_Self(position);
    }

    /// <summary>
    /// Width over depth: a box 4 wide in x and 2 deep in z gives 2; zero depth gives infinity or
    /// NaN from float division.
    /// </summary>
    public float Get_Aspect_Ratio_XZ()
    {
        return (max_vector.x - min_vector.x) / (max_vector.z - min_vector.z);
    }

    public float center_x
    {
        get
        {
            return (min_vector.x + max_vector.x) / 2.0f;
        }
    }

    public float center_y
    {
        get
        {
            return (min_vector.y + max_vector.y) / 2.0f;
        }
    }

    public float center_z
    {
        get
        {
            return (min_vector.z + max_vector.z) / 2.0f;
        }
    }

    public float size_x
    {
        get
        {
            return (float)Math.Abs((max_vector.x - min_vector.x));
        }
    }

    public float size_y
    {
        get
        {
            return (float)Math.Abs((max_vector.y - min_vector.y));
        }
    }
    public float size_z
    {
        get
        {
            return (float)Math.Abs((max_vector.z - min_vector.z));
        }
    }

    public YNode Get_Simple_Description_Node()
    {
        YNode n = new YNode("vector_minmax");

        n.Add(min_vector.Get_Simple_Description_Node());
        n.Last().name = "min";

        n.Add(max_vector.Get_Simple_Description_Node());
        n.Last().name = "max";

        YVector s = new YVector(size_x, size_y, size_z, 0);
        n.Add(s.Get_Simple_Description_Node());
        n.Last().name = "size";

        return n;
    }

    /// <summary>
    /// Maps x to its fraction of the x range: min 10, max 20 and x 25 give 1.5, or 1 when clamped.
    /// A NaN result, as when min equals max and x equals both, passes the clamp unchanged.
    /// </summary>
    public float Get_X_Alpha(float x, bool clamped)
    {
        float result = (x - min_vector.x) / (max_vector.x - min_vector.x);

        if (clamped)
        {
            if (result < 0.0f)
            {
                return 0.0f;
            }

            if (result > 1.0f)
            {
                return 1.0f;
            }
        }

        return result;
    }

    /// <summary>
    /// Unlike the center in YVector_Boundaries_Cube, w is averaged here too.
    /// </summary>
    public YVector Get_Center()
    {
        return new YVector
        {
            x = (min_vector.x + max_vector.x) / 2.0f,
            y = (min_vector.y + max_vector.y) / 2.0f,
            z = (min_vector.z + max_vector.z) / 2.0f,
            w = (min_vector.w + max_vector.w) / 2.0f
        };
    }

    /// <summary>
    /// Each axis interpolates between its own bounds: u for x, v for y and w for z.
    /// </summary>
    public YVector Get_UVW(float u, float v, float w = 0.0f)
    {
        // A parameter of 0 gives the min value and 1 the max, and values outside [0,1]
        // extrapolate: x from 0 to 10 with u 0.25 gives 2.5. The result's w is left at its
        // default.
        return new YVector
        {
            x = max_vector.x * u + min_vector.x * (1.0f - u),
            y = max_vector.y * v + min_vector.y * (1.0f - v),
            z = max_vector.z * w + min_vector.z * (1.0f - w)
        };
    }

    /// <summary>
    /// The default w range of 0 to 0 collapses z to the min z value.
    /// </summary>
    public YVector_MinMax Get_UVW_Crop(float u_from, float u_to, float v_from, float v_to, float w_from = 0.0f, float w_to = 0.0f)
    {
        // Example: u from 0 to 0.5 and v from 0 to 1 keep the lower x half at full y height.
        return new YVector_MinMax
        {
            min_vector = Get_UVW(u_from, v_from, w_from),
            max_vector = Get_UVW(u_to, v_to, w_to)
        };
    }
}
