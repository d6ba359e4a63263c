/*
 * Holds a mutable four-float value used as point, direction, colour or texture coordinate, plus
 * the math run on it: arithmetic, lengths, angles, rotations, XY and XZ triangle and segment
 * tests, angle wrapping, smoothing, colour parsing, and polyline fillet and offset routines that
 * build YVector_List results. Methods either return a new value, mutate in place (the _Self and
 * Set forms), or write into ref and out parameters in the static ref forms; most XYZ forms that
 * build a new value set its w to 0. Failed or undefined results come back as NaN, often the
 * all-NaN vector from Get_NaN, which isNan and its XYZ and XZ variants detect.
 */
using UnityEngine;
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.IO.Compression;
using System.Globalization;
using System.Runtime.ConstrainedExecution;

/// <summary>
/// A value type: assignment, by-value parameters and Clone all copy the four floats, so a _Self or
/// Set call made on a copy leaves the original untouched. The equality helpers compare floats
/// exactly, so NaN never matches and 0 matches -0.
/// </summary>
public struct YVector
{

	/// <summary>
	/// x, y, z and w are the only stored state; every accessor and method below reads or writes
	/// these four fields.
	/// </summary>
	public float x;
	public float y;
	public float z;
	public float w;



    /// <summary>
    /// Colour aliases: r, g, b and a read and write x, y, z and w, so setting r on a vector also
    /// changes its x.
    /// </summary>
    public float r { get { return x; } set { x = value; } }
    public float g { get { return y; } set { y = value; } }
    public float b { get { return z; } set { z = value; } }
    public float a { get { return w; } set { w = value; } }

    /// <summary>
    /// Texture aliases over x and y; a vector used for UVs shares its storage with the position and
    /// colour views.
    /// </summary>
    public float u { get { return x; } set { x = value; } }
    public float v { get { return y; } set { y = value; } }

    /// <summary>
    /// All parameters default to 0, so new YVector(3) gives (3, 0, 0, 0); new YVector() also yields
    /// all zeros.
    /// </summary>
    public YVector( float x_value = 0f, float y_value = 0f, float z_value = 0f, float w_value = 0f )
	{
		this.x = x_value;
		this.y = y_value;
		this.z = z_value;
		this.w = w_value;
	}

	/// <summary>
	/// Rounds x, y and z to the given number of decimal places with MathF.Round's default
	/// midpoint-to-even rule; w is left as it is.
	/// </summary>
	public void Set_Precision_XYZ( int digits )
	{
		this.x = MathF.Round( this.x, digits );
		this.y = MathF.Round( this.y, digits );
		this.z = MathF.Round( this.z, digits );
	}

	/// <summary>
	/// Narrows each double to float, so values keep only about seven significant digits; 1.23456789
	/// becomes about 1.234568.
	/// </summary>
	public static YVector AssembleD( double x_value = 0, double y_value = 0, double z_value = 0, double w_value = 0 )
	{
		return new YVector(){ x = (float)x_value, y = (float)y_value, z = (float)z_value, w = (float)w_value };
	}

	/// <summary>
	/// Formats each field with the current culture's default float text, so the decimal separator
	/// follows the machine's settings; Serialize_As_Comma_Separated_String is the
	/// culture-independent form.
	/// </summary>
	public string Describe()
	{
		return "{" + x.ToString() + "," + y.ToString() + "," + z.ToString() + "," + w.ToString() + "}";
	}

	/// <summary>
	/// Mirrors y around 0.5 within the unit range: 0.25 becomes 0.75 and 1 becomes 0; other fields
	/// are untouched.
	/// </summary>
	public void Invert_Y_From_One_Self()
	{
		this.y = 1.0f - this.y;
	}

	/// <summary>
	/// (1 - cos(pi*v)) / 2 maps 0 to 0, 0.5 to 0.5 and 1 to 1 along an S-curve that is flat at both
	/// ends; v = 0.25 gives about 0.146.
	/// </summary>
	public static float Remap_To_Cosine( float value, float blend = 1f )
	{
		float cosine;
		cosine = 1f - ( MathF.Cos( value * MathF.PI ) + 1f ) / 2f;

		// blend 1 keeps the pure curve; blend 0 multiplies it by value again, so v = 0.5 gives 0.5
		// * 0.5 = 0.25; values in between mix the two linearly.
		cosine = ( cosine * blend ) + ( cosine * ( 1f - blend ) * value );

		return cosine;
	}

