/*
 * Holds a four-cornered patch in 3D and gives geometry helpers for it.
 * Create_From_Center_Point_And_Direction_Vectors puts p0 at top-left, p1 at top-right, p2 at
 * bottom-right and p3 at bottom-left, relative to the given right and up vectors. Sample_UV maps u
 * along the p0→p1 and p3→p2 edges and v from the top edge (0) to the bottom (1). Most cropping,
 * splitting and measuring methods are built on it. Get_UV_By_XZ_Projection solves the reverse
 * mapping in the XZ plane through inverseBilerp, so a point can be turned back into the (u, v)
 * that Sample_UV would take. Methods that return a quad build a new value and leave this one
 * unchanged, except Add_XYZ_Self.
 */
using UnityEngine;
using System;

[System.Serializable]
public struct YVectorQuad
{
  public YVector p0;
  public YVector p1;
  public YVector p2;
  public YVector p3;

  public void Set_Zero()
  {
     p0=new YVector(0,0,0,0);
     p1=new YVector(0,0,0,0);
     p2=new YVector(0,0,0,0);
     p3=new YVector(0,0,0,0);
  }


  public bool is_NaN_XYZW()
  {
    // The quad counts as NaN if any one corner reports NaN.
    if(p0.isNan()) { return true; }
    if(p1.isNan()) { return true; }
    if(p2.isNan()) { return true; }
    if(p3.isNan()) { return true; }

    return false;
  }


  /// <summary>
  /// Both direction vectors are normalized first, so only their direction matters; width and height
  /// set the size. Example: width 4 moves each side 2 units from the center along right.
  /// </summary>
  public static YVectorQuad Create_From_Center_Point_And_Direction_Vectors(YVector center, YVector right, YVector up, float width, float height)
  {
    YVectorQuad result;
    result=new YVectorQuad();

    YVector v_right_scaled = right.Normalize_XYZ().Scale_XYZ(width/2.0f);
    YVector v_up_scaled = up.Normalize_XYZ().Scale_XYZ(height/2.0f);

    result.p0 = center.Sub_XYZ(v_right_scaled).Add(v_up_scaled);
    result.p1 = center.Add_XYZ(v_right_scaled).Add(v_up_scaled);
    result.p2 = center.Add_XYZ(v_right_scaled).Sub(v_up_scaled);
    result.p3 = center.Sub_XYZ(v_right_scaled).Sub(v_up_scaled);

    return result;
  }

  public YVector Sample_UV(float u, float v)
  {
    // Blends the top and bottom edges at u, then blends between them at v. Example: u 0.5 and v 0
    // gives the midpoint of p0–p1.
    YVector top = YVector.Mix(p0, p1, u);
    YVector bottom = YVector.Mix(p3, p2, u);
    return YVector.Mix(top, bottom, v);
  }


  /// <summary>
  /// Returns the normalized direction from the point at (u_from, v_from) to the point at (u_to,
  /// v_to).
  /// </summary>
  public YVector Sample_Direction_UV(float u_from, float u_to, float v_from, float v_to)
  {
    YVector p_from = Sample_UV(u_from, v_from);
    YVector p_to = Sample_UV(u_to, v_to);

    return p_to.Sub_XYZ(p_from).Normalize_3D();
    
  }


  public YVectorQuad Crop_Quad_Absolute(float size)
  {
      return Crop_Quad_Absolute(size, size, size, size);
  }

  /// <summary>
  /// Converts absolute insets to UV fractions separately for the top and bottom edges, so on a
  /// trapezoid the cut stays the given distance from each corner. Example: top edge 10 and left 2
  /// gives u 0.2 on the top edge.
  /// </summary>
  public YVectorQuad Crop_Quad_Absolute(float left, float top, float right, float bottom)
  {
    YVector left_from = Sample_UV(left/Length_Top(), 0);
    YVector left_to = Sample_UV(left/Length_Bottom(), 1);

    YVector right_from = Sample_UV(1-right/Length_Top(), 0);
    YVector right_to = Sample_UV(1-right/Length_Bottom(), 1);


    YVector left_vec = left_to.Sub_XYZ(left_from);
    YVector right_vec = right_to.Sub_XYZ(right_from);

    YVectorQuad result;
    // top and bottom are made fractions of each new side edge's own length, measured along the
    // already-inset side.
    result.p0 = YVector.Mix(left_from, left_to, top/left_vec.Length_XYZ());
    result.p1 = YVector.Mix(right_from, right_to, top/right_vec.Length_XYZ());
    result.p2 = YVector.Mix(right_from, right_to, 1-bottom/right_vec.Length_XYZ());
    result.p3 = YVector.Mix(left_from, left_to, 1-bottom/left_vec.Length_XYZ());

    return result;
  }

