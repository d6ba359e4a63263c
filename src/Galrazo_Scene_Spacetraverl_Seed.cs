/*
 * Builds a seed scene from outlines loaded as spline resources: one seed, two grounds and three
 * hands. Each outline becomes a flat mesh by rounding its corners as a loop, tessellating it in
 * the XZ plane and rotating it into view. SeedGround pairs a ground spline with its mesh object
 * and rebuilds that mesh on request. The scene's Render re-tessellates both grounds and drops the
 * seed once time passes 0.3. It also morphs the hand between two outlines while sweeping a visible
 * band through its triangles, and fades the background in and out. Draw order follows the queues:
 * background 1000, shaper 1001, back ground 1100, front ground 1200, seed 1300.
 */
using System;
using System.Collections.Generic;

public class SeedGround
{
	public string id = "";
	public YSpline spline {get;set;}
	public YEngineMeshObject meshobject {get;set;}

	/// <summary>
	/// Rounds the spline's corners as a closed loop at the smoothing quality the caller gives, then
	/// tessellates the result into the mesh model in XZ; it returns the tessellation's own result.
	/// </summary>
	public bool Update_Model(int smoothingquality)
	{
		try
		{
			YVector_List vl = YVector.Replace_Points_In_Loop_With_Smooth_Radiuses_XZ(this.spline.Get_As_YVectorList(),9999.0f,0.0f,smoothingquality,true);	
			
			return this.meshobject.mesh.model.Tesselate_2D_XZ_Rolling(vl.list);
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}
}

public class SeedGroundSet
{
	public SeedGround back = new SeedGround(){id="back"};
	public SeedGround front = new SeedGround(){id="front"};
}


public class Galrazo_Scene_Spacetraverl_Seed : DMS_Scene
{


	public SeedGroundSet ground {get;set;} = new SeedGroundSet();
	/// <summary>
	/// Created on the first Render_Hand call; only its point count is used, as the loop bound for
	/// the morph.
	/// </summary>
	protected YSpline runtime_spline {get;set;}

	
	public YEngineMeshObject meshobject_background {get;set;}
	public YEngineMeshObject meshobject_shaper {get;set;}
	
	public YSpline spline_seed {get;set;}
	public YEngineMeshObject mo_seed {get;set;}
	/// <summary>
	/// Tessellation target for the morphed hand; Render_Hand copies the triangles inside the
	/// visible band from it into the shaper mesh.
	/// </summary>
	public YTriangle_Mesh cache_hand {get;set;} = new YTriangle_Mesh();

