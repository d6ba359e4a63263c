/*
 * A mutable double-precision four-component struct used as a 3D or 4D point, an angle triple, or a
 * 2D texture coordinate, together with static geometry helpers. Several vector-returning methods
 * work on x, y and z only and set w to 0, while Distance, Add_XYZW, Scale_XYZW_Self and
 * Divide_By_VectorD_Self_Safe include w. The geometry helpers report "no result" by returning an
 * all-NaN vector rather than throwing, and the is_NaN_* and isNumber checks let callers detect
 * that state. The barycentric and triangle helpers first reject points outside the triangle's
 * bounding box, then use area or cross-product tests built on the segment helpers at the end of
 * the struct.
 */
using System;

using System.Linq;



/// <summary>
/// Because this is a struct, it is copied on assignment and when passed, so mutating methods such
/// as Scale_XYZW_Self or Limit_x change only the variable they are called on, not, for example, an
/// element read out of a List.
/// </summary>
public struct YVectorD{


    /// <summary>
    /// Plain public fields with no validation; any of them may hold NaN or infinity, which the
    /// checks below detect.
    /// </summary>
    public double x;
    public double y;
    public double z;
    public double w;





    /// <summary>
    /// Single-precision views of the components for APIs that take float; the cast loses precision,
    /// and a magnitude beyond float's range becomes infinity.
    /// </summary>
    public float xf => (float)x;
    public float yf => (float)y;
    public float zf => (float)z;
    public float wf => (float)w;



    //===============================
    public double angle_azimuth{
        // angle_azimuth, angle_incline and angle_roll are plain aliases of x, y and z with no unit
        // conversion or wrapping, so setting an angle overwrites the matching coordinate.
        get { return x; }
        set { x = value;}
    }
    public double angle_incline{
        get { return y; }
        set { y = value;}
    }
    public double angle_roll{
        get { return z; }
        set { z = value;}
    }
    //===============================
    
    public YVectorD Add_XYZ(YVectorD other_vector) => new YVectorD() {
        x = this.x + other_vector.x,
        y = this.y + other_vector.y,
        z = this.z + other_vector.z,
        w = 0
    };

    /// <summary>
    /// Like Add_XYZ above, this returns a new vector and sets w to 0 rather than scaling it; use
    /// Scale_XYZW_Self to scale all four components in place.
    /// </summary>
    public YVectorD Scale_XYZ(double scale) => new YVectorD() {
        x = this.x * scale,
        y = this.y * scale,
        z = this.z * scale,
        w = 0
    };



    /// <summary>
    /// True for NaN and for positive or negative infinity, so in practice it means "not a finite
    /// number"; the method is_NaN_X further down tests NaN only.
    /// </summary>
    public bool is_NaN_x => 

        double.IsNaN(x) ||
        double.IsInfinity(x) ||
        double.IsNegativeInfinity(x);
    
    public bool is_NaN_angle_azimuth => is_NaN_x;
    


    public bool is_NaN_y => 
        double.IsNaN(y) ||
        double.IsInfinity(y) ||
        double.IsNegativeInfinity(y);


    public bool is_NaN_z => 


        double.IsNaN(z) ||
        double.IsInfinity(z) ||
        double.IsNegativeInfinity(z);






    /// <summary>
    /// Short-circuits on the first non-finite component among x, y and z; w is not checked, so a
    /// vector whose only bad value is w still counts as valid in is_Valid_xyz.
    /// </summary>
    public bool is_NaN_xyz{
        get{
            if(is_NaN_x)return true;
            if(is_NaN_y)return true;
            if(is_NaN_z)return true;
            return false;
        }
    }

    public bool is_Valid_xyz => !is_NaN_xyz;



    public bool is_NaN_w => 

        double.IsNaN(w) ||
        double.IsInfinity(w) ||
        double.IsNegativeInfinity(w);
        


    /// <summary>
    /// Static counterpart of the is_NaN_* properties with the opposite sense: true only for finite
    /// values, so 3.5 gives true while NaN and either infinity give false.
    /// </summary>
    public static bool isNumber(double value)
    {
        if (double.IsNaN(value))
            return false;
        if (double.IsInfinity(value))
            return false;
        if (double.IsNegativeInfinity(value))
            return false;
        return true;
    }

    /// <summary>
    /// Replaces each non-finite component, infinities included, with 0 in place and leaves finite
    /// ones alone.
    /// </summary>
    public void Convert_NaN_To_Zero(){
        if(!YVectorD.isNumber(x))x = 0;
        if(!YVectorD.isNumber(y))y = 0;
        if(!YVectorD.isNumber(z))z = 0;
        if(!YVectorD.isNumber(w))w = 0;
    }