  /// <summary>
  /// Corners follow the same order as the source: (u_from, v_from) becomes p0, then clockwise
  /// through p1, p2, p3.
  /// </summary>
  public YVectorQuad Crop_Rect_UV(float u_from, float u_to, float v_from, float v_to)
  {
    YVectorQuad result;
    result.p0 = Sample_UV(u_from, v_from);
    result.p1 = Sample_UV(u_to, v_from);
    result.p2 = Sample_UV(u_to, v_to);
    result.p3 = Sample_UV(u_from, v_to);
    return result;
  }

  /// <summary>
  /// Shifts each corner one place so p0 takes p1's point. Rotate_CW is the exact inverse.
  /// </summary>
  public YVectorQuad Rotate_CCW()
  {
    YVectorQuad result;
    result.p0 = p1;
    result.p1 = p2;
    result.p2 = p3;
    result.p3 = p0;
    return result;
  }


  public YVectorQuad Flip_Horizontal()
  {
    YVectorQuad result;
    // Swaps left and right corners in pairs. Flip_Vertical below swaps top and bottom corners.
    result.p0 = p1;
    result.p1 = p0;
    result.p2 = p3;
    result.p3 = p2;
    return result;
  }

  public YVectorQuad Flip_Vertical()
  {
    YVectorQuad result;
    result.p0 = p3;
    result.p3 = p0;
    result.p1 = p2;
    result.p2 = p1;
    return result;
  }

  public YVectorQuad Rotate_CW()
  {
    YVectorQuad result;
    result.p0 = p3;
    result.p1 = p0;
    result.p2 = p1;
    result.p3 = p2;
    return result;
  }

//////////////////////////////////
////////////////////////////////// drawing/measuring
//////////////////////////////////

  public float Length_Top() { return YVector.Length_XYZ(p0, p1); }
  public float Length_Bottom() { return YVector.Length_XYZ(p3, p2); }
  public float Length_Left() { return YVector.Length_XYZ(p0, p3); }
  public float Length_Right() { return YVector.Length_XYZ(p1, p2); }


//////////////////////////////////
////////////////////////////////// static-like operations
//////////////////////////////////

  public static YVectorQuad Extrude_From_Two_Points_Same_Direction(YVector a, YVector b, YVector direction_normal_and_scale)
  {
    YVectorQuad result;
    // The quad's p0–p3 edge is a→b, and the opposite edge is that edge moved by the vector. Its
    // length is used as given, not normalized.
    result.p0 = a;
    result.p1 = a.Add_XYZ(direction_normal_and_scale);
    result.p2 = b.Add_XYZ(direction_normal_and_scale);
    result.p3 = b;
    return result;
  }


//////////////////////////////////
////////////////////////////////// helper split functions
//////////////////////////////////

  public YVectorQuad[] Split_Left(float size, bool is_relative_size)
  {
    // Returns the cropped left part and the remainder, in that order. The remainder reuses the
    // left part's right corners, so the two share the cut edge exactly.
    YVectorQuad[] result = new YVectorQuad[2];
    result[0] = Crop_Left(size, is_relative_size);

    YVectorQuad temp;
    temp.p0 = result[0].p1;
    temp.p1 = p1;
    temp.p2 = p2;
    temp.p3 = result[0].p2;

    result[1] = temp;


    return result;
  }

  /// <summary>
  /// An absolute size is turned into u using only the top edge length, so the cut on the bottom
  /// edge is at the same fraction rather than the same distance.
  /// </summary>
  public YVectorQuad Crop_Left(float size, bool is_relative_size)
  {
    if(is_relative_size){
        return Crop_Left_U(size);
    }
    float top_length = Length_Top();
    return Crop_Left_U(size/top_length);
  }

  public YVectorQuad Crop_Left_U(float u)
  {
    return Crop_Rect_UV(0, u, 0, 1);
  }


