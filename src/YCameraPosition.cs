/// <summary>
/// Holds one named camera pose: a position vector, an angle vector, a distance and an activation
/// time. The constructor zeroes every vector component and the time and sets distance to 100, and
/// Clone builds a new pose under another id from the current field values. Any exception in either
/// is rethrown with the class and method name prefixed to its message.
/// </summary>
public class YCameraPosition {
    public double activation_time;
    public YVectorD angles;
    public double distance;
    public string id;
    public YVectorD position;
    public YCameraPosition(string position_id) {
        try {
            id = position_id;
            activation_time = 0;
            position = new YVectorD();
            position.x = 0;
            position.y = 0;
            position.z = 0;
            position.w = 0;
            angles = new YVectorD();
            angles.x = 0;
            angles.y = 0;
            angles.z = 0;
            angles.w = 0;
            distance = 100;
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    public YCameraPosition Clone(string position_id) {
        try {
            // Building through the constructor first gives the clone its new id and defaults,
            // which the following assignments then overwrite field by field.
            YCameraPosition res = new YCameraPosition(position_id);
            res.activation_time = activation_time;
            res.position = position;
            res.angles = angles;
            res.distance = distance;
            return res;
        }
        catch (System.Exception ex) {
            throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
}
