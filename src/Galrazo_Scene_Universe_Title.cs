/// <summary>
/// Shows a closing title mesh through an orthographic 1920 by 1080 camera and reveals it by
/// sweeping a band of visible triangles through the mesh over the scene's time.
/// </summary>
public class Galrazo_Scene_Universe_Title : DMS_Scene
{
	public YEngineMeshObject mo_last_title {get;set;}

	public Galrazo_Scene_Universe_Title(DMS custom_dms) : base(custom_dms) 
	{
		this.group = custom_dms.engine.Create_Group_Object("scene_final");

		this.mo_last_title = this.engine.Create_MeshObject_With_Mesh_And_Material("texter","texca",true);
		this.mo_last_title.Set_Group(this.group);
		// The loaded title mesh replaces the object's model; reversing its triangle order sets the
		// direction the reveal travels.
		this.mo_last_title.mesh.model = this.engine.Resources_Load_OBJ_MergedMesh("last",true);
		this.mo_last_title.mesh.model.Reverse_Triangle_List_Order();
	
		this.mo_last_title.Set_Texture(this.engine.Create_Texture_From_Resource("white",true));
		this.mo_last_title.Disable_Mesh_Normal_Recalculation();
	

	}

	public void Render_Title(double time_normalized)
	{
		var the_dms = this.dms_reference as DMS_Galrazo;
		
		float t0 = (float)time_normalized;
		this.mo_last_title.Show();

		var _mt = this.mo_last_title.model;

		// The visible band runs from the_t to the_m = Count·2·time. At time 0.25 the first half
		// shows, at 0.5 all of it, at 0.75 the second half, and at time 1 nothing.
		int the_m = (int)(_mt.Count*t0*2.0f);
		int the_t = (int)(_mt.Count*t0*2.0f)-_mt.Count;
		int m=(int)(64d*time_normalized);

		for (int i=0; i<_mt.triangles.Count;i++)
		{
			var strk = _mt.triangles[i];
			if (i>=the_t && i<=the_m)
			{
				// Integer division by 3 makes each run of three consecutive triangles share one
				// colour slot, which shifts with m as time runs.
				if ((i/3+m)%13==0) 
				{
					strk.a.color = the_dms.Color_Pink();
					strk.b.color = the_dms.Color_Pink();
					strk.c.color = the_dms.Color_Pink();
				}
				else if ((i/3+m)%23==0) 
				{
					strk.a.color = the_dms.Color_Punk();
					strk.b.color = the_dms.Color_Punk();
					strk.c.color = the_dms.Color_Punk();	
				}
				else
				{
					strk.a.color.Set(1.0f,1.0f,1.0f,1.0f);
					strk.b.color.Set(1.0f,1.0f,1.0f,1.0f);
					strk.c.color.Set(1.0f,1.0f,1.0f,1.0f);
				}
				
			}
			else
			{
				// Colours are rewritten in the loaded model itself on every frame; hidden
				// triangles get zero alpha rather than being removed.
				strk.a.color.Set(0.0f,0.0f,0.0f,0.0f);
				strk.b.color.Set(0.0f,0.0f,0.0f,0.0f);
				strk.c.color.Set(0.0f,0.0f,0.0f,0.0f);
			}
			
			_mt.triangles[i] = strk; 
		}
		this.mo_last_title.Update_Mesh();

		this.mo_last_title.scale.Set(120.0f,120.0f,120.0f,0.0f);
		this.mo_last_title.Set_Scale();
	}


	public override void Render(double time_normalized)
	{
		this.engine.camera.Setup_3d_As_Ortho_XY(1920.0,1080.0,60.0,1.0,0.0,0.0);
		this.engine.camera.Set_ZRange(1.0,4096.0);

		this.Render_Title(time_normalized);
	}
}