    /// <summary>
    /// Maps longitude and latitude in radians plus a height in km onto a sphere, with y as the
    /// polar axis and the result in km. Example: longitude 0, latitude 0, elevation 0 gives (0, 0,
    /// -6371.0088); longitude π/2 at latitude 0 gives about (6371.0088, 0, 0); latitude π/2 gives
    /// (0, 6371.0088, 0) for any longitude. w is always 0.
    /// </summary>
    public static YVectorD WGS84_Geo_To_Glo_Spherical_Km(
        double 
        longitude_radians, 
        double 
        latitude_radians,
        double 
        elevation_km
        ){



        // The sphere radius in km, to which elevation_km is added so that a height moves the point
        // radially.
        double a = 6371.0088;
        return new YVectorD() {
            x = (a+elevation_km) * Math.Sin(longitude_radians) * Math.Cos(latitude_radians),
            y = (a+elevation_km) * Math.Sin(latitude_radians),
            z = -(a+elevation_km) * Math.Cos(longitude_radians) * Math.Cos(latitude_radians),
            w = 0
        };  

    }
    
    
    /// <summary>
    /// Degree wrapper around WGS84_Get_Km_Span_Radians: converts both inputs to radians and the x
    /// and y outputs back to degrees, so at the equator the y span comes out near 0.008993 degrees
    /// per km. z and w stay 0.
    /// </summary>
    public static YVectorD WGS84_Get_Km_Span_Degrees(
        double 
        longitude_degrees, 
        double 
        latitude_degrees
        ) {
        YVectorD span_radians = WGS84_Get_Km_Span_Radians(longitude_degrees * (Math.PI / 180),latitude_degrees * (Math.PI / 180));
        span_radians.x = span_radians.x * (180 / Math.PI);
        span_radians.y = span_radians.y * (180 / Math.PI);

        return span_radians;

    }

    /// <summary>
    /// Returns how many radians of longitude (x) and latitude (y) span one km at the given
    /// location, found by measuring straight-line chords between sphere points from
    /// WGS84_Geo_To_Glo_Spherical_Km rather than by a closed formula.
    /// </summary>
    public static YVectorD WGS84_Get_Km_Span_Radians(
        double 
        longitude_radians, 
        double 
        latitute_radian
        ){
        WGS84_Geo_To_Glo_Spherical_Km(longitude_radians,latitute_radian,0);

        //WGS84 y span ===========
        double d_y;
        {
            // Starts with a probe half-width of 0.1 degree. Each pass measures the chord d between
            // the points at plus and minus radian_offset in latitude and divides the offset by d,
            // rescaling it so that the chord approaches 1 km.
            double radian_offset = 0.1 * (Math.PI / 180);
            YVectorD forward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians,latitute_radian+radian_offset,0);
            YVectorD backward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians,latitute_radian-radian_offset,0);

            double d;    


            d = Distance_XYZ(forward,backward);

            // Example: 0.1 degree is about 0.0017453 rad, the chord is about 2 × 6371.0088 ×
            // 0.0017453 ≈ 22.24 km, so the offset becomes about 7.848e-5 rad and the next chord is
            // already very close to 1 km.
            radian_offset = radian_offset / d;

