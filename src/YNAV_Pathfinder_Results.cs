using System.Collections.Generic;

/////////////////////////////////////////////////////////////////////////////////////////////////////////////
//
// YNAV_Pathfinder_Results
//
/////////////////////////////////////////////////////////////////////////////////////////////////////////////
public class YNAV_Pathfinder_Results
{
    public string tag = "";                                                                        //* Tag can be assigned by caller to aid on finding the sent request in the pending requests list or finished requests list
    public YSpline path_spline = new YSpline("");                                           //* The safest bezier spline connecting all points in the path
    public double metrics_path_length;                                                             //* The length in units the whole path has, @OPTIONAL
    public double metrics_path_seconds;                                                            //* The amount of seconds an object would take moving along the path, @OPTIONAL
    public YTriangle_Mesh path_mesh = new YTriangle_Mesh(0);                                //* The safest path is turn into a mesh for visual representation, @OPTIONAL
    public YTriangle_Mesh path_mesh_point = new YTriangle_Mesh(0);                          //* Only the first and last points are assigned to this mesh, @OPTIONAL
    public YTriangle_Mesh path_mesh_arrow = new YTriangle_Mesh(0);                          //* Arrows between path points pointing to path direction, @OPTIONAL

    /// <summary>
    /// These have no initializer, so they hold the default value until the path is computed.
    /// </summary>
    public YVector path_spline_min;
    public YVector path_spline_max;
    public string metrics_path_length_human_readable = "0m";                                             //* The length in units the whole path has, @OPTIONAL
    public string metrics_path_seconds_human_readable = "0s";                                            //* The amount of seconds an object would take moving along the path, @OPTIONAL

    public List<YNAV_Pathfinder_Direction_Point> direction_points = new List<YNAV_Pathfinder_Direction_Point>();         //* Output of Get_Direction_Output
}

/////////////////////////////////////////////////////////////////////////////////////////////////////////////
//
// YNAV_Pathfinder_Direction_Point
//
/////////////////////////////////////////////////////////////////////////////////////////////////////////////
public struct YNAV_Pathfinder_Direction_Point
{
    public float x;                              // World Space X
    public float z;                              // World Space Z
    public float s;                              // Speed needed to reach the next direction point in the provided seconds
    public float r;                              // Radians pointing to the next direction point 
    public float e;                              // [-1,1] A vector passed to an "steering" function that will forcefully keep movement within valid empty spaces

    /// <summary>
    /// Builds text such as "[X1,Z2,S3,R0.5,E0]"; ToString uses the current culture, so the decimal
    /// separator can vary.
    /// </summary>
    public string Description() {
        return
            "[X" + this.x.ToString() +
            ",Z" + this.z.ToString() +
            ",S" + this.s.ToString() +
            ",R" + this.r.ToString() +
            ",E" + this.e.ToString() +
            "]";
    }
}
