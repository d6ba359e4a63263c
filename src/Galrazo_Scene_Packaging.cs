/*
 * Shows one full-frame comic page as a static quad; Render only sets up the camera.
 */
using System;

public class Galrazo_Scene_Packaging : DMS_Scene
{
	public YEngineMeshObject mo_comic1 { get; set; }

	public Galrazo_Scene_Packaging(DMS custom_dms) : base(custom_dms)
	{ try {

		this.group = engine.Create_Group_Object("scene_packaging");

		mo_comic1 = engine.Create_MeshObject_With_Mesh_And_Material("frame","texca");
		mo_comic1.Set_Group(group);
		// Unlike the Lander quads, which are centred on the origin, this quad spans 0–1920 by
		// 0–1080. Render also passes 0.5,0.5 as the camera's last two arguments, where Lander
		// passes 0,0.
		mo_comic1.mesh.model.Add_Rect_XY(0.0f,1920.0f,0f,1080.0f,1f,1f,1f,1f,0f,1f,1f,0f);
		mo_comic1.mesh.Update_Mesh();
		mo_comic1.Set_Texture(engine.Create_Texture_From_Resource("comic0"));

	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }

	public override void Render(double time_normalized) 
	{
		engine.camera.Setup_3d_As_Ortho_XY(1920,1080,60,1f,0.5,0.5);
        engine.camera.Set_ZRange(1,2048);
	}
}
