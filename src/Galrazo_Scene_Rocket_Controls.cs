/*
 * Shows a rocket control panel with a small animated screen while the camera eases toward it. The
 * constructor creates a 128×128 texture seeded with a byte pattern, a matching bitmap, and the
 * panel mesh. Each Render first redraws the bitmap and uploads it to that texture. It draws a
 * green background, three scrolling scanlines, a centre line and three sine traces. Render then
 * moves the camera and sets the clip planes and shadow distance from the camera's distance to the
 * origin.
 */
using System;

public class Galrazo_Scene_Rocket_Controls : DMS_Scene
{
    public YEngineMeshObject mo_controls { get; set; }

	public YEngineMeshObject mo_glitter { get; set; }

	public int tv_width=128;
	public int tv_height=128;
	public byte[] tv_pixels;
	public YEngineTexture tv_texture {get;set;}
	public YEngineMeshObject mo_tv { get; set; }
	public YEngineBitmap tv_bitmap {get;set;}

	public Galrazo_Scene_Rocket_Controls(DMS custom_dms) : base(custom_dms)
	{ try {

		group=custom_dms.engine.Create_Group_Object("scene_control_panel");

		mo_tv = engine.Create_MeshObject_With_Mesh_And_Material("tv","std");
		mo_tv.Set_Group(group);
		mo_tv.mesh.model=engine.Resources_Load_OBJ_MergedMesh("rocket_controls_tv");
		mo_tv.mesh.model.Rotate_AX_3D_Self(Math.PI/2.0);
		mo_tv.Update_Mesh();

		this.tv_texture = engine.Create_Texture_Empty(tv_width,tv_height);
		// Four bytes per pixel: 4×128×128 = 65536 bytes.
		this.tv_pixels = new byte[4*tv_width*tv_height];
		for(int i=0;i<this.tv_pixels.Length;i++){
			// Fills the texture with a fixed byte pattern so it has content before the first
			// Render_TV upload.
			this.tv_pixels[i]=(byte)(((i*137)%256));
		}
		this.engine.Update_Texture_Pixels_RAW(this.tv_texture,this.tv_pixels);
		mo_tv.Set_Texture(this.tv_texture);

		this.tv_bitmap = new YEngineBitmap();
		this.tv_bitmap.Set_Size(tv_width,tv_height);

		this.mo_controls=engine.Create_MeshObject_With_Mesh_And_Material("controlpanel","par");

		string text = engine.Resources_Get_XML("rocket_controls");
		YTriangle_MultiMesh multimesh = new YTriangle_MultiMesh();
		multimesh.Load_From_OBJ_String(text,false);
		text=null;

		this.mo_controls.mesh.model=multimesh.Merge_Meshes();
		this.mo_controls.mesh.model.Mirror_X_With_Normal_Control();
		this.mo_controls.mesh.model.Mirror_Texture_Vs();
		this.mo_controls.mesh.model.Rotate_AX_3D_Self(Math.PI/2.0);
		this.mo_controls.mesh.model.Boundaries_Update();
		this.mo_controls.Update_Mesh();
		this.mo_controls.Set_Group(group);

	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }

	public void Render_TV(double time_normalized)
	{ try {

		DMS_Galrazo self = this.dms_reference as DMS_Galrazo;

		// The absolute value keeps the scanline rows non-negative. In C#, % on a negative int
		// gives a negative result, which would index above the bitmap.
		time_normalized=Math.Abs(time_normalized);

        tv_bitmap.Fill(new YEngineBimapPixel(50,90,50));

		// Each scanline scrolls at its own rate and wraps at the bitmap height. At t=0.25 the
		// three rows are 288%128=32, 352%128=96 and 96%128=96.
		int ypos = (int)(time_normalized*9.0*(double)tv_height);
		ypos%=tv_height;
		tv_bitmap.FillRect(0,tv_width-1,ypos,ypos,new YEngineBimapPixel(70,100,70));

		ypos = (int)(time_normalized*11.0*(double)tv_height);
		ypos%=tv_height;
		tv_bitmap.FillRect(0,tv_width-1,ypos,ypos,new YEngineBimapPixel(70,100,70));

		ypos = (int)(time_normalized*3.0*(double)tv_height);
		ypos%=tv_height;
		tv_bitmap.FillRect(0,tv_width-1,ypos,ypos,new YEngineBimapPixel(70,100,70));

		YEngineBimapPixel col1 = new YEngineBimapPixel(127,127,127);
        YEngineBimapPixel col2 = new YEngineBimapPixel(255,255,255);
        YEngineBimapPixel col3 = new YEngineBimapPixel((byte)(255*self.Color_Pink().r),(byte)(255*self.Color_Pink().g),(byte)(255*self.Color_Pink().b));
        YEngineBimapPixel col4 = new YEngineBimapPixel((byte)(255*self.Color_Punk().r),(byte)(255*self.Color_Punk().g),(byte)(255*self.Color_Punk().b));

		for(int i=0;i<this.tv_width;i++)
		{
			// Draws the grey midline at row 64.
			tv_bitmap.PSet(i,(int)Math.Round((double)tv_height/2.0),col1);

			// Amplitude 128/3 keeps the white trace between rows 21 and 107, and the two coloured
			// traces use amplitude 32 (rows 32–96). Every point therefore stays inside the 128-row
			// bitmap. The white trace spans one period across the width, pink 1.5 and punk 0.55,
			// and each scrolls at its own speed.
			int y = (int)Math.Round((double)tv_height/2.0+(double)tv_height/3.0*(Math.Sin(((double)i/(double)tv_width)*Math.PI*2.0+time_normalized*9.0)));
            tv_bitmap.PSet(i,y,col2);

			y = (int)Math.Round((double)tv_height/2.0+(double)tv_height/4.0*(Math.Sin(((double)i/(double)tv_width)*Math.PI*3.0+time_normalized*5.0)));
            tv_bitmap.PSet(i,y,col3);

			y = (int)Math.Round((double)tv_height/2.0+(double)tv_height/4.0*(Math.Sin(((double)i/(double)tv_width)*Math.PI*1.1+time_normalized*7.0)));
            tv_bitmap.PSet(i,y,col4);

		}

        // Uploads the bitmap's bytes into the texture created in the constructor.
        this.engine.Update_Texture_Pixels_RAW(this.tv_texture,tv_bitmap.data);
		mo_tv.Set_Texture(this.tv_texture);

	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }

	public override void Render(double time_normalized) 
	{ try {

		this.Render_TV(time_normalized);

		YVector startup_campos = new YVector(-15.0f,15.0f,15.0f);
		YVector startup_camangs = new YVector(3.65f,2.55f,-2.15f);

		YVector final_campos = new YVector(1.0f,-3.0f,-5.0f);
		YVector final_camangs = new YVector(1.85f,3.2f,-1.75f);

		// Time t=0 maps to an input of 0.45 and t=1 to 1.0. The camera therefore starts partway
		// into the eased move rather than at the start pose.
		float p = (float)YVector.Remap_To_CosineX((float)(time_normalized*0.55+0.45),1,1f);

		YVector camera_position = startup_campos.Transform_XYZ(final_campos,p);
		YVector camera_angles = (startup_camangs).Transform_XYZ(final_camangs,p);

		YEngineCamera camera = this.engine.camera;
		camera.fov_degrees = 60f;
		camera.Update_FOV();
		camera.position = camera_position;
		camera.Update_Position();
		camera.angles = camera_angles;
		camera.Update_Angles();
		// Clip planes and shadow distance scale with the camera's distance from the origin; at the
		// final position that gives near about 1.2 and far about 11.8, and it never reaches zero.
		float cam_dist = camera.position.Length_XYZ();
		camera.z_near=cam_dist*0.2f;
		camera.z_far=cam_dist*2.0f;
		camera.Update_ZRange();
		engine.Quality_Set_Shadows_Distance(cam_dist*2.0f);

	} catch(Exception e){ throw new Exception(this.GetType().Name+"."+System.Reflection.MethodBase.GetCurrentMethod().Name+"() - failed\n"+e.Message); } }
}
