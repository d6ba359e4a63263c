/*
 * Keeps an ordered list of camera points and fits five one-value splines through them: ground x,
 * ground z, distance, azimuth and head. It then samples those splines at a normalized time into
 * current_point. Points come from Add_Point or Set_From_Node, and neither rebuilds the splines, so
 * Update_Splines has to run after the list changes. Until then, Update_Current_Point, which reads
 * only the splines, keeps returning values from the old point set. Get_As_Node and Set_From_Node
 * move the frame count and the point list to and from a YNode tree.
 */
using System.Collections.Generic;

public class YCamera_Path {
    public bool is_camera_path_active { get; set; }
    public bool flyby_frame_mode = true;
    /// <summary>
    /// The only field here that is serialized; it is written as "frames" and read back with 100 as
    /// the default when the key is missing.
    /// </summary>
    public int flyby_frames = 100;
    public int flyby_index = 0;
    public YSpline target_ground_position_x_spline = new YSpline("");
    public YSpline target_ground_position_z_spline = new YSpline("");
    public YSpline distance_spline = new YSpline("");
    public YSpline azimuth_spline = new YSpline("");
    public YSpline head_spline = new YSpline("");
    /// <summary>
    /// YCamera_Point is a struct, so this field is updated in place. Update_Current_Point
    /// overwrites five of its fields and never touches up_addition.
    /// </summary>
    public YCamera_Point current_point;
    public float current_point_up_addition = 0;
    protected List<YCamera_Point> points = new List<YCamera_Point>();
    public YCamera_Path() {
        is_camera_path_active = false;
    }
    /// <summary>
    /// Splines are cleared together with the points, so no spline data is left describing points
    /// that no longer exist.
    /// </summary>
    public void Clear_Points() {
        try {
            Clear_Splines();
            points.Clear();
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    public void Clear_Splines() {
        try {
            target_ground_position_x_spline.Clear();
            target_ground_position_z_spline.Clear();
            distance_spline.Clear();
            azimuth_spline.Clear();
            head_spline.Clear();
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    /// <summary>
    /// Rebuilds all five splines from scratch. Each spline is sized to the point count, and slot i
    /// receives point i's value. Only after every slot is filled is
    /// Append_Border_Points_For_CTML_Spline called on each spline, which makes them ready for
    /// Get_Spline_CTML.
    /// </summary>
    public void Update_Splines() {
        try {
            Clear_Splines();
            target_ground_position_x_spline.Set_Size(points.Count);
            target_ground_position_z_spline.Set_Size(points.Count);
            head_spline.Set_Size(points.Count);
            azimuth_spline.Set_Size(points.Count);
            distance_spline.Set_Size(points.Count);
            for (int i = 0; i < points.Count; i++) {
                YCamera_Point point = points[i];
                // Only the x component carries the value; y, z and w stay 0. Each quantity gets
                // its own spline, so the quantities are interpolated independently of one another.
                target_ground_position_x_spline.points[i] = new YVector(point.target_ground_position_x, 0, 0, 0);
                target_ground_position_z_spline.points[i] = new YVector(point.target_ground_position_z, 0, 0, 0);
                distance_spline.points[i] = new YVector(point.distance, 0, 0, 0);
                head_spline.points[i] = new YVector(point.head, 0, 0, 0);
                azimuth_spline.points[i] = new YVector(point.azimuth, 0, 0, 0);
            }
            target_ground_position_x_spline.Append_Border_Points_For_CTML_Spline();
            target_ground_position_z_spline.Append_Border_Points_For_CTML_Spline();
            distance_spline.Append_Border_Points_For_CTML_Spline();
            azimuth_spline.Append_Border_Points_For_CTML_Spline();
            head_spline.Append_Border_Points_For_CTML_Spline();
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    public void Update_Current_Point(double normalized_time) {
        try {
            // With no points, or with splines not yet built, the method returns early and
            // current_point keeps its previous values.
            if (points.Count <= 0) {
                return;
            }
            if (target_ground_position_x_spline.is_Empty()) {
                return;
            }
            // NaN needs its own test because it compares false with both 0 and 1, so the range
            // checks would let it through. Examples: NaN gives 0, -0.3 gives 0, 1.7 gives 1, and
            // 0.4 is kept.
            if (double.IsNaN(normalized_time)) {
                normalized_time = 0;
            }
            else
            if (normalized_time < 0) {
                normalized_time = 0;
            }
            else if (normalized_time > 1) {
                normalized_time = 1;
            }
            // Each spline is sampled separately at the same time, and its double x is narrowed to
            // float.
            current_point.target_ground_position_x = (float)target_ground_position_x_spline.Get_Spline_CTML(normalized_time).x;
            current_point.target_ground_position_z = (float)target_ground_position_z_spline.Get_Spline_CTML(normalized_time).x;
            current_point.azimuth = (float)azimuth_spline.Get_Spline_CTML(normalized_time).x;
            current_point.head = (float)head_spline.Get_Spline_CTML(normalized_time).x;
            current_point.distance = (float)distance_spline.Get_Spline_CTML(normalized_time).x;
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    /// <summary>
    /// Only appends to the list; the splines stay as they were until Update_Splines runs.
    /// </summary>
    public void Add_Point(YCamera_Point point) {
        points.Add(point);
    }
    public int Count() {
        return points.Count;
    }
    /// <summary>
    /// Writes "frames" and then a "points" child holding one point node per entry in list order,
    /// which is the order Set_From_Node restores.
    /// </summary>
    public YNode Get_As_Node() {
        try {
            YNode res = new YNode("camera_path", "");
            res.New_Int("frames", flyby_frames);
            YNode node_points = res.New("points", "");
            for (int i = 0; i < points.Count; i++) {
                YCamera_Point point = points[i];
                node_points.Add(point.Get_As_Node());
            }
            return res;
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    /// <summary>
    /// Replaces the point list but leaves the splines as they were. If there is no "points" child,
    /// the list ends up empty; any missing field inside a point becomes NaN.
    /// </summary>
    public void Set_From_Node(YNode node) {
        points.Clear();
        flyby_frames = node.Path_Get_Int("frames", 100);
        YNode node_points = node.Path("points", false);
        if (node_points != null) {
            for (int i = 0; i < node_points.count; i++) {
                YNode node_point = node_points.ByIndex(i);
                YCamera_Point point = new YCamera_Point();
                point.Set_From_Node(node_point);
                points.Add(point);
            }
        }
    }
}
