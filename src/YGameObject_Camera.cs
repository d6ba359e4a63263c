using System.Linq;

/// <summary>
/// Engine camera settings holder; positions take precedence over angles_degrees when both are set.
/// </summary>
public class YGameObject_Camera
{
    // reference to object:
    public virtual bool is_Valid_Reference()
    {
        return false;
    }
    public virtual string Discard_Camera_Reference()
    {
        return "notimplemented";
    }

    /// <summary>
    /// Retrieve camera reference from the game engine
    /// based on the name
    /// if not available - than search and cache it first
    /// </summary>
    /// <param name="camera_name"></param>
    /// <returns></returns>
    public virtual string Find_And_Assign_Camera_By_Name(string camera_name)
    {
        return "notimplemented";
    }

    // position (eye) and target position
    public YVector eye_position = new YVector(100, 100, 100);
    public YVector at_position = new YVector(0, 0, 0);
    public YVector up_vector = new YVector(0, 1, 0);

    // or it may be more convenient to set angles upon point of view
    // if both specified - than positions values take precedence
    public YVector angles_degrees = new YVector(0, 0, 0);

    // near and far clipping planes
    public float z_near = (1);
    public float z_far = (1024);

    // camera angle of view
    public float fov_degrees = (45);

    /// <summary>
    /// Set z-range for the camera - applied immediately
    /// together with applying z-range
    /// </summary>
    /// <param name="custom_near"></param>
    /// <param name="custom_far"></param>
    /// <returns></returns>
    public virtual string Set_Z_Range(double custom_near, double custom_far)
    {
        z_near = (float)custom_near;
        z_far = (float)custom_far;

        return "";
    }

    /// <summary>
    /// Set up z-range
    /// as per saved values (see [Set_Z_Range()])
    /// for camera instance in 3d-engine
    /// </summary>
    /// <returns></returns>
    public virtual string Apply_Z_Range()
    {
        return "notimplemented";
    }

    /// <summary>
    /// apply position and target position for the camera
    /// </summary>
    /// <returns></returns>
    public virtual string Apply_Eye_Position()
    {
        return "";
    }

    /// <summary>
    /// apply angles for the camera
    /// </summary>
    /// <returns></returns>
    public virtual string Apply_Angles()
    {
        return "";
    }

    // 3D camera buffer for screen clearing
    public string clear_color = "#336699";
    // return error message, or "" if not error:
    public virtual string Apply_Clear_Color()
    {
        return "";
    }
}
