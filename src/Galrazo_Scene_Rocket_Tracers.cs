/*
 * Draws rocket trails as glowing tubes that grow along three loaded splines, over a sky dome that
 * follows the camera. The constructor loads the splines once. Render clears the streak model and
 * rebuilds every tube from the current time, so only the splines persist between frames.
 */
using System;
using System.Collections.Generic;

public class Galrazo_Scene_Rocket_Tracers : DMS_Scene
{
    public Galrazo_Scene_Skyscape_Sky sky { get; set; }

    public List<YSpline> splines { get; set; }


    public YEngineMeshObject mo_streaks { get; set; }

    public int smokercounter = 300;

    public Galrazo_Scene_Rocket_Tracers(DMS custom_dms) : base(custom_dms)
    {
        group = engine.Create_Group_Object("tracers");

        // Reuses the sky object inside this scene's group, with its time range set to 0–1 and its
        // tree hidden.
        sky = new Galrazo_Scene_Skyscape_Sky(custom_dms);
        sky.group.Set_Group(group);
        sky.time_range.Set_Range(0d, 1d);
        sky.meshobject_tree.Hide();

        YEngineTexture tex_puff = engine.Create_Texture_From_Resource("puff0");

        splines = new List<YSpline>();

        // Loads rocket_trace0, 1 and 2; each gets border points for CTML sampling, and a clone
        // with Y and Z swapped is stored, leaving the loaded spline untouched.
        for (int i = 0; i < 3; i++)
        {
            string name = i.ToString();
            string xml_text_Vs = engine.Resources_Get_XML("rocket_trace"+name);
            YNode xml_doc_Vs = new YNode("");
            xml_doc_Vs.Load_From_Xml_String(xml_text_Vs);
            YNode node_points = xml_doc_Vs.Find_By_Name("points");
            if (node_points == null)
            {
                engine.Log("ERROR - <points> not found");
            }

            YSpline Vs_spline = new YSpline(name);
            Vs_spline.Set_From_Node(node_points);
            Vs_spline.Append_Border_Points_For_CTML_Spline();

            YSpline final_spline = Vs_spline.Clone();
            final_spline.Swap_YZ();

            splines.Add(final_spline);
        }


        
        {
            mo_streaks = engine.Create_MeshObject_With_Mesh_And_Material("streaks", "texca");
            mo_streaks.Set_Group(group);
            mo_streaks.Set_Queue(1200);
        }
    }

    public override void Render(double time_normalized)
    {
        DMS dms = dms_reference;

        YEngineCamera camera = engine.camera;

        camera.fov_degrees = 90f;
        camera.Update_FOV();

        camera.position.Set_Values_d(960, 540, -1080);
        camera.Update_Position();

        // Pitch eases from -45 to -60 with t² and roll from 0 to -12 with t³, so both change
        // slowly at first.
        camera.angles.Set_Values_d(-45d-15d*(time_normalized*time_normalized), 0, -12d*(time_normalized*time_normalized*time_normalized));
        camera.Update_Angles();

        camera.z_near = 1f;
        camera.z_far = 4096f;
        camera.Update_ZRange();

        // The sky sphere is centred on the camera so it stays around the viewer.
        sky.meshobject_sky.position = engine.camera.position;
        sky.meshobject_sky.Set_Position();

        sky.meshobject_sky.rotation.Set_Values_d(0, 0, 0);
        sky.meshobject_sky.Set_Rotation();

        // How far along each spline the trails reach: 0.25 at t=0, 0.625 at t=0.25 and 1 at t=1,
        // fast at first and then slower.
        double time_effective = 0.25d+0.75*Math.Pow(time_normalized, 0.5d);
        YSpline radial_spline = new YSpline("");
        // Fills the shared radial_spline with a radius profile (1−k)²·32·rescale, widest at the
        // start and 0 at the end; with rescale 5 that is 160 at k=0 and 40 at k=0.5. It then
        // builds a tube along spline up to time_effective, tints it and appends it to mo_streaks.
        void AppendMesh(YSpline spline, float rescale, YVector color, float twist_from, float twist_to)
        {
            for (int i = 0; i < radial_spline.points_count; i++)
            {
                float k = i / radial_spline.points_count_d_m1;
                radial_spline.points[i].Set((1f - k) * (1f - k) * 32f * rescale, 0f, 0f);
            }
            YTriangle_Indexed_Mesh trimesh = new YTriangle_Indexed_Mesh("");
            trimesh.Generate_Volumetric_Radial_Spline(spline, 0f, (float)time_effective, radial_spline, 0f, 1f, twist_from, twist_to, 32, 4, new YVector(0f, 0f, 1f), false);
            YTriangle_Mesh final_mesh = trimesh.Generate_Mesh(false);
            final_mesh.Set_Color(color);

            mo_streaks.model.Append_Mesh(final_mesh);
        }
        // Sized before the first AppendMesh call, because the local function loops over its
        // points.
        radial_spline.Set_Size(100);
        mo_streaks.model.Clear();

        // Three nested tubes per spline: a wide, faint red one, a mid-width orange one and a thin
        // opaque white core, each with its own twist.
        foreach (YSpline spl in splines)
        {
            AppendMesh(spl, 5f, new YVector(1f, 0.1f, 0f, 0.025f), 0f, 12f);
            AppendMesh(spl, 1.5f, new YVector(1f, 0.7f, 0f, 0.25f), 0f, 27f);
            AppendMesh(spl, 1f, new YVector(1f, 1f, 1f, 1f), 0f, 42f);
        }
        
        // The combined mesh is stretched 3× along Z and raised 500 in Y only after every tube is
        // appended.
        mo_streaks.model.Scale_Self(new YVector(1f, 1f, 3f));
        mo_streaks.model.Translate_XYZ_Self(new YVector(0f, 500f, 0f));
        mo_streaks.Update_Mesh();
        
    }
}