  public YVectorQuad Crop_Right_U(float u)
  {
    // Keeps the rightmost u fraction: u 0.25 keeps u from 0.75 to 1.
    return Crop_Rect_UV(1-u, 1, 0, 1);
  }

  public YVectorQuad Crop_Top_V(float v)
  {
    return Crop_Rect_UV(0, 1, 0, v);
  }


  public YVectorQuad Crop_Bottom_V(float v)
  {
    // Keeps the bottom v fraction, from 1-v to 1.
    return Crop_Rect_UV(0, 1, 1-v, 1);
  }


//////////////////////////////////
////////////////////////////////// helper other functions
//////////////////////////////////

  // idea: up is from bottom edge center to top edge center
  // right is from left edge center to right edge center

  public YVectorQuad Expand_Directional_From_Current_CW(float left, float top, float right, float bottom)
  {
    // Corners move by distances along unit directions, so left/top/right/bottom are world lengths.
    YVector right_normal = p1.Sub_XYZ(p0).Normalize_XYZ(); 
                  // from 0 to 1
    YVector right_k = p2.Sub_XYZ(p3).Normalize_XYZ(); 
                  // from 3 to 2

    YVector up_normal = p0.Sub_XYZ(p3).Normalize_XYZ(); 
                  // from 3 to 0
    YVector up_k = p1.Sub_XYZ(p2).Normalize_XYZ(); 
                  // from 2 to 1

    YVectorQuad result;
    // All four corners use the top-edge direction and the p3→p0 direction, so on a
    // non-parallelogram the other two edges do not keep their own slopes.
    result.p0 = p0.Add_XYZ(right_normal.Scale_XYZ(-left)).Add_XYZ(up_normal.Scale_XYZ(top));
    result.p1 = p1.Add_XYZ(right_normal.Scale_XYZ(right)).Add_XYZ(up_normal.Scale_XYZ(top));
    result.p2 = p2.Add_XYZ(right_normal.Scale_XYZ(right)).Add_XYZ(up_normal.Scale_XYZ(-bottom));
    result.p3 = p3.Add_XYZ(right_normal.Scale_XYZ(-left)).Add_XYZ(up_normal.Scale_XYZ(-bottom));

    return result;
  }


  public YVector Average_Normal()
  {
    // Averages the normals of the four corner triangles and normalizes the result with w set to 0.
    // For a flat quad all four triangles lie in the same plane.
    YVector n0 = YVector.Triangle_Normal(p0, p1, p2);
    YVector n1 = YVector.Triangle_Normal(p1, p2, p3);
    YVector n2 = YVector.Triangle_Normal(p2, p3, p0);
    YVector n3 = YVector.Triangle_Normal(p3, p0, p1);

    YVector result = new YVector(0,0,0,0);
    result.x = (n0.x+n1.x+n2.x+n3.x)/4.0f;
    result.y = (n0.y+n1.y+n2.y+n3.y)/4.0f;
    result.z = (n0.z+n1.z+n2.z+n3.z)/4.0f;
    result.w = 0;
    result.Normalize_XYZ_Self();

    return result;
  }


  public float Average_Size_Of_All_Edges()
  {
    return (Length_Left() + Length_Top() + Length_Right() + Length_Bottom()) / 4.0f;
  }


  public void Add_XYZ_Self(YVector what)
  {
    p0.Add_XYZ_Self(what);
    p1.Add_XYZ_Self(what);
    p2.Add_XYZ_Self(what);
    p3.Add_XYZ_Self(what);
  }

  //////////////////////////////////////

//https://stackoverflow.com/questions/808441/inverse-bilinear-interpolation

