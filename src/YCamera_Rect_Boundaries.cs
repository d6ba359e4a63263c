/// <summary>
/// Holds an x and z rectangle whose bounds default to plus and minus 999999; Clear restores those
/// defaults.
/// </summary>
public class YCamera_Rect_Boundaries {
    public float x_min = -999999;
    public float x_max = 999999;
    public float z_min = -999999;
    public float z_max = 999999;
    public void Clear() {
        x_min = -999999;
        x_max = 999999;
        z_min = -999999;
        z_max = 999999;
    }
    /// <summary>
    /// Rejects a NaN on any bound and any min above its max. Equal bounds pass, for example x_min =
    /// x_max = 5.
    /// </summary>
    public bool isValid() {
        if (float.IsNaN(x_min)) {
            return false;
        }
        if (float.IsNaN(x_max)) {
            return false;
        }
        if (float.IsNaN(z_min)) {
            return false;
        }
        if (float.IsNaN(z_max)) {
            return false;
        }
        if (x_min > x_max) {
            return false;
        }
        if (z_min > z_max) {
            return false;
        }
        return true;
    }
}
