/*
 * Shows a window model in front of a flat textured backdrop 2000 units away, both turning about Z
 * at different rates while the camera backs off. The constructor builds both mesh objects in one
 * group. Render sets rotations and camera from the normalized time alone, so any time can be drawn
 * without earlier frames.
 */
using System;

public class Galrazo_Scene_Rocket_Window : DMS_Scene
{
    public YEngineMeshObject meshobject_world { get; set; }
    public YEngineMeshObject meshobject_window { get; set; }

    public Galrazo_Scene_Rocket_Window(DMS custom_dms) : base(custom_dms)
    {
        group = engine.Create_Group_Object("scene_launch_door_group");

        YEngineTexture tex_blackground = engine.Create_Texture_From_Resource("black");
        meshobject_window = engine.Create_MeshObject("scene_space_window");
        meshobject_window.Create_Mesh();
        meshobject_window.mesh.model = new YTriangle_Mesh(0);

        // The window is parsed from OBJ text and merged into one triangle mesh, mirrored in X and
        // in texture V, and has its bounds refreshed before upload.
        string xml_text = engine.Resources_Get_XML("scene_space_window");
        YTriangle_MultiMesh mm = new YTriangle_MultiMesh();
        mm.Load_From_OBJ_String(xml_text, is_append: false);
        // Drops the reference to the OBJ text once it has been parsed.
        xml_text = null;

        meshobject_window.mesh.model = mm.Merge_Meshes();
        meshobject_window.mesh.model.Mirror_X_With_Normal_Control();
        meshobject_window.mesh.model.Mirror_Texture_Vs();
        meshobject_window.mesh.model.Boundaries_Update();
        meshobject_window.mesh.Update_Mesh();
        meshobject_window.Create_Render();
        meshobject_window.Set_Material(dms_reference.engine.materials.By_Id("std"));
        meshobject_window.Set_Texture(tex_blackground);
        meshobject_window.Set_Group(group);
        
        // Scaled tenfold; its queue 1001 is separate from the backdrop's 1000.
        meshobject_window.scale.Set_Values_d(10, 10, 10);
        meshobject_window.Set_Scale();
        meshobject_window.Set_Queue(1001);


        YEngineTexture tex_back = engine.Create_Texture_From_Resource("space_window");
        meshobject_world = engine.Create_MeshObject("space_background");
        meshobject_world.Create_Mesh();
        meshobject_world.mesh.model = new YTriangle_Mesh(0);
        // A 1920×1080 quad turned a quarter about X and pushed to Z 2000, far behind the window.
        meshobject_world.mesh.model.Add_Quad_Center_Size_Color_XZ(0f, 0f, 1920f, 1080f, 1f, 1f, 1f, 1f);
        meshobject_world.mesh.model.Rotate_AX_3D_Self((float)(Math.PI / 2d));
        meshobject_world.mesh.model.Set_Color_Web_Normalized("#ffffff");
        meshobject_world.mesh.model.Translate_Z_Self(2000f);
        meshobject_world.mesh.model.Mirror_Texture_Vs();
        meshobject_world.mesh.Update_Mesh();
        meshobject_world.Create_Render();
        meshobject_world.Set_Material(dms_reference.engine.materials.By_Id("texa"));
        meshobject_world.Set_Texture(tex_back);
        meshobject_world.Set_Group(group);
        meshobject_world.Set_Queue(1000);        
    }

    public override void Render(double time_normalized)
    {
        // The backdrop turns 10 and the window 15 per unit of t, so they drift against each other
        // and differ by 5 at t=1.
        meshobject_world.rotation.Set_Values_d(0, 0, time_normalized * 10.0);
        meshobject_world.Set_Rotation();

        meshobject_window.rotation.Set_Values_d(0, 0, time_normalized * 15.0);
        meshobject_window.Set_Rotation();

        YEngineCamera camera = engine.camera;

        camera.fov_degrees = 60f;
        camera.Update_FOV();

        // The camera moves from z=-5 to z=-15, and the shadow distance is twice that, 30 at t=1.
        camera.position.Set_Values_d(0, 0, -5 -10d * time_normalized);
        camera.Update_Position();

        camera.angles.Set(0f, 0f, 0f);
        camera.Update_Angles();


        camera.z_near = 1f;
        camera.z_far = 2048f;
        camera.Update_ZRange();
        engine.Quality_Set_Shadows_Distance((float)(Math.Abs(engine.camera.position.z)*2.0));
    }
}
