/*
 * Drives a scene that flashes a sequence of greeting meshes while the camera and a sky sub-scene
 * travel along a circular arc. The constructor loads and normalizes the greeting meshes once and
 * attaches the sky to this scene's group. Each frame, Render rebuilds the current greeting from a
 * fresh clone and moves the camera and sky together along a 45-degree arc. It renders the sky,
 * with time remapped into the sky's range, only while that range is hit.
 */
using System;

public class Galrazo_Scene_Skyscape : DMS_Scene
{
	public Galrazo_Scene_Skyscape_Sky sky {get;set;}
	/// <summary>
	/// Orbit centre (orbit_x, orbit_y, orbit_z) and radius orbit_d, used by Render to place both
	/// the camera and the sky.
	/// </summary>
	public double orbit_x {get;set;} = 50.0;
	public double orbit_y {get;set;} = 12.5;
	public double orbit_z {get;set;}
	public double orbit_d {get;set;} = 100.0;
	public YTriangle_MultiMesh mm_greets {get;set;}
	public YEngineMeshObject mo_greets {get;set;}

	public Galrazo_Scene_Skyscape(DMS custom_dms) : base(custom_dms) 
	{
		try {
			group = custom_dms.engine.Create_Group_Object("scene_skyscape");

			this.sky = new Galrazo_Scene_Skyscape_Sky(custom_dms);
			// The sky's time range is set to cover the scene's whole 0..1 time.
			sky.time_range.Set_Range(0.0,1.0);
			sky.group.Set_Group(this.group);


			this.mm_greets = this.engine.Resources_Load_OBJ_MultiMesh("greetz");
			
			// Sorting fixes playback order, since Render_Greetz picks meshes by index.
			this.mm_greets.Sort_Meshes_By_Id();
			
			// Each mesh is mirrored on X and centred on its bounding-box centre, so later scaling
			// and rotation act around it. It is then turned 90 degrees about X, and its triangle
			// order is reversed, which sets the direction the reveal window sweeps.
			foreach(var a_mesh in this.mm_greets.meshes) 
			{
				a_mesh.Mirror_X_With_Normal_Control();
				a_mesh.Boundaries_Update();
				a_mesh.Translate_XYZ_Self(new YVector(-a_mesh.boundaries.center.x,-a_mesh.boundaries.center.y,-a_mesh.boundaries.center.z));
				a_mesh.Rotate_AX_3D_Self(Math.PI/2.0);
				a_mesh.Reverse_Triangle_List_Order();
			}

			this.engine.Log("GREETZ LOADED =" + this.mm_greets.meshes_count.ToString());

			// A single mesh object shows whichever greeting is current; Render_Greetz replaces its
			// model every frame.
			this.mo_greets = this.engine.Create_MeshObject_With_Mesh_And_Material("grtz", "texca", true);
			this.mo_greets.Set_Group(this.group);
			this.mo_greets.Set_Queue(1100);
			this.mo_greets.Disable_Mesh_Normal_Recalculation();
		}
		catch (Exception e) 
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	public void Render_Greetz(double time_normalized)
	{

		
		var the_dms = this.dms_reference as DMS_Galrazo;
		
		// Time splits into a mesh index and a fraction within it: with 8 meshes and time 0.3, t is
		// 2.4, index 2 and fractal 0.4.
		double t = this.mm_greets.meshes_count*time_normalized;
		int index = (int)t;
		double fractal = t - index;

		// From time 1 on, t reaches the mesh count, so the object is hidden and the method returns
		// before indexing the list.
		if (t>=this.mm_greets.meshes_count)
		{
			mo_greets.Hide();
			return;
		}
		else
		{
			mo_greets.Show();
		}

		// Working on a clone keeps the loaded mesh free of the colour and transform changes below,
		// so the transforms do not build up from frame to frame.
		var tm =this.mm_greets.meshes[index].Clone();
		// The visible window runs from the_t to the_m. With 100 triangles and fractal 0.4 it is
		// -20..80, so the first 81 triangles show; at fractal 0.75 it is 50..150, so the start has
		// gone. Each greeting therefore draws in over the first half of its slot and erases over
		// the second.
		int the_m = (int)(tm.Count*fractal*2.0);
		int the_t = (int)(tm.Count*fractal*2.0)-tm.Count;
		// m = floor(64·time) shifts which triangles hit the modulo-13 and modulo-23 tests, so the
		// pink and punk triangles move along the mesh as time runs.
		int m=(int)(64d*time_normalized);

		for (int i=0; i<tm.triangles.Count;i++)
		{
			var strk = tm.triangles[i];
			if (i>=the_t & i<=the_m)
			{
				if ((i+m)%13==0) 
				{
					strk.a.color = the_dms.Color_Pink();
					strk.b.color = the_dms.Color_Pink();
					strk.c.color = the_dms.Color_Pink();
				}
				else if ((i+m)%23==0) 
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
				// Triangles outside the window get zero alpha rather than being removed, so the
				// triangle count stays fixed.
				strk.a.color.Set(0.0f,0.0f,0.0f,0.0f);
				strk.b.color.Set(0.0f,0.0f,0.0f,0.0f);
				strk.c.color.Set(0.0f,0.0f,0.0f,0.0f);
			}
			
			tm.triangles[i] = strk; 
		}


		this.mo_greets.mesh.model = tm;
		// Scale grows from 160 to 208 as fractal goes from 0 to 1; the mesh is then tilted 40
		// degrees, turned by half the camera's yaw and moved to a fixed spot.
		this.mo_greets.mesh.model.Scale_Self(160.0f*(1.0f+0.3f*(float)fractal));
		this.mo_greets.mesh.model.Rotate_AXDegrees_3D_Self(40.0);
		this.mo_greets.mesh.model.Rotate_AYDegrees_3D_Self(-this.engine.camera.angles.y/2.0f);
		this.mo_greets.mesh.model.Translate_XYZ_Self(new YVector(150.0f,250.0f,150.0f));
		this.mo_greets.Update_Mesh();
	}
	public override void Render(double time_normalized)
	{
		try
		{
			this.Render_Greetz(time_normalized);


			// The arc covers π/4 (45 degrees) over the scene; at time 0 the position is (orbit_x,
			// orbit_y, orbit_z - orbit_d), which is (50, 12.5, -100) with the defaults.
			double angle = (time_normalized*Math.PI/4.0);
			double pos_x = this.orbit_x - Math.Sin(angle)*orbit_d;
			double pos_z = this.orbit_z - Math.Cos(angle)*orbit_d;

			// The sky mesh takes the camera's position so it stays centred on the viewer.
			this.sky.meshobject_sky.position.Set_Values_d(
				pos_x,
				this.orbit_y,
				pos_z,
				0.0
			);
			this.sky.meshobject_sky.Set_Position();


			

			var cam = this.engine.camera;

			cam.fov_degrees = 100.0f;
			cam.Update_FOV();

			cam.position.Set_Values_d(
				pos_x,
				this.orbit_y,
				pos_z,
				0.0
			);
			cam.Update_Position();

			// Pitch stays at -40 degrees; yaw is the orbit angle in degrees, going from 0 to 45.
			cam.angles.Set_Values_d(-40.0,angle/Math.PI*180.0,0.0,0.0);
			cam.Update_Angles();

			cam.z_near = 1.0f;
			cam.z_far = 2048.0f;
			cam.Update_ZRange();

			if (this.sky.time_range.is_Hit(time_normalized))
			{
				this.sky.group.Show();
				this.sky.Render(
					this.sky.time_range.Get_Normalized(time_normalized)
				);
			}
			else
			{
				this.sky.group.Hide();
			}
		}
		catch (Exception e) 
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}
}