	/// <summary>
	/// Applies Remap_To_Cosine iterations times with blend fixed at 1, each pass steepening the S:
	/// 0.25 becomes about 0.146 after one pass and about 0.052 after two. Zero or negative
	/// iterations return value unchanged.
	/// </summary>
	public static float Remap_To_CosineX( float value, int iterations, float blend = 1f )
	{
		float cosine;
		cosine = value;

		for ( int i = 0; i < iterations; i++ )
		{
			cosine = Remap_To_Cosine( cosine, 1f );
		}
		return cosine;
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public static void Get_Angle_Between_Vectors_XZ( ref YVector vector_a, ref YVector vector_b, out float result_radians )
	{
		// Unsigned angle between the XZ projections, in [0, pi]; y and w are ignored, so (1,_,0)
		// and (0,_,1) give pi/2. If either projection has zero length the division is 0/0, both
		// comparisons below are false, and Acos returns NaN.
		float dotProduct = vector_a.x * vector_b.x + vector_a.z * vector_b.z;

		float mag1 = MathF.Sqrt( vector_a.x * vector_a.x + vector_a.z * vector_a.z );
		float mag2 = MathF.Sqrt( vector_b.x * vector_b.x + vector_b.z * vector_b.z );

		float cosVal = dotProduct / ( mag1 * mag2 );
		// Rounding can push the ratio just outside [-1, 1], where Acos would return NaN; values at
		// or below -1 return pi directly and values at or above 1 are pinned to 1, giving 0.
		if ( cosVal <= -1.0f )
		{
			result_radians = MathF.PI;
			return;
		}
		else if ( cosVal >= 1.0f )
		{
			cosVal = 1f;
		}

		result_radians = MathF.Acos( cosVal );
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public static void Distance_XZ( ref YVector point_a, ref YVector point_b, out float result )
	{
		// Planar distance that ignores y: (0,5,0) to (3,9,4) gives 5.
		result = MathF.Sqrt( (point_a.x - point_b.x) * (point_a.x - point_b.x) + (point_a.z - point_b.z) * (point_a.z - point_b.z) );
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public static void Distance_Squared_XZ( ref YVector point_a, ref YVector point_b, out float result )
	{
		// Same as Distance_XZ without the square root, so it is only comparable with other squared
		// values: (0,0) to (3,4) gives 25.
		result = (point_a.x - point_b.x) * (point_a.x - point_b.x) + (point_a.z - point_b.z) * (point_a.z - point_b.z);
	}

    [MethodImpl( MethodImplOptions.AggressiveInlining )]
    public static void Get_Maximum_Half_Shoulder_Size_XZ( ref YVector point_a, ref YVector point_b, ref YVector point_c, out float result )
    {
        // Half the shorter of the two XZ edges meeting at point_b: AB = 4 and BC = 10 give 2. When
        // both edges are equal, AB's half is returned, which is the same value.
        Distance_XZ( ref point_a, ref point_b, out float lenddd );
        Distance_XZ( ref point_b, ref point_c, out float lennn );

        if ( lenddd <= lennn )
        {
            result = lenddd / 2f;
        }
        else
        {
            result = lennn / 2f;
        }
    }


    [MethodImpl( MethodImplOptions.AggressiveInlining )]
	public static void Cross_Vector_Right_XY( ref YVector direction, out YVector result )
	{
		// Quarter turn in XY from +y toward +x: (0,1) becomes (1,0) and (1,0) becomes (0,-1); z
		// and w are zeroed.
		result = new YVector{ x = direction.y, y = -direction.x, z = 0, w = 0 };
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public static void Cross_Vector_Right_XZ( ref YVector direction, out YVector result )
	{
		// Quarter turn in XZ sending +z to +x and +x to -z, with y and w zeroed; the by-value
		// Cross_Vector_Right_XZ and Cross_Direction_Vector_Right_Side_XZ give the same result.
		result = new YVector{ x = direction.z, y = 0, z = -direction.x, w = 0 };
	}

	public static void Rotate_Direction_XZ( ref YVector direction, ref float angle_radians, ref YVector result )
	{
		// Rotates within XZ writing only result.x and result.z, so result.y and result.w keep
		// whatever the caller had. An angle of pi/2 turns (0,0,1) into (1,0,0) and (1,0,0) into
		// (0,0,-1), the opposite sense from Rotate_AY_3D. direction and result must be separate
		// variables, because result.x is written before the next line reads direction.x.
		result.x = direction.x * MathF.Cos( angle_radians ) + direction.z * MathF.Sin( angle_radians );
		result.z = -direction.x * MathF.Sin( angle_radians ) + direction.z * MathF.Cos( angle_radians );
	}

	// project pixel position to angle


	public float Get_Angle_For_Rectilinear_Lens_By_Pixel_Position( float pixel_position, float pixel_size, float fov_radians )
	{
		// Reads no fields of the vector. With the focal length f = size / (2 tan(fov/2)), the
		// angle is atan of the signed offset from the centre over f: size 100 and a 90 degree fov
		// give f = 50, so pixel 100 maps to atan(50/50) = pi/4, pixel 50 to 0 and pixel 0 to
		// -pi/4.
		float center = pixel_size / 2;

		float x = pixel_position - center;

		float f = pixel_size / (2f * MathF.Tan( fov_radians / 2f ));

		return MathF.Atan( x / f );
	}

	public string GetString()
	{
		// Fixed six-decimal text in the current culture, e.g. ( 1.000000 , 2.500000 , 0.000000 ,
		// 0.000000 ) where the culture uses a dot.
		return "( " + x.ToString( "0.000000" ) + " , " + y.ToString( "0.000000" ) + " , " + z.ToString( "0.000000" ) + " , " + w.ToString( "0.000000" ) + " )";
	}

	/// <summary>
	/// The invariant culture is used, so the decimal separator is always a dot and does not clash
	/// with the field separator.
	/// </summary>
	public string Serialize_As_Comma_Separated_String( string? custom_format = null )
	{
		string result;

		// A non-null custom_format is passed to each float's ToString, so "0.00" turns (1.5, 2, 0,
		// 1) into 1.50,2.00,0.00,1.00; null uses the default float text.
		if ( custom_format != null )
		{
			result = x.ToString( custom_format, CultureInfo.InvariantCulture ) + "," + y.ToString( custom_format, CultureInfo.InvariantCulture ) + "," + z.ToString( custom_format, CultureInfo.InvariantCulture ) + "," + w.ToString( custom_format, CultureInfo.InvariantCulture );
		}
		else
		{
			result = x.ToString( CultureInfo.InvariantCulture ) + "," + y.ToString( CultureInfo.InvariantCulture ) + "," + z.ToString( CultureInfo.InvariantCulture ) + "," + w.ToString( CultureInfo.InvariantCulture );
		}

		return result;
	}

	public YNode Get_Simple_Description_Node()
	{
		// Builds a node named "vector" holding the four fields as double attributes;
		// Attributes_Force is called before node.attributes is first used, and the float-to-double
		// widening is exact.
		YNode node = new YNode( "vector", "" );
		node.Attributes_Force();
		node.attributes.New_Double( "x", x );
		node.attributes.New_Double( "y", y );
		node.attributes.New_Double( "z", z );
		node.attributes.New_Double( "w", w );

		return node;
	}

	public YVector Swap_YZ()
	{
		// Returns a copy with y and z exchanged, (1,2,3,4) giving (1,3,2,4); the vector it is
		// called on is unchanged.
		return new YVector( x, z, y, w );
	}

    public bool is_XZ_Both_Zero()
    {
        // Exact comparison: -0 counts as zero, any tiny non-zero value or NaN does not; y and w
        // are not checked.
        if (x == 0f && z == 0f)
        {
            return true;
        }
        return false;
    }

	public bool is_Matching_XYZ_Flexible_Delta( YVector other_vector, float flexibility )
	{
		// Per-axis tolerance, inclusive, with w ignored, so it tests a box rather than a sphere:
		// with flexibility 0.1, (0,0,0) matches (0.1,0.1,0.1) although their distance is about
		// 0.173. A NaN on any axis makes the comparisons false.
		if ( Math.Abs( this.x - other_vector.x ) <= flexibility && Math.Abs( this.y - other_vector.y ) <= flexibility && Math.Abs( this.z - other_vector.z ) <= flexibility )
		{
			return true;
		}

		return false;
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public void Set_From( YVector source )
	{
		x = source.x;
		y = source.y;
		z = source.z;
		w = source.w;
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public void Set( float xx, float yy = 0f, float zz = 0f, float ww = 0f )
	{
		// Omitted arguments overwrite with 0 rather than keeping the old values: Set(5) on
		// (1,2,3,4) gives (5,0,0,0).
		x = xx;
		y = yy;
		z = zz;
		w = ww;
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public void SetD( double xx, double yy = 0, double zz = 0, double ww = 0 )
	{
		// Double inputs are narrowed to float, losing digits beyond about seven significant
		// figures.
		x = (float)xx;
		y = (float)yy;
		z = (float)zz;
		w = (float)ww;
	}

	public void Set_As_Center_Radius_Angle_XY( double center_x, double center_y, double radius, double angle_radians )
	{
		// x uses sine and y uses cosine, so angle 0 points along +y and growing angles turn toward
		// +x: centre (0,0), radius 2, angle pi/2 gives about (2, 0). z and w are cleared.
		this.x = (float)(center_x + radius * Math.Sin( angle_radians ));
		this.y = (float)(center_y + radius * Math.Cos( angle_radians ));
		this.z = 0;
		this.w = 0;
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public void Set_Values( float xx, float yy, float zz = 0f, float ww = 0f )
	{
		// Same as Set except that y has no default.
		x = xx;
		y = yy;
		z = zz;
		w = ww;
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public void Set_Values_d( double xx, double yy, double zz = 0, double ww = 0 )
	{
		x = (float)xx;
		y = (float)yy;
		z = (float)zz;
		w = (float)ww;
	}


	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public void Set_One()
	{
		x = 1f;
		y = 1f;
		z = 1f;
		w = 1f;
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public void Set_Zero()
	{
		x = 0f;
		y = 0f;
		z = 0f;
		w = 0f;
	}

	[MethodImpl( MethodImplOptions.AggressiveInlining )]
	public void Set_NaN()
	{
		// Writes the same all-NaN marker that Get_NaN returns and isNan detects; it also serves as
		// an empty starting value for Apply_Min_NanSafe_Self and Apply_Max_NanSafe_Self, whose
		// first call then copies the test vector.
		x = float.NaN;
		y = float.NaN;
		z = float.NaN;
		w = float.NaN;
	}

	public static float Get_Smallest_Angle_Degrees_XZ( YVector a, YVector b )
	{
		// Uses the XZ dot product with no division by length, so a and b are assumed to have unit
		// length already; (1,0,0) and (0,0,1) give 90. The result is in degrees, 0 to 180.
		float aD = (a.x * b.x) + (a.z * b.z);
		if ( aD > 1.0f )
		{
			aD = 1.0f; // will caused rounding errors, so fix it with this hack.
		}
		else if ( aD < -1.0f )
		{
			aD = -1.0f;
		}
		return MathF.Acos( aD ) * 180f / MathF.PI;
	}

		public static YVector Triangle_Normal( YVector a, YVector b, YVector c )
		{
			// Edges are normalised before the cross product, and the result follows the right-hand
			// rule on ab then ac: a(0,0,0), b(1,0,0), c(0,1,0) give (0,0,1). Collinear or repeated
			// points give a zero cross product, which Normalize_3D returns unchanged as (0,0,0).
			YVector ab = b.Sub_XYZ( a ).Normalize_3D();
			YVector ac = c.Sub_XYZ( a ).Normalize_3D();

			return ab.Cross_3D( ac ).Normalize_3D();
		}

		// calculate angle between vectors by only three points ( line spans across p1 )
		public static void Get_Angle_Between_Two_Vectors_By_Three_Points( YVector p0, YVector p1, YVector p2, out float angle_radians )
		{
			// v1 is the incoming direction p0 to p1 and v2 the outgoing p1 to p2, so the result is
			// the turning angle at p1: points on a straight line give 0, a right-angle turn gives
			// pi/2 and a reversal gives pi. If two consecutive points coincide, the zero vector
			// makes Angle_To_XYZ divide by zero and return NaN.
			YVector v1 = p1.Sub_XYZ( p0 ).Normalize_XYZ();
			YVector v2 = p2.Sub_XYZ( p1 ).Normalize_XYZ();

			angle_radians = v1.Angle_To_XYZ( v2 );
		}

		public static YVector Create_From_WebColorNormalized( string web_color, float alpha = 1f )
		{
			// Magenta with the given alpha is the fallback returned for null or for any string
			// whose length is not 7.
			YVector result = new YVector( 1f, 0f, 1f, alpha );

			if ( web_color == null )
			{
				return result;
			}

			if ( web_color.Length != 7 )
			{
				return result;
			}

			// After the leading '#' is trimmed, the first six characters are read as RR GG BB hex
			// pairs and divided by 255: "#FF8000" gives (1, about 0.502, 0, alpha). A non-hex
			// character makes Convert.ToInt32 throw FormatException, which is not caught here.
			string colorStr = web_color.TrimStart( '#' ).ToUpper();

			string sR = colorStr[0].ToString() + colorStr[1];
			string sG = colorStr[2].ToString() + colorStr[3];
			string sB = colorStr[4].ToString() + colorStr[5];

			result.r = Convert.ToInt32( sR, 16 ) / 255f;
			result.g = Convert.ToInt32( sG, 16 ) / 255f;
			result.b = Convert.ToInt32( sB, 16 ) / 255f;
			result.a = alpha;

			return result;
		}

		public static float Length_XYZ( YVector a, YVector b )
		{
			// 3D distance between a and b; w plays no part because Sub_XYZ zeroes it.
			return a.Sub_XYZ( b ).Length_XYZ();
		}

		public YVector Clone()
		{
			// Equivalent to plain assignment, since the struct is copied by value.
			return new YVector(){ x = this.x, y = this.y, z = this.z, w = this.w };
		}

		public static YVector Blend_Two_Vectors( YVector v0, YVector v1, float alpha )
		{
			// Linear interpolation of all four fields with alpha unclamped: v0 = 0, v1 = 10, alpha
			// 0.25 gives 2.5, and alpha 2 gives 20. Mix and Transform compute the same thing.
			return new YVector
			{
				x = v0.x + ( v1.x - v0.x ) * alpha,
				y = v0.y + ( v1.y - v0.y ) * alpha,
				z = v0.z + ( v1.z - v0.z ) * alpha,
				w = v0.w + ( v1.w - v0.w ) * alpha,
			};
		}

		// UVW
		public void Barycentric_UVW_2D_Direct_Self( YVector P, YVector A, YVector B, YVector C )
		{
			// Weights of A, B and C for point P in XY, written to x, y and z with w untouched.
			// denom is zero when the three points are collinear, and then the method returns
			// without writing anything. A(0,0), B(1,0), C(0,1), P(0.25,0.25) give denom 1, x =
			// 0.5, y = 0.25, z = 0.25, and 0.5A + 0.25B + 0.25C is P again.
			float denom = ( B.y - C.y ) * ( A.x - C.x ) + ( C.x - B.x ) * ( A.y - C.y );
			if ( denom == 0 )
			{
				return;
			}

			this.x = ( ( B.y - C.y ) * ( P.x - C.x ) + ( C.x - B.x ) * ( P.y - C.y ) ) / denom;
			this.y = ( ( C.y - A.y ) * ( P.x - C.x ) + ( A.x - C.x ) * ( P.y - C.y ) ) / denom;
			// z is derived so the three weights sum to 1; a point outside the triangle shows up as
			// at least one negative weight.
			this.z = 1.0f - this.x - this.y;
		}

		public void Remap_X_Self( float original_x_from, float original_x_to, float target_x_from, float target_x_to )
		{
			// Linear remap of x with no clamping: x = 5 mapped from 0..10 onto 100..200 gives 150,
			// and x = 20 gives 300. Equal original endpoints divide by zero and yield an infinity
			// or NaN.
			this.x = target_x_from + ( target_x_to - target_x_from ) * ( ( this.x - original_x_from ) / ( original_x_to - original_x_from ) );
		}

		public void Remap_Y_Self( float original_y_from, float original_y_to, float target_y_from, float target_y_to )
		{
			// The same remap applied to y.
			this.y = target_y_from + ( target_y_to - target_y_from ) * ( ( this.y - original_y_from ) / ( original_y_to - original_y_from ) );
		}

		public void Clamp_XYZ_Self( float min_value, float max_value )
		{
			// Each of x, y and z is clamped independently; w is not touched, and a NaN fails both
			// comparisons and stays NaN.
			if ( this.x < min_value )
			{
				this.x = min_value;
			}
			else if ( this.x > max_value )
			{
				this.x = max_value;
			}

			if ( this.y < min_value )
			{
				this.y = min_value;
			}
			else if ( this.y > max_value )
			{
				this.y = max_value;
			}

			if ( this.z < min_value )
			{
				this.z = min_value;
			}
			else if ( this.z > max_value )
			{
				this.z = max_value;
			}
		}

		// check if this point is within the provided range
		public bool InRange_XYZ( float min_value, float max_value, bool include_values = true )
		{
			// include_values picks a closed or open range for x, y and z, with w ignored: 1.0
			// against max 1 passes when inclusive and fails when exclusive. A NaN component fails
			// every comparison and returns false.
			if ( include_values )
			{
				if ( this.x >= min_value && this.y >= min_value && this.z >= min_value )
				{
					if ( this.x <= max_value && this.y <= max_value && this.z <= max_value )
					{
						return true;
					}
				}
			}
			else
			{
				if ( this.x > min_value && this.y > min_value && this.z > min_value )
				{
					if ( this.x < max_value && this.y < max_value && this.z < max_value )
					{
						return true;
					}
				}
			}

			return false;
		}

		public static YVector Get_NaN()
		{
			// The "no result" marker returned by several geometry methods below; test it with
			// isNan or is_NaN_XYZ, not with equality, since NaN never equals itself.
			return new YVector { x = float.NaN, y = float.NaN, z = float.NaN, w = float.NaN };
		}

		// is inside triabngle, return UVs
		public static YVector Barycentric_UVW_Calculate_XZ( YVector test_position, YVector position_a, YVector position_b, YVector position_c )
		{
			// The four box checks reject points lying beyond all three vertices on one side in x
			// or z, before any square roots are taken.
			if ( test_position.x < position_a.x && test_position.x < position_b.x && test_position.x < position_c.x )
			{
				return Get_NaN();
			}

			if ( test_position.x > position_a.x && test_position.x > position_b.x && test_position.x > position_c.x )
			{
				return Get_NaN();
			}

			if ( test_position.z < position_a.z && test_position.z < position_b.z && test_position.z < position_c.z )
			{
				return Get_NaN();
			}

			if ( test_position.z > position_a.z && test_position.z > position_b.z && test_position.z > position_c.z )
			{
				return Get_NaN();
			}

			// A test point exactly on a vertex returns that vertex's unit weight directly, without
			// area arithmetic.
			if ( test_position.x == position_a.x && test_position.z == position_a.z )
			{
				return new YVector()
				{
					x = 1f,
					y = 0f,
					z = 0f,
					w = 0f
				};
			}

			if ( test_position.x == position_b.x && test_position.z == position_b.z )
			{
				return new YVector()
				{
					x = 0f,
					y = 1f,
					z = 0f,
					w = 0f
				};
			}

			if ( test_position.x == position_c.x && test_position.z == position_c.z )
			{
				return new YVector()
				{
					x = 0f,
					y = 0f,
					z = 1f,
					w = 0f
				};
			}

			// Areas come from Triangle_Area_XZ and are unsigned. A zero area means collinear or
			// repeated vertices, and returning NaN there comes before the divisions below.
			float area_abc = Triangle_Area_XZ( position_a, position_b, position_c );

			if ( area_abc <= 0f ) // this is possible to encounter, in shitty abused triangle data?
			{
				return Get_NaN();
			}

			// area_pbc is actually the area of P, A, B, the sub-triangle opposite C, so it becomes
			// C's weight in z; area_pca (P, B, C) gives A's weight in x and area_pab (P, C, A)
			// gives B's weight in y. For A(0,0,0), B(1,0,0), C(0,0,1) and P(0.25,_,0.25) the
			// weights come out 0.5, 0.25, 0.25.
			float area_pbc = Triangle_Area_XZ( test_position, position_a, position_b );
			float area_pca = Triangle_Area_XZ( test_position, position_b, position_c );
			float area_pab = Triangle_Area_XZ( test_position, position_c, position_a );

			// Because the areas are unsigned, an outside point's three sub-areas add up to more
			// than the whole triangle while an inside point's add up to it; this sum check is what
			// rejects outside points that passed the box test.
			if ( area_pbc + area_pca + area_pab > area_abc )
			{
				return Get_NaN();
			}

			return new YVector
			{
				x = area_pca / area_abc,
				y = area_pab / area_abc,
				z = area_pbc / area_abc,
				w = 0f
			};
		}

		// reproject UVW onto triangle
		public static YVector Barycentric_UVW_Resolve_XY( YVector uvw, YVector a, YVector b, YVector c )
		{
			// Weighted sum of a, b and c by uvw.x, y and z, using only the corners' x and y:
			// weights (0.5, 0.25, 0.25) on a(0,0), b(4,0), c(0,4) give (1,1). z and w of the
			// result are 0.
			return new YVector
			{
				x = a.x * uvw.x + b.x * uvw.y + c.x * uvw.z,
				y = a.y * uvw.x + b.y * uvw.y + c.y * uvw.z,
				z = 0f,
				w = 0f
			};
		}

		/// <summary>
		/// Returns 0 inside. Otherwise it returns the XY distance to the nearest triangle edge.
		/// </summary>
		public static float Nearest_Distance_Point_To_Triangle_XY( YVector point, YVector a, YVector b, YVector c )
		{
			// first, perform UVW calculation
			YVector uvw = new YVector();
			// All three weights within [0,1] means the point is inside or on an edge, which
			// returns 0; since z = 1 - x - y, a point outside has at least one weight below 0.
			uvw.Barycentric_UVW_2D_Direct_Self( point, a, b, c );

			if ( uvw.InRange_XYZ( 0f, 1f, true ) )
			{
				return 0f;
			}

			// now, calculate distance
			return MathF.Min( Distance_Point_To_Segment_XY( point, a, b ), MathF.Min( Distance_Point_To_Segment_XY( point, b, c ), Distance_Point_To_Segment_XY( point, c, a ) ) );
		}

		/// <summary>
		/// Distance from p to the closest point of the segment in XY. t is the projection parameter
		/// clamped to [0,1]: s0(0,0), s1(10,0) and p(4,3) give t = 0.4 and distance 3, while
		/// p(15,3) gives t = 1.5, clamped to 1, and distance about 5.83. A zero-length segment uses
		/// t = 0, the distance to s0.
		/// </summary>
		private static float Distance_Point_To_Segment_XY( YVector p, YVector s0, YVector s1 )
		{
			float dx = s1.x - s0.x;
			float dy = s1.y - s0.y;
			float len_sq = dx * dx + dy * dy;
			float t = len_sq > 0f ? Math.Clamp( ( ( p.x - s0.x ) * dx + ( p.y - s0.y ) * dy ) / len_sq, 0f, 1f ) : 0f;
			return p.Distance_To_XY( new YVector( s0.x + dx * t, s0.y + dy * t ) );
		}

		public static YVector Mix( YVector vector_a, YVector vector_b, float ratio )
		{
			// Same interpolation as Blend_Two_Vectors: ratio is not clamped and acts on all four
			// fields.
			return new YVector
			{
				x = vector_a.x + ( vector_b.x - vector_a.x ) * ratio,
				y = vector_a.y + ( vector_b.y - vector_a.y ) * ratio,
				z = vector_a.z + ( vector_b.z - vector_a.z ) * ratio,
				w = vector_a.w + ( vector_b.w - vector_a.w ) * ratio,
			};
		}

		public static YVector Mix_Symmetric( YVector vector, YVector vector_lower, YVector vector_higher, float ratio )
		{
			// ratio 0 returns vector unchanged; other values are clamped to [-1,1], positive
			// ratios move toward vector_higher and negative ones toward vector_lower by their
			// magnitude, so -0.5 lands halfway to vector_lower. A NaN ratio passes every check and
			// reaches Mix, giving NaN fields.
			if ( ratio == 0f )
			{
				return vector;
			}

			if ( ratio < -1f )
			{
				ratio = -1f;
			}

			if ( ratio > 1f )
			{
				ratio = 1f;
			}

			if ( ratio > 0f )
			{
				return Mix( vector, vector_higher, ratio );
			}

			return Mix( vector, vector_lower, -ratio );
		}

		public static float StringToFloatInvariant( string? s, float default_value = float.NaN )
		{
			// null and the empty string return default_value, NaN unless given, without attempting
			// a parse.
			if ( s == null )
			{
				return default_value;
			}

			if ( s == "" )
			{
				return default_value;
			}

			try
			{
				// Parses with the invariant culture, so a dot is the decimal separator; a comma is
				// read as a group separator, so "1,5" yields 15. Any parse exception, such as for
				// whitespace-only or non-numeric text, returns default_value.
				return float.Parse( s, CultureInfo.InvariantCulture );
			}
			catch ( Exception )
			{
				return default_value;
			}
		}

		public static double StringToFloatInvariantD( string? s, double default_value = double.NaN )
		{
			// Double counterpart of StringToFloatInvariant, with the same null, empty and failure
			// handling.
			if ( s == null )
			{
				return default_value;
			}

			if ( s == "" )
			{
				return default_value;
			}

			try
			{
				return double.Parse( s, CultureInfo.InvariantCulture );
			}
			catch ( Exception )
			{
				return default_value;
			}
		}

		/// <summary>
		/// Rounds each coordinate to the nearest multiple of step_size, e.g. 7 with step 10 gives 10
		/// and -7 gives -10.
		/// </summary>
		public void Collapse_XYZ_Grid_Step_Self( float step_size )
		{
			// floor(v + 0.5) rounds halves toward positive infinity: with step 10, 5 becomes 10
			// and -5 becomes 0. The Fixed_Step methods use Math.Round instead, which rounds halves
			// to even. w is not changed.
			long nx = (long)Math.Floor( x / step_size + 0.5 );
			long ny = (long)Math.Floor( y / step_size + 0.5 );
			long nz = (long)Math.Floor( z / step_size + 0.5 );

			this.x = nx * step_size;
			this.y = ny * step_size;
			this.z = nz * step_size;
		}

		public float Distance_To_XY( YVector other_point )
		{
			// XY distance ignoring z; the sum is formed in float and only the square root is taken
			// in double.
			return (float)Math.Sqrt( (double)((other_point.x - x) * (other_point.x - x) + (other_point.y - y) * (other_point.y - y)) );
		}

		public float Distance_To_XZ( YVector other_point )
		{
			// XZ distance ignoring y, computed entirely in float.
			return MathF.Sqrt( ((other_point.x - x) * (other_point.x - x) + (other_point.z - z) * (other_point.z - z)) );
		}

		public float Distance_To_XZ_Squared( YVector other_point )
		{
			// Squared XZ distance; compare it against a squared threshold.
			return ((other_point.x - x) * (other_point.x - x) + (other_point.z - z) * (other_point.z - z) );
		}

		public float Distance_To_XYZ( YVector other_point )
		{
			// Full 3D distance; w is ignored.
			return (float)Math.Sqrt( (double)((other_point.x - x) * (other_point.x - x) + (other_point.y - y) * (other_point.y - y) + (other_point.z - z) * (other_point.z - z)) );
		}

		public float Distance_To_XYZ_Square( YVector other_point )
		{
			// Squared 3D distance, without the root.
			return (x - other_point.x) * (x - other_point.x) + (y - other_point.y) * (y - other_point.y) + (z - other_point.z) * (z - other_point.z);
		}


		public static YVector Map_Quad_CW_UV( YVector c0, YVector c1, YVector c2, YVector c3, float u, float v )
		{
			// Bilinear map over a quad: u runs from c0 to c1 along one edge and from c3 to c2
			// along the opposite one, then v blends between those two points. So c0 sits at (0,0),
			// c1 at (1,0), c2 at (1,1) and c3 at (0,1), and u = v = 0.5 gives the average of the
			// four corners.
			YVector a = YVector.Blend_Two_Vectors( c0, c1, u );
			YVector b = YVector.Blend_Two_Vectors( c3, c2, u );
			YVector c = YVector.Blend_Two_Vectors( a, b, v );
			return c;
		}

		public float Project_To_Segment_As_Factor_XYZ( YVector a, YVector b )
		{
			// Returns the parameter of this point's projection on the line through a and b, not
			// clamped: 0 at a, 1 at b. Exact matches with a or b short-circuit to 0 or 1, and a
			// equal to b in all four fields returns 0 before any division. a(0,0,0), b(10,0,0) and
			// this (25,3,0) give 2.5.
			if ( this.is_The_Same_XYZ( a ) )
			{
				return 0f;
			}

			if ( this.is_The_Same_XYZ( b ) )
			{
				return 1f;
			}

			if ( a.is_The_Same( b ) )
			{
				return 0f;
			}

			YVector aa = this.Sub_XYZ( a );
			YVector bb = b.Sub_XYZ( a );

			float dot = (aa.x * bb.x + aa.y * bb.y + aa.z * bb.z);
			float len_sq = (bb.x * bb.x + bb.y * bb.y + bb.z * bb.z);
			float result = dot / len_sq;

			return result;
		}

		public YVector Sub( YVector other_vector )
		{
			// Subtracts all four fields, including w.
			return new YVector( x - other_vector.x, y - other_vector.y, z - other_vector.z, w - other_vector.w );
		}

		public YVector Sub_XYZ( YVector other_vector )
		{
			// Subtracts x, y and z and sets w of the result to 0.
			return new YVector
			{
				x = x - other_vector.x,
				y = y - other_vector.y,
				z = z - other_vector.z,
				w = 0
			};
		}

		public void Sub_XYZ_Self( YVector other_vector )
		{
			// In-place subtraction of x, y and z; w keeps its value.
			x -= other_vector.x;
			y -= other_vector.y;
			z -= other_vector.z;
		}

		public YVector Average_XYZ( YVector other_vector )
		{
			// Midpoint of the two XYZ positions with w set to 0.
			return new YVector
			{
				x = (x + other_vector.x) / 2,
				y = (y + other_vector.y) / 2,
				z = (z + other_vector.z) / 2,
				w = 0
			};
		}

		public YVector Add( YVector other_vector )
		{
			return new YVector
			{
				x = x + other_vector.x,
				y = y + other_vector.y,
				z = z + other_vector.z,
				w = w + other_vector.w,
			};
		}

		public YVector Add_XYZ( YVector other_vector )
		{
			return new YVector
			{
				x = x + other_vector.x,
				y = y + other_vector.y,
				z = z + other_vector.z,
				w = 0,
			};
		}

		public void Add_XYZ_Self( YVector other_vector )
		{
			// In-place addition of x, y and z; w keeps its value.
			x += other_vector.x;
			y += other_vector.y;
			z += other_vector.z;
		}

		public YVector Mul( YVector other_vector )
		{
			// Component-wise product, not a dot or cross product.
			return new YVector
			{
				x = x * other_vector.x,
				y = y * other_vector.y,
				z = z * other_vector.z,
				w = w * other_vector.w,
			};
		}

		public YVector Mul_XYZ( YVector other_vector )
		{
			return new YVector
			{
				x = x * other_vector.x,
				y = y * other_vector.y,
				z = z * other_vector.z,
				w = 0,
			};
		}

		public float Dot_XYZ( YVector other_vector )
		{
			// Dot product over x, y and z only; the static Dot_XYZ gives the same value.
			return x * other_vector.x + y * other_vector.y + z * other_vector.z;
		}

		public float Dot_XYZ_With_Length( YVector other_vector )
		{
			// Dot product divided by this vector's own squared length, which expresses
			// other_vector's projection in units of this vector: this (2,0,0) and other (3,5,0)
			// give 6 / 4 = 1.5. A zero-length this gives 0/0, NaN.
			return (x * other_vector.x + y * other_vector.y + z * other_vector.z) / Length_XYZ_Square();
		}

		public YVector Div( YVector other_vector )
		{
			// Component-wise division following IEEE rules: a zero divisor gives an infinity, or
			// NaN when the dividend is also zero.
			return new YVector
			{
				x = x / other_vector.x,
				y = y / other_vector.y,
				z = z / other_vector.z,
				w = w / other_vector.w,
			};
		}


		public static float Get_Angle_Full_PI_XYZ( YVector vector1, YVector vector2 )
		{
			// Unsigned angle in [0, pi] between the full XYZ vectors; (1,0,0) and (0,1,0) give
			// pi/2. A zero-length input makes cosAngle NaN, and Math.Min and Math.Max pass NaN
			// through, so the result is NaN.
			float dotProduct = YVector.Dot_XYZ( vector1, vector2 );
			float magnitude1 = vector1.Length_3D();
			float magnitude2 = vector2.Length_3D();

			float cosAngle = dotProduct / (magnitude1 * magnitude2);

			// Make sure the value is within valid range due to floating point imprecision
			cosAngle = (float)Math.Max( -1, Math.Min( 1, cosAngle ) );

			return (float)Math.Acos( cosAngle );
		}

		public static float Min_NanSafe( float value1, float value2 )
		{
			// NaN is treated as a missing value: the other argument is returned, and only two NaNs
			// give NaN. (NaN, 3) gives 3 and (2, 3) gives 2.
			if ( float.IsNaN( value1 ) )
			{
				if ( float.IsNaN( value2 ) )
				{
					return float.NaN;
				}
				return value2;
			}

			if ( float.IsNaN( value2 ) )
			{
				return value1;
			}

			if ( value2 < value1 )
			{
				return value2;
			}

			return value1;
		}

		public static float Max_NanSafe( float value1, float value2 )
		{
			// Mirror of Min_NanSafe: (NaN, 3) gives 3 and (2, 3) gives 3.
			if ( float.IsNaN( value1 ) )
			{
				if ( float.IsNaN( value2 ) )
				{
					return float.NaN;
				}
				return value2;
			}

			if ( float.IsNaN( value2 ) )
			{
				return value1;
			}

			if ( value2 > value1 )
			{
				return value2;
			}

			return value1;
		}

		public void Apply_Min_NanSafe_Self( YVector test_vector )
		{
			// Running per-field minimum that ignores NaN on either side, so a vector started with
			// Set_NaN takes the first test vector's values and then only shrinks.
			x = Min_NanSafe( x, test_vector.x );
			y = Min_NanSafe( y, test_vector.y );
			z = Min_NanSafe( z, test_vector.z );
			w = Min_NanSafe( w, test_vector.w );
		}

		public void Apply_Max_NanSafe_Self( YVector test_vector )
		{
			// Running per-field maximum with the same NaN handling; together with
			// Apply_Min_NanSafe_Self it accumulates a bounding box.
			x = Max_NanSafe( x, test_vector.x );
			y = Max_NanSafe( y, test_vector.y );
			z = Max_NanSafe( z, test_vector.z );
			w = Max_NanSafe( w, test_vector.w );
		}

		public YVector Get_XZ_Only()
		{
			// Projects onto the XZ plane by zeroing y and w.
			return new YVector( x, 0, z, 0 );
		}

		public YVector Get_XY_Only()
		{
			// Projects onto the XY plane by zeroing z and w.
			return new YVector( x, y, 0, 0 );
		}

		public bool is_The_Same( YVector other_vector )
		{
			// Exact comparison of all four fields; a NaN field makes a vector unequal even to
			// itself.
			if ( x != other_vector.x )
			{
				return false;
			}

			if ( y != other_vector.y )
			{
				return false;
			}

			if ( z != other_vector.z )
			{
				return false;
			}

			if ( w != other_vector.w )
			{
				return false;
			}

			return true;
		}

		public bool is_The_Same_XY( YVector other_vector )
		{
			// Exact comparison of x and y only.
			if ( x != other_vector.x )
			{
				return false;
			}

			if ( y != other_vector.y )
			{
				return false;
			}

			return true;
		}

		public bool is_The_Same_XZ( YVector other_vector )
		{
			// Exact comparison of x and z only; the XZ triangle tests use it for vertex hits.
			if ( x != other_vector.x )
			{
				return false;
			}

			if ( z != other_vector.z )
			{
				return false;
			}

			return true;
		}

        public bool is_The_Same_XYZ( YVector other_vector )
		{
			// Exact comparison of x, y and z; w is ignored.
			if ( x != other_vector.x )
			{
				return false;
			}

			if ( y != other_vector.y )
			{
				return false;
			}

			if ( z != other_vector.z )
			{
				return false;
			}

			return true;
		}

		public static float Clamp_Angle_To_0_360( float angle )
		{
			// Degrees, wrapped by removing whole turns; the int casts truncate toward zero. -30
			// gives 330, -390 gives 330, -360 gives 0, 370 gives 10 and 720 gives 0.
			if ( angle < 0 )
			{
				int a = (int)(angle / 360f);
				angle -= (a * 360f);
				angle += 360f; // now angle is in 359...0 range
			}

			int z = (int)(angle / 360f);
			angle -= (z * 360f);

			return angle;
		}

		public static YVector Average_XYZW( YVector one, YVector two )
		{
			YVector result = new YVector();

			// Each field averages independently, and a NaN in either input makes that field NaN:
			// (NaN, 2) paired with (4, 6) gives (NaN, 4) in x and y.
			if ( float.IsNaN( one.x ) || float.IsNaN( two.x ) )
			{
				result.x = float.NaN;
			}
			else
			{
				result.x = (one.x + two.x) / 2.0f;
			}

			if ( float.IsNaN( one.y ) || float.IsNaN( two.y ) )
			{
				result.y = float.NaN;
			}
			else
			{
				result.y = (one.y + two.y) / 2.0f;
			}

			if ( float.IsNaN( one.z ) || float.IsNaN( two.z ) )
			{
				result.z = float.NaN;
			}
			else
			{
				result.z = (one.z + two.z) / 2.0f;
			}

			if ( float.IsNaN( one.w ) || float.IsNaN( two.w ) )
			{
				result.w = float.NaN;
			}
			else
			{
				result.w = (one.w + two.w) / 2.0f;
			}

			return result;
		}

		public void Test_Max( YVector other_vector )
		{
			// Plain comparisons: a NaN in other_vector never replaces a field, and a NaN already
			// in this vector stays, because nothing compares greater than NaN. The NanSafe
			// versions treat NaN as missing instead.
			if ( other_vector.x > x )
			{
				x = other_vector.x;
			}

			if ( other_vector.y > y )
			{
				y = other_vector.y;
			}

			if ( other_vector.z > z )
			{
				z = other_vector.z;
			}

			if ( other_vector.w > w )
			{
				w = other_vector.w;
			}
		}

		public void Test_Min( YVector other_vector )
		{
			// Mirror of Test_Max, with the same NaN behaviour.
			if ( other_vector.x < x )
			{
				x = other_vector.x;
			}

			if ( other_vector.y < y )
			{
				y = other_vector.y;
			}

			if ( other_vector.z < z )
			{
				z = other_vector.z;
			}

			if ( other_vector.w < w )
			{
				w = other_vector.w;
			}
		}

		public void Test_Min_NanSafe( YVector other_vector )
		{
			// Same effect as Apply_Min_NanSafe_Self.
			x = Min_NanSafe( x, other_vector.x );
			y = Min_NanSafe( y, other_vector.y );
			z = Min_NanSafe( z, other_vector.z );
			w = Min_NanSafe( w, other_vector.w );
		}

		public void Test_Max_NanSafe( YVector other_vector )
		{
			// Same effect as Apply_Max_NanSafe_Self.
			x = Max_NanSafe( x, other_vector.x );
			y = Max_NanSafe( y, other_vector.y );
			z = Max_NanSafe( z, other_vector.z );
			w = Max_NanSafe( w, other_vector.w );
		}

		public YVector Invert()
		{
			// Negates all four fields, including w.
			return new YVector( -x, -y, -z, -w );
		}

		public void Invert_Self()
		{
			x = -x;
			y = -y;
			z = -z;
			w = -w;
		}

		public float Length_Square_3D()
		{
			// Same value as Length_XYZ_Square.
			return (float)(x * x + y * y + z * z);
		}

		public float Length_XY()
		{
			// Length of the XY part; z is ignored.
			return (float)Math.Sqrt( (double)(x * x + y * y) );
		}

		public float Length_XZ()
		{
			// Length of the XZ part; y is ignored.
			return (float)Math.Sqrt( (double)(x * x + z * z) );
		}

		public float Length_3D()
		{
			// Same value as Length_XYZ; both take the square root in double.
			return (float)Math.Sqrt( (double)(x * x + y * y + z * z) );
		}

		public float Length_XYZ()
		{
			return (float)Math.Sqrt( (double)(x * x + y * y + z * z) );
		}

		public float Length_XYZ_Square()
		{
			return (float)(x * x + y * y + z * z);
		}

		public YVector Normalize_3D()
		{
			// A zero vector comes back unchanged because its length is replaced by 1 before
			// dividing; w is copied through, not normalised.
			float length = (float)Math.Sqrt( (double)(x * x + y * y + z * z) );
			if ( length == 0.0 )
			{
				length = 1;
			}
			return new YVector( x / length, y / length, z / length, w );
		}

		public YVector Normalize_XYZ()
		{
			// Like Normalize_3D but w of the result is 0; a zero vector comes back as (0,0,0,0).
			float length = MathF.Sqrt( x * x + y * y + z * z );
			if ( length == 0 )
			{
				length=1;
			}
			return new YVector( x / length, y / length, z / length, 0 );
		}

		public void Normalize_XYZ_Self()
		{
			// A zero vector is left untouched, w included; otherwise x, y and z become unit length
			// and w is cleared.
			float length = MathF.Sqrt( x * x + y * y + z * z );
			if ( length == 0 )
			{
				return;
			}
			this.x = x / length;
			this.y = y / length;
			this.z = z / length;
			this.w = 0;
		}

		public float Angle_To_XYZ( YVector two )
		{
			// Unsigned angle in [0, pi] over x, y and z, without clamping the cosine; a
			// zero-length operand divides by zero and returns NaN.
			return (float)Math.Acos( (x * two.x + y * two.y + z * two.z) / (Math.Sqrt( (double)(x * x + y * y + z * z) ) * Math.Sqrt( (double)(two.x * two.x + two.y * two.y + two.z * two.z) )) );
		}

		public float Angle_Minimal_To_XYZ( YVector two )
		{
			// Taking the absolute cosine folds the result into [0, pi/2], so opposite directions
			// count as parallel: (1,0,0) against (-1,0,0) gives 0.
			return (float)Math.Acos( Math.Abs( (x * two.x + y * two.y + z * two.z) / (Math.Sqrt( (double)(x * x + y * y + z * z) ) * Math.Sqrt( (double)(two.x * two.x + two.y * two.y + two.z * two.z) )) ) );
		}

		// clockwise azimuth, relative to XZ. positive end is NORTH "up" (+1) , also:  [0,pi/2] is +x, +z, [pi/2...pi] is +x -z, [pi...3/2 pi] is -x...-z, [3/2 pi ... pi2] is -x , +z
		public float Get_Azimuth_XZ()
		{
			// The signs of x and z select a quadrant, and the angle to that quadrant's starting
			// axis plus the quadrant's offset gives the azimuth, 0 to 2pi. (1,0,1) gives pi/4,
			// (1,0,0) gives pi/2, (0,0,-1) gives pi and (-1,0,0) gives 3pi/2. y is dropped in
			// vect_product; a zero vector falls in the second branch and yields NaN from
			// Angle_To_XYZ.
			float result = float.NaN;

			if ( float.IsNaN( this.x ) )
			{
				return float.NaN;
			}

			if ( float.IsNaN( this.z ) )
			{
				return float.NaN;
			}

			YVector vect_product = new YVector( this.x, 0, this.z, 0 );


			if ( this.x >= 0 && this.z > 0 ) // from 0
			{
				result = vect_product.Angle_To_XYZ( new YVector( 0, 0, 1, 0 ) );


				return result;
			}
			else if ( this.x >= 0 && this.z <= 0 ) // 0.5pi
			{
				result = vect_product.Angle_To_XYZ( new YVector( 1, 0, 0, 0 ) ) + MathF.PI / 2.0f;
				return result;
			}
			else if ( this.x < 0 && this.z < 0 ) // 1.0pi
			{
				result = vect_product.Angle_To_XYZ( new YVector( 0, 0, -1, 0 ) ) + MathF.PI;
				return result;
			}
			else if ( this.x < 0 && this.z >= 0 ) // 1.5pi
			{
				result = vect_product.Angle_To_XYZ( new YVector( -1, 0, 0, 0 ) ) + MathF.PI + MathF.PI / 2.0f;
				return result;
			}

			return result;
		}

		// xy azimuth, relative to XY. positive end is +y "up" , also: [0,pi/2] is +x, +y, [pi/2...pi] is +x -y, [pi...1.5pi] is -x -y, [1.5pi...2pi] is -x, +y
		public float Get_XYAzimuth_Radians()
		{
			// Same quadrant scheme in XY, measured from +y toward +x: (1,1,0) gives pi/4 and
			// (0,-1,0) gives pi. The vector is not flattened, so a non-zero z enters Angle_To_XYZ.
			// The four conditions do not overlap, and NaN in x or y matches none of them, leaving
			// the NaN start value.
			float result = float.NaN;

			if ( this.x >= 0 && this.y > 0 )
			{
				result = this.Angle_To_XYZ( new YVector( 0, 1, 0, 0 ) );
			}

			if ( this.x >= 0 && this.y <= 0 )
			{
				result = (float)(this.Angle_To_XYZ( new YVector( 1, 0, 0, 0 ) ) + Math.PI / 2.0);
			}

			if ( this.x < 0 && this.y < 0 )
			{
				result = (float)(this.Angle_To_XYZ( new YVector( 0, -1, 0, 0 ) ) + Math.PI);
			}

			if ( this.x < 0 && this.y >= 0 )
			{
				result = (float)(this.Angle_To_XYZ( new YVector( -1, 0, 0, 0 ) ) + Math.PI + Math.PI / 2.0);
			}

			return result;
		}

		public static float Get_Angle_Normalized( float angle )
		{
			// Wraps radians into [0, 2pi) by adding or subtracting one turn at a time: -pi/2
			// becomes 3pi/2 and 7 becomes about 0.717. NaN fails both loop tests and comes back as
			// NaN.
			float result = angle;
			while ( result < 0d )
			{
				result += (float)(Math.PI * 2d);
			}
			while ( result >= Math.PI * 2d )
			{
				result -= (float)(Math.PI * 2d);
			}

			return result;
		}

		public static float Get_Angular_Difference_Minimum_Symmetric( float angle_1, float angle_2 )
		{
			// Signed shortest rotation from angle_1 to angle_2 in radians, between -pi and pi.
			// After both are wrapped, a raw difference past half a turn is replaced by its
			// complement with the opposite sign: 0.1 to 6.2 gives about -0.183, and 6.2 to 0.1
			// gives about +0.183.
			float norm1 = Get_Angle_Normalized( angle_1 );
			float norm2 = Get_Angle_Normalized( angle_2 );
			// angle_1 -> angle_2
			float gamma = 0;

			// from more to less
			if ( norm2 >= norm1 )
			{
				gamma = norm2 - norm1;

				if ( gamma > Math.PI )
				{
					gamma = (float)(0.0 - (Math.PI - (gamma - Math.PI)));
				}
			}
			else // from less to more
			{
				gamma = 0.0f - (norm1 - norm2);

				if ( gamma <= -Math.PI )
				{
					gamma = (float)(Math.PI + (gamma + Math.PI));  // invert sign
				}
			}

			return gamma;
		}

		public static float Get_Angle_Difference_Nearest_V2( float angle1, float angle2 )
		{
			// Degrees: picks whichever of d, d - 360 and d + 360 has the smallest magnitude, with
			// d = angle2 - angle1, so 350 to 10 gives 20 rather than -340. Only one extra turn is
			// tried each way, so a difference of 600 returns 240.
			float result = angle2 - angle1;
			if ( Math.Abs( result ) > Math.Abs( angle2 - 360.0f - angle1 ) )
			{
				result = angle2 - 360.0f - angle1;
			}

			if ( Math.Abs( result ) > Math.Abs( angle2 + 360.0f - angle1 ) )
			{
				result = angle2 + 360.0f - angle1;
			}

			return result;
		}

		// cross product and its variants: https://www.mathsisfun.com/algebra/vectors-cross-product.html
		public YVector Cross_3D( YVector v2 )
		{
			// Right-handed cross product of x, y and z with w set to 0: (1,0,0) with (0,1,0) gives
			// (0,0,1). The y line is z*v2.x - x*v2.z written with a sign flip, and the result
			// matches the static Cross_XYZ.
			return
				new YVector
				{
					x = y * v2.z - v2.y * z,
					y = (x * v2.z - v2.x * z) * -1.0f,
					z = x * v2.y - v2.x * y,
					w = 0
				};
		}

		public static YVector Cross_Direction_Vector_Right_Side_XZ( YVector direction_vector )
        {
			// Right-hand perpendicular in XZ: +z maps to +x and +x to -z, with y and w zeroed; the
			// segment projection routine below uses it as the side axis.
			return new YVector{ x = direction_vector.z, y = 0f, z = -direction_vector.x, w = 0f };
		}

		public static YVector Cross_Vector_Right_XZ( YVector direction_vector ) // same as above
		{
			// By-value twin of the ref/out Cross_Vector_Right_XZ, with identical output.
			return new YVector(){ x = direction_vector.z, y = 0, z = -direction_vector.x, w = 0 };
		}

		public YVector Scale( float factor )
		{
			// Scales all four fields, w included.
			return new YVector
			{
				x = x * factor,
				y = y * factor,
				z = z * factor,
				w = w * factor,
			};
		}

		public YVector Scale_XYZ( float factor )
		{
			// Scales x, y and z and sets w of the result to 0.
			return new YVector
			{
				x = x * factor,
				y = y * factor,
				z = z * factor,
				w = 0,
			};
		}

		public void Scale_XYZ_Self( float factor )
		{
			// In-place scale of x, y and z; w keeps its value.
			x = x * factor;
			y = y * factor;
			z = z * factor;
		}

		public void Fixed_Step_Self_No_Offset_XZ( float step_size )
		{
			// Calculate the nearest step index for each coordinate
			long nx = (long)Math.Round( x / step_size );
			// Math.Round on the double quotient rounds halves to even, so with step 1 a value of
			// 2.5 snaps to 2 and 3.5 to 4. y and w are left alone. Collapse_XYZ_Grid_Step_Self
			// rounds halves upward instead.
			long nz = (long)Math.Round( z / step_size );

			// Map to new grid coordinates
			this.x = nx * step_size;
			this.z = nz * step_size;
		}

		public void Fixed_Step_Self_No_Offset_XYZ( float step_size )
		{
			// Calculate the nearest step index for each coordinate
			long nx = (long)Math.Round( x / step_size );
			// Same half-to-even snapping as the XZ version, applied to y as well; w is left alone.
			long ny = (long)Math.Round( y / step_size );
			long nz = (long)Math.Round( z / step_size );

			// Map to new grid coordinates
			this.x = nx * step_size;
			this.y = ny * step_size;
			this.z = nz * step_size;
		}

		public void Scale_Self( float factor )
		{
			// Scales all four fields in place; DecodeWEBColor uses this so alpha is rescaled
			// together with the colour.
			this.x *= factor;
			this.y *= factor;
			this.z *= factor;
			this.w *= factor;
		}

		public void Scale_Self_Y( float factor )
		{
			this.y *= factor;
		}

		public void Scale_Self_YZ( float factor )
		{
			this.y *= factor;
			this.z *= factor;
		}

		public YVector Rotate_Around_Axis_3D( YVector axis, float angle )
		{
			// Quaternion rotation with q = (cos(angle/2), axis * sin(angle/2)): v3 to v6 hold q
			// times this vector and the return lines multiply by q's conjugate. axis is not
			// normalised here, so it must already be unit length. Rotating (1,0,0) about (0,0,1)
			// by pi/2 gives (0,1,0), a right-handed turn; w is copied through.
			float half = angle / 2;

			float s = (float)Math.Sin( (double)half );

			float a = (float)Math.Cos( (double)half );

			float v0 = axis.x * s;
			float v1 = axis.y * s;
			float v2 = axis.z * s;

			float v3 = x * a + z * v1 - y * v2;
			float v4 = y * a + x * v2 - z * v0;
			float v5 = z * a + y * v0 - x * v1;
			float v6 = x * v0 + y * v1 + z * v2;
			return new YVector
			{
				x = a * v3 + v0 * v6 + v1 * v5 - v2 * v4,
				y = a * v4 + v1 * v6 + v2 * v3 - v0 * v5,
				z = a * v5 + v2 * v6 + v0 * v4 - v1 * v3,
				w = w,
			};
		}

		public YVector Rotate_AY_3D( double angle_radians )
		{
			// Turns in XZ sending +x toward +z: (1,0,0) by pi/2 gives (0,0,1) and (0,0,1) gives
			// (-1,0,0), the opposite sense from Rotate_Direction_XZ. y and w are kept.
			double asx = x * Math.Cos( angle_radians ) - z * Math.Sin( angle_radians );
			double asz = x * Math.Sin( angle_radians ) + z * Math.Cos( angle_radians );

			return new YVector( (float)asx, y, (float)asz, w );
		}

		public YVector Rotate_AX_3D( double angle_radians )
		{
			// The angle is negated before use, so (0,1,0) by pi/2 becomes (0,0,-1); x and w are
			// kept.
			double asy = y * Math.Cos( 0 - angle_radians ) - z * Math.Sin( 0 - angle_radians );
			double asz = y * Math.Sin( 0 - angle_radians ) + z * Math.Cos( 0 - angle_radians );

			return new YVector( x, (float)asy, (float)asz, w );
		}

		public YVector Rotate_AZ_3D( double angle_radians )
		{
			// Counter-clockwise turn in XY: (1,0,0) by pi/2 gives (0,1,0); z and w are kept.
			double axx = x * Math.Cos( angle_radians ) - y * Math.Sin( angle_radians );
			double ayy = y * Math.Cos( angle_radians ) + x * Math.Sin( angle_radians );

			return new YVector( (float)axx, (float)ayy, z, w );
		}

		public static bool isLineCrossed_2D_XZ( YVector a, YVector b, YVector c, YVector d, bool isExcludePoints = false )
		{
			// Кейс с совпадением конечных точек линий. (точки совпадают)
			if ( isExcludePoints )
			{
				// Only exact shared endpoints are handled here; isExcludePoints turns them into
				// "no crossing", otherwise they count as one. An endpoint touching the other
				// segment's interior is not caught here and is judged by t and u below.
				if ( a.x == c.x && a.z == c.z ) return false;
				if ( a.x == d.x && a.z == d.z ) return false;
				if ( b.x == c.x && b.z == c.z ) return false;
				if ( b.x == d.x && b.z == d.z ) return false;
			}
			else
			{
				if ( a.x == c.x && a.z == c.z ) return true;
				if ( a.x == d.x && a.z == d.z ) return true;
				if ( b.x == c.x && b.z == c.z ) return true;
				if ( b.x == d.x && b.z == d.z ) return true;
			}

			// Вычисляем направляющие векторы для отрезков
			double dirX1 = b.x - a.x;
			double dirZ1 = b.z - a.z;
			double dirX2 = d.x - c.x;
			double dirZ2 = d.z - c.z;
			// denominator is the 2D cross product of the two directions; zero covers parallel and
			// collinear segments, overlapping ones included, which report no crossing unless an
			// endpoint matched above.
			double denominator = (dirZ1 * dirX2) - (dirX1 * dirZ2);

			if ( denominator == 0 )
			{
				return false; // Отрезки параллельны или лежат на одной линии
			}

			// t is the position of the crossing along a to b and u along c to d; both within
			// [0,1], ends included, means the segments meet. a(0,0,0), b(2,0,2), c(0,0,2),
			// d(2,0,0) give denominator 8, t = 0.5 and u = 0.5, a crossing at (1,_,1).
			double t = (((c.z - a.z) * dirX2) - ((c.x - a.x) * dirZ2)) / denominator;
			double u = ((dirX1 * (c.z - a.z)) - (dirZ1 * (c.x - a.x))) / denominator;

			if ( t < 0 )
			{
				return false;
			}

			if ( t > 1 )
			{
				return false;
			}
			if ( u < 0 )
			{
				return false;
			}

			if ( u > 1 )
			{
				return false;
			}

			return true;
		}





		/// <summary>
		/// Crossing-count test that casts from the test point to the vertex average. No edge
		/// crossed means inside. Vertex hits return true early, and coincident vertices return
		/// false.
		/// </summary>
		public static bool is_Position_Hits_Triangle_XZ_Geometry_Test( YVector a, YVector b, YVector c, YVector test )
		{
			// simple test for boundary
			if ( test.x < a.x && test.x < b.x && test.x < c.x )
			{
				return false;
			}

			if ( test.x > a.x && test.x > b.x && test.x > c.x )
			{
				return false;
			}

			if ( test.z < a.z && test.z < b.z && test.z < c.z )
			{
				return false;
			}

			if ( test.z > a.z && test.z > b.z && test.z > c.z )
			{
				return false;
			}

			// test point matches a vertex
			if ( test.is_The_Same_XZ( a ) )
			{
				return true;
			}

			if ( test.is_The_Same_XZ( b ) )
			{
				return true;
			}

			if ( test.is_The_Same_XZ( c ) )
			{
				return true;
			}

			// degenerate triangle...
			if ( a.is_The_Same_XZ( b ) )
			{
				return false;
			}

			if ( b.is_The_Same_XZ( c ) )
			{
				return false;
			}

			if ( c.is_The_Same_XZ( a ) )
			{
				return false;
			}


			// now if valid triangle


			YVector center = new YVector( (a.x + b.x + c.x) / 3.0f, 0, (a.z + b.z + c.z) / 3.0f, 0 );

			// The centroid lies inside any non-degenerate triangle, so the segment from an inside
			// test point to it crosses no edge. Crossings count inclusively, so a test point on an
			// edge other than at a vertex returns false, and a test point at the centroid gives
			// zero-length segments that count as parallel and return true.
			int yes = 0;

			if ( isLineCrossed_2D_XZ( a, b, test, center, false ) )
			{
				yes++;
			}
			if ( isLineCrossed_2D_XZ( b, c, test, center, false ) )
			{
				yes++;
			}
			if ( isLineCrossed_2D_XZ( c, a, test, center, false ) )
			{
				yes++;
			}

			if ( yes == 0 )
			{
				return true;
			}

			return false;
		}

		public YVector GetBarycentric_UV_XY( YVector position_a, YVector position_b, YVector position_c, YVector texture_position_a, YVector texture_position_b, YVector texture_position_c, YVector test_position )
		{
			// Reads no fields of the vector. Heron's formula gives unsigned areas from side
			// lengths: area is the whole triangle, area_pb the sub-triangle P, A, B and area_cp
			// the sub-triangle P, C, A; p is the semi-perimeter Heron's formula needs.
			double distance_a = Math.Sqrt( ((test_position.x - position_a.x) * (test_position.x - position_a.x) + (test_position.y - position_a.y) * (test_position.y - position_a.y)) );
			double distance_b = Math.Sqrt( ((test_position.x - position_b.x) * (test_position.x - position_b.x) + (test_position.y - position_b.y) * (test_position.y - position_b.y)) );
			double distance_c = Math.Sqrt( ((test_position.x - position_c.x) * (test_position.x - position_c.x) + (test_position.y - position_c.y) * (test_position.y - position_c.y)) );
			double edge_ab = Math.Sqrt( ((position_a.x - position_b.x) * (position_a.x - position_b.x) + (position_a.y - position_b.y) * (position_a.y - position_b.y)) );
			double edge_bc = Math.Sqrt( ((position_b.x - position_c.x) * (position_b.x - position_c.x) + (position_b.y - position_c.y) * (position_b.y - position_c.y)) );
			double edge_ca = Math.Sqrt( ((position_c.x - position_a.x) * (position_c.x - position_a.x) + (position_c.y - position_a.y) * (position_c.y - position_a.y)) );
			double p = (edge_ab + edge_bc + edge_ca) * 0.5; // polygon perimeter
			double area = Math.Sqrt( Math.Abs( p * (p - edge_ab) * (p - edge_bc) * (p - edge_ca) ) ); // biggest triangle
			// Collinear or coincident corners give zero area, and texture_position_a is returned
			// before anything is divided by it.
			if ( area <= 0 )
			{
				return texture_position_a.Clone();
			}
			double p_pb = (distance_b + distance_a + edge_ab) * 0.5;
			double area_pb = Math.Sqrt( Math.Abs( p_pb * (p_pb - distance_b) * (p_pb - distance_a) * (p_pb - edge_ab) ) );
			double acb_1 = area_pb / area;
			double p_cp = (distance_a + distance_c + edge_ca) * 0.5;
			double area_cp = Math.Sqrt( Math.Abs( p_cp * (p_cp - distance_a) * (p_cp - distance_c) * (p_cp - edge_ca) ) );
			double acb_3 = area_cp / area;
			// acb_1 is C's weight and acb_3 is B's, and acb_2 takes the remainder as A's; P at
			// vertex A makes both sub-areas 0 and returns texture_position_a. Because the areas
			// are unsigned, only acb_2 can go negative for a point outside.
			double acb_2 = 1 - acb_3 - acb_1;
			double ximage = (acb_1 * texture_position_c.x + acb_3 * texture_position_b.x + acb_2 * texture_position_a.x);
			double yimage = (acb_1 * texture_position_c.y + acb_3 * texture_position_b.y + acb_2 * texture_position_a.y);
			return new YVector( (float)ximage, (float)yimage, 0, 0 );
		}





		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public YVector Transform_XYZ( YVector other_vector, float alpha )
		{
			// Linear blend toward other_vector with w of the result set to 0; alpha 0 returns
			// these XYZ values, 1 returns the other's, and values outside [0,1] extrapolate.
			return new YVector
			{
				x = x * (1.0f - alpha) + other_vector.x * alpha,
				y = y * (1.0f - alpha) + other_vector.y * alpha,
				z = z * (1.0f - alpha) + other_vector.z * alpha,
				w = 0,
			};
		}

		[MethodImpl( MethodImplOptions.AggressiveInlining )]
		public YVector Transform( YVector other_vector, float alpha )
		{
			// The same blend on all four fields.
			return new YVector
			{
				x = x * (1.0f - alpha) + other_vector.x * alpha,
				y = y * (1.0f - alpha) + other_vector.y * alpha,
				z = z * (1.0f - alpha) + other_vector.z * alpha,
				w = w * (1.0f - alpha) + other_vector.w * alpha,
			};
		}

		public static float Triangle_Area_XZ( YVector position_a, YVector position_b, YVector position_c )
		{
			// Heron's formula on the XZ edge lengths, ignoring y and unsigned: (0,0), (4,0), (0,3)
			// give edges 4, 5 and 3, semi-perimeter 6 and area sqrt(6*2*1*3) = 6. Math.Abs keeps a
			// slightly negative product from collinear points from turning into NaN.
			double distance_a = Math.Sqrt( ((position_a.x - position_b.x) * (position_a.x - position_b.x) + (position_a.z - position_b.z) * (position_a.z - position_b.z)) );
			double distance_b = Math.Sqrt( ((position_b.x - position_c.x) * (position_b.x - position_c.x) + (position_b.z - position_c.z) * (position_b.z - position_c.z)) );
			double distance_c = Math.Sqrt( ((position_c.x - position_a.x) * (position_c.x - position_a.x) + (position_c.z - position_a.z) * (position_c.z - position_a.z)) );
			double p = (distance_a + distance_b + distance_c) * 0.5; // polygon perimeter
			return (float)Math.Sqrt( Math.Abs( p * (p - distance_a) * (p - distance_b) * (p - distance_c) ) );
		}

		public static bool Triangle_IsPositionInside_XZ( YVector a, YVector b, YVector c, YVector test_point )
		{
			// first of - perform QBB test
			if ( test_point.x < a.x && test_point.x < b.x && test_point.x < c.x )
			{
				return false;
			}

			if ( test_point.x > a.x && test_point.x > b.x && test_point.x > c.x )
			{
				return false;
			}

			if ( test_point.z < a.z && test_point.z < b.z && test_point.z < c.z )
			{
				return false;
			}

			if ( test_point.z > a.z && test_point.z > b.z && test_point.z > c.z )
			{
				return false;
			}

			// bounds of triangle
			float left = a.x;
			float right = a.x;
			float top = a.z;
			float bottom = a.z;

			// By the end, top holds the smallest z and bottom the largest; left and right hold the
			// x extremes.
			if ( b.x < left )
			{
				left = b.x;
			}

			if ( c.x < left )
			{
				left = c.x;
			}

			if ( b.x > right )
			{
				right = b.x;
			}

			if ( c.x > right )
			{
				right = c.x;
			}

			if ( b.z < top )
			{
				top = b.z;
			}

			if ( c.z < top )
			{
				top = c.z;
			}

			if ( b.z > bottom )
			{
				bottom = b.z;
			}

			if ( c.z > bottom )
			{
				bottom = c.z;
			}

			// All three vertices sharing one x, or one z, are rejected as degenerate.
			if ( left == right )
			{
				return false; // degenerate A
			}

			if ( top == bottom )
			{
				return false; // degenerate B
			}



			YVector center = new YVector( (a.x + b.x + c.x) / 3.0f, 0, (a.z + b.z + c.z) / 3.0f, 0 );
			if ( center.x == test_point.x && center.z == test_point.z )
			{
				return true;
			}



			if ( test_point.x == a.x && test_point.z == a.z )
			{
				return true;
			}

			if ( test_point.x == b.x && test_point.z == b.z )
			{
				return true;
			}

			if ( test_point.x == c.x && test_point.z == c.z )
			{
				return true;
			}





			// This point lies one box width past right and one box height past bottom, so it is
			// outside the triangle and the ray from the test point to it leaves the triangle; for
			// a(0,0), b(4,0), c(0,4) it is (8,8).
			YVector extended_characteristic_point = new YVector( (right) + (right - left), 0, (bottom) + (bottom - top), 0 );

			int test_factor = 0;

			// A NaN x from the intersection means this edge is not crossed; a crossing exactly on
			// a vertex returns true at once, and any other crossing adds to test_factor.
			YVector line1 = YVector.Cross_Line_Segments_2d_XZ( a, b, test_point, extended_characteristic_point );
			if ( !float.IsNaN( line1.x ) )
			{
				if ( line1.x == a.x && line1.z == a.z )
				{
					return true;
				}
				if ( line1.x == b.x && line1.z == b.z )
				{
					return true;
				}
				if ( line1.x == c.x && line1.z == c.z )
				{
					return true;
				}

				test_factor++;
			}

			YVector line2 = YVector.Cross_Line_Segments_2d_XZ( b, c, test_point, extended_characteristic_point );
			if ( !float.IsNaN( line2.x ) )
			{
				if ( line2.x == a.x && line2.z == a.z )
				{
					return true;
				}
				if ( line2.x == b.x && line2.z == b.z )
				{
					return true;
				}
				if ( line2.x == c.x && line2.z == c.z )
				{
					return true;
				}
				test_factor++;
			}

			YVector line3 = YVector.Cross_Line_Segments_2d_XZ( c, a, test_point, extended_characteristic_point );
			if ( !float.IsNaN( line3.x ) )
			{
				if ( line3.x == a.x && line3.z == a.z )
				{
					return true;
				}
				if ( line3.x == b.x && line3.z == b.z )
				{
					return true;
				}
				if ( line3.x == c.x && line3.z == c.z )
				{
					return true;
				}
				test_factor++;
			}

			// Even-odd rule: an inside point's ray crosses the boundary once, an outside one zero
			// or two times. Test (1,1) in the triangle above crosses only edge b to c, at (2,2),
			// so test_factor is 1 and the result is true.
			if ( test_factor == 0 || test_factor == 2 )
			{
				return false;
			}



			return true;
		}

		public static bool Triangle_IsHitByLine_XZ( YVector a, YVector b, YVector c, YVector line_a, YVector line_b )
		{
			// Rejects when both endpoints lie beyond the triangle on the same side in x or in z; a
			// segment spanning the box is kept for the exact tests.
			if ( (line_a.x > a.x && line_a.x > b.x && line_a.x > c.x) && (line_b.x > a.x && line_b.x > b.x && line_b.x > c.x) )
			{
				return false;
			}
			if ( (line_a.x < a.x && line_a.x < b.x && line_a.x < c.x) && (line_b.x < a.x && line_b.x < b.x && line_b.x < c.x) )
			{
				return false;
			}

			if ( (line_a.z > a.z && line_a.z > b.z && line_a.z > c.z) && (line_b.z > a.z && line_b.z > b.z && line_b.z > c.z) )
			{
				return false;
			}
			if ( (line_a.z < a.z && line_a.z < b.z && line_a.z < c.z) && (line_b.z < a.z && line_b.z < b.z && line_b.z < c.z) )
			{
				return false;
			}

			// Any edge crossing, shared endpoints included, is a hit. A segment lying entirely
			// inside crosses no edge, which is why the endpoint-containment tests follow.
			if ( YVector.isLineCrossed_2D_XZ( a, b, line_a, line_b, false ) )
			{
				return true;
			}
			if ( YVector.isLineCrossed_2D_XZ( b, c, line_a, line_b, false ) )
			{
				return true;
			}
			if ( YVector.isLineCrossed_2D_XZ( c, a, line_a, line_b, false ) )
			{
				return true;
			}


			// An endpoint exactly on a vertex counts as a hit.
			if ( a.x == line_a.x && a.z == line_a.z )
			{
				return true;
			}
			if ( b.x == line_a.x && b.z == line_a.z )
			{
				return true;
			}
			if ( c.x == line_a.x && c.z == line_a.z )
			{
				return true;
			}

			if ( a.x == line_b.x && a.z == line_b.z )
			{
				return true;
			}
			if ( b.x == line_b.x && b.z == line_b.z )
			{
				return true;
			}
			if ( c.x == line_b.x && c.z == line_b.z )
			{
				return true;
			}



			if ( Triangle_IsPositionInside_XZ( a, b, c, line_a ) )
			{
				return true;
			}

			if ( Triangle_IsPositionInside_XZ( a, b, c, line_b ) )
			{
				return true;
			}




			return false;
		}

		public static bool Triangle_IsPositionInside_XZ_Sides( YVector test_point, YVector a, YVector b, YVector c )
		{
			// Box rejection first; exact vertex hits and points on an edge then return true before
			// the side test.
			if ( test_point.x < a.x && test_point.x < b.x && test_point.x < c.x )
			{
				return false;
			}
			if ( test_point.x > a.x && test_point.x > b.x && test_point.x > c.x )
			{
				return false;
			}
			if ( test_point.z < a.z && test_point.z < b.z && test_point.z < c.z )
			{
				return false;
			}
			if ( test_point.z > a.z && test_point.z > b.z && test_point.z > c.z )
			{
				return false;
			}

			if ( test_point.is_The_Same_XZ( a ) )
			{
				return true;
			}
			if ( test_point.is_The_Same_XZ( b ) )
			{
				return true;
			}
			if ( test_point.is_The_Same_XZ( c ) )
			{
				return true;
			}

			if ( YVector.Segment_is_Point_Belongs_To_XZ( test_point, a, b, false ) )
			{
				return true;
			}
			if ( YVector.Segment_is_Point_Belongs_To_XZ( test_point, b, c, false ) )
			{
				return true;
			}
			if ( YVector.Segment_is_Point_Belongs_To_XZ( test_point, c, a, false ) )
			{
				return true;
			}

			// Calculate cross products for each triangle edge
			double crossProduct1 = YVector.Segment_Get_CrossProduct_RelativeSide_XZ( test_point, a, b );
			// Each value gives the test point's signed side of one edge; an inside point lies on
			// the same side of all three for either winding. Triangle (0,0), (4,0), (0,4) with
			// test (1,1) gives 4, 8 and 4, all positive, so it is inside.
			double crossProduct2 = YVector.Segment_Get_CrossProduct_RelativeSide_XZ( test_point, b, c );
			double crossProduct3 = YVector.Segment_Get_CrossProduct_RelativeSide_XZ( test_point, c, a );

			// Check if all cross products have the same sign (or zero)
			bool hasNegative = crossProduct1 < 0 || crossProduct2 < 0 || crossProduct3 < 0;
			bool hasPositive = crossProduct1 > 0 || crossProduct2 > 0 || crossProduct3 > 0;

			// If both negative and positive values exist, the point is outside the triangle
			return !(hasNegative && hasPositive);
		}

		public static double Segment_Get_CrossProduct_RelativeSide_XZ( YVector test_point, YVector segment_a, YVector segment_b )
		{
			// Positive when test_point lies on the +z side of a segment heading +x: segment (0,0)
			// to (4,0) and point (1,1) give 4. Zero means collinear. The product is formed in
			// float and widened to double on return.
			return (test_point.z - segment_a.z) * (segment_b.x - segment_a.x) - (test_point.x - segment_a.x) * (segment_b.z - segment_a.z);
		}

		public static bool Segment_is_Point_Belongs_To_XZ( YVector test_point, YVector segment_a, YVector segment_b, bool test_as_line = false )
		{
			// first, check if the point is crossing the line
			if ( Math.Abs( (test_point.z - segment_a.z) * (segment_b.x - segment_a.x) - (test_point.x - segment_a.x) * (segment_b.z - segment_a.z) ) > float.Epsilon )
			{
				// float.Epsilon is the smallest positive float, so in practice only an exactly
				// zero cross product counts as collinear.
				return false;
			}

			// Calculate the dot product to check if point is within the line
			float dotProduct = (test_point.x - segment_a.x) * (segment_b.x - segment_a.x) + (test_point.z - segment_a.z) * (segment_b.z - segment_a.z);

			// If dotProduct < 0, the point is outside the segment on the AB side.
			if ( dotProduct < 0 )
			{
				return false;
			}

			// If we want to test just line, it is sufficient enough
			if ( test_as_line )
			{
				// test_as_line still rejects points behind segment_a, so it accepts the ray from
				// segment_a through segment_b: with a(0,0), b(4,0), the point (6,0) passes as a
				// line test but fails the segment test because its dot product 24 exceeds the
				// squared length 16.
				return true;
			}

			// If dotProduct > squared length of AB, the point is outside the segment on the BC side.
			float squaredLengthBC = (segment_b.x - segment_a.x) * (segment_b.x - segment_a.x) + (segment_b.z - segment_a.z) * (segment_b.z - segment_a.z);
			if ( dotProduct > squaredLengthBC )
			{
				return false;
			}

			// If both conditions are satisfied, the point is on the segment
			return true;
		}

		public static bool BarycentricIsInside_XY( YVector position_a, YVector position_b, YVector position_c, YVector test_position, double expansion_factor = 1 )
		{
			// Box rejection in XY, then exact vertex hits return true.
			if ( test_position.x < position_a.x && test_position.x < position_b.x && test_position.x < position_c.x )
			{
				return false;
			}

			if ( test_position.x > position_a.x && test_position.x > position_b.x && test_position.x > position_c.x )
			{
				return false;
			}

			if ( test_position.y < position_a.y && test_position.y < position_b.y && test_position.y < position_c.y )
			{
				return false;
			}

			if ( test_position.y > position_a.y && test_position.y > position_b.y && test_position.y > position_c.y )
			{
				return false;
			}


			if ( test_position.x == position_a.x && test_position.y == position_a.y )
			{
				return true;
			}

			if ( test_position.x == position_b.x && test_position.y == position_b.y )
			{
				return true;
			}

			if ( test_position.x == position_c.x && test_position.y == position_c.y )
			{
				return true;
			}

			// Side lengths feed Heron's formula; area is the whole triangle and each sub-area
			// pairs the test point with one edge.
			double distance_a = Math.Sqrt( ((test_position.x - position_a.x) * (test_position.x - position_a.x) + (test_position.y - position_a.y) * (test_position.y - position_a.y)) );
			double distance_b = Math.Sqrt( ((test_position.x - position_b.x) * (test_position.x - position_b.x) + (test_position.y - position_b.y) * (test_position.y - position_b.y)) );
			double distance_c = Math.Sqrt( ((test_position.x - position_c.x) * (test_position.x - position_c.x) + (test_position.y - position_c.y) * (test_position.y - position_c.y)) );
			double edge_ab = Math.Sqrt( ((position_a.x - position_b.x) * (position_a.x - position_b.x) + (position_a.y - position_b.y) * (position_a.y - position_b.y)) );
			double edge_bc = Math.Sqrt( ((position_b.x - position_c.x) * (position_b.x - position_c.x) + (position_b.y - position_c.y) * (position_b.y - position_c.y)) );
			double edge_ca = Math.Sqrt( ((position_c.x - position_a.x) * (position_c.x - position_a.x) + (position_c.y - position_a.y) * (position_c.y - position_a.y)) );
			double p = (edge_ab + edge_bc + edge_ca) * 0.5; // polygon perimeter

			double area = Math.Sqrt( Math.Abs( p * (p - edge_ab) * (p - edge_bc) * (p - edge_ca) ) ); // biggest triangle

			if ( area <= 0 )
			{
				return false; // degenerate triangle
			}

			area *= expansion_factor; // increase adjasence area

			// With expansion_factor above 1 the sub-areas may exceed the true total by that
			// fraction, widening the accepted region past the edges. For A(0,0), B(4,0), C(0,4)
			// the area is 8; P(4,4) gives sub-areas 8 and 8, whose sum 16 exceeds 8, so it is
			// rejected at the area_pb + area_cp check.
			double p_pb = (distance_b + distance_a + edge_ab) * 0.5;
			double area_pb = Math.Sqrt( Math.Abs( p_pb * (p_pb - distance_b) * (p_pb - distance_a) * (p_pb - edge_ab) ) );

			if ( area_pb > area )
			{
				return false;
			}

			double p_cp = (distance_a + distance_c + edge_ca) * 0.5;
			double area_cp = Math.Sqrt( Math.Abs( p_cp * (p_cp - distance_a) * (p_cp - distance_c) * (p_cp - edge_ca) ) );

			if ( area_cp > area )
			{
				return false;
			}

			if ( area_pb + area_cp > area ) // we are certain that it is inside, but this is again testing to prevent future double data errors
			{
				return false;
			}

			double p_cb = (distance_b + distance_c + edge_bc) * 0.5;
			double area_cb = Math.Sqrt( Math.Abs( p_cb * (p_cb - distance_b) * (p_cb - distance_c) * (p_cb - edge_bc) ) );

			if ( area_cb > area )
			{
				return false; // probably some horrid floating point insert
			}

			if ( area_pb + area_cp + area_cb > area ) // we are certain that it is inside, but this is again testing to prevent future double data errors
			{
				return false;
			}

			return true;
		}

		// same thing as above, but in XZ
		public static bool BarycentricIsInside_XZ( YVector position_a, YVector position_b, YVector position_c, YVector test_position, double expansion_factor = 1 )
		{
			// Same test in XZ using Triangle_Area_XZ. expansion_factor is applied before the
			// degenerate check, so a factor of 0 or below rejects every point that is not a
			// vertex.
			if ( test_position.x < position_a.x && test_position.x < position_b.x && test_position.x < position_c.x )
			{
				return false;
			}

			if ( test_position.x > position_a.x && test_position.x > position_b.x && test_position.x > position_c.x )
			{
				return false;
			}

			if ( test_position.z < position_a.z && test_position.z < position_b.z && test_position.z < position_c.z )
			{
				return false;
			}

			if ( test_position.z > position_a.z && test_position.z > position_b.z && test_position.z > position_c.z )
			{
				return false;
			}

			if ( test_position.x == position_a.x && test_position.z == position_a.z )
			{
				return true;
			}

			if ( test_position.x == position_b.x && test_position.z == position_b.z )
			{
				return true;
			}

			if ( test_position.x == position_c.x && test_position.z == position_c.z )
			{
				return true;
			}

			double area = YVector.Triangle_Area_XZ( position_a, position_b, position_c ) * expansion_factor;

			if ( area <= 0 )
			{
				return false; // degenerate triangle
			}

			float area_pb = YVector.Triangle_Area_XZ( test_position, position_a, position_b );
			if ( area_pb > area )
			{
				return false;
			}

			float area_pc = YVector.Triangle_Area_XZ( test_position, position_b, position_c );
			if ( area_pc > area )
			{
				return false;
			}

			float area_pa = YVector.Triangle_Area_XZ( test_position, position_c, position_a );
			if ( area_pa > area )
			{
				return false;
			}

			if ( area_pb + area_pc + area_pa > area ) // we are certain that it is inside, but this is again testing to prevent future double data errors
			{
				return false;
			}

			return true;
		}

		public static YVector Cross_Line_Segments_2d_XY( YVector a, YVector b, YVector c, YVector d, bool is_within_segments = true )
		{
			// Calculate the direction vectors of the segments
			float dirX1 = b.x - a.x; float dirY1 = b.y - a.y;
			float dirX2 = d.x - c.x; float dirY2 = d.y - c.y;

			// Calculate the determinant
			float det = dirY1 * dirX2 - dirX1 * dirY2;

			// If the determinant is zero, the lines are parallel (no intersection)
			if ( det == 0 )
			{
				return new YVector( float.NaN, float.NaN, float.NaN, float.NaN );
			}

			// Calculate the relative position of the point of intersection
			float t = ((c.y - a.y) * dirX2 - (c.x - a.x) * dirY2) / det;
			// t runs along a to b and u along c to d, both 0 at the start points; (0,0)-(2,2)
			// against (0,2)-(2,0) gives det 8 and t = u = 0.5. The returned point averages the
			// positions computed from t and from u, (1,1) here, with z and w 0. With
			// is_within_segments false, the crossing of the infinite lines is returned for any t
			// and u.
			float u = (dirX1 * (c.y - a.y) - dirY1 * (c.x - a.x)) / det;

			if ( is_within_segments )
			{
				// Check if the point of intersection lies within both segments
				if ( t < 0 || u < 0 || t > 1 || u > 1 )
				{
					return new YVector( float.NaN, float.NaN, float.NaN, float.NaN );
				}
			}

			// Return the intersection point
			return new YVector( (a.x + dirX1 * t + (c.x + dirX2 * u) ) / 2.0f, (a.y + dirY1 * t + (c.y + dirY2 * u) ) / 2.0f, 0, 0 );
		}

		public static YVector Cross_Line_Segments_2d_XZ( YVector a, YVector b, YVector c, YVector d, bool is_within_segments = true )
		{
			// Calculate the direction vectors of the segments
			float dirX1 = b.x - a.x; float dirY1 = b.z - a.z;
			// Same computation with z in the role of y; the returned point has y and w set to 0.
			float dirX2 = d.x - c.x; float dirY2 = d.z - c.z;

			// Calculate the determinant
			float det = dirY1 * dirX2 - dirX1 * dirY2;

			// If the determinant is zero, the lines are parallel (no intersection)
			if ( det == 0 )
			{
				// Triangle_IsPositionInside_XZ tests float.IsNaN on x of this all-NaN result to
				// tell that an edge is not crossed.
				return new YVector( float.NaN, float.NaN, float.NaN, float.NaN );
			}

			// Calculate the relative position of the point of intersection
			float t = ((c.z - a.z) * dirX2 - (c.x - a.x) * dirY2) / det;
			float u = (dirX1 * (c.z - a.z) - dirY1 * (c.x - a.x)) / det;

			if ( is_within_segments )
			{
				// Check if the point of intersection lies within both segments
				if ( t < 0 || u < 0 || t > 1 || u > 1 )
				{
					return new YVector( float.NaN, float.NaN, float.NaN, float.NaN );
				}
			}

			// Return the intersection point
			return new YVector( (a.x + dirX1 * t + (c.x + dirX2 * u) ) / 2.0f, 0, (a.z + dirY1 * t + (c.z + dirY2 * u) ) / 2.0f, 0 );
		}

        public void Blend_Balanced_Self( YVector minus_one_value, YVector plus_one_value, float balance )
        {
			// NaN or zero balance leaves the vector unchanged. Negative balance blends toward
			// minus_one_value by its magnitude and positive toward plus_one_value, and anything
			// beyond ±1 becomes a full replacement: balance -0.25 with x = 0 and minus_one_value.x
			// = 8 gives 2. All four fields blend.
			if ( float.IsNaN( balance ) )
			{
                return;
			}

            if ( balance == 0f )
            {
                return;
            }

            if ( balance < 0f )
            {
                if ( balance < -1f )
                {
					balance = 1f;
                }
                else
                {
					balance = MathF.Abs( balance );
                }
				this.x = this.x * (1f-balance) + minus_one_value.x * balance;
				this.y = this.y * (1f-balance) + minus_one_value.y * balance;
				this.z = this.z * (1f-balance) + minus_one_value.z * balance;
				this.w = this.w * (1f-balance) + minus_one_value.w * balance;
				return;
			}
			if ( balance > 1f )
			{
				balance = 1f;
			}
            this.x = this.x * (1f-balance) + plus_one_value.x * balance;
            this.y = this.y * (1f-balance) + plus_one_value.y * balance;
            this.z = this.z * (1f-balance) + plus_one_value.z * balance;
            this.w = this.w * (1f-balance) + plus_one_value.w * balance;

        }

        // blends this XYZ to target
        public void Blend_XYZ_Self( YVector target, float target_alpha )
        {
			// target_alpha is not clamped: 0.5 moves halfway, 1 lands on the target and 2
			// overshoots; w is left alone.
			this.x += ( target.x - this.x ) * target_alpha;
			this.y += ( target.y - this.y ) * target_alpha;
			this.z += ( target.z - this.z ) * target_alpha;
        }



		public bool isNan()
		{
			// True when any of the four fields is NaN, so a vector with only w NaN counts as NaN
			// here but not in is_NaN_XYZ.
			if ( float.IsNaN( x ) )
			{
				return true;
			}
			if ( float.IsNaN( y ) )
			{
				return true;
			}
			if ( float.IsNaN( z ) )
			{
				return true;
			}
			if ( float.IsNaN( w ) )
			{
				return true;
			}

			return false;
		}

		public bool is_NaN_XYZ()
        {
			if ( float.IsNaN( x ) )
			{
				return true;
			}
			if ( float.IsNaN( y ) )
			{
				return true;
			}
			if ( float.IsNaN( z ) )
			{
				return true;
			}

			return false;
        }

		public bool isNan_XZ()
		{
			// Checks only the planar XZ fields.
			if ( float.IsNaN( x ) )
			{
				return true;
			}
			if ( float.IsNaN( z ) )
			{
				return true;
			}

			return false;
		}

		public static YVector Cross_XYZ( YVector a, YVector b )
		{
			// Right-handed cross product of x, y and z; w stays 0 from the default constructor.
			YVector r = new YVector();
			r.x = ( a.y * b.z ) - ( b.y * a.z );
			r.y = ( a.z * b.x ) - ( b.z * a.x );
			r.z = ( a.x * b.y ) - ( b.x * a.y );
			return r;
		}

		public static float Dot_XYZ( YVector a, YVector b )
		{
			return ( a.x * b.x ) + ( a.y * b.y ) + ( a.z * b.z );
		}


		public static float Clamp_Angular_Position_Normal_Range( float angle )
		{
			// Degrees into [0, 360] with 360 itself kept: 370 gives 10, 720 gives 0, -30 gives 330
			// and -360 gives 360. Clamp_Angle_To_0_360 differs at exactly 360, which it turns into
			// 0. NaN returns NaN.
			if ( float.IsNaN( angle ) )
			{
				return float.NaN;
			}
			if ( angle > 360 )
			{
				int b = (int)(angle / 360f);
				angle -= ( b * 360f );
			}
			else if ( angle < 0 )
			{
				int b = (int)(Math.Abs( angle ) / 360f);
				angle += ( b + 1 ) * 360f;
			}

			return angle;
		}

		public static float Get_Smallest_Angular_Distance_Delta_Degrees( float angle_one, float angle_two )
		{
			if ( float.IsNaN( angle_one ) )
			{
				return float.NaN;
			}
			if ( float.IsNaN( angle_two ) )
			{
				return float.NaN;
			}


			// Same choice as Get_Angle_Difference_Nearest_V2 but with NaN guards and the +360
			// candidate tried first: 10 to 350 gives -20.
			float ang_a= angle_two-angle_one;
			if (Math.Abs(angle_two + 360 - angle_one ) < Math.Abs( ang_a ) )
			{
				ang_a = angle_two + 360 - angle_one;
			}
			if (Math.Abs(angle_two - 360 - angle_one ) < Math.Abs( ang_a ) )
			{
				ang_a = angle_two - 360 - angle_one;
			}
			return ang_a;
		}

		// requires angles normalized to 0...360 domain. returns another angle, that is nearest and not equal, but equivalent to angle_two
        public static float Get_Nearest_Equivalent_Angle( float angle_one, float angle_two )
        {
			if ( float.IsNaN( angle_one ) )
			{
				return float.NaN;
			}
			if ( float.IsNaN( angle_two ) )
			{
				return float.NaN;
			}


			// Returns angle_two, angle_two + 360 or angle_two - 360, whichever lies closest to
			// angle_one, so angle_two itself comes back when it is already nearest: 350 and 10
			// give 370, while 10 and 20 give 20. Angular drag uses it so blending crosses the
			// 0/360 seam the short way.
			float ang_a= angle_two-angle_one;
			float ang_b = angle_two;


			if (Math.Abs(angle_two + 360 - angle_one ) < Math.Abs( ang_a ) )
			{
				ang_a = angle_two + 360 - angle_one;
				ang_b = angle_two + 360;
			}
			if (Math.Abs(angle_two - 360 - angle_one ) < Math.Abs( ang_a ) )
			{
				ang_a = angle_two - 360 - angle_one;
				ang_b = angle_two -360;
			}
			
			return ang_b;
        }

		public static YVector Project_Point_To_Segment_XYZ( YVector p, YVector a, YVector b, bool is_within_segment )
		{
			// Coincident endpoints return the NaN marker before any division.
			if ( a.x == b.x && a.y == b.y && a.z == b.z )
			{
				return YVector.Get_NaN();
			}
			YVector a0 = p.Sub( a );
			YVector b0 = p.Sub( b );
			a0.x = p.x - a.x;
			a0.y = p.y - a.y;
			a0.z = p.z - a.z;
			// a0 and b0 start from Sub, but their x, y and z are overwritten, leaving a0 = p - a
			// and b0 = b - a for the dot products.
			b0.x = b.x - a.x;
			b0.y = b.y - a.y;
			b0.z = b.z - a.z;
			float dotProduct = (a0.x * b0.x + a0.y * b0.y + a0.z * b0.z);
			float lengthSq = (b0.x * b0.x + b0.y * b0.y + b0.z * b0.z);
			if ( lengthSq == 0 )
			{
				return YVector.Get_NaN();
			}
			// factor is the projection parameter along a to b: a(0,0,0), b(10,0,0) and p(4,3,0)
			// give 0.4 and the point (4,0,0); p(12,1,0) gives 1.2, which is NaN when
			// is_within_segment is set and (12,0,0) otherwise. The result comes from
			// Transform_XYZ, so its w is 0.
			float factor = dotProduct / lengthSq;
			if ( is_within_segment )
			{
				if ( factor < 0.0f )
				{
					return YVector.Get_NaN();
				}
				if ( factor > 1.0f )
				{
					return YVector.Get_NaN();
				}
			}
			return a.Transform_XYZ( b, factor );
		}

		public static float Project_Point_To_Segment_XYZ_As_Alpha( YVector p, YVector a, YVector b )
		{
			// Same factor as Project_Point_To_Segment_XYZ, returned as a number and not
			// range-checked; coincident endpoints give NaN.
			if ( a.x == b.x && a.y == b.y && a.z == b.z )
			{
				return float.NaN;
			}
			YVector a0 = p.Sub( a );
			YVector b0 = p.Sub( b );
			a0.x = p.x - a.x;
			a0.y = p.y - a.y;
			a0.z = p.z - a.z;
			b0.x = b.x - a.x;
			b0.y = b.y - a.y;
			b0.z = b.z - a.z;
			float dotProduct = (a0.x * b0.x + a0.y * b0.y + a0.z * b0.z);
			float lengthSq = (b0.x * b0.x + b0.y * b0.y + b0.z * b0.z);
			if ( lengthSq == 0 )
			{
				return float.NaN;
			}
			float factor = dotProduct / lengthSq;
			return factor;
		}

		// project any point to line, and return UV map on line adn on distance to line
		public static YVector Project_Point_To_Segment_XYZ_As_UV( YVector p, YVector a, YVector b, YVector up )
		{
			// In the result, x is the factor along a to b and y is the distance from the line
			// divided by the segment length, signed by which side of direction × up the point lies
			// on. a(0,0,0), b(10,0,0) and up (0,1,0) make right (0,0,1), so p(4,0,2) gives (0.4,
			// 0.2). UnProject_Point_From_Segment_UV inverts it.
			float t = YVector.Project_Point_To_Segment_XYZ_As_Alpha( p, a, b );
			YVector closest = YVector.Mix( a, b, t );
			float distance = p.Distance_To_XYZ( closest );
			YVector u = up.Normalize_3D();
			YVector direction = b.Sub( a );
			YVector right = YVector.Cross_XYZ( direction.Normalize_3D(), u );
			right = right.Normalize_3D();
			YVector test = p.Sub( closest );
			YVector test_norm = test.Normalize_3D();
			float dot = YVector.Dot_XYZ( right, test_norm );
			if ( dot > 0 )
			{
				dot = 1.0f;
			}
			else
			{
				dot = -1.0f;
			}
			float v = (distance / direction.Length_XYZ()) * dot;
			return new YVector( t, v, 0, 0 );
		}

		public static YVector Project_Point_From_One_Segment_To_Another_XZ( YVector point, YVector segment_a_from, YVector segment_a_to, YVector segment_b_from, YVector segment_b_to, bool upscale )
        {
			// calculate UV on first segment
			YVector segment_direction = segment_a_to.Sub_XYZ( segment_a_from );
			// Expresses the point in segment A's own frame: u along its direction and v along its
			// right-hand perpendicular, both in units of A's length, since Dot_XYZ_With_Length
			// divides by the squared length and the right vector is as long as the direction in
			// XZ.
			YVector right_vect = YVector.Cross_Direction_Vector_Right_Side_XZ( segment_direction );

			YVector test_point_point = point.Sub_XYZ( segment_a_from );
			float u = segment_direction.Dot_XYZ_With_Length( test_point_point );
			float v = right_vect.Dot_XYZ_With_Length( test_point_point );

			YVector b_segment_direction = segment_b_to.Sub_XYZ( segment_b_from );
			YVector b_right_vect = YVector.Cross_Direction_Vector_Right_Side_XZ( b_segment_direction );
			YVector b_u = b_segment_direction.Scale( u );
			YVector b_v = b_right_vect.Scale( v );
			// Rebuilds the point on segment B with the same u and v, so sideways offsets scale
			// with B's length. A from (0,0,0) to (10,0,0) and point (5,0,-2) give u = 0.5, v =
			// 0.2; B from (0,0,0) to (0,0,20) then yields (4,0,10).
			return segment_b_from.Add_XYZ( b_u ).Add_XYZ( b_v );
        }

		// reproject UV mapped point on segment back to XYZ, scaling perpendicular direction by this vector length
		public static YVector UnProject_Point_From_Segment_UV( YVector uv, YVector a, YVector b, YVector up )
		{
			// Inverse of Project_Point_To_Segment_XYZ_As_UV: uv (0.4, 0.2) on a(0,0,0), b(10,0,0)
			// with up (0,1,0) gives (4,0,0) plus right (0,0,1) times 0.2 * 10, which is (4,0,2).
			// Mix and Add carry w along.
			YVector position = YVector.Mix( a, b, uv.x );
			YVector u = up.Normalize_3D();
			YVector direction = b.Sub( a );
			YVector right = YVector.Cross_XYZ( direction.Normalize_3D(), u );
			right = right.Normalize_3D();
			YVector projection = right.Scale( uv.y * direction.Length_XYZ() );
			return position.Add( projection );
		}

		public static YVector DecodeWEBColor( string web_color, float alpha_normalized = 1f, float bias = 0, bool normalized_range = false )
		{
			YVector latest_color=new YVector();

			// Alpha is stored on a 0 to 255 scale and truncated by the byte cast: alpha_normalized
			// 0.5 gives 127.
			latest_color.a=(byte)(255 * alpha_normalized);
			// Only the length is checked, so null throws NullReferenceException here, and a
			// non-hex character makes Convert.ToInt32 throw FormatException.
			if (web_color.Length == 7)
			{
				string colorStr = web_color.TrimStart( '#' ).ToUpper();

				string sR = colorStr[0] + colorStr[1].ToString();
				string sG = colorStr[2] + colorStr[3].ToString();
				string sB = colorStr[4] + colorStr[5].ToString();

				latest_color.r=(byte)Convert.ToInt32( sR, 16 );
				latest_color.g=(byte)Convert.ToInt32( sG, 16 );
				latest_color.b=(byte)Convert.ToInt32( sB, 16 );

				// bias in (0,1] moves each channel toward 255 by that fraction and bias in [-1,0)
				// toward 0: channel 100 becomes 177.5 with bias 0.5 and 50 with bias -0.5. Beyond
				// ±1 the colour becomes pure white or black. Results are left fractional, not
				// recast to bytes.
				if ( bias != 0 )
				{
					if ( bias > 0 )
					{
						if ( bias > 1 )
						{
							latest_color.r = 255;
							latest_color.g = 255;
							latest_color.b = 255;
						}
						else
						{
							float over = 255f * bias;
							latest_color.r = (latest_color.r * (255 - over) + 255f * over) / 255f;
							latest_color.g = (latest_color.g * (255 - over) + 255f * over) / 255f;
							latest_color.b = (latest_color.b * (255 - over) + 255f * over) / 255f;
						}
					}
					else // < 0
					{
						if ( bias < -1 )
						{
							latest_color.r = 0;
							latest_color.g = 0;
							latest_color.b = 0;
						}
						else
						{
							float over = -255f * bias;
							latest_color.r = (latest_color.r * (255 - over) + 0f * over) / 255f;
							latest_color.g = (latest_color.g * (255 - over) + 0f * over) / 255f;
							latest_color.b = (latest_color.b * (255 - over) + 0f * over) / 255f;
						}
					}
				}
			}
			else
			{
				// Any length other than 7 gives opaque magenta, whatever alpha_normalized is.
				latest_color.r = 255;
				latest_color.g = 0;
				latest_color.b = 255;
				latest_color.a = 255;
			}

			if ( normalized_range )
			{
				// Scale_Self divides all four fields, alpha included, into the 0 to 1 range.
				latest_color.Scale_Self( 1f/255f );
			}

			return latest_color;
		}

		// 2nd order Bezier
		public static YVector Bezier2_XYZ( YVector p1, YVector p2, YVector p3, float t )
		{
			// Quadratic Bezier weights (1-t)², 2(1-t)t and t²; p2 is the control point, t = 0
			// gives p1, t = 1 gives p3 and t = 0.5 gives 0.25·p1 + 0.5·p2 + 0.25·p3. w is 0.
			float t1 = (1f - t) * (1f - t);
			float t2 = 2f * (1f - t) * t;
			float t3 = t * t;

			return new YVector( t1 * p1.x + t2 * p2.x + t3 * p3.x,
				t1 * p1.y + t2 * p2.y + t3 * p3.y,
				t1 * p1.z + t2 * p2.z + t3 * p3.z,
				0 );
		}

		public static YVector_List Replace_Points_In_Loop_With_Smooth_Radius( YVector_List list, float radius, int segments, bool is_looped = true )
		{
			// null returns null and two or fewer points return a clone unchanged.
			if ( list == null )
			{
				return null;
			}
			if ( list.Count <= 2 )
			{
				return list.Clone();
			}

			YVector_List result = new YVector_List( 0 );
			// segment_factor is segments + 1 and feeds the edge-use limit below.
			float segment_factor = segments + 1f;

			int pass_end;
			int pass_start;
			// A loop visits every index with wrapped neighbours; an open list visits only indices
			// 1 to Count - 2.
			if ( is_looped )
			{
				pass_end = list.Count;
				pass_start = 0;
			}
			else
			{
				pass_end = list.Count - 1;
				pass_start = 1;
			}

			for ( int i = pass_start; i < pass_end; i++ )
			{
				YVector current = list.list[i];
				YVector next = list.list[(i + 1) % list.Count];
				YVector previous = list.list[(i - 1 + list.Count) % list.Count];

				YVector to_next = next.Sub( current );
				float next_length = to_next.Length_3D();
				// Each corner may cut at most length/2 · (sf/2)/(sf/2 + 0.5) into an edge, sf =
				// segments + 1, so two corners sharing an edge cannot overlap: segments 4 gives
				// 2.5/3 of half the edge, about 0.417 of its length.
				float next_limit = next_length / 2f * (segment_factor / 2f / (segment_factor / 2f + 0.5f));

				// In an open list the last visited corner is the only one using the final edge, so
				// it may cut into the whole length.
				if ( !is_looped && i == pass_end - 1 ) // fix for zero length lines...
				{
					next_limit = next_length;
				}

				float next_radius = radius;
				if ( next_limit < next_radius )
				{
					next_radius = next_limit;
				}

				// Normalising and then scaling places the cut points next_radius and
				// previous_radius away from the corner along each edge.
				to_next.Normalize_XYZ_Self();
				to_next = to_next.Scale( next_radius );

				YVector to_previous = previous.Sub( current );
				float previous_length = to_previous.Length_3D();
				float previous_limit = previous_length / 2f * (segment_factor / 2f / (segment_factor / 2f + 0.5f));

				if ( !is_looped && i == pass_start ) // fix for zero length lines...
				{
					previous_limit = previous_length;
				}

				float previous_radius = radius;
				if ( previous_limit < previous_radius )
				{
					previous_radius = previous_limit;
				}

				to_previous.Normalize_XYZ_Self();
				to_previous = to_previous.Scale( previous_radius );

				next = current.Add( to_next );
				previous = current.Add( to_previous );

				// Each corner is replaced by segments + 1 samples of a quadratic Bezier from the
				// previous cut, through the corner as control, to the next cut; segments 0 makes t
				// = 0/0, NaN.
				for ( int j = 0; j <= segments; j++ )
				{
					float t = (float)j / (float)segments;
					YVector point = YVector.Bezier2_XYZ( previous, current, next, t );
					result.list.Add( point );
				}
			}

			return result;
		}

		public static YVector_List Replace_Points_In_Loop_With_Smooth_Radiuses_XZ( YVector_List list, float radius_from, float radius_to, int segments, bool is_looped = true )
		{
			// Same null and short-list handling as the single-radius version.
			if ( list == null )
			{
				return null;
			}
			if ( list.Count <= 2 )
			{
				return list.Clone();
			}

			YVector_List result = new YVector_List( 0 );
			float segment_factor = segments + 1f;

			int pass_end;
			int pass_start;
			if ( is_looped )
			{
				pass_end = list.Count;
				pass_start = 0;
			}
			else
			{
				pass_end = list.Count - 1;
				pass_start = 1;
			}

			for ( int i = pass_start; i < pass_end; i++ )
			{
				YVector previous = list.list[(i - 1 + list.Count) % list.Count];
				YVector current = list.list[i];
				YVector next = list.list[(i + 1) % list.Count];

				// y is set to 0 on these local copies, so the output lies flat in XZ.
				previous.y = 0f;
				current.y = 0f;
				next.y = 0f;

				YVector to_next = next.Sub( current );
				float next_length = to_next.Length_3D();
				float next_limit = next_length / 2f * (segment_factor / 2f / (segment_factor / 2f + 0.5f));

				YVector from_previous = current.Sub( previous );
				float previous_length = from_previous.Length_3D();
				float previous_limit = previous_length / 2f * (segment_factor / 2f / (segment_factor / 2f + 0.5f));

				if ( !is_looped && i == pass_end - 1 ) // fix for zero length lines...
				{
					next_limit = next_length;
				}

				if ( !is_looped && i == pass_start ) // fix for zero length lines...
				{
					previous_limit = previous_length;
				}

				// The angle between incoming and outgoing directions is 0 on a straight run and pi
				// on a reversal; to_angle maps that to 1..0, so straight runs use radius_from,
				// reversals radius_to and a right angle the average of the two.
				YVector.Get_Angle_Between_Vectors_XZ( ref to_next, ref from_previous, out float angle );

				float to_angle = 1f - (angle / MathF.PI);
				float interpolated_radius = radius_from * to_angle + radius_to * (1f - to_angle);

				float next_radius = interpolated_radius;
				if ( next_limit < next_radius )
				{
					next_radius = next_limit;
				}

				to_next.Normalize_XYZ_Self();
				to_next = to_next.Scale( next_radius );

				float previous_radius = interpolated_radius;
				if ( previous_limit < previous_radius )
				{
					previous_radius = previous_limit;
				}

				from_previous.Normalize_XYZ_Self();
				from_previous = from_previous.Scale( previous_radius );

				next = current.Add( to_next );
				previous = current.Sub( from_previous );

				// Same Bezier sampling as the single-radius version, segments + 1 points per
				// visited corner.
				for ( int j = 0; j <= segments; j++ )
				{
					float t = (float)j / (float)segments;
					YVector point = YVector.Bezier2_XYZ( previous, current, next, t );
					result.list.Add( point );
				}
			}

			return result;
		}

		public static YVector_List Merge_Points_By_XZ_Distance_Adaptive( YVector_List list, float criteria )
		{
			try
			{
				// null or empty input gives an empty list, and a single point gives a clone.
				if ( list == null )
				{
					return new YVector_List( 0 );
				}

				if ( list.Count <= 0 )
				{
					return new YVector_List( 0 );
				}

				if ( list.Count <= 1 )
				{
					return list.Clone();
				}

				int best_index;
				float best_weight;
				int best_counter;
				YVector_List result = list.Clone();

				// Scores each point by the summed XZ distance to the other points within criteria.
				// Only a positive score can win, so points whose only neighbours coincide with
				// them exactly are never chosen, and best_index stays -1 once no point has a
				// distinct neighbour in range.
				void Find_The_Best_Index_And_Weight()
				{
					best_index = -1;
					best_weight = 0;
					best_counter = 0;

					for ( int i = 0; i < result.Count; i++ )
					{
						float weight = 0;
						int counter_sample = 0;

						YVector point1 = result.list[i];

						for ( int j = 0; j < result.Count; j++ )
						{
							if ( j == i )
							{
								continue;
							}

							YVector point2 = result.list[j];


							float span = point2.Distance_To_XZ( point1 );

							if ( span <= criteria )
							{
								weight += span;
								counter_sample++;
							}
						}

						if ( weight > best_weight ) // relative span from all points we are in
						{
							best_weight = weight;
							best_index = i;
							best_counter = counter_sample;
						}
					}
				}

				// Snaps every point within criteria of the best point onto it, the whole vector
				// including y, then calls Remove_Duplicated_Points_XZ on the result.
				void Replace_The_Best_Index()
				{
					YVector swarm = new YVector();
					float length = 0;

					YVector best_value = result.list[best_index];

					for ( int i = 0; i < result.Count; i++ )
					{
						YVector point = result.list[i];

						if ( point.Distance_To_XZ( best_value ) <= criteria )
						{
							float factor = 1;

							swarm = swarm.Add_XYZ( point.Scale_XYZ( factor ) );
							length += factor;
						}
					}

					swarm.Scale_XYZ( 1f / length );
					swarm.y = 0;
					swarm.w = 0;

					for ( int i = 0; i < result.Count; i++ )
					{
						if ( result.list[i].Distance_To_XZ( best_value ) <= criteria )
						{
							result.list[i] = best_value;
						}
					}


					result.Remove_Duplicated_Points_XZ();
				}

				// Repeats find and snap until no point has a distinct neighbour within criteria.
				// Points at x = 0, 1 and 1.5 with criteria 1 score 1, 1.5 and 0.5, so the point at
				// 1 wins and both others snap onto it.
				Find_The_Best_Index_And_Weight();
				while ( best_index >= 0 )
				{
					Replace_The_Best_Index();
					Find_The_Best_Index_And_Weight();
				}


				return result;
			}
			catch ( Exception e )
			{
				// Any failure is rethrown as a plain Exception whose message is the method name
				// followed by the original message.
				throw new Exception( "Merge_Points_By_XZ_Distance_Adaptive() - failed\n" + e.Message );
			}
		}

		public static YVector_List Replace_Sharp_Bends_With_Radius_XZ( YVector_List list, float angle, float radius, float radius_constraint, int max_iterations )
		{
			// Open polyline: the first and last points are copied as they are, and each inner
			// point is either kept or replaced by a fillet.
			YVector_List result = new YVector_List( 0 );

			if ( list.Count < 0 )
			{
				return result;
			}
			if ( list.Count <= 2 )
			{
				return list.Clone();
			}

			result.list.Add( list.list[0] );


			for ( int i = 1; i < list.Count - 1; i++ )
			{
				YVector v0 = list.list[i - 1];
				YVector v1 = list.list[i];
				YVector v4 = list.list[i + 1];

				YVector v21 = v1.Sub_XYZ( v0 );
				YVector v22 = v4.Sub_XYZ( v1 );

				float length0 = v21.Length_3D();
				float length1 = v22.Length_3D();
				v21.Normalize_XYZ_Self();
				v22.Normalize_XYZ_Self();
				// The fillet reaches rad along each neighbouring edge, limited by radius and by
				// each edge length divided by radius_constraint; radius_constraint 2 lets a fillet
				// use at most half of either edge.
				float rad = MathF.Min( length0 / radius_constraint, length1 / radius_constraint );
				rad = MathF.Min( rad, radius );


				// The turn angle in degrees divided by angle, truncated, gives the number of extra
				// samples: a 90 degree turn with angle 30 gives 3, and a 20 degree turn gives 0,
				// which keeps the point as it is.
				int iterations = (int)(Get_Smallest_Angle_Degrees_XZ( v21, v22 ) / angle);

				if ( iterations > 0 )
				{
					if ( iterations > max_iterations )
					{
						iterations = max_iterations;
					}

					YVector vert = v1;
					YVector v6 = vert.Add_XYZ( v22.Scale_XYZ( rad ) );
					YVector v7 = vert.Sub_XYZ( v21.Scale_XYZ( rad ) );

					// iterations + 2 points are emitted, from v7 behind the corner to v6 after it,
					// with the corner as Bezier control: 3 iterations give t = 0, 0.25, 0.5, 0.75
					// and 1.
					for ( int j = iterations + 1, k = 0; k <= j; k++ )
					{
						float t = (float)k / (float)j;
						YVector v5 = Bezier2_XYZ( v7, v1, v6, t );

						result.list.Add( v5 );
					}
				}
				else
				{
					result.list.Add( v1 );
				}
			}

			result.list.Add( list.list[list.Count - 1] );

			return result;
		}

		public static YVector_List Replace_Sharp_Bends_With_Radius_XZ_Loop( YVector_List list, float angle, float radius, float radius_constraint, int max_iterations )
		{
			YVector_List result = new YVector_List( 0 );

			if ( list.Count < 0 )
			{
				return result;
			}
			if ( list.Count <= 2 )
			{
				return list.Clone();
			}

			// Closed version: every point, first and last included, is treated as a corner with
			// wrapped neighbours, and nothing is copied separately.
			for ( int i = 0; i < list.Count; i++ )
			{
				int index_0 = (i - 1 + list.Count) % list.Count;
				int index_1 = (i + 0 + list.Count) % list.Count;
				int index_2 = (i + 1 + list.Count) % list.Count;

				YVector v0 = list.list[index_0];
				YVector v1 = list.list[index_1];
				YVector v4 = list.list[index_2];

				YVector v21 = v1.Sub_XYZ( v0 );
				YVector v22 = v4.Sub_XYZ( v1 );


				float length0 = v21.Length_3D();
				float length1 = v22.Length_3D();
				v21.Normalize_XYZ_Self();
				v22.Normalize_XYZ_Self();
				float rad = MathF.Min( length0 / radius_constraint, length1 / radius_constraint ); // short constraint on the same path
				rad = MathF.Min( rad, radius ); // slider constraint/configuration input constraint


				int iterations = (int)(Get_Smallest_Angle_Degrees_XZ( v21, v22 ) / angle);

				if ( iterations > 0 )
				{
					if ( iterations > max_iterations )
					{
						iterations = max_iterations;
					}

					YVector vert = v1;
					YVector v6 = vert.Add_XYZ( v22.Scale_XYZ( rad ) );
					YVector v7 = vert.Sub_XYZ( v21.Scale_XYZ( rad ) );

					for ( int j = iterations + 1, k = 0; k <= j; k++ )
					{
						float t = (float)k / (float)j;
						YVector v5 = Bezier2_XYZ( v7, v1, v6, t );

						result.list.Add( v5 );
					}
				}
				else
				{
					result.list.Add( v1 );
				}
			}

			return result;
		}
		public static YVector_List Shrink_Points_In_Loop( YVector_List list, float offset, YVector up )
		{
			YVector_List list2 = new YVector_List( 0 );

			// For each point, the normals up × outgoing and up × incoming are averaged, normalised
			// and scaled by offset. With up (0,1,0) an edge heading +x has normal (0,0,-1), so
			// whether a positive offset moves points inward depends on the loop's winding. At a 90
			// degree corner the point moves offset along the bisector, which shifts each edge by
			// about 0.707 · offset.
			YVector u = up.Normalize_3D();
			for ( int i = 0; i < list.list.Count; i++ )
			{
				YVector dir = list.list[i];
				YVector dir2 = list.list[(i + 1) % list.Count];
				YVector dir1 = list.list[(i - 1 + list.Count) % list.Count];
				YVector v2 = dir2.Sub( dir );
				v2.Normalize_XYZ_Self();
				YVector v3 = dir.Sub( dir1 );
				v3.Normalize_XYZ_Self();
				YVector cross_d1 = YVector.Cross_XYZ( u, v2 ).Normalize_3D();
				YVector cross_d2 = YVector.Cross_XYZ( u, v3 ).Normalize_3D();
				YVector cross_d3 = cross_d1.Add( cross_d2 );
				cross_d3.Normalize_XYZ_Self();
				cross_d3 = cross_d3.Scale( offset );
				YVector new_dir = dir.Add( cross_d3 );
				list2.list.Add( new_dir );
			}

			return list2;
		}


        public static YVector_List Shrink_Points_In_Loop_Direct_Straight_Vectors_XZ( YVector_List list, float offset )
        {
            YVector_List list2 = new YVector_List( 0 );

			for ( int i = 0; i < list.list.Count; i++ )
            {
                // Neighbour lookup is left to By_Index, which receives i - 1 and i + 1 unwrapped
                // at the ends.
                YVector dir1 = list.By_Index( i - 1 );
                YVector dir = list.By_Index( i );
                YVector dir2 = list.By_Index( i + 1 );
                float y_vert = dir.y;
				dir1.y = 0;
				dir.y = 0;
				dir2.y = 0;

                YVector direction = dir.Sub_XYZ( dir1 );
                direction = direction.Normalize_XYZ();

                YVector ahead_direction = dir2.Sub_XYZ( dir );
                ahead_direction = ahead_direction.Normalize_XYZ();

                // The sum of the unit incoming and outgoing directions is the corner's mean
                // heading; Rotate_AY_3D by pi/2 turns it into (-z, x), and scaling by -offset
                // gives the right-hand side, so a positive offset moves points right of the travel
                // direction: a run heading +z moves toward +x.
                YVector add_direction = direction.Add_XYZ( ahead_direction );
                add_direction = add_direction.Normalize_XYZ();

                add_direction = add_direction.Rotate_AY_3D( Math.PI / 2d );
                add_direction = add_direction.Scale_XYZ( -offset );

                YVector new_dir = dir.Add( add_direction );
				// y is flattened for the direction math and then restored from the original point.
				new_dir.y = y_vert;

                list2.list.Add( new_dir );

            }

            return list2;
        }

        public static YVector_List Shrink_Points_In_Loop_Direct_Straight_Vectors_XZ_Overlap_Controlled( YVector_List list, float offset, float min_offset )
        {
            YVector_List list2 = new YVector_List( 0 );

			for ( int i = 0; i < list.list.Count; i++ )
            {
                YVector dir1 = list.By_Index( i - 1 );
                YVector dir = list.By_Index( i );
                YVector dir2 = list.By_Index( i + 1 );
                float y_vert = dir.y;
				dir1.y = 0;
				dir.y = 0;
				dir2.y = 0;

                YVector direction = dir.Sub_XYZ( dir1 );
                direction = direction.Normalize_XYZ();

                YVector ahead_direction = dir2.Sub_XYZ( dir );
                ahead_direction = ahead_direction.Normalize_XYZ();

                YVector add_direction = direction.Add_XYZ( ahead_direction );
                add_direction = add_direction.Normalize_XYZ();

                add_direction = add_direction.Rotate_AY_3D( Math.PI / 2d );
				float offs = -offset;
				// a is the cosine of the turn between incoming and outgoing headings, and b = (1 +
				// a)/2 runs from 1 on a straight run to 0 on a reversal. The applied amount blends
				// -offset with min_offset by b: offset 2 and min_offset 0.5 at a 90 degree turn
				// give -2·0.5 + 0.5·0.5 = -0.75.
				float a = direction.x * ahead_direction.x + direction.z * ahead_direction.z;
				float b = 1f + a;
				b/= 2f;
				offs = offs * b + min_offset * (1f- b);
                add_direction = add_direction.Scale_XYZ( offs );

                YVector new_dir = dir.Add( add_direction );
				new_dir.y = y_vert;

                list2.list.Add( new_dir );

            }

            return list2;
        }
		

		/// <summary>
		/// The u and v weights are clamped one at a time, and a sum above 1 is moved onto the
		/// v2-v3 edge. A degenerate triangle makes invDenom infinite.
		/// </summary>
		public static YVector Get_Nearest_Point_In_Triangle_XYZ( YVector v1, YVector v2, YVector v3, YVector point )
		{
			YVector edge1 = v2.Sub_XYZ( v1 );
			YVector edge2 = v3.Sub_XYZ( v1 );
			YVector edge3 = point.Sub_XYZ( v1 );

			// Get barycentric coordinates
			float dot11 = YVector.Dot_XYZ( edge1, edge1 );
			// u and v solve the 2×2 normal equations for point - v1 in the basis edge1, edge2,
			// which also projects the point onto the triangle's plane: v1(0,0,0), v2(1,0,0),
			// v3(0,1,0) and point (0.2,0.3,5) give u = 0.2, v = 0.3 and the result (0.2,0.3,0).
			float dot12 = YVector.Dot_XYZ( edge1, edge2 );
			float dot13 = YVector.Dot_XYZ( edge1, edge3 );
			float dot22 = YVector.Dot_XYZ( edge2, edge2 );
			float dot23 = YVector.Dot_XYZ( edge2, edge3 );
			float invDenom = 1.0f / (dot11 * dot22 - dot12 * dot12);
			float u = (dot22 * dot13 - dot12 * dot23) * invDenom;
			float v = (dot11 * dot23 - dot12 * dot13) * invDenom;

			// Clamp u and v to ensure the point lies within the triangle
			u = (float)Math.Clamp( u, 0.0f, 1.0f );
			v = (float)Math.Clamp( v, 0.0f, 1.0f );
			// Point (2,2,0) clamps to u = v = 1; their sum exceeds 1, so it is projected onto the
			// edge from v2 to v3 instead, with t = 0.5, giving (0.5,0.5,0).
			if ( u + v > 1.0f )
			{
				YVector edge4 = v3.Sub_XYZ( v2 );
				float t = Math.Clamp( YVector.Dot_XYZ( edge4, point.Sub_XYZ( v2 ) ) / YVector.Dot_XYZ( edge4, edge4 ), 0.0f, 1.0f );
				u = 1.0f - t;
				v = t;
			}

			// Calculate the projected point
			YVector projectedPoint = v1.Add_XYZ( edge1.Scale_XYZ( u ).Add_XYZ( edge2.Scale_XYZ( v ) ) );

			return projectedPoint;
		}

		// this functions was made to prevent ping-pong of exponentially-smooth value with fixed drag controller. it allows to scale-out of smoothing when it is too fast.
		public static float Drag_Value_In_Timely_Manner_Simple_Linear( float existing_value, float new_value, float time_interval_seconds, float drag_factor, float min_drag = 0.0001f, float max_drag = 0.9999f )
		{
			// NaN in either value makes the other one win, and only two NaNs give NaN.
			if ( float.IsNaN( existing_value ) )
			{
				if ( float.IsNaN( new_value ) )
				{
					return float.NaN;
				}
				return new_value;
			}
			if ( float.IsNaN( new_value ) )
			{
				return existing_value;
			}

			// A NaN drag_factor or time_interval_seconds is replaced by 1 before the two are
			// multiplied.
			if ( float.IsNaN( drag_factor ) )
			{
				drag_factor = 1f;
			}
			if ( float.IsNaN( time_interval_seconds ) )
			{
				time_interval_seconds = 1f;
			}

			// drag is the fraction moved toward new_value, clamped to [min_drag, max_drag], so
			// with the defaults the result moves a little and never lands fully on new_value:
			// existing 10, new 20, factor 5 and interval 0.02 give drag 0.1 and 11; an interval of
			// 1 gives drag 5, clamped to 0.9999, and about 19.999.
			float drag = drag_factor * time_interval_seconds;


			if ( drag < min_drag )
			{
				drag = min_drag;
			}
			if ( drag > max_drag )
			{
				drag = max_drag;
			}
			float drag_inv = 1f - drag;

			return existing_value * drag_inv + new_value * drag;
		}

        // this functions was made to prevent ping-pong of exponentially-smooth value with fixed drag controller. it allows to scale-out of smoothing when it is too fast.
        public static double Drag_Value_In_Timely_Manner_Simple_Linear_D( double existing_value, double new_value, double time_interval_seconds, double drag_factor, double min_drag = 0.0001, double max_drag = 0.9999f )
        {
			// Double version of the linear drag with the same NaN and clamping rules; its max_drag
			// default is the float literal 0.9999f widened to double.
			if ( double.IsNaN( existing_value ) )
			{
				if ( double.IsNaN( new_value ) )
				{
					return double.NaN;
				}
				return new_value;
			}
			if ( double.IsNaN( new_value ) )
			{
				return existing_value;
			}

			if ( double.IsNaN( drag_factor ) )
			{
				drag_factor = 1;
			}
			if ( double.IsNaN( time_interval_seconds ) )
			{
				time_interval_seconds = 1;
			}

			double drag = drag_factor * time_interval_seconds;


			if ( drag < min_drag )
			{
				drag = min_drag;
			}
			if ( drag > max_drag )
			{
				drag = max_drag;
			}
			double drag_inv = 1 - drag;

			return existing_value * drag_inv + new_value * drag;
        }

		public static float Drag_Value_In_Timely_Manner_Simple_Angular( float existing_value, float new_value, float time_interval_seconds, float drag_factor, float min_drag = 0.0001f, float max_drag = 0.9999f )
		{
			if ( float.IsNaN( existing_value ) )
			{
				if ( float.IsNaN( new_value ) )
				{
					return float.NaN;
				}
				return new_value;
			}
			if ( float.IsNaN( new_value ) )
			{
				return existing_value;
			}

			if ( float.IsNaN( drag_factor ) )
			{
				drag_factor = 1f;
			}
			if ( float.IsNaN( time_interval_seconds ) )
			{
				time_interval_seconds = 1f;
			}

			float drag = drag_factor * time_interval_seconds; 


			if ( drag < min_drag )
			{
				drag = min_drag;
			}
			if ( drag > max_drag )
			{
				drag = max_drag;
			}
			float drag_inv = 1f - drag;



			// new_value is replaced by its equivalent nearest existing_value, in degrees, so the
			// blend crosses the 0/360 seam the short way: existing 350, new 10 and drag 0.5 give
			// 360. The result is not wrapped back into 0..360.
			float newer_value = YVector.Get_Nearest_Equivalent_Angle( existing_value, new_value );

			return existing_value * drag_inv + newer_value * drag;
		}


        public static float Get_Isosceles_Triangle_Base_Size_By_Height_And_Angle( float height, float angle_degrees )
		{
			// angle_degrees is the apex angle, so the base is 2 · height · tan(angle/2): height 1
			// and 90 degrees give 2.
			return (float)(2 * height * Math.Tan( angle_degrees * Math.PI / 180.0 / 2.0 ));
		}


}
