/*
 * Keeps camera state in plain fields and pushes each group to the platform through a matching
 * Update_ hook, which is empty here. A caller changes a field and then calls its hook; Set_ZRange
 * and Setup_3d_As_Ortho_XY do both steps themselves.
 */
using System;

public class YEngineCamera
{
    public YVector position;
    public YVector position_at;
    public YVector angles;
    public float fov_degrees;
    public float z_near;
    public float z_far;

    // ------------------------------------------------------------------
    //    Camera methods
    // ------------------------------------------------------------------

    public virtual void Update_Position()
    {
    }

    public virtual void Update_FOV()
    {
    }

    public virtual void Update_Angles()
    {
    }

    public virtual void Update_LookAt()
    {
    }

    public virtual void Update_ZRange()
    {
    }

    /// <summary>
    /// Narrows both doubles to float before pushing them with Update_ZRange.
    /// </summary>
    public virtual void Set_ZRange(double near, double far)
    {
        z_near = (float)near;
        z_far = (float)far;
        Update_ZRange();
    }

    public virtual string Raycast_Screen(float x, float y)
    {
        return "";
    }

    public virtual YVector Raycast_Screen_Direction(float x, float y)
    {
        return new YVector();
    }

    // ==================================================================
    //    Functions
    // ==================================================================
    public void Setup_3d_As_Ortho_XY(double width, double height, double fov = 60.0,
        double distance_factor = 1.0,
        double center_width_factor = 0.5, double center_height_factor = 0.5)
    {
        fov_degrees = 60;
        Update_FOV();

        // With a vertical field of view of 60 degrees, tan(30°) = 1/√3, so a camera height·√3/2
        // back from z = 0 sees exactly height units vertically. For 1920 by 1080 it sits at (960,
        // 540, about −935.3), centred on the rectangle.
        position.Set_Values_d(
            width * center_width_factor,
            height * center_height_factor,
            -height * MathF.Sqrt(3f) / 2,
            0.0);
        Update_Position();

        angles.Set_Zero();
        Update_Angles();
    }
}