  public YVector Bilerp(double x, double y,
    double x1, double x2, double x3, double x4,
    double y1, double y2, double y3, double y4)
{
    // Closed-form solution of a quadratic. A negative value under Math.Sqrt gives NaN, and that
    // NaN reaches the result.
    double y_div_denominator = Math.Sqrt(  4*((x3-x4)*(y1-y2)
    			        -(x1-x2)*(y3-y4))
			        *(x4*(-1*y+y1)
			          +x1*(y-y4)
			          +x*(-1*y1+y4))
			+ Math.Pow(x3*y-x4*y-x3*y1+2*x4*y1
			        -x4*y2+x1*(y+y3-2*y4)
			        +x2*(-1*y+y4)+x*(-1*y1+y2-y3+y4),2));

    double x_div_denominator = Math.Sqrt(4*((x3-x4)*(y1-y2)
    			        -(x1-x2)*(y3-y4))
			        *(x4*(-1*y+y1)
			          +x1*(y-y4)
			          +x*(-1*y1+y4))
			+ Math.Pow(x3*y-x4*y-x3*y1+2*x4*y1
			        -x4*y2+x1*(y+y3-2*y4)
			        +x2*(-1*y+y4)+x*(-1*y1+y2-y3+y4),2));

    double x_times = 1.0/(2.0*((x3-x4)*(y1-y2)
           -(x1-x2)*(y3-y4)));

    double y_times = 1.0/( 2*((x1-x4)*(y2-y3)
                    -(x2-x3)*(y1-y4)));


    double y_val = y_times*(
               x2*y-x3*y+x4*y+
               x*y1-2*x2*y1+x3*y1
               -x*y2-x4*y2+x*y3-x1*(y-2*y2+y3)
               -x*y4+x2*y4+y_div_denominator);

    double x_val = -x_times*(
            -x2*y+x3*y-x*y1-x3*y1+2*x4*y1
            +x*y2-x4*y2-x*y3+x1*(y+y3-2*y4)+x*y4+x2*y4+x_div_denominator);

    // Only x and y of the result are set; z and w are 0.
    return new YVector((float)x_val,(float)y_val,0,0);
}//func

