/*
 * Builds the intro from a title mesh object and four sub-scenes, each given a slice of the scene's
 * 0–1 time. Render places a fixed camera. For the inception lines (0–0.5) and the title (0–1) it
 * either shows the group and passes a time rescaled to that sub-scene's range, or hides it. From
 * 0.5 onward the title mesh is rebuilt each frame from a pristine copy, and a sliding window of
 * its triangles is coloured in with drifting pink and punk stripes. Hide hides the base and all
 * four sub-scenes.
 */
using System;

public class Galrazo_Scene_Intro : DMS_Scene
{
	public Galrazo_Scene_Intro_Inception_Lines inception_lines { get; set; }
	public Galrazo_Scene_Intro_Sparks sparks { get; set; }
	public Galrazo_Scene_Intro_Tweeds tweeds { get; set; }
	public Galrazo_Scene_Intro_Title title { get; set; }

	public YTriangle_Mesh model_text { get ; set ; }
	public YEngineMeshObject mo_text { get ; set ; }

	public YSpline spline_ou { get; set; }

	public Galrazo_Scene_Intro(DMS custom_dms) : base(custom_dms)
	{ try {

		group = custom_dms.engine.Create_Group_Object("intro_d0d588e5-ad58-4f2a-9e99-6605dbfb4587");

		mo_text = engine.Create_MeshObject_With_Mesh_And_Material("text", "texca");
		mo_text.mesh.model = engine.Resources_Load_OBJ_MergedMesh("title_galrazo");
		mo_text.mesh.model.Rotate_AX_3D_Self(Math.PI/2.0);
		// Keeps an untouched copy that is already rotated; Render clones it every frame, so its
		// scale and translation never pile up.
		model_text = (YTriangle_Mesh)mo_text.model.Clone();

		mo_text.Set_Group(group);
		mo_text.Set_Queue(1200);
		mo_text.Set_Texture(engine.Create_Texture_From_Resource("white"));

		spline_ou = engine.Resources_Load_OBJ_Spline("title_galrazo_path");
		spline_ou.Swap_YZ();
		spline_ou.Override_Z_Value(0f);

		inception_lines = new Galrazo_Scene_Intro_Inception_Lines(custom_dms);
		// Ranges are in the scene's normalized time: the lines run in the first half, the title
		// throughout, and sparks and tweeds in the second half.
		inception_lines.time_range.Set_Range(0.0,0.5);
		inception_lines.group.Set_Group(group);

		title = new Galrazo_Scene_Intro_Title(custom_dms);
		title.time_range.Set_Range(0.0,1.0);
		title.group.Set_Group(group);

		sparks = new Galrazo_Scene_Intro_Sparks(custom_dms);
		sparks.time_range.Set_Range(0.5,1.0);

		tweeds = new Galrazo_Scene_Intro_Tweeds(custom_dms);
		tweeds.time_range.Set_Range(0.5,1.0);

	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }

	public override void Prepare()
	{
		id="34d8f490-069a-488e-af09-d529e3b03689";

		base.Prepare();
	}

	public override void Render(double time_normalized) 
	{ try {

		DMS_Galrazo self = this.dms_reference as DMS_Galrazo;

		YEngineCamera camera = this.engine.camera;
		camera.fov_degrees = 60f;
		camera.Update_FOV();
		// The depth 1080·√3/2 ≈ 935 equals 540/tan(30°), so with a 60-degree field a 1080-unit
		// span centred on (960,540) fills the view at z=0.
		camera.position.Set(960f,540f,-1080*MathF.Sqrt(3f)/2f,0f);
		camera.Update_Position();
		camera.z_near=256f;
		camera.z_far=2048f;
		camera.Update_ZRange();

		if(inception_lines.time_range.is_Hit(time_normalized))
		{
			inception_lines.group.Show();
			inception_lines.Render(inception_lines.time_range.Get_Normalized(time_normalized));
		}else{
			inception_lines.group.Hide();
		}

		if(title.time_range.is_Hit(time_normalized))
		{
			title.group.Show();
			title.Render(title.time_range.Get_Normalized(time_normalized));
		}else{
			title.group.Hide();
		}

		if(time_normalized<(0.5))
		{
			mo_text.Hide();
		}else{
            mo_text.mesh.model = (YTriangle_Mesh)model_text.Clone();
			mo_text.mesh.model.Scale_Self(200);
			mo_text.mesh.model.Translate_XYZ_Self(new YVector((float)960,(float)540,0f));

			YTriangle_Mesh model = mo_text.mesh.model;

			float normalized = (float)(time_normalized-0.5)*2;
			// This gives a sliding window of count+1 triangles. With 1000 triangles, t=0.5 gives
			// to=190 and from=-810, so triangles 0–190 are lit. At t=0.75 the window is 190–1190,
			// so triangles 190–999 are lit. At t=1 from is 1190, so nothing is lit and the text
			// has swept away.
			int to = (int)(((float)model.Count)*(normalized)*2.0f)+190;

			int from = to-model.Count;

			// Adding a time-based offset to i makes the colour stripes move along the triangle
			// list as time advances.
			int off = (int)(256.0*time_normalized);

            for (int i=0;i<model.triangles.Count;i++)
            {
                YTriangle t = model.triangles[i];

				if(i>=from && i<=to)
				{
					// Triangles are taken in groups of four. Pink is tested first, so a group that
					// is a multiple of both 13 and 23, such as group 0, comes out pink.
					if((((i+off)/4)%13)==0)
					{
						t.a.color = self.Color_Pink();
						t.b.color = self.Color_Pink();
						t.c.color = self.Color_Pink();
					}else
					if((((i+off)/4)%23)==0)
					{
						t.a.color = self.Color_Punk();
						t.b.color = self.Color_Punk();
						t.c.color = self.Color_Punk();
					}else
					{
						t.a.color.Set(1f,1f,1f,1f);
						t.b.color.Set(1f,1f,1f,1f);
						t.c.color.Set(1f,1f,1f,1f);
					}
				}else
				{
                    // Triangles outside the window get an all-zero colour, alpha included.
                    t.a.color.Set(0f,0f,0f,0f);
                    t.b.color.Set(0f,0f,0f,0f);
                    t.c.color.Set(0f,0f,0f,0f);
				}
                // Writes the triangle back into the list so its new colours are kept in the model.
                model.triangles[i]=t;
            }

			mo_text.Show();
			mo_text.Disable_Mesh_Normal_Recalculation();
			mo_text.Update_Mesh();
		}


	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }

    public override void Hide()
	{ try {
		base.Hide();

		inception_lines.Hide();
		title.Hide();
		sparks.Hide();
		tweeds.Hide();


	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }
}
