/*
 * Burns the skyscape tree. Particles are spread over the higher triangles of the skyscape's tree
 * mesh. On each frame, every particle is drawn as one colored quad in a single shared mesh. Render
 * borrows the skyscape's sky and tree objects, turns them together with the fire by an eased
 * angle, and pulls the camera back as the scene progresses. At the same time it darkens the sky
 * and shrinks the flames.
 */
using System;
using System.Reflection;
using UnityEngine;

public class Galrazo_Scene_Burn1 : DMS_Scene {
    public DMS_Particle_Fire_Set fire1 { get; set; }

    public YSpline firecolor { get; set; }

    public Galrazo_Scene_Burn1(DMS custom_dms) : base(custom_dms) {
        group = engine.Create_Group_Object("scene_burn1");

        DMS_Galrazo dms = dms_reference as DMS_Galrazo;

        // Color ramp sampled linearly by each particle's phase, so each flame cycle walks from
        // point 0 to point 4.
        firecolor = new YSpline("");
        firecolor.Set_Size(5);
        firecolor.points[0] = YVector.Create_From_WebColorNormalized("#FFFFFF", 0.0f);
        firecolor.points[1] = YVector.Create_From_WebColorNormalized("#FFD000", 1.000f);
        firecolor.points[2] = YVector.Create_From_WebColorNormalized("#E70000", 0.200f);
        firecolor.points[3] = YVector.Create_From_WebColorNormalized("#531010", 0.065f);
        firecolor.points[4] = YVector.Create_From_WebColorNormalized("#201616", 0.000f);

        fire1 = new DMS_Particle_Fire_Set();

        // 19,500 fire particles, later placed onto the tree mesh by Spread_To_Model.
        fire1.Append_From_Point_Linear(19500, new YVector(0, 0, 0), new YVector(0, 0, 0), new YVector(0f, 1f, 0f, 0f), new YVector(0, 0, 0.0375f), 40f, 64f);

        float fire_size_min = 3.0f;
        // Sizes range from 3 to 11.25, and speeds below from 0.15 to 0.45.
        float fire_size_max = fire_size_min * 3.75f;
        fire1.Randomize_Sizes_Linear(fire_size_min, fire_size_max);

        float speed_min = 0.150f;
        float speed_max = speed_min * 3.0f;
        fire1.Randomize_Speed_Linear(speed_min, speed_max);

        fire1.Randomize_Texture_Atlas_Positions(2, 2);

        YTriangle_Mesh triangles = new(0) {
        };

        // Only triangles whose three-vertex average height is above 32 receive fire. For example,
        // vertices at y = 20, 40, 45 average 35 and qualify.
        foreach (YTriangle t in dms.scene_skyscape.sky.meshobject_tree.mesh.model.triangles) {
            YTriangle tri = t;
            float tri_avg_height = (tri.a.position.y + tri.b.position.y + tri.c.position.y) / 3f;
            if (tri_avg_height > 32f) {
                triangles.triangles.Add(tri);
            }
        }

        fire1.Spread_To_Model(triangles);

        YEngineTexture fire_texture = engine.Create_Texture_From_Resource("flames_old");

        // firemesh
        fire1.meshobject = engine.Create_MeshObject("2c75caa2a-55f7-40e4-9efd-b23c3f5490bc");
        fire1.meshobject.Create_Mesh();
        // The model starts empty and is cleared and refilled on every frame by Process_Fires.
        fire1.meshobject.mesh.model = new(0);
        fire1.meshobject.Create_Render();
        fire1.meshobject.Set_Material(dms_reference.engine.materials.By_Id("texca"));
        fire1.meshobject.Set_Texture(fire_texture);
        fire1.meshobject.Set_Group(group);
        fire1.meshobject.Set_Queue(1000);
    }

