/// <summary>
/// A value type for one camera key: ground target x and z, distance, azimuth, head and an up value.
/// It is serialized to and from a YNode under one-letter keys.
/// </summary>
public struct YCamera_Point {
    public float azimuth;
    public float distance;
    public float head;
    public float target_ground_position_x;
    public float target_ground_position_z;
    public float up_addition;
    public YNode Get_As_Node() {
        YNode res = new YNode("p", "");
        // Values are written as doubles but read back as singles by Set_From_Node.
        res.New_Double("x", target_ground_position_x);
        res.New_Double("z", target_ground_position_z);
        res.New_Double("d", distance);
        res.New_Double("a", azimuth);
        res.New_Double("h", head);
        res.New_Double("u", up_addition);
        return res;
    }
    public void Set_From_Node(YNode node) {
        // A missing key yields NaN rather than 0, so a partial node produces NaN fields.
        target_ground_position_x = node.Path_Get_Single("x", float.NaN);
        target_ground_position_z = node.Path_Get_Single("z", float.NaN);
        distance = node.Path_Get_Single("d", float.NaN);
        azimuth = node.Path_Get_Single("a", float.NaN);
        head = node.Path_Get_Single("h", float.NaN);
        up_addition = node.Path_Get_Single("u", float.NaN);
    }
}
