/// <summary>
/// Holds a minimum and maximum distance pair, defaulting to 25 and 2000.
/// </summary>
public class YCamera_Distance_Range {
    public float min_distance = 25f;
    public float max_distance = 2000f;
}
