/*
 * Gives a vertical angle for a distance. A forced angle, if set, is returned as is. Otherwise the
 * result is angle_close up to distance_close, angle_far from distance_far on, and a blend between
 * the two in the middle range, with the blend fraction raised to transition_power.
 */
using System;

public class Yolka_Vertical_Angle_Controller {
    public float angle_close = 30f;
    public float angle_far = 55f;
    public float distance_close = 30f;
    public float distance_far = 1000f;
    public float transition_power = 1f; // 0.5 для корня, 2 для квадрата
    /// <summary>
    /// While NaN the distance rule applies; any other value overrides it.
    /// </summary>
    public float angle_forced = float.NaN;
    public float Get_Vertical_Angle(float distance) {
        if (!float.IsNaN(angle_forced)) {
            return angle_forced;
        }
        if (distance <= distance_close) {
            return angle_close;
        }
        if (distance >= distance_far) {
            return angle_far;
        }
        // Example with the defaults: distance 515 gives (515-30)/970 = 0.5. With power 1 the
        // result is 30*0.5 + 55*0.5 = 42.5, and with power 2 alpha is 0.25, giving 36.25.
        float alpha = (float)Math.Pow((distance - distance_close) / (distance_far - distance_close), transition_power);
        return angle_close * (1 - alpha) + angle_far * alpha;
    }
}