    protected void Process_Fires(double time_normalized) {
        try {
            YTriangle_Mesh mesh = fire1.meshobject.mesh.model;
            mesh.Clear();
            YVector direction_right = new(1f, 0f, 0f, 0f);
            YVector direction_up = new(0f, 1f, 0f, 0f);
            // Seconds since the last frame, as set by Update_Frame_Time in DMS_Galrazo.Render.
            float delta = dms_reference.frame_time_ms / 1000.0f;
            // Flame size multiplier falls from 1.1 at the scene start to 0.85 at the midpoint and
            // 0.1 at the end.
            float fire_phase_speed = (float)(1.1 - time_normalized * time_normalized);
            foreach (DMS_Particle_Fire f in fire1.particles) {
                f.phase += f.phase_speed * delta;
                // The phase wraps to its fractional part, so 1.3 becomes 0.3. A phase of exactly 1
                // is not wrapped until it grows past it.
                if (f.phase > 1f) {
                    f.phase = f.phase - (int)f.phase;
                }

                YQuad fire_quad = new();
                YVector pos = f.position_start.Transform_XYZ(f.position_final, f.phase);
                // Faster particles get bigger flames through the square root, e.g. a phase_speed
                // of 0.25 gives a factor of 0.5.
                float fire_size = (float)Math.Pow(f.phase_speed, 0.5) * f.size * fire_phase_speed;
                // Quads always lie along fixed world X and Y axes rather than facing the camera.
                // The mesh object's rotation is what turns them with the tree.
                fire_quad.Setup_Position_Center_Vectors(pos, direction_right.Scale_XYZ(fire_size), direction_up.Scale_XYZ(fire_size));
                fire_quad.Setup_UV(f.atlas_index_u_from, f.atlas_index_u_to, f.atlas_index_v_from, f.atlas_index_v_to);
                fire_quad.Set_Color(firecolor.Get_Linear_Spline(f.phase));
                mesh.triangles.Add(fire_quad.Get_Triangle_One());
                mesh.triangles.Add(fire_quad.Get_Triangle_Two());
            }
            fire1.meshobject.mesh.is_recalculate_normals = false;
            fire1.meshobject.Update_Mesh();
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    public override void Render(double time_normalized) {
        DMS_Galrazo dms = dms_reference as DMS_Galrazo;
        // The skyscape's sky group is reattached under this scene's group on every frame, so the
        // borrowed objects sit inside the group that Render shows.
        dms.scene_skyscape.sky.group.Set_Group(group);

        // Cubic ease-out: 0.5 maps to 0.875. The rotation therefore sweeps from -20 to 20 degrees,
        // reaching 15 at the midpoint.
        double tn_01 = 1.0 - (1.0 - time_normalized) * (1.0 - time_normalized) * (1.0 - time_normalized);
        double rotation = -20 + (tn_01 * 40);

        dms.scene_skyscape.sky.meshobject_sky.rotation.Set_Values_d(0, rotation, 0, 0);
        dms.scene_skyscape.sky.meshobject_sky.Set_Rotation();

        dms.scene_skyscape.sky.meshobject_tree.rotation.Set_Values_d(0, rotation, 0, 0);
        dms.scene_skyscape.sky.meshobject_tree.Set_Rotation();

        fire1.meshobject.rotation.Set_Values_d(0, rotation, 0, 0);
        fire1.meshobject.Set_Rotation();

        YEngineCamera camera = engine.camera;
        camera.fov_degrees = 90.0f;
        camera.Update_FOV();
        // The camera moves back along Z from -100 to -500, with sqrt making the pull-back faster
        // early on.
        camera.position.Set_Values_d(0, 20, -100 - 400 * Math.Sqrt(tn_01), 0);
        camera.Update_Position();
        camera.angles.Set(-30, 0, 0, 0);
        camera.Update_Angles();
        camera.z_near = 1;
        camera.z_far = 2048;
        camera.Update_ZRange();

        // The sky is kept centred on the camera, so it stays around the viewer while the camera
        // moves back.
        dms.scene_skyscape.sky.meshobject_sky.position = engine.camera.position;
        dms.scene_skyscape.sky.meshobject_sky.Set_Position();
        dms.scene_skyscape.sky.meshobject_sky.rotation.Set(0, -60, 0, 0);
        dms.scene_skyscape.sky.meshobject_sky.Set_Rotation();

        // Sky brightness falls from 1 to 0 over the scene, reaching 0.75 at the midpoint.
        float sky_col = (float)(1.0 - time_normalized * time_normalized);
        dms.scene_skyscape.sky.meshobject_sky.Set_Material_Parameter_Float4("_Color", sky_col, sky_col, sky_col, 1.0f);

        Process_Fires(time_normalized);
    }
}
