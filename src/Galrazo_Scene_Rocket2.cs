/*
 * Renders the launch model against a black-tinted sky sphere, with particle fire rising from it
 * and a camera that stays still. The constructor builds two five-stop colour gradients and a fire
 * particle set with random sizes, speeds and atlas cells. It also creates an empty mesh to receive
 * the particles, then sets up the sky and the model. Each Render places the camera, re-centres the
 * sky and calls Process_Fires. Process_Fires advances every particle by the frame time, rebuilds
 * the fire mesh as two triangles per particle, and colours each by blending its smoke and fire
 * gradients.
 */
using System;

public class Galrazo_Scene_Rocket2 : DMS_Scene
{
    public DMS_Particle_Fire_Set fire1 {get;set;}
	public YSpline smokecolor {get;set;}
	public YSpline firecolor {get;set;}

    public YEngineMeshObject meshobject_buran {get;set;}
	public YEngineMeshObject meshobject_sky { get; set; }

	public Galrazo_Scene_Rocket2(DMS custom_dms) : base(custom_dms) 
    {
		group=custom_dms.engine.Create_Group_Object("scene_rocket");

		// Stops are sampled by particle phase. The value paired with each colour rises from 0 at
		// the first stop to 1 at the second, then falls back to 0 by the last, in both gradients.
		smokecolor = new YSpline("");
		smokecolor.Set_Size(5);
		smokecolor.points[0]=YVector.Create_From_WebColorNormalized("#404040",0.0f);
		smokecolor.points[1]=YVector.Create_From_WebColorNormalized("#303030",1.0f);
		smokecolor.points[2]=YVector.Create_From_WebColorNormalized("#202020",0.2f);
		smokecolor.points[3]=YVector.Create_From_WebColorNormalized("#101010",0.065f);
		smokecolor.points[4]=YVector.Create_From_WebColorNormalized("#000000",0.0f);

		firecolor = new YSpline("");
		firecolor.Set_Size(5);
		firecolor.points[0]=YVector.Create_From_WebColorNormalized("#FFFFFF",0.0f);
		firecolor.points[1]=YVector.Create_From_WebColorNormalized("#FFD000",1.0f);
		firecolor.points[2]=YVector.Create_From_WebColorNormalized("#E70000",0.2f);
		firecolor.points[3]=YVector.Create_From_WebColorNormalized("#531010",0.065f);
		firecolor.points[4]=YVector.Create_From_WebColorNormalized("#201616",0.0f);

		fire1 = new DMS_Particle_Fire_Set();
		fire1.Append_From_Point_Linear(5500,new YVector(0,50,0.0f),new YVector(0,0,0),new YVector(0,1,0),new YVector(0,0,999),100.0f,200.0f);
		float a = 5;
		// Sizes range from 5 to 45, so the largest flame is nine times the smallest.
		float b = a*9;
		fire1.Randomize_Sizes_Linear(a,b);
		// Speeds are in phase per second, since Process_Fires multiplies them by the frame time.
		// Speeds of 0.05 to 0.15 mean one rise takes from about 20 down to about 6.7 seconds.
		fire1.Randomize_Speed_Linear(0.05f,0.15f);
		fire1.Randomize_Texture_Atlas_Positions(4,4);

		YEngineTexture texture_fire = engine.Create_Texture_From_Resource("flames0");

		fire1.meshobject=engine.Create_MeshObject("2c75caa2a-55f7-40e4-9efd-b23c3f5490bc");
		fire1.meshobject.Create_Mesh();
		// The mesh starts empty; Process_Fires refills it on every frame.
		fire1.meshobject.mesh.model = new YTriangle_Mesh(0);
		fire1.meshobject.Create_Render();
		fire1.meshobject.Set_Material(dms_reference.engine.materials.By_Id("texca"));
		fire1.meshobject.Set_Texture(texture_fire);
		fire1.meshobject.Set_Group(group);
        fire1.meshobject.Set_Queue(550);

		YEngineTexture texture_sky = engine.Create_Texture_From_Resource("night_sky");

		meshobject_sky=engine.Create_MeshObject("skyscape_sky");
		meshobject_sky.Create_Mesh();
		meshobject_sky.mesh.model = new YTriangle_Mesh(0);
        
		string text = engine.Resources_Get_XML("sphere");
		YTriangle_MultiMesh multimesh = new YTriangle_MultiMesh();
		multimesh.Load_From_OBJ_String(text,false);
		text=null;

		meshobject_sky.mesh.model=multimesh.Merge_Meshes();
		meshobject_sky.mesh.model.Mirror_X_With_Normal_Control();
		meshobject_sky.mesh.model.Mirror_Texture_Vs();
		meshobject_sky.mesh.model.Boundaries_Update();
        meshobject_sky.mesh.model.Set_Color(new YVector(0,0,0,1));
		meshobject_sky.mesh.Update_Mesh();

		meshobject_sky.Create_Render();
		meshobject_sky.Set_Material(dms_reference.engine.materials.By_Id("texca"));
		meshobject_sky.Set_Texture(texture_sky);

		meshobject_sky.Set_Group(group);
		meshobject_sky.scale.Set(64,64,64,0);
		meshobject_sky.Set_Scale();
        meshobject_sky.Set_Queue(500);

		this.meshobject_buran=engine.Create_MeshObject_With_Mesh_And_Material("scene_launch_buran","par");
		meshobject_buran.mesh.model=engine.Resources_Load_OBJ_MergedMesh("scene_launch_buran_single");
		meshobject_buran.mesh.model.Rotate_AY_3D_Self(-Math.PI/2.0);
        meshobject_buran.mesh.model.Set_Color(new YVector(0,0,0,1));
		meshobject_buran.mesh.Update_Mesh();
		meshobject_buran.Set_Texture(engine.Create_Texture_From_Resource("white"));
		meshobject_buran.Set_Group(this.group);
		meshobject_buran.scale.Set_Values_d(3.0,3.0,3.0,0.0);
		meshobject_buran.Set_Scale();
		meshobject_buran.Set_Material_Shadow_Cast(true);
		meshobject_buran.Set_Material_Shadow_Receive(true);

		meshobject_buran.Set_Queue(1000);
        meshobject_buran.Set_Material_Parameter_Float("_Metallic",0f);
        meshobject_buran.Set_Material_Parameter_Float("_Glossiness",0f);

    }