	public void Load_Ground_Single_Item(SeedGround what, string spline_name, int order)
	{
		try
		{
			what.spline = this.dms_reference.Load_Spline_From_Yolka_Format_Resource_XML(spline_name);
			// Y is flattened to 0 so the outline lies in the XZ plane used by the tessellation.
			what.spline.Override_Y_Value(0.0f);

			what.meshobject = this.engine.Create_MeshObject_With_Mesh_And_Material("back","texca",true);
			what.meshobject.Set_Group(this.group);
			what.meshobject.Set_Queue(order);
			what.meshobject.Set_Texture(this.engine.Create_Texture_From_Resource("white",true));
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}
	
	public void Load_Ground_Data ()
	{
		try
		{
			// The front ground has the higher queue value, so it is drawn over the back ground.
			Load_Ground_Single_Item(this.ground.back,"universe_ground_back",1100);
			Load_Ground_Single_Item(this.ground.front,"universe_ground_front",1200);
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}




	public List<YSpline> splines = new List<YSpline>();

	public Galrazo_Scene_Spacetraverl_Seed(DMS custom_dms) : base(custom_dms)
	{
		try
		{
			this.group = this.engine.Create_Group_Object("scene_seed");


			this.spline_seed = this.dms_reference.Load_Spline_From_Yolka_Format_Resource_XML("seed_seed");
			this.spline_seed.Override_Y_Value(0.0f);
			this.spline_seed.Append_Border_Points_For_CTML_Spline_Loop();


			this.mo_seed = this.engine.Create_MeshObject_With_Mesh_And_Material("seed","texca",true);
			this.mo_seed.Set_Queue(1300);
			this.mo_seed.Set_Texture(this.engine.Create_Texture_From_Resource("white",true));

			int last = 2;

			
			// The seed mesh is built once, with smoothing quality 5, rotated into XY and coloured
			// white; Render only moves it.
			YVector_List vl_s = YVector.Replace_Points_In_Loop_With_Smooth_Radiuses_XZ(this.spline_seed.Get_As_YVectorList(),9999.0f,0.0f,5,true);		
			this.mo_seed.mesh.model.Tesselate_2D_XZ_Rolling(vl_s.list);

			
			this.mo_seed.mesh.model.Rotate_AX_3D_Self(Math.PI/2.0);
			this.mo_seed.mesh.model.Set_Color_White();
			this.mo_seed.Disable_Mesh_Normal_Recalculation();
			this.mo_seed.Update_Mesh();
			this.mo_seed.Set_Group(this.group);


			this.Load_Ground_Data();


			// last is inclusive, so three hand splines, seed_hand0 to seed_hand2, are loaded and
			// stored in that order.
			for (int j=0; j<=last; j++)
			{
				string id = j.ToString();
				string str = this.engine.Resources_Get_XML("seed_hand" + id);
				
				var mah = new YNode("","");
				mah.Load_From_Xml_String(str);

				var node = mah.Find_By_Name("points");
				if (node==null)
				{
					this.engine.Log("ERROR - <points> not found");
				}

				var sp = new YSpline(id);
				sp.Set_From_Node(node);

				sp.Override_Y_Value(0.0f);

				this.splines.Add(sp);
			}
		
			

			this.meshobject_background = this.engine.Create_MeshObject_With_Mesh_And_Material("meshbackground","texca",true);
			YQuad q;
			q = new YQuad();

			// Background quad of 4096 by 2048 units with the full texture range.
			q.Setup_Rect_XY(-2048.0f,2048.0f,-1024.0f,1024.0f);

			q.Setup_UV(0.0f,1.0f,0.0f,1.0f);

			q.Set_Color_White();

			this.meshobject_background.mesh.model.Add(q);
			this.meshobject_background.mesh.Update_Mesh();
			this.meshobject_background.Set_Texture(engine.Create_Texture_From_Resource("universe",true));
			this.meshobject_background.Set_Group(this.group);
			
			this.meshobject_background.Set_Queue(1000);

			this.meshobject_shaper = this.engine.Create_MeshObject_With_Mesh_And_Material("seed_shaper","texca",true);
			this.meshobject_shaper.Create_Render();
			this.meshobject_shaper.Set_Texture(this.engine.Create_Texture_From_Resource("white",true));
			this.meshobject_shaper.Set_Group(this.group);
			this.meshobject_shaper.Set_Queue(1001);

			this.engine.Log("loaded shaper");
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}




	public void Render_Ground(double time_normalized)
	{
		try
		{
			//BACK

			this.ground.back.Update_Model(5);
			// The colour and the rotation into XY are reapplied after each Update_Model call,
			// because it tessellates again from the XZ spline.
			this.ground.back.meshobject.model.Set_Color(new YVector(0.81f,0.81f,0.81f,1.0f));
			this.ground.back.meshobject.model.Rotate_AX_3D_Self(Math.PI/2.0);

			var the_dms = this.dms_reference as DMS_Galrazo;

			YVector punk_color = the_dms.Color_Punk();

			int m=(int)(64d*time_normalized);

			var _mt = this.ground.back.meshobject.model;

			// Triangles whose (i + m) is divisible by 17 turn punk. m = floor(64·time) shifts that
			// set: at time 0.5, m is 32, so triangles 2, 19, 36 and so on are hit.
			for (int i=0; i<_mt.Count;i++)
			{
				
				if ((i+m)%17==0) 
				{
					var strk = _mt.triangles[i];
					strk.Set_Color(punk_color);
					_mt.triangles[i] = strk;
				}
			}

			this.ground.back.meshobject.Disable_Mesh_Normal_Recalculation();
			this.ground.back.meshobject.Update_Mesh();



			//FRONT

			this.ground.front.Update_Model(5);
			// The front ground tilts a further time·π/10 past 90 degrees, reaching 108 degrees at
			// time 1.
			this.ground.front.meshobject.model.Rotate_AX_3D_Self(Math.PI/2.0 + time_normalized*(Math.PI)/(40.0/4.0));
			this.ground.front.meshobject.model.Set_Color(new YVector(0.01251f,0.01251f,0.01251f,1.0f));


			this.ground.front.meshobject.Disable_Mesh_Normal_Recalculation();
			this.ground.front.meshobject.Update_Mesh();
		}
		catch (Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}


	public void Render_Hand(double time_normalized)
	{
		var the_dms = this.dms_reference as DMS_Galrazo;

		// Clamped to 0..1 so the morph factor and the band stay in range.
		if (time_normalized<0.0) {time_normalized = 0.0;}
		if (time_normalized>=1.0) {time_normalized = 1.0;}
		
		if (this.runtime_spline==null)
		{
			this.runtime_spline = new YSpline("");
			this.runtime_spline.Set_Size(this.splines[0].points_count);
		}

		// Eased morph factor; the hand blends from splines[0] to splines[2].
		float t = YVector.Remap_To_CosineX((float)time_normalized,3,1.0f);

		var s0 = this.splines[0];
		var s1 = this.splines[2];
		var r = new YVector_List();
		var tmp = new YVector(0.0f,0.0f,0.0f);
		// Each point blends only x and z linearly, leaving y at 0. The loop reads as many points
		// from splines[0] and splines[2] as runtime_spline has, which is splines[0]'s count.
		for (int i=0; i<this.runtime_spline.points_count; i++)
		{
			tmp.x = (float)(s0.points[i].x + (s1.points[i].x - s0.points[i].x)*t);
			tmp.z = (float)(s0.points[i].z + (s1.points[i].z - s0.points[i].z)*t);
			r.list.Add(tmp);
			
		}
		
		YVector_List iter2 = YVector.Replace_Points_In_Loop_With_Smooth_Radiuses_XZ(r,1024.0f,0.0f,5,true);
		bool is_ok = this.cache_hand.Tesselate_2D_XZ_Rolling(iter2.list);

		this.meshobject_shaper.model.Clear();
		// Visible band: _fill = round(Count·2·time), and _empty trails it by 76% of Count. With
		// 200 triangles, time 0.3 gives triangles 0..120, while time 0.8 gives 168..320, so the
		// start has gone. The first and last triangles of the band are coloured pink.
		int _fill = (int)(Math.Round(this.cache_hand.triangles.Count*time_normalized*2.0000000));
		int _empty = _fill - (int)(this.cache_hand.triangles.Count*0.76);
		for (int i=0; i<this.cache_hand.triangles.Count;i++)
		{
			
			if (i>=_empty && i<=_fill) 
			{
				var strk = this.cache_hand.triangles[i];
				strk.Set_Color_White();
				if (i==_empty) 
				{
					strk.Set_Color(the_dms.Color_Pink());
				}
				if (i==_fill) 
				{
					strk.Set_Color(the_dms.Color_Pink());
				}
				this.meshobject_shaper.mesh.model.triangles.Add(strk);
			}

		}
				
		// The shaper mesh is rotated and updated only when the tessellation reports success.
		if (is_ok)
		{
			var the_m = this.meshobject_shaper.mesh.model;
			the_m.Rotate_AX_3D_Self((float)Math.PI/2.0f);
			
			this.meshobject_shaper.Disable_Mesh_Normal_Recalculation();
			this.meshobject_shaper.Update_Mesh();

		}
		
	}




	public override void Render(double time_normalized)
	{
		try {

			this.Render_Ground(time_normalized);

			var cam = this.engine.camera;

			cam.fov_degrees = 60.0f;
			cam.Update_FOV();

			cam.position.Set(960.0f,540.0f,-1080.0f*(float)Math.Sqrt(3.0f)/2.0f,0.0f); 
			cam.Update_Position();
			
			cam.z_near = 256.0f;
			cam.z_far = 2048.0f;
			cam.Update_ZRange();
			
			//BACK
			float v = (float)(1.0+(time_normalized)/10.0);
			// The background scale grows from 1 to 1.1 across the scene.
			this.meshobject_background.scale.Set(v,v,v,0.0f);
			this.meshobject_background.Set_Scale();




			// Until time 0.3 the seed rests at the origin. After that it falls along -Y by
			// 6144·(0.3·(time - 0.3))², reaching about -271 units at time 1 (6144 · 0.21²).
			if (time_normalized<=0.3) 
			{
				this.mo_seed.position.Set_Zero();
				this.mo_seed.Set_Position();
				this.mo_seed.model.Set_Color_White();
			}
			else
			{
				var _e = 2;
				double __t = (time_normalized - 0.3) / (1.0/0.3);
				__t = Math.Pow(__t,_e);
				this.mo_seed.position.SetD(0,__t*-6144d,0.0);
				this.mo_seed.Set_Position();
			}






		this.meshobject_background.Set_Group(this.group);		
		this.Render_Hand(time_normalized);
		// fader = 1 - (1 - sin(π·time))^8. It is 0 at both ends, 1 at the middle and already about
		// 0.95 at time 0.1, so the background fades quickly at the edges; it is passed as the
		// background colour's alpha.
		float fader = 1.0f - (float)Math.Pow(1.0 - Math.Sin(time_normalized*Math.PI),8.0);

		this.meshobject_background.Set_Material_Parameter_Float4("_Color",1.0f,1.0f,1.0f,fader);

		}
		catch(Exception e)
		{
			throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
		}
	}
}
