/*
 * Frames the launch model inside a textured sky sphere while the camera eases between two fixed
 * poses. The constructor loads the sphere from an OBJ resource, mirrors it, colours it white and
 * scales it by 64. It also sets up the shadow-casting launch model. Render interpolates camera
 * position and angles with one cosine-eased weight, sets the shadow distance from the camera
 * depth, and moves the sky to the camera.
 */
using System;

public class Galrazo_Scene_Rocket : DMS_Scene
{
    public YEngineMeshObject meshobject_buran {get;set;}
	public YEngineMeshObject meshobject_sky { get; set; }

	public Galrazo_Scene_Rocket(DMS custom_dms) : base(custom_dms) 
    {
		group=custom_dms.engine.Create_Group_Object("scene_rocket");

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
		meshobject_sky.mesh.model.Set_Color_White();
		meshobject_sky.mesh.Update_Mesh();

		meshobject_sky.Create_Render();
		meshobject_sky.Set_Material(dms_reference.engine.materials.By_Id("texca"));
		meshobject_sky.Set_Texture(texture_sky);

		meshobject_sky.Set_Group(group);
		meshobject_sky.scale.Set(64,64,64,0);
		meshobject_sky.Set_Scale();
        meshobject_sky.Set_Queue(500);

		this.meshobject_buran=engine.Create_MeshObject_With_Mesh_And_Material("scene_launch_buran","par");
		meshobject_buran.mesh.model=engine.Resources_Load_OBJ_MergedMesh("scene_launch_buran");
		meshobject_buran.mesh.Update_Mesh();
		meshobject_buran.Set_Texture(engine.Create_Texture_From_Resource("white"));
		meshobject_buran.Set_Group(this.group);
		meshobject_buran.scale.Set_Values_d(3.0,3.0,3.0,0.0);
		meshobject_buran.Set_Scale();
		// Only the launch model casts and receives shadows; the sky sets neither.
		meshobject_buran.Set_Material_Shadow_Cast(true);
		meshobject_buran.Set_Material_Shadow_Receive(true);

		meshobject_buran.Set_Queue(1000);
        meshobject_buran.Set_Material_Parameter_Float("_Metallic",0f);
        meshobject_buran.Set_Material_Parameter_Float("_Glossiness",0f);

    }

	public override void Render(double time_normalized) 
	{
        try { 

            YVector startup_campos = new YVector(30,30,-30,0);
            YVector startup_camangs = new YVector(-15,-50,0,0);

            YVector final_campos = new YVector(10,20,-90,0);
            YVector final_camangs = new YVector(-15,-15,5,0);

            // One eased weight drives both position and angles, so the two stay in step.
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
			// Shadow distance is twice the camera's depth: 60 when p is 0 (z=-30) and 180 when p
			// is 1 (z=-90).
			engine.Quality_Set_Shadows_Distance(System.MathF.Abs(camera.position.z*2f));

			// Re-centring the sky on the camera every frame keeps the camera at the middle of the
			// 64-scale sphere, however far it travels.
			meshobject_sky.position.Set_Values_d(camera_position.x,camera_position.y,camera_position.z,0);
			meshobject_sky.Set_Position();

        }catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); }        
	}
}