	protected void Process_Fires(double normalized_time)
    { try {

        // The blend parameter toward the fire gradient grows with the fourth power of time. It is
        // 0.0625 at t=0.5 and about 0.66 at t=0.9, so the fire colours arrive late.
        float fire_size_factor_frame = (float)Math.Pow(normalized_time,4);

        YTriangle_Mesh model = (YTriangle_Mesh)this.fire1.meshobject.mesh.model;
        // Clearing means the mesh holds only this frame's quads. Without it, the triangles added
        // below would pile up across frames.
        model.Clear();

        YVector vector_horiz = new YVector(1.0f,0.0f,0.0f);
        YVector vector_vert = new YVector(0f,1.0f,0.0f);

        // Scaling by real frame time keeps the particle speed independent of frame rate.
        float frame_delta_in_seconds = this.dms_reference.frame_time_ms/1000f;

        foreach(DMS_Particle_Fire p in this.fire1.particles)
        {
            p.phase = p.phase + p.phase_speed * frame_delta_in_seconds;
            if(p.phase>1.0f)
            {
                // Keeps only the fractional part, so 1.03 becomes 0.03 and 2.4 becomes 0.4. A
                // phase of exactly 1.0 is not wrapped and is drawn at its final position for that
                // frame.
                p.phase = p.phase - (int)p.phase;

                // A new atlas cell is picked only on wrap, so a particle keeps one cell for a
                // whole rise. The from and to indices are set one apart, then both are halved.
                p.atlas_index_u_from = this.dms_reference.rnd.r.Next(2);
                p.atlas_index_v_from = this.dms_reference.rnd.r.Next(2);
                p.atlas_index_u_to = p.atlas_index_u_from+1;
                p.atlas_index_v_to = p.atlas_index_v_from+1;

                p.atlas_index_u_from = p.atlas_index_u_from/2;
                p.atlas_index_u_to = p.atlas_index_u_to/2;
                p.atlas_index_v_from = p.atlas_index_v_from/2;
                p.atlas_index_v_to = p.atlas_index_v_to/2;
            }

            YQuad quad = new YQuad();
            YVector position_final = p.position_start.Transform_XYZ(p.position_final,p.phase);
            // Each quad lies in the XY plane, with width and height both equal to the particle
            // size.
            quad.Setup_Position_Center_Vectors(position_final,vector_horiz.Scale_XYZ(p.size),vector_vert.Scale_XYZ(p.size));
            quad.Setup_UV(p.atlas_index_u_from,p.atlas_index_u_to,p.atlas_index_v_from,p.atlas_index_v_to);
            YVector smoke_color = smokecolor.Get_Linear_Spline(p.phase);
            YVector fire_color = firecolor.Get_Linear_Spline(p.phase);
            YVector p_color = smoke_color.Transform(fire_color,fire_size_factor_frame);
            quad.Set_Color(p_color);
            model.triangles.Add(quad.Get_Triangle_One());
            model.triangles.Add(quad.Get_Triangle_Two());
        }

        this.fire1.meshobject.mesh.is_recalculate_normals=false;
        this.fire1.meshobject.Update_Mesh();

    } catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }

	public override void Render(double time_normalized) 
	{
        try { 

            // Start and final poses are identical, so the eased interpolation leaves the camera
            // fixed at (0,50,-90) with zero angles. The shadow distance below is therefore always
            // 180.
            YVector startup_campos = new YVector(0,50,-90,0);
            YVector startup_camangs = new YVector(0,0,0,0);

            YVector final_campos = new YVector(0,50,-90,0);
            YVector final_camangs = new YVector(0,0,0,0);

            float p = YVector.Remap_To_Cosine((float)time_normalized,1.0f);

            YVector camera_position = startup_campos.Transform_XYZ(final_campos,p);
            YVector camera_angles = (startup_camangs).Transform_XYZ(final_camangs,p);

			YEngineCamera camera = this.engine.camera;
			camera.fov_degrees = 90f;
			camera.Update_FOV();
			camera.angles = camera_angles;
			camera.Update_Angles();
			camera.position = camera_position;
			camera.Update_Position();
			camera.Set_ZRange(8.0,4096.0);
			engine.Quality_Set_Shadows_Distance(System.MathF.Abs(camera.position.z*2f));

			meshobject_sky.position.Set_Values_d(camera_position.x,camera_position.y,camera_position.z,0);
			meshobject_sky.Set_Position();

            // Called on every Render after the camera and sky are placed, so the fire is rebuilt
            // each frame.
            this.Process_Fires(time_normalized);

        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }        
	}
}