            forward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians,latitute_radian+radian_offset,0);
            backward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians,latitute_radian-radian_offset,0);
            d = Distance_XYZ(forward,backward);

            // The second and third passes correct the small gap between chord and arc, so after
            // three passes radian_offset is the half-width whose chord is very close to 1 km.
            radian_offset = radian_offset / d;

            forward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians,latitute_radian+radian_offset,0);
            backward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians,latitute_radian-radian_offset,0);
            d = Distance_XYZ(forward,backward);


            radian_offset = radian_offset / d;


            d_y = radian_offset;
        }
        //WGS84 y span ===========





        //WGS84 x span ===========
        double d_x;
        {
            // Same three-pass rescaling as the y span, but probing longitude; here the chord is
            // shortened by cos(latitude), and near the poles it approaches zero, so the division
            // makes the span very large.
            double radian_offset = 0.1 * (Math.PI / 180);
            YVectorD forward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians+radian_offset,latitute_radian,0);
            YVectorD backward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians-radian_offset,latitute_radian,0);

            double d;    
            d = Distance_XYZ(forward,backward);

            radian_offset = radian_offset / d;

            forward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians+radian_offset,latitute_radian,0);
            backward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians-radian_offset,latitute_radian,0);
            d = Distance_XYZ(forward,backward);

            radian_offset = radian_offset / d;

            forward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians+radian_offset,latitute_radian,0);
            backward = WGS84_Geo_To_Glo_Spherical_Km(longitude_radians-radian_offset,latitute_radian,0);
            d = Distance_XYZ(forward,backward);

            radian_offset = radian_offset / d;




            // Like d_y, this is a half-width; the return doubles both. At the equator that gives
            // about 1.5696e-4 rad per km on each axis, and away from it x grows roughly as
            // 1/cos(latitude), for example about 3.14e-4 at 60 degrees, while y stays near
            // 1.5696e-4.
            d_x = radian_offset;
        }
        //WGS84 x span ===========

        return new YVectorD()
        {
            x = d_x*2,
            y = d_y*2
        };

    }
    


    /// <summary>
    /// Euclidean distance over all four components; Distance_XYZ ignores w and Distance_XY also
    /// ignores z. Example: (0,0,0,0) to (3,4,0,12) gives 13 here but 5 from Distance_XYZ.
    /// </summary>
    public static double Distance(YVectorD first, YVectorD second){
        double dx = second.x - first.x;
        double dy = second.y - first.y;
        double dz = second.z - first.z;
        double dw = second.w - first.w;
        return Math.Sqrt(dx*dx + dy*dy + dz*dz + dw*dw);
    }

    public static double Distance_XYZ(YVectorD first, YVectorD second){
        double dx = second.x - first.x;
        double dy = second.y - first.y;
        double dz = second.z - first.z;

        return Math.Sqrt(dx*dx + dy*dy + dz*dz);
    }
    
    public static double Distance_XY(YVectorD first, YVectorD second){
        double dx = second.x - first.x;
        double dy = second.y - first.y;

        return Math.Sqrt(dx*dx + dy*dy);
    }

    /// <summary>
    /// Scales in place with w included, unlike Scale_XYZ, which returns a copy with w cleared;
    /// YVectorDList.Get_Average_XYZW uses it to divide the sum.
    /// </summary>
    public void Scale_XYZW_Self(double factor){
        this.x = this.x * factor;
        this.y = this.y * factor;
        this.z = this.z * factor;
        this.w = this.w * factor;
    }

    /// <summary>
    /// Assigns all four components at once; when z and w are omitted they are reset to 0, not kept.
    /// </summary>
    public void Set_Values(double xx, double yy, double zz = 0, double ww = 0)
    {
        x = xx;
        y = yy;
        z = zz;
        w = ww;
    }


    /// <summary>
    /// Puts the vector into the all-NaN "no value" state that the is_NaN checks detect; Set_NaN_xyz
    /// leaves w untouched.
    /// </summary>
    public void Set_NaN(){
        x = double.NaN;
        y = double.NaN;
        z = double.NaN;
        w = double.NaN;
    }
    public void Set_NaN_xyz(){
        x = double.NaN;
        y = double.NaN;
        z = double.NaN;
    }

    /// <summary>
    /// Linear blend toward target_value: alpha 0 keeps x and alpha 1 gives the target, while values
    /// outside 0..1 are not clamped and extrapolate. Example: x = 10, target 20, alpha 0.25 gives
    /// 12.5.
    /// </summary>
    public void Morph_To_x(double target_value, double alpha){
        this.x = this.x * (1-alpha) + target_value * alpha;
    }
    public void Morph_To_y(double target_value, double alpha){
        this.y = this.y * (1-alpha) + target_value * alpha;
    }
    public void Morph_To_z(double target_value, double alpha){
        this.z = this.z * (1-alpha) + target_value * alpha;
    }
    public void Morph_To_w(double target_value, double alpha){
        this.w = this.w * (1-alpha) + target_value * alpha;
    }

    /// <summary>
    /// Blends x, y and z toward other_vector with the same formula and returns a new vector with w
    /// set to 0; this vector is not changed.
    /// </summary>
    public YVectorD Morph_To_XYZ(YVectorD other_vector, double alpha) => new YVectorD() {
        x = this.x * (1-alpha) + other_vector.x * alpha,
        y = this.y * (1-alpha) + other_vector.y * alpha,
        z = this.z * (1-alpha) + other_vector.z * alpha,
        w = 0
    };



    /// <summary>
    /// Checks NaN only, unlike the is_NaN_x property, which also treats infinities as invalid;
    /// is_NaN_XY and is_NaN_XZ follow the same NaN-only rule.
    /// </summary>
    public bool is_NaN_X()=>double.IsNaN(x);
    
    
    public bool is_NaN_XY(){
        if(double.IsNaN(x))return true;
        if(double.IsNaN(y))return true;
        return false;
    }
    
    public bool is_NaN_XZ(){
        if(double.IsNaN(x))return true;
        if(double.IsNaN(z))return true;
        return false;
    }


    /// <summary>
    /// Exact floating-point equality on the two components with no tolerance; a NaN component never
    /// compares equal, so vectors containing NaN never match.
    /// </summary>
    public bool is_The_Same_XZ(YVectorD test){
        if(x==test.x && z==test.z)return true;
        return false; 
    }

    public bool is_The_Same_XY(YVectorD test){
        if(x==test.x && y==test.y)return true;
        return false; 
    }






    /// <summary>
    /// Only x is required, and y, z and w default to 0; new YVectorD() with no arguments gives the
    /// all-zero vector.
    /// </summary>
    public YVectorD(double x,double y = 0,double z = 0,double w = 0){this.x = x; this.y = y; this.z = z; this.w = w;}




    /// <summary>
    /// Ignores a NaN operand and returns the other, so NaN acts as "no value yet" when accumulating
    /// bounds, and two NaNs give NaN; Math.Min alone would return NaN as soon as either side is
    /// NaN.
    /// </summary>
    public static double Min_Value_Safe(double value1, double value2){
        if(double.IsNaN(value1))return value2;
        if(double.IsNaN(value2))return value1;

        return Math.Min(value1,value2);
    }

    public static double Max_Value_Safe(double value1, double value2){
        if(double.IsNaN(value1))return value2;
        if(double.IsNaN(value2))return value1;


        return Math.Max(value1,value2);
    }

    /// <summary>
    /// Componentwise NaN-skipping minimum against the given values, which lets a bounding box grow
    /// from an all-NaN start; the result's w is 0 through the constructor default, and Max_XYZ_Safe
    /// works the same way.
    /// </summary>
    public YVectorD Min_XYZ_Safe(double x, double y, double z) => new YVectorD(
        Min_Value_Safe(this.x,x),Min_Value_Safe(this.y,y),Min_Value_Safe(this.z,z)
        );
    
    public YVectorD Max_XYZ_Safe(double x, double y, double z) => new YVectorD(
        Max_Value_Safe(this.x,x),Max_Value_Safe(this.y,y),Max_Value_Safe(this.z,z)
        );
    

    /// <summary>
    /// Static four-component sum, unlike the instance Add_XYZ, which drops w.
    /// </summary>
    public static YVectorD Add_XYZW(YVectorD first, YVectorD second) => new YVectorD() {
        x = first.x + second.x,
        y = first.y + second.y, 
        z = first.z + second.z,
        w = first.w + second.w,
    };

    /// <summary>
    /// Clamps x into [min_value, max_value] in place. If min_value exceeds max_value the lower
    /// check wins, so x = 5 with min 10 and max 0 gives 10. A NaN x fails both comparisons and
    /// stays NaN.
    /// </summary>
    public void Limit_x(double min_value,double max_value){
        if(this.x < min_value){
            this.x = min_value;
            return;
        }

        if(this.x > max_value){
            this.x = max_value;
            return;
        }
    }
    public void Limit_y(double min_value,double max_value){
        if(this.y < min_value){
            this.y = min_value;
            return ;
        }

        if(this.y > max_value){
            this.y = max_value;
            return ;
        }
    }
    public void Limit_z(double min_value,double max_value){
        if(this.z < min_value){
            this.z = min_value;
            return ;
        }

        if(this.z > max_value){
            this.z = max_value;
            return ;
        }
    }
    public void Limit_w(double min_value,double max_value){
        if(this.w < min_value){
            this.w = min_value;
            return;
        }

        if(this.w > max_value){
            this.w = max_value;
            return;
        }
    }




    /// <summary>
    /// This is used to determine, how certain position belongs to certain texture mesh UV coordinates. 
    /// Takes X and Y from a given vectors, to satisfy that is about a second dimension, only for UV dimensions.
    /// Allows a certain test position to test against mesh without actual finding a precise UV piece on the UV mesh first (saving processor cycles).
    /// </summary>
    public static bool isBarycentric_UV_XY(YVectorD position_a, YVectorD position_b, YVectorD position_c,YVectorD test_position, double allowance_factor = 1.0001){

        // Cheap bounding-box rejection: if the test point lies strictly beyond all three corners
        // on one side in x, or in y, it cannot be inside. A point exactly on the box edge goes on
        // to the area test.
        if(
            (test_position.x < position_a.x) && 
            (test_position.x < position_b.x) && 
            (test_position.x < position_c.x) 
        ){
            return false;
        }

        if(
            (test_position.x > position_a.x) && 
            (test_position.x > position_b.x) && 
            (test_position.x > position_c.x) 
        ){
            return false;
        }



        if(
            (test_position.y < position_a.y) && 
            (test_position.y < position_b.y) && 
            (test_position.y < position_c.y) 
        ){
            return false;
        }

        if(
            (test_position.y > position_a.y) && 
            (test_position.y > position_b.y) && 
            (test_position.y > position_c.y) 
        ){
            return false;
        }






        // The distances from the test point to each corner, together with the three side lengths
        // below, feed Heron's formula, which gives a triangle's area from its side lengths alone.
        double distance_to_a = Math.Sqrt(
            (test_position.x - position_a.x) * (test_position.x - position_a.x) + 
            (test_position.y - position_a.y) * (test_position.y - position_a.y)
        );
        double distance_to_b = Math.Sqrt(
            (test_position.x - position_b.x) * (test_position.x - position_b.x) + 
            (test_position.y - position_b.y) * (test_position.y - position_b.y)
        );
        double distance_to_c = Math.Sqrt(
            (test_position.x - position_c.x) * (test_position.x - position_c.x) + 
            (test_position.y - position_c.y) * (test_position.y - position_c.y)
        );




        double distance_triangle_ab = Math.Sqrt(
            (position_a.x - position_b.x) * (position_a.x - position_b.x) + 
            (position_a.y - position_b.y) * (position_a.y - position_b.y)
        );
        double distance_triangle_bc = Math.Sqrt(
            (position_b.x - position_c.x) * (position_b.x - position_c.x) + 
            (position_b.y - position_c.y) * (position_b.y - position_c.y)
        );
        double distance_triangle_ca = Math.Sqrt(
            (position_c.x - position_a.x) * (position_c.x - position_a.x) + 
            (position_c.y - position_a.y) * (position_c.y - position_a.y)
        );

        // _p is the semi-perimeter and full_side is the whole triangle's area by Heron's formula;
        // Math.Abs keeps the square root defined when rounding drives the product slightly below
        // zero for a very flat triangle.
        double _p = (distance_triangle_ab + distance_triangle_bc + distance_triangle_ca) * 0.5;

        double full_side = Math.Sqrt(Math.Abs(_p * (_p - distance_triangle_ab) * (_p - distance_triangle_bc)* (_p - distance_triangle_ca)));



        // A zero area, for example when two corners coincide, would make every weight a division
        // by zero, so such a triangle is treated as containing nothing.
        if(full_side <= 0) return false;




        // Area of the sub-triangle test-a-b divided by the whole area, which is the weight of
        // corner c; the next one, from test-c-a, is the weight of corner b. For a point inside,
        // the three sub-areas add up to the whole.
        double v = (distance_to_b + distance_to_a + distance_triangle_ab) * 0.5;
        double distancePS_Angle1 = Math.Sqrt(Math.Abs(v * (v - distance_to_b) * (v - distance_to_a)* (v - distance_triangle_ab))) / full_side;



        double s = (distance_to_c + distance_to_a + distance_triangle_ca) * 0.5;
        double distancePS_Angle2 = Math.Sqrt(Math.Abs(s * (s - distance_to_c) * (s - distance_to_a) * (s - distance_triangle_ca))) / full_side;



        // The third weight is the area of the sub-triangle test-b-c; for an outside point the three
        // sub-areas together exceed the whole triangle.
        double t = (distance_to_b + distance_to_c + distance_triangle_bc) * 0.5;
        double distancePS_Angle3 = Math.Sqrt(Math.Abs(t * (t - distance_to_b) * (t - distance_to_c) * (t - distance_triangle_bc))) / full_side;

        // The sum is 1 for points inside or on the triangle, up to rounding, and allowance_factor
        // (default 1.0001) absorbs that rounding. Example: triangle (0,0),(1,0),(0,1) and point
        // (1,1) give three sub-areas of 0.5 over 0.5, a sum of 3, so the point is rejected.
        if(distancePS_Angle1 + distancePS_Angle2 + distancePS_Angle3 > allowance_factor)return false;
        


        if(distancePS_Angle3 < 0)return false;

        if(distancePS_Angle1 > 1)return false;
        if(distancePS_Angle3 > 1)return false;


        return true;




    }

    /// <summary>
    /// Maps a point in the triangle a, b, c (compared in x and y) to the matching point in the
    /// texture triangle by barycentric interpolation of all four texture components. It returns an
    /// all-NaN vector when the point is outside or the triangle has zero area; is_full_test adds
    /// the stricter isBarycentric_UV_XY check.
    /// </summary>
    public static YVectorD GetBarycentric_UV_XY(
        YVectorD position_a, YVectorD position_b, YVectorD position_c,
        YVectorD texture_position_a, YVectorD texture_position_b, YVectorD texture_position_c,
        YVectorD test_position, bool is_full_test = false){

        // Same bounding-box rejection as isBarycentric_UV_XY.
        if(
            (test_position.x < position_a.x) && 
            (test_position.x < position_b.x) && 
            (test_position.x < position_c.x) 
        ){
            return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);
        }

        if(
            (test_position.x > position_a.x) && 
            (test_position.x > position_b.x) && 
            (test_position.x > position_c.x) 
        ){
            return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);
        }



        if(
            (test_position.y < position_a.y) && 
            (test_position.y < position_b.y) && 
            (test_position.y < position_c.y) 
        ){
            return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);
        }

        if(
            (test_position.y > position_a.y) && 
            (test_position.y > position_b.y) && 
            (test_position.y > position_c.y) 
        ){
            return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);
        }


        // A test point exactly on a corner returns that corner's texture coordinate unchanged,
        // skipping the area arithmetic and its rounding.
        if(
            (test_position.x == position_a.x) &&
            (test_position.y == position_a.y)

        )return texture_position_a;

        if(
            (test_position.x == position_b.x) &&
            (test_position.y == position_b.y)

        )return texture_position_b;

        if(
            (test_position.x == position_c.x) &&
            (test_position.y == position_c.y)

        )return texture_position_c;



        double distance_to_a = Math.Sqrt(
            (test_position.x - position_a.x) * (test_position.x - position_a.x) + 
            (test_position.y - position_a.y) * (test_position.y - position_a.y)
        );
        double distance_to_b = Math.Sqrt(
            (test_position.x - position_b.x) * (test_position.x - position_b.x) + 
            (test_position.y - position_b.y) * (test_position.y - position_b.y)
        );
        double distance_to_c = Math.Sqrt(
            (test_position.x - position_c.x) * (test_position.x - position_c.x) + 
            (test_position.y - position_c.y) * (test_position.y - position_c.y)
        );




        double distance_triangle_ab = Math.Sqrt(
            (position_a.x - position_b.x) * (position_a.x - position_b.x) + 
            (position_a.y - position_b.y) * (position_a.y - position_b.y)
        );
        double distance_triangle_bc = Math.Sqrt(
            (position_b.x - position_c.x) * (position_b.x - position_c.x) + 
            (position_b.y - position_c.y) * (position_b.y - position_c.y)
        );
        double distance_triangle_ca = Math.Sqrt(
            (position_c.x - position_a.x) * (position_c.x - position_a.x) + 
            (position_c.y - position_a.y) * (position_c.y - position_a.y)
        );

        double _p = (distance_triangle_ab + distance_triangle_bc + distance_triangle_ca) * 0.5;

        double full_side = Math.Sqrt(Math.Abs(_p * (_p - distance_triangle_ab) * (_p - distance_triangle_bc)* (_p - distance_triangle_ca)));

        if(full_side <= 0) return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);

        
        double v = (distance_to_b + distance_to_a + distance_triangle_ab) * 0.5;
        // Weight of corner c, from the area of test-a-b; above 1 means the point is farther from
        // edge a-b than c is, so it is outside.
        double distancePS_Angle1 = Math.Sqrt(Math.Abs(v * (v - distance_to_b) * (v - distance_to_a)* (v - distance_triangle_ab))) / full_side;
        if(distancePS_Angle1 > 1)return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);



        double s = (distance_to_c + distance_to_a + distance_triangle_ca) * 0.5;
        // Weight of corner b, from the area of test-c-a.
        double distancePS_Angle2 = Math.Sqrt(Math.Abs(s * (s - distance_to_c) * (s - distance_to_a) * (s - distance_triangle_ca))) / full_side;
        if(distancePS_Angle2 > 1)return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);



        // The weight of corner a is taken as the remainder rather than measured; because the areas
        // are unsigned, a negative remainder means the first two already exceed the whole, so the
        // point is outside. Example: triangle (0,0),(1,0),(0,1) and point (0.25,0.25) give 0.25,
        // 0.25 and 0.5.
        double distancePS_Angle3 = 1 - distancePS_Angle1 - distancePS_Angle2;
        
        if(distancePS_Angle3 < 0)return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);
        if(distancePS_Angle3 > 1)return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);







        // The three weights here always sum to 1 by construction, so the full test measures all
        // three sub-areas separately.
        if(is_full_test){
            if(!isBarycentric_UV_XY(position_a, position_b, position_c, test_position)) return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);
        }



        // Each weight multiplies the texture corner opposite the sub-triangle it came from: Angle1
        // pairs with c, Angle2 with b and Angle3 with a. For the (0.25,0.25) example the result is
        // 0.25·tc + 0.25·tb + 0.5·ta.
        return new YVectorD(
            (distancePS_Angle1 * texture_position_c.x + distancePS_Angle2 * texture_position_b.x + distancePS_Angle3 * texture_position_a.x),
            (distancePS_Angle1 * texture_position_c.y + distancePS_Angle2 * texture_position_b.y + distancePS_Angle3 * texture_position_a.y),
            (distancePS_Angle1 * texture_position_c.z + distancePS_Angle2 * texture_position_b.z + distancePS_Angle3 * texture_position_a.z),
            (distancePS_Angle1 * texture_position_c.w + distancePS_Angle2 * texture_position_b.w + distancePS_Angle3 * texture_position_a.w)
            );
    }





    /// <summary>
    /// Divides each component in place by the matching operand component. If either side is NaN the
    /// component is left as it was, and a zero divisor yields NaN instead of infinity. Example: (6,
    /// NaN, 1, 4) divided by (2, 3, 0, NaN) gives (3, NaN, NaN, 4).
    /// </summary>
    public void Divide_By_VectorD_Self_Safe(YVectorD operand){

        if (!double.IsNaN(this.x) && !double.IsNaN(operand.x)){
            if(operand.x != 0){
                 this.x /= operand.x;
            }else{
                 this.x = double.NaN;
            }
        }

        
        if (!double.IsNaN(this.y) && !double.IsNaN(operand.y)){
            if(operand.y != 0){
                 this.y /= operand.y;
            }else{
                 this.y = double.NaN;
            }
        }

        
        if (!double.IsNaN(this.z) && !double.IsNaN(operand.z)){
            if(operand.z != 0){
                 this.z /= operand.z;
            }else{
                 this.z = double.NaN;
            }
        }

        
        if (!double.IsNaN(this.w) && !double.IsNaN(operand.w)){
            if(operand.w != 0){
                 this.w /= operand.w;
            }else{
                 this.w = double.NaN;
            }
        }

    }






    /// <summary>
    /// intersection point... calculated as mid point between both segments intersection points
    /// </summary>

    public static YVectorD Cross_Line_Segments_2d_XZ(YVectorD a, YVectorD b, YVectorD c, YVectorD d, bool is_within_segments = true){


        // r and s are the parameters along a→b and c→d at which the two lines meet, and r_bottom
        // is the 2D cross product of the two direction vectors.
        double r_top,
        s_top,
        r_bottom,

        dx_1,
        dy_1,

        dx_2,
        dy_2;








        // The plane is x-z: dy_1 and dy_2 hold z differences despite their names, and the result's
        // y and w are 0.
        dx_1 = b.x - a.x;
        dy_1 = b.z - a.z;

        dx_2 = d.x - c.x;
        dy_2 = d.z - c.z;

        r_bottom = dy_1 * dx_2 - dx_1 * dy_2;

		if (r_bottom == 0.0) {

			// lines or segments are parallel, no intersection
			return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);

		}

		r_top = (c.z - a.z) * dx_2 - (c.x - a.x) * dy_2;
		s_top = dx_1 * (c.z - a.z) - dy_1 * (c.x - a.x);

		



		double r = r_top / r_bottom; // scalar factor
		double s = s_top / r_bottom;	
		
		
        // With is_within_segments, a crossing is accepted only when both r and s lie in [0, 1],
        // endpoints included; otherwise the infinite lines are intersected.
        if (is_within_segments) {

				if (r < 0 || s < 0 || r > 1.0 || s > 1.0) {
					return new YVectorD(double.NaN,double.NaN,double.NaN,double.NaN);
				}
			}

		// Both parametric points describe the same crossing in exact arithmetic, and averaging
		// them splits any rounding difference. Example: a=(0,·,0), b=(2,·,0), c=(1,·,-1),
		// d=(1,·,1) give r_bottom = -4, r = s = 0.5 and the point (1, 0, 0).
		return new YVectorD(
			((a.x + (dx_1 * r)) + (c.x + (dx_2 * s))) / 2,
			0,
			((a.z + (dy_1 * r)) + (c.z + (dy_2 * s))) / 2,
            0
			);
    }




    /// <summary>
    /// Inside test in x-y that counts vertices and edges as inside and accepts either winding order
    /// of a, b and c.
    /// </summary>
    public static bool Triangle_IsPositionInside_XY_Sides(YVectorD test_point,YVectorD a, YVectorD b, YVectorD c) {

       if(
            (test_point.x < a.x) && 
            (test_point.x < b.x) && 
            (test_point.x < c.x) 
        ){
            return false;
        }

        if(
            (test_point.x > a.x) && 
            (test_point.x > b.x) && 
            (test_point.x > c.x) 
        ){
            return false;
        }



        if(
            (test_point.y < a.y) && 
            (test_point.y < b.y) && 
            (test_point.y < c.y) 
        ){
            return false;
        }

        if(
            (test_point.y > a.y) && 
            (test_point.y > b.y) && 
            (test_point.y > c.y) 
        ){
            return false;
        }

        if(test_point.is_The_Same_XY(a))return true;
        if(test_point.is_The_Same_XY(b))return true;
        if(test_point.is_The_Same_XY(c))return true;


        if(YVectorD.Segment_is_Point_Belongs_To_XY(test_point,a,b))return true;
        if(YVectorD.Segment_is_Point_Belongs_To_XY(test_point,b,c))return true;
        if(YVectorD.Segment_is_Point_Belongs_To_XY(test_point,c,a))return true;





        // Signs of the point relative to each directed edge. An inside point gets the same sign on
        // all three whichever way the triangle winds, so only a mix of positive and negative
        // rejects it, and a zero counts as neither.
        double first_side = YVectorD.Segment_Get_CrossProduct_RelativeSide_XY(test_point,a,b);
        double second_side = YVectorD.Segment_Get_CrossProduct_RelativeSide_XY(test_point,b,c);
        double third_side = YVectorD.Segment_Get_CrossProduct_RelativeSide_XY(test_point,c,a);


        bool has_negative = (first_side < 0) || (second_side < 0) || (third_side < 0);
        bool has_positive = (first_side > 0) || (second_side > 0) || (third_side > 0);

        return !(has_negative && has_positive);

    }



    /// <summary>
    /// Same algorithm as the x-y version using x and z; the edge check goes through
    /// Segment_is_Point_Belongs_To_XZ, whose collinearity tolerance is float.Epsilon rather than
    /// double.Epsilon.
    /// </summary>
    public static bool Triangle_IsPositionInside_XZ_Sides(YVectorD test_point,YVectorD a, YVectorD b, YVectorD c) {

        if(
                (test_point.x < a.x) && 
                (test_point.x < b.x) && 
                (test_point.x < c.x) 
            ){
                return false;
            }

            if(
                (test_point.x > a.x) && 
                (test_point.x > b.x) && 
                (test_point.x > c.x) 
            ){
                return false;
            }



            if(
                (test_point.z < a.z) && 
                (test_point.z < b.z) && 
                (test_point.z < c.z) 
            ){
                return false;
            }

            if(
                (test_point.z > a.z) && 
                (test_point.z > b.z) && 
                (test_point.z > c.z) 
            ){
                return false;
            }



            if(test_point.is_The_Same_XZ(a))return true;
            if(test_point.is_The_Same_XZ(b))return true;
            if(test_point.is_The_Same_XZ(c))return true;




            if(YVectorD.Segment_is_Point_Belongs_To_XZ(test_point,a,b))return true;
            if(YVectorD.Segment_is_Point_Belongs_To_XZ(test_point,b,c))return true;
            if(YVectorD.Segment_is_Point_Belongs_To_XZ(test_point,c,a))return true;





            double first_side = YVectorD.Segment_Get_CrossProduct_RelativeSide_XZ(test_point,a,b);
            double second_side = YVectorD.Segment_Get_CrossProduct_RelativeSide_XZ(test_point,b,c);
            double third_side = YVectorD.Segment_Get_CrossProduct_RelativeSide_XZ(test_point,c,a);


            bool has_negative = (first_side < 0) || (second_side < 0) || (third_side < 0);
            bool has_positive = (first_side > 0) || (second_side > 0) || (third_side > 0);

            return !(has_negative && has_positive);        

    }




    /// <summary>
    /// operand A - testing point.
    /// operands B,C are for route points
    /// </summary>
    public static double Segment_Get_CrossProduct_RelativeSide_XY( 
        YVectorD test_point,
        YVectorD segment_a, YVectorD segment_b
        )
    { 
    // The 2D cross product (b - a) × (test - a): 0 when the point is on the line through a and b,
    // positive when it lies counter-clockwise of a→b with y up. Example: a=(0,0), b=(1,0),
    // test=(0,1) gives 1·1 - 0·0 = 1.
    return (test_point.y - segment_a.y) * (segment_b.x - segment_a.x) - (test_point.x - segment_a.x) * (segment_b.y - segment_a.y); 
    } 

    public static double Segment_Get_CrossProduct_RelativeSide_XZ( 
            YVectorD test_point,
            YVectorD segment_a, YVectorD segment_b
        )
    { 
    // Same value in the x-z plane, with z in the role of y.
    return (test_point.z - segment_a.z) * (segment_b.x - segment_a.x) - (test_point.x - segment_a.x) * (segment_b.z - segment_a.z); 
    } 

    /// <summary>
    /// True when the point lies on segment a-b. The cross product must first be zero within
    /// double.Epsilon, the smallest positive double, so this is effectively an exact test. Then the
    /// dot product of (test - a) with (b - a) must be non-negative (not behind a) and at most the
    /// squared length (not past b). Example: a=(0,0), b=(2,0), test=(3,0) gives a cross product of
    /// 0 and a dot product of 6 &gt; 4, so false.
    /// </summary>
    public static bool Segment_is_Point_Belongs_To_XY(YVectorD test_point,YVectorD segment_a,YVectorD segment_b, bool test_as_line = false) { 

    if(Math.Abs((test_point.y - segment_a.y) * (segment_b.x - segment_a.x) - (test_point.x - segment_a.x) * (segment_b.y - segment_a.y)) > double.Epsilon){
        return false;
    } 
    
    double dotproduct = (test_point.x - segment_a.x) * (segment_b.x - segment_a.x) + (test_point.y - segment_a.y)*(segment_b.y - segment_a.y); 

    if(dotproduct < 0) { 
        return false; 
    } 
    
    // With test_as_line the far-end check is skipped, so any collinear point at or beyond a in the
    // direction of b passes, while points behind a are still rejected.
    if(test_as_line) {
        return true;
    }
    
    double squaredlengthba = Math.Pow((segment_b.x - segment_a.x),2)  + Math.Pow((segment_b.y - segment_a.y),2); 
    
    if(dotproduct > squaredlengthba) { 
        return false; 
    } 

    return true; 
    } 

        /// <summary>
        /// Same segment test in x-z; its collinearity tolerance is float.Epsilon, about 1.4e-45, so
        /// it is also effectively exact.
        /// </summary>
        public static bool Segment_is_Point_Belongs_To_XZ(YVectorD test_point,YVectorD segment_a,YVectorD segment_b, bool test_as_line = false) { 

    if(Math.Abs((test_point.z - segment_a.z) * (segment_b.x - segment_a.x) - (test_point.x - segment_a.x) * (segment_b.z - segment_a.z)) > float.Epsilon){
        return false;
    } 
    
    double dotproduct = (test_point.x - segment_a.x) * (segment_b.x - segment_a.x) + (test_point.z - segment_a.z)*(segment_b.z - segment_a.z); 

    if(dotproduct < 0) { 
        return false; 
    } 
    
    if(test_as_line) {
        return true;
    }
    
    double squaredlengthba = Math.Pow((segment_b.x - segment_a.x),2)  + Math.Pow((segment_b.z - segment_a.z),2); 
    
    if(dotproduct > squaredlengthba) { 
        return false; 
    } 

    return true; 
    } 
}
