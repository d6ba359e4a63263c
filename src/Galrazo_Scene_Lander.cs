/*
 * Cross-fades a moon backdrop and a lander between sharp and blurred textures, using an
 * orthographic 1920×1080 camera. The constructor creates the film overlay quad and four textured
 * layers, each with a fixed queue. Render rebuilds the four moon and lander quads every frame,
 * shifts the moon layers, and sets their alphas from one eased value. As the lander turns blurred
 * the moon turns sharp, and the reverse.
 */
using System;

public class Galrazo_Scene_Lander : DMS_Scene
{
	public YEngineMeshObject mo_film { get; set; }
	public YEngineMeshObject mo_moon_sharp { get; set; }
	public YEngineMeshObject mo_moon_blur { get; set; }
	public YEngineMeshObject mo_lander_sharp { get; set; }
	public YEngineMeshObject mo_lander_blur { get; set; }

	public Galrazo_Scene_Lander(DMS custom_dms) : base(custom_dms)
	{ try {

		this.group = engine.Create_Group_Object("scene_lander");

		mo_film = engine.Create_MeshObject_With_Mesh_And_Material("ms","texca");
		mo_film.Set_Queue(999);
		mo_film.Set_Group(group);
		mo_film.Set_Texture(engine.Create_Texture_From_Resource("film"));
		mo_film.mesh.model.Clear();
		// The quad reaches one unit past each edge of a 1920×1080 frame centred on the origin.
		mo_film.mesh.model.Add_Rect_XY(-961.0f, 961.0f, -541.0f, 541.0f,1f,1f,1f,1f,0f,1f,1f,0f);
		mo_film.mesh.model.Set_Color(new YVector(0,0,0,1));
		mo_film.Update_Mesh();

		mo_moon_sharp = engine.Create_MeshObject_With_Mesh_And_Material("ms","texca");
		mo_moon_sharp.Set_Queue(502);
		mo_moon_sharp.Set_Group(group);
		mo_moon_sharp.Set_Texture(engine.Create_Texture_From_Resource("moon_surface"));

		mo_moon_blur = engine.Create_MeshObject_With_Mesh_And_Material("mb","texca");
		mo_moon_blur.Set_Queue(501);
		mo_moon_blur.Set_Group(group);
		mo_moon_blur.Set_Texture(engine.Create_Texture_From_Resource("moon_surface_b"));

		mo_lander_sharp = engine.Create_MeshObject_With_Mesh_And_Material("ls","texca");
		mo_lander_sharp.Set_Queue(601);
		mo_lander_sharp.Set_Group(group);
		mo_lander_sharp.Set_Texture(engine.Create_Texture_From_Resource("lander"));

		mo_lander_blur = engine.Create_MeshObject_With_Mesh_And_Material("lb","texca");
		mo_lander_blur.Set_Queue(602);
		mo_lander_blur.Set_Group(group);
		mo_lander_blur.Set_Texture(engine.Create_Texture_From_Resource("lander_b"));

	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }

	public override void Render(double time_normalized) 
	{ try {

		this.engine.camera.Setup_3d_As_Ortho_XY(1920,1080,60,1f,0,0);

		// One eased weight drives all four alphas. Lander-blur and moon-sharp take the weight and
		// the other two take 1 minus it, so each pair's alphas always sum to 1.
		float cosine_01 = (float)YVector.Remap_To_CosineX((float)time_normalized,2,1f);

		// Quads are cleared and rebuilt every frame, so the colours and offsets set here never
		// accumulate.
		mo_lander_blur.mesh.model.Clear();
		mo_lander_blur.mesh.model.Add_Rect_XY(-100.0f, 100.0f, -100.0f, 100.0f,1f,1f,1f,1f,0f,1f,1f,0f);
		mo_lander_blur.mesh.model.Set_Color(new YVector(0,0,0,cosine_01));
		mo_lander_blur.Update_Mesh();

		mo_lander_sharp.mesh.model.Clear();
		mo_lander_sharp.mesh.model.Add_Rect_XY(-100.0f, 100.0f, -100.0f, 100.0f,1f,1f,1f,1f,0f,1f,1f,0f);
		mo_lander_sharp.mesh.model.Set_Color(new YVector(0,0,0,1f-cosine_01));
		mo_lander_sharp.Update_Mesh();

		mo_moon_blur.mesh.model.Clear();
		mo_moon_blur.mesh.model.Add_Rect_XY(-960.0f,960.0f,-540.0f,540.0f,1f,1f,1f,1f,0f,1f,1f,0f);
		// Scaling by 1.333 makes the moon about 2560×1440, leaving roughly 180 units above and
		// below the frame. That margin is far more than the 30- and 20-unit shifts applied next.
		mo_moon_blur.mesh.model.Scale_Self(1.333f);
		// The blurred layer drifts from y=-30 to 0 while the sharp layer moves from +20 to -20, so
		// the two layers travel at different rates.
		mo_moon_blur.mesh.model.Translate_Y_Self((float)(-30.0+30.0*time_normalized));
		mo_moon_blur.mesh.model.Set_Color(new YVector(1,1,1,1f-cosine_01));
		mo_moon_blur.Update_Mesh();


		mo_moon_sharp.mesh.model.Clear();
		mo_moon_sharp.mesh.model.Add_Rect_XY(-960.0f,960.0f,-540.0f,540.0f,1f,1f,1f,1f,0f,1f,1f,0f);
		mo_moon_sharp.mesh.model.Scale_Self(1.333f);
		mo_moon_sharp.mesh.model.Translate_Y_Self((float)(20.0-40.0*time_normalized));
		mo_moon_sharp.mesh.model.Set_Color(new YVector(1,1,1,cosine_01));
		mo_moon_sharp.Update_Mesh();

	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }
}
