/*
 * Builds a 1920 by 1080 flight-path diagram from four layers: a textured backdrop, a path line
 * that grows along a loaded spline, a band of rotating smoke particles and a full-screen black
 * fader. The constructor creates the colour splines, particle set and mesh objects once. Render
 * clamps time, fixes the camera so the backdrop fills the view, and recolours the fader. It then
 * rebuilds the path and calls Process_Fires, which regenerates the particle mesh from scratch.
 * Draw order comes from the queue values: backdrop 999, path 1001, smoke 1998, fader 1999.
 */
using System;

public class Galrazo_Scene_Spacetravel_Diagram : DMS_Scene
{
	public DMS_Particle_Fire_Set cloudness {get;set;}
	public YSpline smokecolor {get;set;}
	public YSpline firecolor {get;set;}
	public YSpline flight_path {get;set;}
	public YEngineMeshObject mo_path {get;set;}
	public YEngineMeshObject mo_back {get;set;}
	public YEngineMeshObject mo_fader {get;set;}


	public Galrazo_Scene_Spacetravel_Diagram(DMS custom_dms) : base(custom_dms)
	{
		try
		{
			this.group = engine.Create_Group_Object("scene_flightpath");

			// Smoke colour over a particle's phase: black at all five points, with alpha rising
			// from 0 to 0.9 mid-way and back to 0, so each particle fades in and out once per
			// cycle.
			this.smokecolor = new YSpline("");
			this.smokecolor.Set_Size(5);
			this.smokecolor.points[0] = YVector.Create_From_WebColorNormalized("#000000",0.0f);
			this.smokecolor.points[1] = YVector.Create_From_WebColorNormalized("#000000",0.25f);
			this.smokecolor.points[2] = YVector.Create_From_WebColorNormalized("#000000",0.9f);
			this.smokecolor.points[3] = YVector.Create_From_WebColorNormalized("#000000",0.1f);
			this.smokecolor.points[4] = YVector.Create_From_WebColorNormalized("#000000",0.0f);

			this.firecolor = new YSpline("");
			this.firecolor.Set_Size(5);
			this.firecolor.points[0] = YVector.Create_From_WebColorNormalized("#FFFFFF",0.0f);
			this.firecolor.points[1] = YVector.Create_From_WebColorNormalized("#FFD000",1.0f);
			this.firecolor.points[2] = YVector.Create_From_WebColorNormalized("#E70000",0.2f);
			this.firecolor.points[3] = YVector.Create_From_WebColorNormalized("#531010",0.065f);
			this.firecolor.points[4] = YVector.Create_From_WebColorNormalized("#201616",0.0f);


			// 5500 particles are appended here; the loop below then overwrites their positions and
			// angles.
			this.cloudness = new DMS_Particle_Fire_Set();
			this.cloudness.Append_From_Point_Linear(
				5500,
				new YVector(0f,50.0f,0.0f,0.0f),new YVector(0.0f,0.0f,0.0f,0.0f),
				new YVector(0.0f, 1.0f,0.0f),new YVector(0.0f, 0.0f,999.0f,0.0f),
				100.0f,200.0f
			);

			for (var i=0; i<this.cloudness.particles.Count; i++)
			{			
				double t = (double)i/(double)this.cloudness.particles.Count;
				var strk = this.cloudness.particles[i];
				// x spreads evenly by index from -1280 to 2560, and y is a random offset scaled by
				// 720. Adding (960, 540) centres the band on the frame, so x ends up spanning -320
				// to 3520.
				double x = -2560.0/2.0 + 7680.0/2.0*t;
				double y = this.dms_reference.rnd.Linear_Amplitude_D(1440.0/2.0);
				strk.position_start.SetD(x+960.0,y+540.0,0.0);
				// Final position equals start, so the phase interpolation in Process_Fires leaves
				// each particle in place; only its rotation and colour change.
				strk.position_final = strk.position_start;
				strk.angle_start = (float)this.dms_reference.rnd.Linear_Amplitude_D(Math.PI);
				strk.angle_speed = (float)this.dms_reference.rnd.Linear_Amplitude_D(3.0f*Math.PI/4.0);
			}

			float s0 = 45.0f;
			float s1 = s0*5.0f;
			// Sizes fall between 45 and 225, which is five times s0.
			this.cloudness.Randomize_Sizes_Linear(s0,s1);
			this.cloudness.Randomize_Speed_Linear(0.05f,0.15f);
			// Each particle takes one cell of a 4 by 4 atlas in the flames0 texture.
			this.cloudness.Randomize_Texture_Atlas_Positions(4,4);

			YEngineTexture myt = this.engine.Create_Texture_From_Resource("flames0",true);
			
			// The smoke mesh starts empty; Process_Fires fills it each frame.
			this.cloudness.meshobject = this.engine.Create_MeshObject("2c75caa2a-55f7-40e4-9efd-b23c3f5490bc");
			this.cloudness.meshobject.Create_Mesh();
			this.cloudness.meshobject.mesh.model = new YTriangle_Mesh();
			this.cloudness.meshobject.Create_Render();
			this.cloudness.meshobject.Set_Material(this.dms_reference.engine.materials.By_Id("texca"));
			this.cloudness.meshobject.Set_Texture(myt);
			this.cloudness.meshobject.Set_Group(this.group);
			this.cloudness.meshobject.Set_Queue(1998);
			
			
			this.flight_path = this.dms_reference.Load_Spline_From_Yolka_Format_Resource_XML("flightpath");

			this.mo_path = this.engine.Create_MeshObject_With_Mesh_And_Material("mopath","texca",true);
			this.mo_path.Set_Group(this.group);
			this.mo_path.Set_Queue(1001);
			
			this.mo_back = this.engine.Create_MeshObject_With_Mesh_And_Material("moback","texca",true);
			this.mo_back.Set_Group(this.group);
			this.mo_back.Set_Queue(999);
			// The backdrop quad covers 0..1920 by 0..1080, matching the camera framing set in
			// Render.
			this.mo_back.model.Add_Rect_XY(
				0.0f, 1920.0f, 
				0.0f, 1080.0f,
				1.0f,1.0f,1.0f,1.0f,
				0.0f,1.0f,1.0f,0.0f
			);
			this.mo_back.Update_Mesh();
			this.mo_back.Set_Texture(this.engine.Create_Texture_From_Resource("flightpath0",true));

			this.mo_fader = this.engine.Create_MeshObject_With_Mesh_And_Material("mofader","texca",true);
			this.mo_fader.Set_Group(this.group);
			this.mo_fader.Set_Queue(1999);
			// The fader quad spans ±8192 so it covers the view; Render recolours it black with the
			// fade alpha.
			this.mo_fader.model.Add_Rect_XY(
				-8192.0f, 8192.0f, 
				-8192.0f, 8192.0f,
				1.0f,1.0f,1.0f,1.0f,
				0.0f,1.0f,1.0f,0.0f
			);
			this.mo_fader.Set_Texture(this.engine.Create_Texture_From_Resource("white",true));
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}

	protected void Process_Fires (double normalized_time)
	{
		try
		{	
			double _t = Math.Pow(normalized_time,4.0);
			
			var _mt = this.cloudness.meshobject.mesh.model;
			// The mesh is cleared first so quads from the previous frame do not accumulate.
			_mt.Clear();

			var _qu_x = new YVector(1.0f,0.0f,0.0f);
			var _qu_y = new YVector(0.0f,1.0f,0.0f);

			// Frame time converted to seconds, so phase advances by phase_speed per second of
			// frame time.
			float frame_scale = this.dms_reference.frame_time_ms/1000.0f;

			// The number of drawn particles grows with time and reaches particles.Count/2.25 at
			// time 1, about 2444 of 5500; particles beyond that index are not drawn.
			for (int i=0; i<this.cloudness.particles.Count*normalized_time/2.25; i++)
			{
				var strk = this.cloudness.particles[i];
				strk.phase += strk.phase_speed*frame_scale;
				// Wrapping keeps phase inside 0..1 for the colour spline; for example, 1.03
				// becomes 0.03.
				if (strk.phase >1.0f) {strk.phase = strk.phase - (int)strk.phase;}

				

				YQuad q;
				q = new YQuad();
				YVector center_pos = strk.position_start.Transform_XYZ(strk.position_final,strk.phase);

				// Rotation is computed from scene time rather than from accumulated frame time, so
				// a given time gives the same angle.
				double a = strk.angle_start + strk.angle_speed*normalized_time;

				// The quad's half-axes are unit X and Y, scaled by the particle size and rotated
				// about Z by the same angle.
				q.Setup_Position_Center_Vectors(
					center_pos,
					_qu_x.Scale_XYZ(strk.size).Rotate_AZ_3D(a),
					_qu_y.Scale_XYZ(strk.size).Rotate_AZ_3D(a)
				);
				q.Setup_UV(
					strk.atlas_index_u_from,
					strk.atlas_index_u_to,
					strk.atlas_index_v_from,
					strk.atlas_index_v_to
				);


				q.Set_Color(this.smokecolor.Get_Linear_Spline(strk.phase));

				_mt.triangles.Add(q.Get_Triangle_One());
				_mt.triangles.Add(q.Get_Triangle_Two());
			}


			this.cloudness.meshobject.mesh.is_recalculate_normals = false;
			this.cloudness.meshobject.Update_Mesh();
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}


	public override void Render(double time_normalized)
	{
		try {
				
			// Clamping keeps the path end and the drawn particle count within their 0..1 ranges.
			time_normalized = YMath.Clamp_Normal_Range(time_normalized);

			var cam = this.engine.camera;

			cam.fov_degrees = 60.0f;
			cam.Update_FOV();

			// At distance 1080·√3/2 ≈ 935, a 60-degree field spans 2·935·tan 30° ≈ 1080 units, so
			// the backdrop's height fills the frame.
			cam.position.Set(960.0f,540.0f,-1080.0f*(float)Math.Sqrt(3.0f)/2.0f,0.0f); 
			cam.Update_Position();

			cam.angles.Set(0.0f,0.0f,0.0f,0.0f);
			cam.Update_Angles();

			cam.Set_ZRange(256.0,2048.0);

			// The fader alpha is one minus the curve value, so the overlay is fully opaque where
			// the curve returns 0.
			double _mf = 
				1.0d-YMath.Sine_Half_Period_Curve(time_normalized,1.0,0.25);

			this.mo_fader.model.Set_Color(new YVector(0.0f,0.0f,0.0f,(float)_mf));
			this.mo_fader.Disable_Mesh_Normal_Recalculation();
			this.mo_fader.Update_Mesh();

			//PATH

			float myz = (float)(time_normalized);

			this.mo_path.model.Clear();

			// The path is rebuilt each frame from the spline's start up to the current time, so
			// the line grows as the scene plays; the last argument grows from 2 to 552 with time.
			this.mo_path.model.Generate_Width2_Path_XZ_From_Spline(
				this.flight_path,
				0.0f,
				myz,
				0.001f, 0.1f, 1.5f,2+(int)(550.0*time_normalized)
			);
			// Colour runs from transparent black to opaque white along the path.
			this.mo_path.model.Set_Color_Gradient(new YVector(0.0f,0.0f,0.0f,0.0f), new YVector(1.0f,1.0f,1.0f,1.0f), 1.0);

			// The path is generated in XZ and turned 90 degrees about X into the backdrop's XY
			// plane.
			this.mo_path.model.Rotate_AX_3D_Self(Math.PI/2f);
			this.mo_path.Disable_Mesh_Normal_Recalculation();
			this.mo_path.Update_Mesh();

			this.Process_Fires(time_normalized);
		}
		catch(Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}
}
