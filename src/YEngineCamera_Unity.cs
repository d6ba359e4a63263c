/*
 * Carries the base camera fields into a Unity GameObject and Camera. Each Update_ override copies
 * one field group onto the transform or the camera component, and both raycast methods turn a
 * screen point into a ray from camera_object. Both references must be assigned before any of these
 * run.
 */
using UnityEngine;

public class YEngineCamera_Unity : YEngineCamera
{
    public GameObject camera_game_object;
    public Camera camera_object;


    /// <summary>
    /// x and y are screen pixel coordinates; the method returns the hit transform's name, or an
    /// empty string when the ray hits no collider.
    /// </summary>
    public override string Raycast_Screen(float x, float y)
    {
        RaycastHit hit;
        Vector3 vector = new Vector3(x, y, 0);

        Ray ray = camera_object.ScreenPointToRay(vector);
        if (Physics.Raycast(ray, out hit))
        {
            return hit.transform.name;
        }

        return "";
    }

    /// <summary>
    /// Returns only the ray's direction with w set to 0, not its origin.
    /// </summary>
    public override YVector Raycast_Screen_Direction(float x, float y)
    {
        Vector3 vector = new Vector3(x, y, 0);

        Ray ray = camera_object.ScreenPointToRay(vector);
        Vector3 d = ray.direction;

        YVector result = new YVector();
        result.Set_Values(d.x, d.y, d.z, 0);

        return result;
    }


    public override void Update_Position()
    {
        camera_game_object.transform.position =
            new Vector3(position.x, position.y, position.z);
    }

    public override void Update_FOV()
    {
        camera_object.fieldOfView = fov_degrees;
    }

    public override void Update_Angles()
    {
        Vector3 a = new Vector3(angles.x, angles.y, angles.z);
        camera_game_object.transform.eulerAngles = a;
    }

    /// <summary>
    /// LookAt rotates the transform and so replaces what Update_Angles set; the angles field is not
    /// updated to match.
    /// </summary>
    public override void Update_LookAt()
    {
        Vector3 a = new Vector3(position_at.x, position_at.y, position_at.z);
        camera_game_object.transform.LookAt(a);
    }

    public override void Update_ZRange()
    {
        camera_object.nearClipPlane = z_near;
        camera_object.farClipPlane = z_far;
    }
}
