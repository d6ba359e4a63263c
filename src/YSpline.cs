/*
 * Holds a run of YVector control points in an array with cached integer and float counts, and
 * evaluates them either as straight segments or as a cubic Catmull-Rom style curve whose first and
 * last points act as padding nodes that only steer the ends. Points arrive through Set_Size
 * followed by direct writes, through the accumulator list and Convert_Accumulator_Into_Points,
 * from OBJ text, from a YNode tree, or from a List via Create_CTML_From_List_Of_YVectors, which
 * also adds the padding nodes. Curve evaluation maps a normalized time in [0,1] onto the inner
 * points 1 to Count-2. The resampling methods sample that curve into a target instance and then
 * pad the target again. Set_Size must run before any indexed write, because it replaces the array
 * and refreshes every cached count.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;


public class YSpline
{
	/// <summary>
	/// Control point array. Some methods loop over points.Length and others over points_count, and
	/// they agree only while the two match, as they do after Set_Size.
	/// </summary>
	public YVector[] points;
	/// <summary>
	/// Set_Size sets all six cached counts together. Clear resets the minus-one variants to -1,
	/// while the constructor sets everything to 0.
	/// </summary>
	public int points_count;
	public int points_count_m1;         // Count - 1
	public int points_count_m1_m1;      // Count -1 -1
	public float points_count_d;        // Float Count	
	public float points_count_d_m1;     // Float Count - 1	
	public float points_count_d_m1_m1;  // Float Count -1 -1

	public string id { get; set; }
	public YVector_List accumulator { get; set; }	// Can be used as temporal buffer for accumulating points/sizes during intermediate calculations

	/// <summary>
	/// Leaves the spline empty with a null array. Call Set_Size or a loading method before any
	/// indexed access.
	/// </summary>
	public YSpline(string custom_id = "")
	{
		try
		{
			id = custom_id;
			points = null;
			points_count = 0;
			points_count_m1 = 0;
			points_count_m1_m1 = 0;
			points_count_d = 0;
			points_count_d_m1 = 0;
			points_count_d_m1_m1 = 0;
			accumulator = null;
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Constructor() failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Finalizer that drops the array reference and resets the counts through Clear.
	/// </summary>
	~YSpline()
	{
		try
		{
			Clear();
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Destructor() failed\n" + e.Message);
		}
	}
	public void Clear()
	{
		try
		{
			// Returns early when there is no array, so the counts keep the values they had, which
			// for a new instance are the constructor's zeros.
			if (points == null)
			{
				return;
			}

			points = null;
			points_count = 0;
			points_count_d = 0;
			points_count_d_m1 = -1;
			points_count_d_m1_m1 = -1;
			points_count_m1 = -1;
			points_count_m1_m1 = -1;
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Clear() failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Replaces the points with the accumulator's entries in list order. A null accumulator leaves
	/// the spline cleared and empty.
	/// </summary>
	public void Convert_Accumulator_Into_Points(bool discard_accumulator_after_conversion=true)
	{
		try
		{
			// Clear runs first, so a call with no accumulator still discards the existing points.
			Clear();
			if (accumulator == null)
			{
				return;
			}

			// Set_Size allocates zero vectors and sets the counts, and the copy loop then
			// overwrites each placeholder.
			Set_Size(accumulator.Count);
			for (int i = 0; i < accumulator.Count; i++)
			{
				points[i] = accumulator.list[i];
			}

			// With the default true, the list is emptied and the property nulled, so a second call
			// finds no accumulator and leaves the spline empty.
			if (discard_accumulator_after_conversion)
			{
				accumulator.Clear();
				accumulator = null;
			}
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Builds a new spline with the same count and clones each point. The id and accumulator are
	/// not carried over. An empty source gives a clone with a zero-length array rather than a null
	/// one.
	/// </summary>
	public YSpline Clone()
	{
		try
		{
			YSpline clone = new YSpline();			
			clone.Set_Size(this.points_count);
			for (int i = 0; i < this.points_count; i++)
			{
				clone.points[i] = this.points[i].Clone();
			}

			return clone;
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Clone() failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Swaps Z and Y in the XYZ triplet for each the control point, overwrites original points.
	/// </summary>
	public void Swap_YZ()
	{
		// Loops over points.Length, so the array must be non-null. The value returned by each
		// point's Swap_YZ replaces the stored point.
		for (int i = 0; i < this.points.Length; i++)
		{
			this.points[i] = this.points[i].Swap_YZ();
		}
	}

	/// <summary>
	/// Pushes both ends outward along the curve's tangent. The first two nodes move backward by
	/// value_start and the last two forward by value_finish, each along a unit direction sampled
	/// over a 0.001 time window.
	/// </summary>
	public void Expand_Start_And_Finish_Along_Direction(float value_start, float value_finish)
	{
		try
		{
			// At time 0 the lower sample clamps to 0, so the direction is measured over [0,
			// 0.001]. Scaling by the negated value_start turns it backward.
			YVector ds = this.Get_Direction_Vector(0, 0.001f);
			ds.Scale_XYZ_Self(0.0f-value_start);
			this.points[0] = this.points[0].Add_XYZ(ds);
			// Padding node 0 and visible point 1 move by the same offset, so their difference,
			// which steers the start of the curve, is unchanged.
			this.points[1] = this.points[1].Add_XYZ(ds);

			// At time 1 the upper sample clamps, giving the direction over [0.999, 1]. The two
			// writes below need at least two points.
			YVector df = this.Get_Direction_Vector(1, 0.001f);
			df.Scale_XYZ_Self(value_finish);
			this.points[this.points_count - 2] = this.points[this.points_count - 2].Add_XYZ(df);
			this.points[this.points_count - 1] = this.points[this.points_count - 1].Add_XYZ(df);
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}
	
	// Loads xyz coordinates from string containing dirty contents from Illustratior .obj file.
	public void Load_OBJ_Spline_Simplest(string obj_file_contents)
	{
		try
		{
			// A fresh accumulator collects the vertices, and the conversion at the end discards
			// it.
			accumulator = new YVector_List(0);

			// Isolate data only

			string[] lines = obj_file_contents.Replace("\r", "\n").Split("\n");
			// Carriage returns become newlines first, so CRLF input produces empty lines between
			// entries. Those empty lines fail the 'v' test below and are skipped.
			foreach (string line in lines)
			{
				// IndexOf returns 0 only when the line starts with 'v', so only such lines are
				// parsed.
				if (line.IndexOf("v") == 0)
				{
					// Fields are split on single spaces. Index 0 holds the tag and indices 1 to 3
					// the x, y and z values, and any further fields are ignored.
					string[] vals = line.Split(" ");
					// v -0.8383340835571289 -0.48000001907348633 0
					//  0                    1                    2 ...

					if (vals.Length >= 4)
					{
						// Parsing uses the invariant culture so a dot decimal separator is read
						// whatever the system locale is. w is set to 0.
						YVector v = new YVector(
							Convert.ToSingle(vals[1], System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToSingle(vals[2], System.Globalization.CultureInfo.InvariantCulture),
							Convert.ToSingle(vals[3], System.Globalization.CultureInfo.InvariantCulture),
							0
							);

						accumulator.list.Add(v);
					}
				}
			}

			// The collected vertices become the points, and no padding nodes are added.
			Convert_Accumulator_Into_Points(true);
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Sets every point's x to one value, flattening the spline onto a plane. A null array is a
	/// no-op.
	/// </summary>
	public void Override_X_Value(float value)
	{
		try
		{
			if (points == null)
			{
				return;
			}

			for (int i = 0; i < points.Length; i++)
			{
				points[i].x = value;
			}
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Same as Override_X_Value, for the y component.
	/// </summary>
	public void Override_Y_Value(float value)
	{
		try
		{
			if (points == null)
			{
				return;
			}

			for (int i = 0; i < points.Length; i++)
			{
				points[i].y = value;
			}
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Same as Override_X_Value, for the z component.
	/// </summary>
	public void Override_Z_Value(float value)
	{
		try
		{
			if (points == null)
			{
				return;
			}

			for (int i = 0; i < points.Length; i++)
			{
				points[i].z = value;
			}
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Same as Override_X_Value, for the w component.
	/// </summary>
	public void Override_W_Value(float value)
	{
		try
		{
			if (points == null)
			{
				return;
			}

			for (int i = 0; i < points.Length; i++)
			{
				points[i].w = value;
			}
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Reports empty when the array is null or the cached count is zero or negative. A non-null
	/// array is judged by points_count, not by its length.
	/// </summary>
	public bool is_Empty()
	{
		try
		{
			if (points == null)
			{
				return true;
			}

			if (points_count <= 0)
			{
				return true;
			}

			return false;
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Returns true at the first point whose isNan reports true. A null array counts as having no
	/// NaN.
	/// </summary>
	public bool is_NAN_Any()
	{
		try
		{
			if (points == null)
			{
				return false;
			}

			for (int i = 0; i < points.Length; i++)
			{
				if (points[i].isNan())
				{
					return true;
				}
			}

			return false;
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

    /// <summary>
    /// Walks consecutive point pairs in the XZ plane and returns the midpoint of the first pair
    /// that straddles the circle of radius cr centred at (cx, cz), meaning exactly one endpoint
    /// lies outside it. The result has y and w set to 0.
    /// </summary>
    public YVector Intersect_Single_Circle_XZ_Brutal_CTML_Padding(float cx, float cz, float cr)
    {
        // The loop starts at 1 and stops before the last two indices, so the pairs use only points
        // 1 to Count-2 and skip the padding nodes.
        for (int i = 1; i < this.points.Length-1 - 1; i++)
        {
			YVector p0 = this.points[i];
			YVector p1 = this.points[i+1];

			int val = 0;
			if (Math.Sqrt((cx - p0.x) * (cx - p0.x) + (cz - p0.z) * (cz - p0.z)) > cr)
			{
				val++;
			}

            if (Math.Sqrt((cx - p1.x) * (cx - p1.x) + (cz - p1.z) * (cz - p1.z)) > cr)
            {
                val++;
            }

            // val counts the endpoints outside the circle: 0 means both are inside, 2 both
            // outside, and 1 a crossing. For example, with cr 5, distances 3 and 7 give val 1.
            if (val == 1)
			{
				return new YVector((p0.x + p1.x) / 2, 0, (p0.z + p1.z) / 2, 0);
			}
        }

        // An all-NaN vector signals that no pair crossed the circle.
        return new YVector(float.NaN, float.NaN, float.NaN, float.NaN);
    }

    /// <summary>
    /// Reverses the point order in place by swapping x, y and z of index i with index Count-1-i,
    /// while w stays at its original index. With 5 points, i runs over 0 and 1, swapping 0 with 4
    /// and 1 with 3, and the middle point 2 stays put.
    /// </summary>
    public void Mirror_direction()
	{
		try
		{
			float temp;
			for (int i = 0; i < this.points_count / 2; i++)
			{
				temp = this.points[i].x;
				this.points[i].x = this.points[this.points_count_m1 - i].x;
				this.points[this.points_count_m1 - i].x = temp;

				temp = this.points[i].y;
				this.points[i].y = this.points[this.points_count_m1 - i].y;
				this.points[this.points_count_m1 - i].y = temp;

				temp = this.points[i].z;
				this.points[i].z = this.points[this.points_count_m1 - i].z;
				this.points[this.points_count_m1 - i].z = temp;
			}
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Mirror_direction() failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Shifts the points up by one and adds a padding node at each end, mirrored past its neighbour
	/// so the end segment repeats. For example, x values 0, 1, 3 become -1, 0, 1, 3, 5.
	/// </summary>
	public void Append_Border_Points_For_CTML_Spline()
	{
		try
		{
			// The clone keeps the original values because Set_Size below replaces the array with
			// zero vectors.
			YSpline clone = this.Clone();
			this.Set_Size(clone.points_count + 2);

			// Only x, y and z are copied, so every point's w ends up 0.
			for (int i = 0; i < clone.points_count; i++)
			{
				this.points[i + 1].x = clone.points[i].x;
				this.points[i + 1].y = clone.points[i].y;
				this.points[i + 1].z = clone.points[i].z;
			}

			// Calculate virtual border nodes
			this.points[0].x = this.points[1].x - (this.points[2].x - this.points[1].x);
			this.points[0].y = this.points[1].y - (this.points[2].y - this.points[1].y);
			this.points[0].z = this.points[1].z - (this.points[2].z - this.points[1].z);

			// The end node uses the clone's last two points, so this method needs at least two
			// input points.
			float dt_x = clone.points[clone.points_count_m1].x - clone.points[clone.points_count_m1_m1].x;
			float dt_y = clone.points[clone.points_count_m1].y - clone.points[clone.points_count_m1_m1].y;
			float dt_z = clone.points[clone.points_count_m1].z - clone.points[clone.points_count_m1_m1].z;

			this.points[this.points_count_m1].x = clone.points[clone.points_count_m1].x + dt_x;
			this.points[this.points_count_m1].y = clone.points[clone.points_count_m1].y + dt_y;
			this.points[this.points_count_m1].z = clone.points[clone.points_count_m1].z + dt_z;

			clone.Clear();
			clone = null;
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Expand_ctml_simple_self() failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Prepares a closed curve. The array grows by three, the last input point goes in front, and
	/// the first two input points repeat at the end. For example, A, B, C become C, A, B, C, A, B,
	/// whose visible points A, B, C, A run back to the start.
	/// </summary>
	public void Append_Border_Points_For_CTML_Spline_Loop()
	{
		try
		{
			YSpline clone = this.Clone();
			this.Set_Size(clone.points_count + 3);

			for (int i = 0; i < clone.points_count; i++)
			{
				this.points[i + 1].x = clone.points[i].x;
				this.points[i + 1].y = clone.points[i].y;
				this.points[i + 1].z = clone.points[i].z;
			}

			// Close the loop
			this.points[0].x = clone.points[clone.points_count - 1].x;
			this.points[0].y = clone.points[clone.points_count - 1].y;
			this.points[0].z = clone.points[clone.points_count - 1].z;

			// Index Count-2 gets the first input point so the last visible segment closes the
			// loop. Index Count-1 gets the second as padding that matches the tangent at the
			// start. At least two input points are needed.
			this.points[this.points_count-1-1].x = clone.points[0].x;
            this.points[this.points_count-1-1].y = clone.points[0].y;
            this.points[this.points_count-1-1].z = clone.points[0].z;

            this.points[this.points_count-1].x = clone.points[1].x;
            this.points[this.points_count-1].y = clone.points[1].y;
            this.points[this.points_count-1].z = clone.points[1].z;

			clone.Clear();
			clone = null;
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Expand_ctml_simple_self() failed\n" + e.Message);
		}
	}


	/// <summary>
	/// Unlike the other two padders, this one keeps the array size and overwrites the existing
	/// first and last points. Each is reflected from a curve sample taken half a control spacing
	/// inside that end.
	/// </summary>
	public void Append_Border_Points_For_CTML_Spline_ExtraBend()
	{
		try
		{
			// Calculate virtual border nodes
			YVector test;
			test = new YVector();

			// The sample is taken while the old end node is still in place. The new node is then 2
			// * p1 minus the sample: point 1 at x 2 and a sample at x 3 give x 1.
			this.Get_Spline_CTML(ref test, 0.5d / this.points_count_d);
			this.points[0].x = this.points[1].x - (test.x - this.points[1].x);
			this.points[0].y = this.points[1].y - (test.y - this.points[1].y);
			this.points[0].z = this.points[1].z - (test.z - this.points[1].z);

			YVector test2;
			test2 = new YVector();

			// The end node mirrors the sample at 1 - 0.5/Count about point Count-2, in the same
			// way.
			this.Get_Spline_CTML(ref test2, 1d - 0.5d / this.points_count_d);
			this.points[this.points_count_m1].x = this.points[this.points_count_m1_m1].x - (test2.x - this.points[this.points_count_m1_m1].x);
			this.points[this.points_count_m1].y = this.points[this.points_count_m1_m1].y - (test2.y - this.points[this.points_count_m1_m1].y);
			this.points[this.points_count_m1].z = this.points[this.points_count_m1_m1].z - (test2.z - this.points[this.points_count_m1_m1].z);
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Expand_ctml_simple_self() failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Writes all four components at an index with no bounds or count checks. z and w default to 0.
	/// </summary>
	public void Set_Position(int index, float x, float y, float z=0, float w=0)
	{
		this.points[index].x = x;
		this.points[index].y = y;
		this.points[index].z = z;
		this.points[index].w = w;
	}

	/// <summary>
	/// Double variant of Set_Position that narrows each value to float.
	/// </summary>
	public void Set_Position_d(int index, double x, double y, double z = 0, double w = 0)
	{
		this.points[index].x = (float)x;
		this.points[index].y = (float)y;
		this.points[index].z = (float)z;
		this.points[index].w = (float)w;
	}

	/// <summary>
	/// Replaces the array with new_size zero vectors and recomputes all six cached counts. Previous
	/// points are lost, so callers copy from a clone or list first. For example, new_size 5 gives
	/// m1 4, m1_m1 3 and float counts 5, 4 and 3.
	/// </summary>
	public void Set_Size(int new_size)
	{
		try
		{
			this.points = null;
			this.points = new YVector[new_size];
			for (int i = 0; i < new_size; i++)
			{
				this.points[i] = new YVector(0, 0, 0, 0);
			}

			this.points_count = new_size;
			this.points_count_m1 = this.points_count - 1;
			this.points_count_m1_m1 = this.points_count - 1 - 1;
			this.points_count_d = new_size;
			this.points_count_d_m1 = this.points_count_d - 1;
			this.points_count_d_m1_m1 = this.points_count_d - 1 - 1;
		}
		catch (Exception e)
		{
			throw new Exception("YSpline.Set_size() failed\n" + e.Message);
		}
	}

	// Gets angle change at given point in degrees
	public void Points_Get_Angle_Change_Around_Point(int point_index, out float angle_change_degrees)
	{
		// point_index must be between 1 and Count-2 so that both neighbours exist.
		YVector p0 = this.points[point_index - 1];
		YVector p1 = this.points[point_index];
		YVector p2 = this.points[point_index + 1];

		float alpha;
		YVector.Get_Angle_Between_Two_Vectors_By_Three_Points(p0, p1, p2, out alpha);
		// Converts the radian angle from YVector's three-point helper into degrees.
		angle_change_degrees = alpha * 180 / (float)Math.PI;
	}

	/// <summary>
	/// Measures how far the middle point sits from the centre of its two neighbours. Evenly spaced
	/// collinear points give 0, and a sharper or wider bend gives more. point_index must be between
	/// 1 and Count-2.
	/// </summary>
	public void Points_Get_Bend_Offset_Around_Point(int point_index, out float offset)
	{
		YVector p0 = this.points[point_index - 1];
		YVector p1 = this.points[point_index];
		YVector p2 = this.points[point_index + 1];
        YVector center = p0.Average_XYZ(p2);
		offset = center.Distance_To_XYZ(p1);
	}

	// Convert control points into direct-linear points skipping points that close to current angle (curveture baseline base
	public YSpline Convert_CTRML_Into_Linear_Subdivision_By_Angle_Change(float angle_threshold, int min_segments, int max_segments)
	{
		try
		{
			// With fewer than four points no full patch exists, so null is returned.
			if (this.points_count < 4)
			{
				return null;
			}

			YSpline ret = new YSpline("");
			ret.accumulator = new YVector_List(0);
			// Patches start at each index from 1 to Count-3, the indices that have one point
			// before them and two after.
			int start = 1;
			int end = this.points_count - 2;

			// Create subdivide point number curve
			YVector_List subdivision_value = new YVector_List(0);
			// One slot per control point holds, in x, the sample count for the patch that starts
			// at that index.
			for (int p = 0; p < this.points_count; p++)
			{
				subdivision_value.list.Add(new YVector(0,0,0,0));
			}

			float distanceOffset;
			for (int p=1;p<this.points_count-1;p++)
			{
				this.Points_Get_Bend_Offset_Around_Point(p, out distanceOffset);

				// For example, offset 0.25 with threshold 0.1 gives (int)2.5 + 1 = 3 samples, and
				// a straight run gives 1.
				int segment_recommenders = ((int)(distanceOffset / angle_threshold)) + 1;

				// Each point raises its own count and the preceding point's count to the largest
				// seen, so a sharp bend densifies both patches that touch it.
				if (subdivision_value.By_Index(p - 1).x < segment_recommenders)
				{
					subdivision_value.list[p-1] = new YVector(segment_recommenders, 0,0,0);
				}

				if (subdivision_value.By_Index(p).x < segment_recommenders)
				{
					subdivision_value.list[p] = new YVector(segment_recommenders, 0,0,0);
				}
			}

			// Enumerate points using Catmul-Rom method
			
			for (int p=start;p<end;p++)
			{
				// divisions is at least 1 for every patch in range, since the loop above raised
				// each of those slots from 0.
				int divisions = (int)subdivision_value.By_Index(p).x;

				// For every spline patch created by points [p-1][p][p+1][p+2]  sample divisions number of points
				for (int d = 0; d < divisions; d++)
				{
					// alpha runs 0, 1/d, ... (d-1)/d, so each patch leaves its end point to the
					// next patch's alpha 0.
					float alpha = ((float)d) / ((float)divisions);
					
					YVector pPos = new YVector();
					
					pPos.x = this.Get_Spline_Patch_CTMLf(this.points[p - 1].x, this.points[p].x, this.points[p + 1].x, this.points[p + 2].x, alpha);
					pPos.y = this.Get_Spline_Patch_CTMLf(this.points[p - 1].y, this.points[p].y, this.points[p + 1].y, this.points[p + 2].y, alpha);
					pPos.z = this.Get_Spline_Patch_CTMLf(this.points[p - 1].z, this.points[p].z, this.points[p + 1].z, this.points[p + 2].z, alpha);
					pPos.w = 0;

					ret.accumulator.list.Add(pPos);
				}
			}



            // Add last spline segment points p2 p3
            ret.accumulator.list.Add(this.points[end]);

			// The last visible point, index Count-2, was appended just above because no patch
			// reaches alpha 1.
			ret.Convert_Accumulator_Into_Points();
			ret.accumulator = null;

			return ret;
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Loads the list entries as points and adds padding according to the flags: the loop option
	/// wraps the ends, extra bend overwrites the end points, and the default mirrors the end
	/// segments. A null or single-entry list leaves the spline cleared.
	/// </summary>
	public void Create_CTML_From_List_Of_YVectors(List<YVector> list, bool is_loop, bool is_extra_bend)
	{
		try
		{
			this.Clear();
			if (list == null)
			{
				return;
			}

			if (list.Count <= 1)
			{
				return;
			}

			this.Set_Size(list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				this.points[i] = list[i];
			}

			if (is_loop)
			{
				this.Append_Border_Points_For_CTML_Spline_Loop();
			}
			else
			{
				// is_extra_bend is read only when is_loop is false.
				if (is_extra_bend)
				{
					this.Append_Border_Points_For_CTML_Spline_ExtraBend();
				}
				else
				{
					this.Append_Border_Points_For_CTML_Spline();
				}
			}
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Linear interpolation over all points, padding nodes included, with alpha spread over Count-1
	/// segments and w forced to 0. For example, with 5 points, alpha 0.6 gives 2.4, so i1 is 2, i2
	/// is 3 and remain is 0.4.
	/// </summary>
	public void Get_Linear_Spline(ref YVector target, double alpha)
	{
		target.w = 0;

		if (alpha < 0)
		{
			target.x = this.points[0].x;
			target.y = this.points[0].y;
			target.z = this.points[0].z;
			return;
		}

		if (alpha >= 1)
		{
			target.x = this.points[this.points_count_m1].x;
			target.y = this.points[this.points_count_m1].y;
			target.z = this.points[this.points_count_m1].z;
			return;
		}

		int i1 = (int)(this.points_count_d_m1 * alpha);
		int i2 = i1 + 1; // safe, enough. Because of the above checks
		float remain = (float)(this.points_count_d_m1 * alpha - i1);

		target.x = (this.points[i1].x + ((this.points[i2].x - this.points[i1].x) * remain));
		target.y = (this.points[i1].y + ((this.points[i2].y - this.points[i1].y) * remain));
		target.z = (this.points[i1].z + ((this.points[i2].z - this.points[i1].z) * remain));
	}

	/// <summary>
	/// Float variant that also interpolates w and returns a new vector. An out-of-range alpha
	/// returns a copy of the first or last point, including w.
	/// </summary>
	public YVector Get_Linear_Spline(float alpha)
	{
		try
		{
			YVector ret = new YVector(0, 0, 0, 0);
			if (alpha < 0)
			{
				ret.x = this.points[0].x;
				ret.y = this.points[0].y;
				ret.z = this.points[0].z;
				ret.w = this.points[0].w;

				return ret;
			}

			if (alpha >= 1)
			{
				ret.x = this.points[this.points_count-1].x;
				ret.y = this.points[this.points_count-1].y;
				ret.z = this.points[this.points_count-1].z;
				ret.w = this.points[this.points_count-1].w;

				return ret;
			}

			float beta = (this.points_count_m1 * alpha);
			int i1 = (int)(beta);
			int i2 = i1 + 1; // safe, enough. Because of the above checks
			float remain = beta - i1;

			ret.x = (this.points[i1].x + ((this.points[i2].x - this.points[i1].x) * remain));
			ret.y = (this.points[i1].y + ((this.points[i2].y - this.points[i1].y) * remain));
			ret.z = (this.points[i1].z + ((this.points[i2].z - this.points[i1].z) * remain));
			ret.w = (this.points[i1].w + ((this.points[i2].w - this.points[i1].w) * remain));

			return ret;
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	// returns alpha normalized position of the closest projection of the given point onto the spline.
	public float Project_Linear_US(YVector point) {
        // Tracks the smallest squared distance. Starting at float.MaxValue lets the first segment
        // win, and with fewer than two points the loop is skipped and 0 is returned.
        float distanceLen = float.MaxValue;
        float project_alpha = 0.0f;

        for(int p=0;p<this.points_count-1;p++)
        {
            YVector P0 = this.points[p];
            YVector P1 = this.points[p+1];

            // Clamping the factor to [0,1] keeps the candidate on the segment, so a point beyond
            // an end projects onto that end.
            float alpha = point.Project_To_Segment_As_Factor_XYZ(P0, P1);
            if(alpha < 0)
            {
                alpha = 0;
            }

            if(alpha > 1)
            {
                alpha = 1;
            }

            YVector projectionPoint = P0.Transform_XYZ(P1, alpha);
            float distSquare = point.Distance_To_XYZ_Square(projectionPoint);

            // Strict less-than keeps the earliest segment on ties. For example, with 5 points, a
            // best match on segment 2 at factor 0.5 gives (2 + 0.5) / 4 = 0.625, which
            // Get_Linear_Spline maps back to the same spot.
            if(distSquare < distanceLen)
            {
                distanceLen = distSquare;
                project_alpha = (p+alpha)/this.points_count_m1; // over Count-1 segments, as Get_Linear_Spline samples
            }
        }

        return project_alpha;
    }

	/// <summary>
	/// Evaluates one coordinate of the uniform Catmull-Rom cubic between v1 and v2, with v0 and v3
	/// shaping the end tangents. alpha 0 returns v1 and alpha 1 returns v2. For example, values 0,
	/// 1, 2, 3 at alpha 0.5 give 1.5.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public float Get_Spline_Patch_CTMLf(float v0, float v1, float v2, float v3, float alpha)
	{
		return 0.5F * (
			(2.0F * v1) +
			(-v0 + v2) * alpha +
			(2.0F * v0 - 5.0F * v1 + 4.0F * v2 - v3) * alpha * alpha +
			(-v0 + 3.0F * v1 - 3.0F * v2 + v3) * alpha * alpha * alpha
			);
	}

	/// <summary>
	/// Returns a unit cross direction at a point by turning its local direction through PI/2 with
	/// Rotate_AY_3D. The end points use their single adjacent segment, and inner points use the
	/// three-point blend.
	/// </summary>
	public YVector Get_Straight_Cross_XZ_By_Index(int point_index)
	{
		YVector custom;
		// An index at or below 0 uses the first segment, and one at or above Count-1 uses the
		// last, so out-of-range indices are clamped.
		if (point_index <= 0)
		{
			custom = points[1].Sub_XYZ(points[0]);
			custom = custom.Normalize_XYZ();
			return custom.Rotate_AY_3D(Math.PI/2.0);
		}

		if(point_index >= this.points_count - 1)
        {
			custom = points[points_count - 1].Sub_XYZ(points[points_count - 2]);
            custom = custom.Normalize_XYZ();
            return custom.Rotate_AY_3D(Math.PI / 2.0);
        }

		return Get_Straight_Cross_XZ_Three_Points(point_index);
	}

	/// <summary>
	/// Indices wrap modulo the array length, so index 0 pairs the last and first points as on a
	/// closed loop. The two unit segment directions are summed and renormalized to bisect the turn,
	/// and the result is then rotated.
	/// </summary>
	public YVector Get_Straight_Cross_XZ_Three_Points(int point_index)
	{
		YVector a = this.points[((point_index - 1) + this.points.Length) % this.points.Length];
		YVector b = this.points[(point_index + this.points.Length) % this.points.Length];
		YVector c = this.points[((point_index + 1) + this.points.Length) % this.points.Length];

		YVector axb = b.Sub_XYZ(a);
		axb = axb.Normalize_XYZ();

		YVector bxc = c.Sub_XYZ(b);
		bxc = bxc.Normalize_XYZ();

		YVector customCross = axb.Add_XYZ(bxc); // a b c
		customCross = customCross.Normalize_XYZ();

		//XZ
		customCross = customCross.Rotate_AY_3D(Math.PI / 2.0);

		return customCross;
	}

	/// <summary>
	/// Takes curve samples half a span either side of the time and returns the chord turned
	/// counter-clockwise in XY as (-dy, dx, 0), normalized. For example, samples (0,0) and (2,0)
	/// give (0,2,0), which becomes (0,1,0).
	/// </summary>
	public YVector Get_ctrl_spline_cross_2d_XY(double normalized_time, double normalized_time_span)
	{
		YVector ret;
		ret = new YVector();

		YVector prev = new YVector(0, 0, 0, 0);
		YVector next = new YVector(0, 0, 0, 0);

		double prev_time = normalized_time - (normalized_time_span / 2.0);
		double next_time = normalized_time + (normalized_time_span / 2.0);

		// Only the lower time is clamped at 0 and the upper at 1. Get_Spline_CTML clamps the other
		// sides anyway.
		if (prev_time < 0)
		{
			prev_time = 0;
		}

		if (next_time > 1)
		{
			next_time = 1;
		}

		// Equal times give a zero vector instead of a direction.
		if (prev_time == next_time)
		{
			ret.x = 0;
			ret.y = 0;
			ret.z = 0;

			return ret;
		}

		this.Get_Spline_CTML(ref prev, prev_time);
		this.Get_Spline_CTML(ref next, next_time);

		ret.x = 0 - (next.y - prev.y);
		ret.y = (next.x - prev.x);
		ret.z = 0;

		double length = Math.Sqrt(ret.x * ret.x + ret.y * ret.y);
		// A zero-length chord, such as when both times land on the same clamped end, leaves the
		// zero vector as it is.
		if (length > 0)
		{
			ret.x = (float)(ret.x / length);
			ret.y = (float)(ret.y / length);
		}

		return ret;
	}

	/// <summary>
	/// Same construction in the XZ plane, giving (-dz, 0, dx). Both times are clamped to [0,1]
	/// before the equality test, so a zero span, or a time whose whole window lies outside the
	/// range, returns all zeros.
	/// </summary>
	public YVector Get_ctrl_spline_cross_2d_XZ(double normalized_time, double normalized_time_span)
	{
		YVector ret;
		ret = new YVector();

		double prev_time = normalized_time - (normalized_time_span / 2.0f);
		double next_time = normalized_time + (normalized_time_span / 2.0f);

		if (prev_time < 0)
		{
			prev_time = 0;
		}
		else if (prev_time > 1)
		{
			prev_time = 1;
		}

		if (next_time < 0)
		{
			next_time = 0;
		}
		else if (next_time > 1)
		{
			next_time = 1;
		}

		if (prev_time == next_time)
		{
			ret.x = 0;
			ret.y = 0;
			ret.z = 0;
			ret.w = 0;

			return ret;
		}

		YVector prev = this.Get_Spline_CTML(prev_time);
		YVector next = this.Get_Spline_CTML(next_time);

		ret.x = 0 - (next.z - prev.z);
		ret.z = (next.x - prev.x);
		ret.y = 0;
		ret.w = 0;

		float length = (MathF.Sqrt(ret.x * ret.x + ret.z * ret.z));
		if (length > 0)
		{
			ret.x = (ret.x / length);
			ret.z = (ret.z / length);
		}

		return ret;
	}


	// Returns CTML Interpolated Point on the Spline
	// Optimization routiu -- no sqrt
	public void Get_Spline_CTML(ref YVector output, double normalized_time)
	{
		// Times at or past 1 return point Count-2, and times at or below 0 return point 1. The
		// padding nodes 0 and Count-1 are never returned, and output.w is never written.
		if (normalized_time >= 1)
		{
			output.x = this.points[this.points_count - 2].x;
			output.y = this.points[this.points_count - 2].y;
			output.z = this.points[this.points_count - 2].z;

			return;
		}
		else
		if (normalized_time <= 0)
		{
			output.x = this.points[1].x;
			output.y = this.points[1].y;
			output.z = this.points[1].z;

			return;
		}

		// The early returns keep t inside (0,1); a t just under 1 can still round up to Count-2,
		// so point_chunk is held within the last patch (Count-3) and chunk+2 stays in bounds.
		double alphaFix = 1+(((double)this.points_count - 3) * normalized_time);
		int point_chunk = (int)alphaFix;
		if (point_chunk > this.points_count - 3) point_chunk = this.points_count - 3;
		double alpha = alphaFix - point_chunk;

		// use chunk index, and chunk index + 1
		output.x = this.Get_Spline_Patch_CTMLf(this.points[point_chunk - 1].x, this.points[point_chunk].x, this.points[point_chunk + 1].x, this.points[point_chunk + 2].x, (float)alpha);
		output.y = this.Get_Spline_Patch_CTMLf(this.points[point_chunk - 1].y, this.points[point_chunk].y, this.points[point_chunk + 1].y, this.points[point_chunk + 2].y, (float)alpha);
		output.z = this.Get_Spline_Patch_CTMLf(this.points[point_chunk - 1].z, this.points[point_chunk].z, this.points[point_chunk + 1].z, this.points[point_chunk + 2].z, (float)alpha);
	}

	/// <summary>
	/// Float variant that also interpolates w and returns a new vector. A NaN time returns all NaN,
	/// because NaN would fail both range tests below and reach the index calculation.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public YVector Get_Spline_CTMLf(float normalized_time)
	{
		if (float.IsNaN(normalized_time))
		{
			return new YVector
			{
				x = float.NaN,
				y = float.NaN,
				z = float.NaN,
				w = float.NaN,
			};
		}


		if (normalized_time >= 1)
		{
			int p = this.points_count - 2;
			return new YVector
			{
				x = this.points[p].x,
				y = this.points[p].y,
				z = this.points[p].z,
				w = this.points[p].w,
			};
		}
		else
		if (normalized_time <= 0)
		{
			int p = 1;
			return new YVector
			{
				x = this.points[p].x,
				y = this.points[p].y,
				z = this.points[p].z,
				w = this.points[p].w,
			};
		}

		// For example, 5 points give 2 patches, and time 0.75 gives 1 + 2 * 0.75 = 2.5, so segment
		// 2 is evaluated at alpha 0.5.
		float alphaFix = (1 + (((float)this.points_count - 3) * normalized_time));
		int point_segment = (int)alphaFix;
		// A time just under 1 rounds up to Count - 2 in float; the last patch starts at Count - 3.
		if (point_segment > this.points_count - 3) point_segment = this.points_count - 3;
		float alpha = alphaFix - point_segment;

		// use chunk index, and chunk index + 1
		return new YVector
		{
			x = this.Get_Spline_Patch_CTMLf(this.points[point_segment - 1].x, this.points[point_segment].x, this.points[point_segment + 1].x, this.points[point_segment + 2].x, alpha),
			y = this.Get_Spline_Patch_CTMLf(this.points[point_segment - 1].y, this.points[point_segment].y, this.points[point_segment + 1].y, this.points[point_segment + 2].y, alpha),
			z = this.Get_Spline_Patch_CTMLf(this.points[point_segment - 1].z, this.points[point_segment].z, this.points[point_segment + 1].z, this.points[point_segment + 2].z, alpha),
			w = this.Get_Spline_Patch_CTMLf(this.points[point_segment - 1].w, this.points[point_segment].w, this.points[point_segment + 1].w, this.points[point_segment + 2].w, alpha),
		};
	}


	/// <summary>
	/// Allocating wrapper over the ref overload. w keeps the value given by new YVector().
	/// </summary>
	public YVector Get_Spline_CTML(double normalized_time)
	{
		YVector output;
		output = new YVector();

		this.Get_Spline_CTML(ref output, normalized_time);

		return output;
	}

	/// <summary>
	/// Maps (u, v) to a point beside the curve. u is the curve time, and the point is offset in XZ
	/// along the unit cross direction by v * v_scale. The direction is sampled over a span of
	/// 1/span_factor, which is 0.01 by default. y comes from the curve alone.
	/// </summary>
	public YVector Get_Spline_CTML_UV_XZ(double u, double v, double v_scale, double span_factor=100.0)
	{
		YVector output;
		output = new YVector();

		YVector vx = this.Get_ctrl_spline_cross_2d_XZ(u, 1.0/span_factor);
		vx.y = 0;
		vx.w = 0;
		vx.Normalize_XYZ_Self();
		vx.Scale_Self((float)v_scale);

		Get_Spline_CTML(ref output, u);

		output.x += (float)(vx.x * v);
		output.z += (float)(vx.z * v);

		return output;
	}

	public double Get_Direction_Angle_XZ(double normalized_time, double span)
	{
		// The tangent window covers span on each side of the time, and both values are narrowed to
		// float.
		return this.Get_Direction_Vector((float)normalized_time, (float)span).Get_Azimuth_XZ();
	}

	/// <summary>
	/// Approximates arc length by summing chords between samples evenly spaced in time, so more
	/// samples come closer to the curve's length. samples of 0 or less gives 0. For example, 4
	/// samples sums the chords over times 0, 0.25, 0.5, 0.75 and 1.
	/// </summary>
	public double Get_ctml_spline_length(int samples)
	{
		double accumulator = 0;
		double prev_time = 0;
		double next_time = 0;

		YVector prev = new YVector(0, 0, 0, 0);
		YVector next = new YVector(0, 0, 0, 0);

		for (int s = 0; s < samples; s++)
		{
			prev_time = (s + 0d) / samples;
			next_time = (s + 1d) / samples;

			this.Get_Spline_CTML(ref prev, prev_time);
			this.Get_Spline_CTML(ref next, next_time);
			accumulator += Math.Sqrt((
				(next.x - prev.x) * (next.x - prev.x) +
				(next.y - prev.y) * (next.y - prev.y) +
				(next.z - prev.z) * (next.z - prev.z)
				));
		}

		return accumulator;
	}

	/// <summary>
	/// Sums the XZ chord lengths between consecutive visible points 1 to Count-2, ignoring y and
	/// the padding nodes. Fewer than four points gives 0. For example, visible XZ points (0,0),
	/// (3,4), (3,10) give 5 + 6 = 11.
	/// </summary>
	public double Get_CTML_Spline_Length_Straight_XZ()
	{
		try
		{
			double len = 0;
			if (this.points_count < 4)
			{
				return len;
			}

			for (int i = 1; i <= this.points_count - 3; i++)
			{
				float x = this.points[i + 1].x - this.points[i].x;
				float z = this.points[i + 1].z - this.points[i].z;

				len += Math.Sqrt(x * x + z * z);
			}

			return len;
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Writes into target a denser copy of the visible points. Each span between consecutive
	/// visible points that is longer than step_size in XZ gets extra curve samples, and target is
	/// then padded again.
	/// </summary>
	public void Saturate_Points_CTML_Spline_XZ(YSpline target, double step_size)
	{
		try
		{
			target.Clear();
			List<YVector> list = new List<YVector>();
			// Starts with point 1, the first visible point. Each span then appends its inner
			// samples and its end point.
			list.Add(this.points[1]); // Copy first point

			YVector test;

			for (int i = 1; i <= this.points_count - 3; i++)
			{
				YVector testNext = this.points[i + 1];
				float x = this.points[i + 1].x - this.points[i].x;
				float z = this.points[i + 1].z - this.points[i].z;

				double len = Math.Sqrt(x * x + z * z);
				
				// A span at or under step_size adds only its end point.
				if (len <= step_size)
				{
					list.Add(testNext);
					continue; // Just copy
				}

				// For example, length 2.5 with step 1 gives gen_steps 3, which inserts samples at
				// alpha 1/3 and 2/3. The spacing is even in patch time, not exactly in distance.
				int gen_steps = (int)(len / step_size) + 1;

				for (int j = 1; j < gen_steps; j++)
				{
					float alpha = ((float)j) / ((float)gen_steps);

					test = new YVector();
					test.x = this.Get_Spline_Patch_CTMLf(this.points[i - 1].x, this.points[i].x, this.points[i + 1].x, this.points[i + 2].x, alpha);
					test.y = this.Get_Spline_Patch_CTMLf(this.points[i - 1].y, this.points[i].y, this.points[i + 1].y, this.points[i + 2].y, alpha);
					test.z = this.Get_Spline_Patch_CTMLf(this.points[i - 1].z, this.points[i].z, this.points[i + 1].z, this.points[i + 2].z, alpha);
					test.w = 0;

					list.Add(test);
				}

				list.Add(testNext);
			}

			target.Set_Size(list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				target.points[i] = list[i];
			}

			list.Clear();
			list = null;

			// Padding needs two points, so a single collected point, as from fewer than four
			// source points, is left unpadded.
			if (target.points_count < 2)
			{
				return;
			}

			// Add points for double update
			target.Append_Border_Points_For_CTML_Spline();
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	// Given a step size for the spline in XZ projection, generates a new spline, based on this spline ctml using step size on XZ.
	public void Generate_Equal_Step_CTML_Spline_XZ(YSpline target, double step_size)
	{
		try
		{
			// The first time-step guess is half of step_size divided by the visible polyline's XZ
			// length. For example, length 10 and step 1 give dt 0.05.
			double sSize = this.Get_CTML_Spline_Length_Straight_XZ();
			double dt = ((((double)step_size) / sSize)) / 2.0f;

			double prev_time = 0;
			double spline_time = prev_time + (dt);
			if (spline_time > 1)
			{
				spline_time = 1;
			}

			List<YVector> list = new List<YVector>();

			// The first stored sample is the curve start at time 0. next is recomputed inside the
			// loop before it is used.
			YVector prev = this.Get_Spline_CTML(prev_time);
			YVector next = this.Get_Spline_CTML(spline_time);

			// Create first one as it is
			list.Add(prev);

			// Each pass rescales dt three times by step_size over the measured XZ chord. dt
			// carries over between steps and adapts as the curve's speed changes. For example, if
			// dt 0.05 gives a chord of 0.5 with step 1, dt doubles to 0.1.
			while (spline_time < 1)
			{
				spline_time = prev_time + (dt);
				if (spline_time > 1)
				{
					spline_time = 1;
				}

				prev = this.Get_Spline_CTML(prev_time);
				next = this.Get_Spline_CTML(spline_time);

				double len = Math.Sqrt((next.x - prev.x) * (next.x - prev.x) +
										(next.z - prev.z) * (next.z - prev.z));

				double normalized_next = step_size / (len);
				dt *= normalized_next; // change time step

				// Calculate new normalized update speed for the spline
				spline_time = prev_time + (dt);
				next = this.Get_Spline_CTML(spline_time);

				len = Math.Sqrt((next.x - prev.x) * (next.x - prev.x) +
										(next.z - prev.z) * (next.z - prev.z));

				normalized_next = step_size / (len); // this will be <= 1
				dt *= normalized_next; // change time step

				spline_time = prev_time + (dt);
				if (spline_time > 1)
				{
					spline_time = 1;
				}

				next = this.Get_Spline_CTML(spline_time);

				len = Math.Sqrt((next.x - prev.x) * (next.x - prev.x) +
										(next.z - prev.z) * (next.z - prev.z));

				normalized_next = step_size / (len); // this will be <= 1
				dt *= normalized_next; // change time step

				spline_time = prev_time + (dt);
				if (spline_time > 1)
				{
					spline_time = 1;
				}

				next = this.Get_Spline_CTML(spline_time);
				// The loop ends once a step lands on time 1, so the last sample is the curve end
				// and the final gap can be shorter than step_size.
				prev_time = spline_time;

				// Use time to calculate step
				list.Add(next);
			}

			// Create new spline
			target.Set_Size(list.Count);
			for (int i = 0; i < list.Count; i++)
			{
				target.points[i] = list[i];
			}

			// target takes the samples in order and then gets the mirrored padding nodes.
			target.Append_Border_Points_For_CTML_Spline();

			list.Clear();
			list = null;
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Fills target with target_number_of_points samples aimed at even 3D spacing. Each step starts
	/// from a uniform time step, is corrected three times by the ratio of the measured chord to
	/// length/(N-1), and keeps the resulting point. The second-last point then goes midway in time
	/// between the last step and 1, and target is padded.
	/// </summary>
	public void Generate_equal_space_ctml_spline(YSpline target, int target_number_of_points, int length_estimation_steps)
	{
		try
		{
			// The arc length estimate sets the target spacing.
			double length = this.Get_ctml_spline_length(length_estimation_steps);

			// Allocate size for new spline
			target.Set_Size(target_number_of_points);

			// Start equalization
			double time_p0 = 0.0;
			double time_p1 = 0.0;

			YVector spline_p0 = new YVector(0, 0, 0, 0);
			YVector spline_p1 = new YVector(0, 0, 0, 0);

			// Normalized delta_time
			double dt_norm = 1.0 / ((double)(target_number_of_points - 1.0));
			double alpha_dt_norm = 0;

			// Target delta_time
			double dt_target = ((double)length / (double)(target_number_of_points - 1));
			double dt_distance = 0;

			this.Get_Spline_CTML(ref spline_p0, 0);
			target.points[0].x = spline_p0.x;
			target.points[0].y = spline_p0.y;
			target.points[0].z = spline_p0.z;
			target.points[0].w = spline_p0.w;

			try
			{
				// The loop fills indices 1 to N-3. Indices N-2 and N-1 are filled after it.
				for (int i = 1; i < target_number_of_points - 1 - 1; i++)
				{
					spline_p0.x = target.points[i - 1].x;
					spline_p0.y = target.points[i - 1].y;
					spline_p0.z = target.points[i - 1].z;
					spline_p0.w = target.points[i - 1].w;

					time_p1 = time_p0 + dt_norm;
					this.Get_Spline_CTML(ref spline_p1, time_p1);
					dt_distance = Math.Sqrt((spline_p1.x - spline_p0.x) * (spline_p1.x - spline_p0.x) +
										(spline_p1.y - spline_p0.y) * (spline_p1.y - spline_p0.y) +
										(spline_p1.z - spline_p0.z) * (spline_p1.z - spline_p0.z));

					// A chord twice the target halves the step: dt_norm 0.1, chord 1.0 and target
					// 0.5 give 0.05.
					alpha_dt_norm = dt_norm / (dt_distance / dt_target);
					time_p1 = time_p0 + alpha_dt_norm; // update time to next step
					this.Get_Spline_CTML(ref spline_p1, time_p1);

					dt_distance = Math.Sqrt((spline_p1.x - spline_p0.x) * (spline_p1.x - spline_p0.x) +
											(spline_p1.y - spline_p0.y) * (spline_p1.y - spline_p0.y) +
											(spline_p1.z - spline_p0.z) * (spline_p1.z - spline_p0.z));
					// Later passes divide the current step by the ratio measured at the new
					// sample, correcting the earlier estimate.
					alpha_dt_norm /= (dt_distance / dt_target);
					time_p1 = time_p0 + alpha_dt_norm; // update time to next step
					this.Get_Spline_CTML(ref spline_p1, time_p1);

					dt_distance = Math.Sqrt((spline_p1.x - spline_p0.x) * (spline_p1.x - spline_p0.x) +
											(spline_p1.y - spline_p0.y) * (spline_p1.y - spline_p0.y) +
											(spline_p1.z - spline_p0.z) * (spline_p1.z - spline_p0.z));
					alpha_dt_norm /= (dt_distance / dt_target);

					time_p1 = time_p0 + alpha_dt_norm; // update time to next step
					this.Get_Spline_CTML(ref spline_p1, time_p1);
				

					target.points[i].x = spline_p1.x;
					target.points[i].y = spline_p1.y;
					target.points[i].z = spline_p1.z;
					time_p0 = time_p1; // fast forward
				}

				// Add last point
				this.Get_Spline_CTML(ref spline_p1, 1);
				target.points[target_number_of_points - 1].x = spline_p1.x;
				target.points[target_number_of_points - 1].y = spline_p1.y;
				target.points[target_number_of_points - 1].z = spline_p1.z;
			}
			catch (Exception e)
			{
				throw new Exception("failed to enumerate mid-keys\n" + e.Message);
			}

			// Pad with extra once
			time_p0 = (time_p0 + 1.0)/2.0;
			this.Get_Spline_CTML(ref spline_p1, time_p0);
			target.points[target_number_of_points - 1-1].x = spline_p1.x;
			target.points[target_number_of_points - 1 - 1].y = spline_p1.y;
			target.points[target_number_of_points - 1 - 1].z = spline_p1.z;

			// Add last point
			this.Get_Spline_CTML(ref spline_p1, 1);
			target.points[target_number_of_points - 1].x = spline_p1.x;
			target.points[target_number_of_points - 1].y = spline_p1.y;
			target.points[target_number_of_points - 1].z = spline_p1.z;

			target.Append_Border_Points_For_CTML_Spline();
		}
		catch (Exception e)
		{
			throw new Exception("Generate_equal_space_ctml_spline() failed\n" + e.Message);
		}
	}


	/// <summary>
	/// Reflects x about central_value, working in double and narrowing back to float. For example,
	/// centre 2 turns x 5 into -1.
	/// </summary>
	public void Invert_x_around_value(double central_value)
	{
		for (int i = 0; i < this.points_count; i++)
		{
			double delta_x = this.points[i].x - central_value;            // find offset from central value
			this.points[i].x = (float)(central_value - delta_x);    // add new value for inverted delta
		}
	}

	public void Invert_X_Around_Central_Value()
	{
		// Uses the x of array entry Count/2 (index 2 for 5 points, 3 for 6), so that point keeps
		// its x.
		this.Invert_x_around_value(this.points[this.points_count / 2].x);
	}

	/// <summary>
	/// Estimates a unit tangent from curve samples at alpha - delta and alpha + delta, each clamped
	/// to [0,1]. At an end the window becomes one-sided: alpha 0 with delta 0.001 samples 0 and
	/// 0.001.
	/// </summary>
	public YVector Get_Direction_Vector(float alpha, float delta)
	{
		float alpha_p = alpha - delta;
		float alpha_n = alpha + delta;

		if (alpha_p < 0)
		{
			alpha_p = 0;
		}
		else if (alpha_p > 1)
		{
			alpha_p = 1;
		}

		if (alpha_n < 0)
		{
			alpha_n = 0;
		}
		else if (alpha_n > 1)
		{
			alpha_n = 1;
		}

		YVector prev = this.Get_Spline_CTML(alpha_p);
		YVector next = this.Get_Spline_CTML(alpha_n);

		YVector DIR = new YVector(next.x - prev.x, next.y - prev.y, next.z - prev.z, next.w - prev.w);
		DIR.Normalize_XYZ_Self();

		return DIR;
	}

	public YVector Get_Min_Position()
	{
		// Starts all NaN and passes each point through Test_Min_NanSafe, padding nodes included.
		// An empty array returns all NaN.
		YVector min_val = new YVector(float.NaN, float.NaN, float.NaN, float.NaN);

		for (int i = 0; i < this.points.Length; i++)
		{
			min_val.Test_Min_NanSafe(this.points[i]);
		}

		return min_val;
	}

	public YVector Get_Max_Position()
	{
		// Maximum counterpart of Get_Min_Position, built the same way with Test_Max_NanSafe.
		YVector max_val = new YVector(float.NaN, float.NaN, float.NaN, float.NaN);

		for (int i = 0; i < this.points.Length; i++)
		{
			max_val.Test_Max_NanSafe(this.points[i]);
		}

		return max_val;
	}

	public YVector Get_Min_Position_CTML_Keypoints_Only()
	{
		YVector min_val = new YVector(float.NaN, float.NaN, float.NaN, float.NaN);

		// Skips index 0 and the last index, the padding nodes, so only visible points are
		// compared.
		for (int i = 1; i < this.points.Length-1; i++)
		{
			min_val.Test_Min_NanSafe(this.points[i]);
		}

		return min_val;
	}

	public YVector Get_Max_Position_CTML_Keypoints_Only()
	{
		YVector max_val = new YVector(float.NaN, float.NaN, float.NaN, float.NaN);

		// Same range as the minimum version: visible points only.
		for (int i = 1; i < this.points.Length-1; i++)
		{
			max_val.Test_Max_NanSafe(this.points[i]);
		}

		return max_val;
	}

	public YVector Get_Direction_From_Start_To_Finish() // Unnormalized
	{
		try
		{
			// An empty spline or a NaN at either end yields all NaN. Otherwise the result is the
			// unnormalized difference from point 1, the curve start, to point Count-2, the curve
			// end.
			if (this.is_Empty())
			{
				return new YVector(float.NaN, float.NaN, float.NaN, float.NaN);
			}

			YVector start = this.Get_Spline_CTML(0.0);
			YVector finish = this.Get_Spline_CTML(1.0);

			if (start.is_NaN_XYZ())
			{
				return new YVector(float.NaN, float.NaN, float.NaN, float.NaN);
			}

            if (finish.is_NaN_XYZ())
			{
				return new YVector(float.NaN, float.NaN, float.NaN, float.NaN);
            }

            return new YVector(finish.x - start.x, finish.y - start.y, finish.z - start.z, 0);
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	public float Get_Azimuth_From_Start_To_Finish_XZ_Degrees() // [-pi ; pi]
	{
		try
		{
			YVector dir = this.Get_Direction_From_Start_To_Finish();
			// y is zeroed so only the horizontal direction counts. A vertical or zero difference
			// has no XZ length and gives NaN.
			dir.y = 0;

			if (dir.is_NaN_XYZ())
			{
				return float.NaN;
			}

			if (dir.Length_XZ() <= 0)
			{
				return float.NaN;
			}

			YVector dirN = dir.Normalize_3D();
			// The azimuth from Get_Azimuth_XZ is converted from radians to degrees.
			return (float)(dirN.Get_Azimuth_XZ() * 180.0d/Math.PI);
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Checks the first points_count entries. Get_As_Node uses this and the three checks below to
	/// leave out components that are zero on every point.
	/// </summary>
	public bool is_All_X_Zero()
	{
		for (int i = 0; i < this.points_count; i++)
		{
			if (this.points[i].x != 0)
			{
				return false;
			}
		}

		return true;
	}

	public bool is_All_Y_Zero()
	{
		for (int i = 0; i < this.points_count; i++)
		{
			if (this.points[i].y != 0)
			{
				return false;
			}
		}

		return true;
	}

	public bool is_All_Z_Zero()
	{
		for (int i = 0; i < this.points_count; i++)
		{
			if (this.points[i].z != 0)
			{
				return false;
			}
		}

		return true;
	}

	public bool is_All_W_Zero()
	{
		for (int i = 0; i < this.points_count; i++)
		{
			if (this.points[i].w != 0)
			{
				return false;
			}
		}

		return true;
	}

	public YVector_List Get_As_YVectorList()
	{
		try
		{
			// An empty spline gives an empty list, and otherwise the points are added in order.
			if (this.points_count <= 0)
			{
				return new YVector_List(0);
			}

			YVector_List ret = new YVector_List(this.points_count);
			for (int i = 0; i < this.points_count; i++)
			{
				ret.list.Add(this.points[i]);
			}

			return ret;
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Serializes to a "points" node that carries the id and one "p" child per point, padding nodes
	/// included. Components that are zero on every point are left out, and Set_From_Node reads
	/// missing ones back as 0.
	/// </summary>
	public YNode Get_As_Node()
	{
		try
		{
			YNode ret = new YNode("points", "");
			ret.Attributes_New("id", this.id);

			bool x = !this.is_All_X_Zero();
			bool y = !this.is_All_Y_Zero();
			bool z = !this.is_All_Z_Zero();
			bool w = !this.is_All_W_Zero();

			for (int i = 0; i < this.points_count; i++)
			{
				YNode point = ret.New("p", "");
				point.Attributes_Force();

				if (x)
				{
					point.Attributes_New_Double("x", this.points[i].x);
				}

				if (y)
				{
					point.Attributes_New_Double("y", this.points[i].y);
				}

				if (z)
				{
					point.Attributes_New_Double("z", this.points[i].z);
				}

				if (w)
				{
					point.Attributes_New_Double("w", this.points[i].w);
				}
			}

			return ret;
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	/// <summary>
	/// Rebuilds the points from the child nodes in order, reading x, y, z and w with 0 as the
	/// default. No padding is added, so a node saved from a padded spline comes back with its
	/// padding already in place.
	/// </summary>
	public void Set_From_Node(YNode node)
	{
		try
		{
			this.Clear();
			// A null node leaves the spline cleared, with the id unchanged.
			if (node == null)
			{
				return;
			}

			this.id = node.Attributes_Get_String("id", "");

			// A node with no children keeps the id it just read but leaves the points cleared.
			if (node.count <= 0)
			{
				return;
			}

			this.Set_Size(node.count);

			for (int i = 0; i < node.count; i++)
			{
				this.Set_Position_d(i,
					node.ByIndex(i).Attributes_Get_Double("x", 0),
					node.ByIndex(i).Attributes_Get_Double("y", 0),
					node.ByIndex(i).Attributes_Get_Double("z", 0),
					node.ByIndex(i).Attributes_Get_Double("w", 0)
					);
			}
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}
}
