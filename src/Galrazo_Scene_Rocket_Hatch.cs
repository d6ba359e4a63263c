/*
 * Shows a loaded door model scaled tenfold while the camera pulls back and slowly rolls. Near, far
 * and shadow distances are all derived from the camera's current Z, so they grow with the
 * distance.
 */
using System;

public class Galrazo_Scene_Rocket_Hatch : DMS_Scene
{
    public YEngineMeshObject meshobject_hatch { get; set; }
    

    public Galrazo_Scene_Rocket_Hatch(DMS custom_dms) : base(custom_dms)
    {
        group = engine.Create_Group_Object("scene_launch_door_group");


        meshobject_hatch = engine.Create_MeshObject_With_Mesh_And_Material("scene_launch_door", "par");
        meshobject_hatch.mesh.model = engine.Resources_Load_OBJ_MergedMesh("scene_launch_door");
        meshobject_hatch.mesh.Update_Mesh();
        meshobject_hatch.Set_Group(group);
        
        meshobject_hatch.scale.Set_Values_d(10, 10, 10);
        meshobject_hatch.Set_Scale();
    }

    public override void Render(double time_normalized)
    {
        YEngineCamera camera = engine.camera;
        camera.fov_degrees = 60f;
        camera.Update_FOV();
        // Camera distance goes from 30 at t=0 to 60 at t=1, and its roll from 0 to 3.5.
        camera.position.Set_Values_d(0, 0, -30d - 30d * time_normalized);
        camera.Update_Position();
        camera.angles.SetD(0, 0, 3.5 * time_normalized);
        camera.Update_Angles();
        // At t=0.5, z is -45, giving near 9, far 90 and shadow distance 63.45.
        camera.z_near = (float)Math.Abs(camera.position.z * 0.2);
        camera.z_far = (float)Math.Abs(camera.position.z * 2.0);
        camera.Update_ZRange();
        engine.Quality_Set_Shadows_Distance((float)Math.Abs(camera.position.z * 1.41));

    }
}