  //////////////////////////////////////


//https://stackoverflow.com/questions/808441/inverse-bilinear-interpolation

public bool equals(double a, double b, double tolerance)
{
     if(a==b) return true;
     // Inclusive on both ends, so a difference of exactly the tolerance counts as equal.
     if( (a <= b + tolerance) && (a >= b - tolerance)) return true;
     return false;
}

public double cross2(double x0,double y0, double x1,double y1)  
{ 
  // The z component of the 3D cross product of two 2D vectors. Its sign shows on which side one
  // vector lies relative to the other.
  return x0*y1 - y0*x1; 
}

public bool in_range(double val, double range_min, double range_max, double tol) 
{ 
  // Allows overshoot by tol on both ends, so -1e-7 passes for range 0..1 with tol 1e-6.
  return val + tol >= range_min && val - tol <= range_max; 
}



/// <summary>
/// Finds (u, v) with the point equal to the blend, at v, between edge (x0,y0)→(x1,y1) and edge
/// (x2,y2)→(x3,y3), both taken at u. The quad is solved as a quadratic in u, and v is then
/// recovered from u. It returns the first solution with both values within 0..1, or an all-NaN
/// vector.
/// </summary>
public YVector inverseBilerp(
  double x, double y,
    double x0, double x1, double x2, double x3, 
    double y0, double y1, double y2, double y3)
{
    bool solution1_found;
    bool solution2_found;

    double crossP0XP0P1 = cross2(x0-x,y0-y, x0-x2,y0-y2);
    double crossP0XP2P3 = cross2(x0-x,y0-y, x1-x3,y1-y3);
    double crossP1XP0P1 = cross2(x1-x,y1-y, x0-x2,y0-y2);
    double crossP1XP2P3 = cross2(x1-x,y1-y, x1-x3,y1-y3);

    double Ex = 0.5*(crossP0XP2P3 + crossP1XP0P1);

    double solution_u1 = double.NaN; 
    double solution_v1 = double.NaN; 
    double solution_u2 = double.NaN; 
    double solution_v2 = double.NaN; 

    // a is the quadratic coefficient. When it is near zero the equation becomes linear and has one
    // root.
    double a = crossP0XP0P1 - 2.0*Ex + crossP1XP2P3;
    int num_solutions = 0;

    if(equals(a,0,1e-6))
    {
      // Both coefficients near zero leave no usable equation, so no answer is given.
      if(equals(crossP0XP0P1 - crossP1XP2P3,0,1e-6))
     {
        return new YVector(float.NaN,float.NaN,float.NaN,float.NaN);
     }

     solution_u1 = crossP0XP0P1/(crossP0XP0P1 - crossP1XP2P3);
     if(in_range(solution_u1,0,1,1e-6)){ num_solutions = 1; }
    } 
    else 
    {

      // A negative discriminant makes Math.Sqrt return NaN, and in_range is false for NaN, so the
      // point gets no solution.
      double sqrt_stuff = Math.Sqrt(Ex*Ex - crossP0XP0P1*crossP1XP2P3);

	    solution_u1 = (crossP0XP0P1 - Ex - sqrt_stuff)/a;
	    solution_u2 = (crossP0XP0P1 - Ex + sqrt_stuff)/a;
	    num_solutions = 0;

     // If only the second root is in range it is moved into solution_u1, so the code below always
     // tries solution_u1 first.
     if(in_range(solution_u1,0,1,1e-10))
      {
    	  num_solutions++;
    	  if(in_range(solution_u2,0,1,1e-10))
    	  {
      	num_solutions++;
      }
      } else if(in_range(solution_u2,0,1,1e-10)) { num_solutions++;  solution_u1 = solution_u2; }
    }

    if(num_solutions == 0)
    {
      return new YVector(float.NaN,float.NaN,float.NaN,float.NaN)
;
    }

    solution1_found = false;

    if(num_solutions >= 1)
    {
      // P is the vector between the two edge points at this u. When it is near zero, v cannot be
      // recovered.
      double Px = (1-solution_u1)*(x0-x2) + solution_u1 * (x1-x3);
      double Py = (1-solution_u1)*(y0-y2) + solution_u1 * (y1-y3);
      solution1_found = true;
      if(equals(Px,0,1e-10) && equals(Py,0,1e-10)) 
    	{
    	  solution1_found = false;
      } 
    	else 
    	{
    	  // Divides by the larger of Px and Py to avoid dividing by a tiny component.
    	  if(Math.Abs(Px) > Math.Abs(Py))
    	  {
    		  solution_v1 = ((1-solution_u1)*(x0-x)+solution_u1*(x1-x))/Px;
    	  } 
    	  else 
    	  {
    		  solution_v1 = ((1-solution_u1)*(y0-y)+solution_u1*(y1-y))/Py;
    	  }
  
    	if(!in_range(solution_v1,0,1,1e-10)){ solution1_found = false; }
		  }
	  }

  	solution2_found = false;

  	if(num_solutions == 2)
    {
      double Px = (1-solution_u2)*(x0-x2) + solution_u2 * (x1-x3);
      double Py = (1-solution_u2)*(y0-y2) + solution_u2 * (y1-y3);
      solution2_found = true;
      if(equals(Px,0,1e-10) && equals(Py,0,1e-10)) 
    	{
    	  solution2_found = false;
      } 
    	else 
    	{
    	  if(Math.Abs(Px) > Math.Abs(Py))
    	  {
    		  solution_v2 = ((1-solution_u2)*(x0-x)+solution_u2*(x1-x))/Px;
    	  } 
    	  else 
    	  {
    		  solution_v2 = ((1-solution_u2)*(y0-y)+solution_u2*(y1-y))/Py;
    	  }
  
    	if(!in_range(solution_v2,0,1,1e-10)){ solution2_found = false; }
		  }
	  }

	  // Promotes the second solution when only it passes the v check, so the return below favours
	  // solution1.
	  if(solution2_found && ! solution1_found)
    {
      solution_u1 = solution_u2;
      solution_v1 = solution_v2;

      solution1_found = solution2_found;
      solution2_found = false;
	  }

  	if(solution1_found)
  	{
 	    return new YVector((float)solution_u1,(float)solution_v1,0,0);
  	} 
	  else if(solution2_found)
	  {
   	   return new YVector((float)solution_u2,(float)solution_v2,0,0);
  	}

  return new YVector(float.NaN,float.NaN,float.NaN,float.NaN);


}//func




  /// <summary>
  /// Passes p0, p1 as the first edge and p3, p2 as the second, so u runs along top/bottom and v
  /// from top to bottom, matching Sample_UV. The y coordinates of the corners are ignored.
  /// </summary>
  public YVector Get_UV_By_XZ_Projection(float x, float z)
  {
    try {
      try {
        return inverseBilerp(
          x, z, 
          p0.x, p1.x, p3.x, p2.x,  
          p0.z, p1.z, p3.z, p2.z );
       } catch (Exception e) {
         throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
       }
    } catch (Exception e) {
      throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
    }
  }

}//cls
