/*
 * Shows a 1920×1080 textured backdrop with a strip of flame particles rising from one edge, and
 * animates them on each Render. The constructor builds a five-stop color spline, the particle set
 * and two mesh objects in one group. Render pins the camera and then calls Process_Fires. Each
 * particle's phase is the state carried between frames: it advances with frame time, places the
 * particle between its start and final positions and picks its color from firecolor, and the fire
 * mesh is rebuilt from those phases on every call.
 */
using System;

public class Galrazo_Scene_Rocket_Handfire : DMS_Scene
{
    public DMS_Particle_Fire_Set fire1 { get; set; }
    public YSpline firecolor { get; set; }
    public YEngineMeshObject meshobject_world { get; set; }

    public Galrazo_Scene_Rocket_Handfire(DMS custom_dms) : base(custom_dms)
    {
        group = engine.Create_Group_Object("scene_handfire");

        _ = dms_reference;

        // Color ramp sampled by particle phase from 0 to 1: white, yellow, red, dark red,
        // near-black. The second number goes 0, 1, 0.2, 0.065, 0, peaking at the yellow stop and
        // returning to 0 at both ends, so the start and end of a cycle share the same value.
        firecolor = new YSpline("");
        firecolor.Set_Size(5);
        firecolor.points[0] = YVector.Create_From_WebColorNormalized("#FFFFFF", 0.000f);
        firecolor.points[1] = YVector.Create_From_WebColorNormalized("#FFD000", 1.000f);
        firecolor.points[2] = YVector.Create_From_WebColorNormalized("#E70000", 0.200f);
        firecolor.points[3] = YVector.Create_From_WebColorNormalized("#531010", 0.065f);
        firecolor.points[4] = YVector.Create_From_WebColorNormalized("#201616", 0.000f);



        fire1 = new DMS_Particle_Fire_Set();

        fire1.Append_From_Point_Linear(7500, new YVector(0f, 0f, 0f), new YVector(0f, 0f, 0f), new YVector(0f, 1f, 0f), new YVector(0f, 0f, 0.1f), 1920f/2f, 1280f);
        

        float first_sz = 5f;
        // Sizes are spread between 5 and 125 (25 times the first) and speeds between 0.2 and 1;
        // atlas positions are picked from a 4×4 grid of cells.
        fire1.Randomize_Sizes_Linear(first_sz, first_sz*25);
        fire1.Randomize_Speed_Linear(0.2f, 1f);
        fire1.Randomize_Texture_Atlas_Positions(4, 4);

        // A flat strip 2048 wide and zero deep, centred one unit past the 540 half-height of the
        // 1080-high backdrop; after the quarter turn about X it lies along that backdrop edge, and
        // Spread_To_Model uses it to place the particles.
        YTriangle_Mesh fire_model = new YTriangle_Mesh(0);
        fire_model.Add_Quad_Center_Size_Color_XZ(0f, -1080f/2f-1f, 2048f, 0f, 1f, 1f, 1f, 1f);
        fire_model.Rotate_AX_3D_Self(Math.PI / 2d);

        fire1.Spread_To_Model(fire_model);


        YEngineTexture tex_flames = engine.Create_Texture_From_Resource("flames1");
        fire1.meshobject = engine.Create_MeshObject("2c75caa2a-55f7-40e4-9efd-b23c3f5490bc");
        fire1.meshobject.Create_Mesh();
        // Starts empty; Process_Fires clears and refills this model on every frame.
        fire1.meshobject.mesh.model = new YTriangle_Mesh(0);
        fire1.meshobject.Create_Render();
        fire1.meshobject.Set_Material(dms_reference.engine.materials.By_Id("texca"));
        fire1.meshobject.Set_Texture(tex_flames);
        fire1.meshobject.Set_Group(group);
        fire1.meshobject.Set_Queue(1000);



        YEngineTexture tex_back = engine.Create_Texture_From_Resource("handfire");
        meshobject_world = engine.Create_MeshObject("handfire");
        meshobject_world.Create_Mesh();
        meshobject_world.mesh.model = new YTriangle_Mesh(0);
        meshobject_world.mesh.model.Add_Quad_Center_Size_Color_XZ(0f, 0f, 1920f, 1080f, 1f, 1f, 1f, 1f);
        meshobject_world.mesh.model.Rotate_AX_3D_Self((float)(Math.PI / 2d));
        meshobject_world.mesh.model.Set_Color_Web_Normalized("#ffffff");
        meshobject_world.mesh.model.Translate_Z_Self(0f);
        meshobject_world.mesh.model.Mirror_Texture_Vs();
        meshobject_world.mesh.Update_Mesh();
        meshobject_world.Create_Render();
        meshobject_world.Set_Material(dms_reference.engine.materials.By_Id("texa"));
        meshobject_world.Set_Texture(tex_back);
        meshobject_world.Set_Group(group);
        meshobject_world.Set_Queue(1001);        
    }
    protected void Process_Fires()
    {
        try
        {
        // The model is edited in place; clearing first keeps only this frame's quads, otherwise
        // triangles would pile up with each call.
        YTriangle_Mesh mesh = fire1.meshobject.mesh.model;
        mesh.Clear();

        YVector vector_size_u = new YVector(1.0f, 0.0f, 0.0f);
        YVector vector_size_v = new YVector(0.0f, 1.0f, 0.0f);
        // Frame time in seconds: 20 ms gives 0.02, so a particle with phase_speed 0.5 moves 0.01
        // along its cycle.
        double skipped_time_ms = dms_reference.frame_time_ms;
        float skipped_time = (float)(skipped_time_ms / 1000d);
        foreach (DMS_Particle_Fire f in fire1.particles)
        {
        f.phase += f.phase_speed * skipped_time;
        // Wraps by dropping the integer part, so 1.3 becomes 0.3; a phase of exactly 1 is kept
        // until it passes 1.
        if (f.phase>1f)
            f.phase-=(int)f.phase;

        YQuad q = default(YQuad);

        // The same phase blends between start and final positions, so it also moves the particle
        // along its path.
        YVector pos = f.position_start.Transform_XYZ(f.position_final, f.phase);

        // Square quad of side f.size facing along Z, with UVs limited to the particle's atlas
        // cell.
        q.Setup_Position_Center_Vectors(pos, vector_size_u.Scale_XYZ(f.size), vector_size_v.Scale_XYZ(f.size));
        q.Setup_UV(f.atlas_index_u_from, f.atlas_index_u_to, f.atlas_index_v_from, f.atlas_index_v_to);

        q.Set_Color(firecolor.Get_Linear_Spline(f.phase));

        mesh.triangles.Add(q.Get_Triangle_One());
        mesh.triangles.Add(q.Get_Triangle_Two());
        }

        // Normal recalculation is switched off before the upload, so the quads go to the renderer
        // as built.
        fire1.meshobject.mesh.is_recalculate_normals = false;
        fire1.meshobject.Update_Mesh();
        }
        catch (Exception ex)
        {
            // Rethrows with the class and method name prefixed to the original message.
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
    
    public override void Render(double time_normalized)
    {
        YEngineCamera camera = engine.camera;

        camera.fov_degrees = 60f;
        camera.Update_FOV();

        // 1080·√3/2 ≈ 935 is the distance at which a 60° view angle spans 1080 units (tan 30° =
        // 1/√3); the 0.99 factor brings the camera about 9 units closer.
        camera.position.Set(0f, 0f, -1080f * (float)Math.Sqrt(3) / 2f*0.99f);
        camera.Update_Position();

        camera.angles.Set(0f, 0f, 0f);
        camera.Update_Angles();


        camera.z_near = 1f;
        camera.z_far = 2048f;
        camera.Update_ZRange();
        


        // In the last quarter the camera drops 300 in Y and moves to about 374 units away (935 ×
        // 1.2 / 3), replacing the position set above.
        if (time_normalized >= 0.75)
        {
            YEngineCamera cam = engine.camera;
            cam.position.Set(0f, -300f, -1080f * (float)Math.Sqrt(3)/2f*1.2f/3f);
            cam.Update_Position();
        }

        // Particles advance only while this scene renders, since they are stepped here.
        Process_Fires();
    }
}
