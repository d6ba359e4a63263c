/*
 * Plays eight pose images one after another on a white backdrop above a black ground shape, with
 * swinging leaves along a loaded line, then moves and rolls the camera in the final eighth. The
 * constructor loads the textures, the position and size of each pose, the ground outline and 1075
 * leaf particles. Render places the camera, then calls Render_Morpher and Render_Leaves. The pose
 * comes from the normalized time alone, while each leaf keeps a phase that advances with frame
 * time between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class Galrazo_Scene_Romance : DMS_Scene
{
    public YEngineMeshObject meshobject_morph { get; set; }
    public YEngineMeshObject meshobject_morphto { get; set; }
    public List<YEngineTexture> textures { get; set; } = new List<YEngineTexture>();
    public YVector_List positions { get; set; } = new YVector_List();
    public YVector_List scales { get; set; } = new YVector_List();

    public YSpline spline_base { get; set; }
    public YEngineMeshObject meshobject_base { get; set; }

    public YSpline spline_leafline { get; set; }
    public YEngineMeshObject meshobject_leafline { get; set; }
    public List<DMS_Particle_Wiggler> leafs { get; set; } = new List<DMS_Particle_Wiggler>();

    public YEngineMeshObject meshobject_background { get; set; }

    


    public Galrazo_Scene_Romance(DMS custom_dms) : base(custom_dms)
    {
        // The group comes first because every object below is attached to it, along with the
        // grow-intro scene's shaper background.
        group = engine.Create_Group_Object("scene_romance");


        (dms_reference as DMS_Galrazo).scene_growintro.shaper.meshobject_background.Set_Group(group);


        YEngineTexture tex_white = engine.Create_Texture_From_Resource("white");

        meshobject_background = engine.Create_MeshObject("mo_rback");
        meshobject_background.Create_Mesh();
        meshobject_background.mesh.model = new YTriangle_Mesh(0);
        // Centred at (960, 540), so it covers 0..1920 by 0..1080, the area the camera in Render is
        // centred over.
        meshobject_background.mesh.model.Add_Quad_Center_Size_Color_XZ(960f, 540f, 1920f, 1080f, 1f, 1f, 1f, 1f);
        meshobject_background.mesh.model.Rotate_AX_3D_Self((float)(Math.PI / 2d));
        meshobject_background.mesh.model.Set_Color_Web_Normalized("#ffffff");
        meshobject_background.mesh.model.Translate_Z_Self(0f);
        meshobject_background.mesh.model.Mirror_Texture_Vs();
        meshobject_background.mesh.Update_Mesh();
        meshobject_background.Create_Render();
        meshobject_background.Set_Material(dms_reference.engine.materials.By_Id("texa"));
        meshobject_background.Set_Texture(tex_white);
        meshobject_background.Set_Group(group);
        meshobject_background.Set_Queue(1003);

        




        // Render_Morpher rebuilds this model each frame as a single quad.
        meshobject_morph = engine.Create_MeshObject("morpher");
        meshobject_morph.Create_Mesh();
        meshobject_morph.mesh.model = new YTriangle_Mesh(0);
        meshobject_morph.Create_Render();
        meshobject_morph.Set_Material(dms_reference.engine.materials.By_Id("texca"));
        meshobject_morph.Set_Group(group);
        meshobject_morph.Set_Queue(1100);

        meshobject_morphto = engine.Create_MeshObject("morpherto");
        meshobject_morphto.Create_Mesh();
        meshobject_morphto.mesh.model = new YTriangle_Mesh(0);
        meshobject_morphto.Create_Render();
        meshobject_morphto.Set_Material(dms_reference.engine.materials.By_Id("texca"));
        meshobject_morphto.Set_Group(group);
        meshobject_morphto.Set_Queue(1101);



        
        // Textures, positions and scales are parallel lists: entry i of each describes pose i+1.
        // Render_Morpher reads all three with the same index, so they must keep the same length,
        // eight.
        for (int i = 1; i <= 8; i++)
        {
            string id = i.ToString();
            YEngineTexture tex = engine.Create_Texture_From_Resource("romance_pose" + id);
            textures.Add(tex);
        }

        // Base quad size 224; some poses scale it, e.g. 1.32 makes the sixth pose about 296 wide.
        float w = 224f;

        positions.list.Add(new YVector(1920f * 0.27f, 1080f * 0.23f, 0f));
        scales.list.Add(new YVector(w, w, w));

        positions.list.Add(new YVector(1920f * 0.3f, 1080f * 0.255f, 0f));
        scales.list.Add(new YVector(w, w, w));

        positions.list.Add(new YVector(1920f * 0.8f, 1080f * 0.255f, 0f));
        scales.list.Add(new YVector(w*0.9f, w * 0.9f, w * 0.9f));

        positions.list.Add(new YVector(960f, 1080f * 0.29f, 0f));
        scales.list.Add(new YVector(w, w, w));

        positions.list.Add(new YVector(960f, 1080f * 0.307f, 0f));
        scales.list.Add(new YVector(w * 1.1f, w * 1.1f, w * 1.1f));

        positions.list.Add(new YVector(960f, 1080f * 0.36f, 0f));
        scales.list.Add(new YVector(w * 1.32f, w * 1.32f, w * 1.30f));

        positions.list.Add(new YVector(960f, 1080f * 0.28f, 0f));
        scales.list.Add(new YVector(w * 1.15f, w * 1.15f, w * 1.15f));

        positions.list.Add(new YVector(960f, 1080f * 0.27f, 0f));
        scales.list.Add(new YVector(w * 1.15f, w * 1.15f, w * 1.15f));



        YEngineTexture tex_black = engine.Create_Texture_From_Resource("black");
        engine.Create_Texture_From_Resource("white");
        YEngineTexture tex_maple = engine.Create_Texture_From_Resource("maple0");


        spline_base = dms_reference.Load_Spline_From_Yolka_Format_Resource_XML("romance_base");


        // Only X and Z of each spline point are copied and Y stays 0, giving a flat XZ outline for
        // the smoothing and tessellation below.
        YVector_List points = new YVector_List();
        YVector v = new YVector(0f,0f,0f);
        for (int i = 0; i < spline_base.points_count; i++)
        {
            v.x = spline_base.points[i].x;
            v.z = spline_base.points[i].z;

            points.list.Add(v);
        }
        YVector_List smoothed = YVector.Replace_Points_In_Loop_With_Smooth_Radiuses_XZ(points, 1024f, 0f, 5, true);


        meshobject_base = engine.Create_MeshObject("romance_base");
        meshobject_base.Create_Mesh();
        meshobject_base.mesh.model = new YTriangle_Mesh(0);
        meshobject_base.Create_Render();
        meshobject_base.Set_Material(dms_reference.engine.materials.By_Id("texa"));
        meshobject_base.Set_Texture(tex_black);
        meshobject_base.Set_Group(group);
        meshobject_base.Set_Queue(1004);
        // The smoothed outline is filled and then turned a quarter about X into the plane the
        // camera looks at.
        meshobject_base.mesh.model.Tesselate_2D_XZ_Rolling(smoothed.list);
        meshobject_base.mesh.model.Rotate_AX_3D_Self(Math.PI / 2d);
        meshobject_base.mesh.Update_Mesh();



        // Five layers (0 to 4 inclusive) of 215 leaves make 1075 particles; leaf scale is drawn
        // between 48 and 72 (1.5·32 and 1.5·32·1.5).
        int count = 215;
        int layers = 4;
        float rescale = 1.5f;
        float from = rescale * 32f * 1.0f;
        float to = rescale * 32f * 1.5f;



        spline_leafline = dms_reference.Load_Spline_From_Yolka_Format_Resource_XML("romance_leafline0");
        spline_leafline.Append_Border_Points_For_CTML_Spline();

        YRandom rnd = dms_reference.rnd;


        for (int layer = 0; layer <= layers; layer++)
        {
            for (int i = 0; i < count; i++)
            {
                DMS_Particle_Wiggler l = new DMS_Particle_Wiggler();
                l.phase = (float)dms_reference.rnd.Linear_Range_D(0d, 1d);
                l.speed = (float)dms_reference.rnd.Linear_Range_D(0.2d, 0.4d);
                // The pivot is a random point along the leaf-line spline.
                l.pivot = spline_leafline.Get_Spline_CTMLf((float)rnd.Linear_Range_D(0d, 1d));
                l.index = (float)((layer)/(layers+1)+rnd.Linear_Range_D(0d, 1d));
                // index blends the pivot's Z toward 1080: z=200 with index 0.5 becomes 640, plus a
                // random offset of amplitude 24.
                l.pivot.z = (float)(l.pivot.z*(1d-l.index)+1080f*l.index)+(float)rnd.Linear_Amplitude_D(from / 2);
                l.angle = 0;
                // Each leaf swings ±π/16 around angle 0 in Render_Leaves.
                l.angle_amplitude = (float)(Math.PI / 16d);
                l.scale = (float)rnd.Linear_Range_D(from, to);
                leafs.Add(l);
            }
        }
        



        meshobject_leafline = engine.Create_MeshObject("romance_leafline0");
        meshobject_leafline.Create_Mesh();
        meshobject_leafline.mesh.model = new YTriangle_Mesh(0);
        meshobject_leafline.Create_Render();
        meshobject_leafline.Set_Material(dms_reference.engine.materials.By_Id("texca"));
        meshobject_leafline.Set_Texture(tex_maple);
        meshobject_leafline.Set_Group(group);
        meshobject_leafline.Set_Queue(1004);
    }

    public void Render_Morpher(double time_normalized)
    {
        try
        {
            // Clamped below 1, so pf stays under textures.Count and pos_index0 is a valid index
            // from 0 to 7.
            if (time_normalized < 0) time_normalized = 0;
            if (time_normalized >= 1.0) time_normalized = 0.99999;

            // For t=0.46: pf=3.68, so the pose index is 3 and the fraction within that pose is
            // 0.68.
            double pf = time_normalized * (textures.Count);
            int pos_index0 = (int)(pf);
            double pf2 = pf - pos_index0;

            float clarity = 1f;
            // A pose is fully visible for the first half of its slot, then fades linearly to 0:
            // fraction 0.68 gives clarity 0.64, and 0.75 gives 0.5.
            if (pf2 >= 0.5)
            {

                clarity = (float)(1.0 - 2.0 * (pf2 - 0.5));
            }


            // The last pose never fades, so the sequence ends on it.
            if (pos_index0 == textures.Count - 1)
            {
                clarity = 1f;
            }

            YTriangle_Mesh mesh = meshobject_morph.mesh.model;
            mesh.Clear();
            YQuad q = default(YQuad);

            YVector sz_v_u = new YVector(1f, 0f, 0f);
            YVector sz_v_v = new YVector(0f, 1f, 0f);
            // The quad is centred at the pose's position, and its axes are scaled per component by
            // that pose's size.
            q.Setup_Position_Center_Vectors(positions.By_Index(pos_index0), sz_v_u.Mul_XYZ(scales.By_Index(pos_index0)), sz_v_v.Mul_XYZ(scales.By_Index(pos_index0)));
            q.Setup_UV();
            q.Set_Color(new YVector(1f, 1f, 1f, clarity));

            mesh.triangles.Add(q.Get_Triangle_One());
            mesh.triangles.Add(q.Get_Triangle_Two());

            // The one mesh object's texture is swapped to the current pose on each call.
            meshobject_morph.Set_Texture(textures[pos_index0]);
            meshobject_morph.Update_Mesh();
        }
        catch (Exception ex)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }

    }

    public void Render_Leaves(double time_normalized)
    {
        YTriangle_Mesh mesh_leafline = meshobject_leafline.mesh.model;
        mesh_leafline.Clear();

        foreach (DMS_Particle_Wiggler l in leafs)
        {
            // Advances by speed × frame seconds and keeps only the fraction, so phase stays
            // between 0 and 1.
            l.phase += (float)(l.speed * (dms_reference.frame_time_ms / 1000d));
            l.phase = l.phase - ((int)l.phase);

            YQuad ql = default(YQuad);

            // Grey level index/16 tints each leaf.
            ql.Set_Color(new YVector(l.index / 16f, l.index / 16f, l.index / 16f, 1f));

            // Pendulum swing: a sine over one phase cycle gives angle ± angle_amplitude, and the
            // leaf direction is straight down (0, −1) turned by it.
            double angle = l.angle + l.angle_amplitude * Math.Sin(l.phase * YConstants.PI * 2.0);
            l.direction = new YVector(0f, -1f).Rotate_AZ_3D(angle);
            // The leaf centre hangs scale units from the pivot along direction; the pivot's Z
            // becomes screen Y, and Z and W are zeroed to put it in the XY plane.
            YVector position = l.pivot.Add_XYZ(l.direction.Scale_XYZ(l.scale));
            position.y = position.z;
            position.z = 0.0f;
            position.w = 0.0f;

            // The width axis is direction turned 90° and the height axis is direction, so each
            // leaf points along its swing.
            YVector sz_v_u_leaf = l.direction.Rotate_AZ_3D(1.5707963267948966);
            YVector sz_v_v_leaf = l.direction;

            ql.Setup_Position_Center_Vectors(position, sz_v_u_leaf.Scale_XYZ(l.scale), sz_v_v_leaf.Scale_XYZ(l.scale));
            ql.Setup_UV();

            mesh_leafline.triangles.Add(ql.Get_Triangle_One());
            mesh_leafline.triangles.Add(ql.Get_Triangle_Two());
        }

        meshobject_leafline.mesh.is_recalculate_normals = false;
        meshobject_leafline.Update_Mesh();

    }

    public override void Render(double time_normalized)
    {
        YEngineCamera camera = engine.camera;

        camera.fov_degrees = 60f;
        camera.Update_FOV();

        // Centred over (960, 540) at 1080·√3/2 ≈ 935 away, where a 60° angle spans 1080 units; the
        // distance shrinks by 2.5% to about 912 at t=1.
        camera.position.Set(960, 540, -(float)(1080d*(1d-0.025*time_normalized))* (float)Math.Sqrt(3) / 2f);
        camera.angles.Set_Zero();

        // In the final eighth, k runs from 0 to 1; the camera moves toward a point 216 below
        // centre by k³ and rolls up to 22. At t=0.9375, k=0.5 gives 12.5% of the way and a roll of
        // 2.75.
        if (time_normalized>0.875)
        {
            float k = (float)((time_normalized - 0.875) / 0.125);
            YVector origin = new YVector(960, 540-1080f/5f, 0.5f);
            camera.position = camera.position.Transform_XYZ(origin, (k*k*k));
            camera.angles.z = (float)(22*k*k*k);
        }

        camera.z_near = 0.1f;
        camera.z_far = 2048;

        // Applied after the optional final-eighth change, so either case is pushed to the camera
        // once.
        camera.Update_Angles();
        camera.Update_Position();
        camera.Update_ZRange();

        Render_Morpher(time_normalized);

        Render_Leaves(time_normalized);
    }
}
