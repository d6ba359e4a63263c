/*
 * Builds a scene where the camera sinks past branching root lines. Each spline from the "deep"
 * resource becomes a root anchored at (960, 0, 556), and each root spawns a length-dependent
 * number of short random branches that join the same roots list. Render eases the camera downward
 * between local_camera_start and local_camera_finish. It shows and renders each root once the time
 * passes its own start, and rebuilds two heart quads that drop in and then tilt apart. The camera
 * window fields also give the roots their time range in the constructor.
 */
using System.Collections.Generic;

public class Galrazo_Scene_Depth : DMS_Scene {
    public YEngineMeshObject meshobject_background { get; set; }
    public YEngineMeshObject heartl { get; set; }
    public YEngineMeshObject heartr { get; set; }
    public List<YSpline> splines = new List<YSpline>();
    public List<Galrazo_Depthroot> roots = new List<Galrazo_Depthroot>();
    /// <summary>
    /// Camera window as fractions of the scene's normalized time; with 0.0625 the heart drop ends
    /// at 0.0625 and its tilt at three times that, 0.1875.
    /// </summary>
    public float local_camera_start = 0.0625f;
    public float local_camera_finish = 1f;
    /// <summary>
    /// Total downward travel of the camera along y, reached at local_camera_finish.
    /// </summary>
    public float local_camera_depth = 1920;
    public Galrazo_Scene_Depth(DMS custom_dms) : base(custom_dms) {
        DMS_Galrazo galrazo = custom_dms as DMS_Galrazo;
        group = engine.Create_Group_Object("scene_depth");
        splines = dms_reference.Load_Splines_From_Yolka_Format_Resource_XML("deep");
        engine.Log("creating " + splines.Count.ToString() + " roots");
        heartl = engine.Create_MeshObject_With_Mesh_And_Material("heartl", "texca", true);
        heartl.Set_Texture(engine.Create_Texture_From_Resource("heartl", true));
        heartl.Set_Queue(1500);
        heartl.Set_Group(group);
        heartr = engine.Create_MeshObject_With_Mesh_And_Material("heartr", "texca", true);
        heartr.Set_Texture(engine.Create_Texture_From_Resource("heartr", true));
        heartr.Set_Queue(1500);
        heartr.Set_Group(group);
        double tree_length_max = 0;
        foreach (var s in splines) {
            Galrazo_Depthroot r = new Galrazo_Depthroot(dms_reference);
            r.group.Set_Group(group);
            r.time_range.Set_Range(local_camera_start, local_camera_finish);
            r.spline = s.Clone();
            // Every root is pinned to the same first point before border points are added, so all
            // of them fan out from one spot.
            r.spline.points[0] = new YVector(960, 0, 556);
            r.spline.Append_Border_Points_For_CTML_Spline();
            r.scale = 1f;
            r.mo.Set_Queue(1200);
            // Longest root in the XZ plane, used below as the yardstick for branch counts.
            tree_length_max = System.Math.Max(tree_length_max, r.spline.Get_CTML_Spline_Length_Straight_XZ());
            roots.Add(r);
        }
        int max_branches_per_line = 32;
        int max_length_of_a_branch = 5;
        // Taken before the loop because branches are appended to roots; stopping at this count
        // keeps branches from growing branches of their own.
        int tree_count = roots.Count;
        for (int i = 0; i < tree_count; i++) {
            Galrazo_Depthroot root = roots[i];
            // Branch count proportional to length: the longest root gets 32, one half as long gets
            // 16, and a very short root can get 0, which skips the inner loop.
            int v = (int)System.Math.Round(root.spline.Get_CTML_Spline_Length_Straight_XZ() / tree_length_max * max_branches_per_line);
            for (int j = 1; j <= v; j++) {

                // Even spacing plus jitter from Linear_Amplitude_D(0.5 / v): with v = 32 and j =
                // 16 the base is 16/33 ≈ 0.485 and the jitter amplitude 0.5/32 ≈ 0.0156.
                float k = (float)j / (v + 1) + (float)dms_reference.rnd.Linear_Amplitude_D(0.5 / v);
                // The branch starts when the root's own time range reaches k.
                double start_time = root.time_range.Denormalize(k);
                YVector position_on_tree = root.spline.Get_Spline_CTMLf(k);
                YVector position_cross = root.spline.Get_ctrl_spline_cross_2d_XZ(k, 0.001);
                // The sideways direction at k becomes a step of 24 to 96 units, is turned about Y
                // by up to PI/2.5, and is flipped to the other side when the draw below is
                // positive.
                position_cross.Scale_XYZ_Self((float)(24 * dms_reference.rnd.Linear_Range_D(1, 4)));
                position_cross = position_cross.Rotate_AY_3D(dms_reference.rnd.Linear_Range_D(0, System.Math.PI / 2.5));
                if (dms_reference.rnd.Linear_Amplitude_D(1) > 0) {
                    position_cross.Scale_XYZ_Self(-1f);
                }
                // create spline
                YSpline branch_spline = new YSpline("");
                // Six points: the attachment point, then five steps, each step turning the
                // direction by a random angle of amplitude PI/2, giving a wandering twig.
                branch_spline.Set_Size(max_length_of_a_branch + 1);
                branch_spline.points[0] = position_on_tree;
                for (int l=0; l<max_length_of_a_branch; l++) {
                    branch_spline.points[l + 1] = branch_spline.points[l].Add_XYZ(position_cross);
                    position_cross = position_cross.Rotate_AY_3D(dms_reference.rnd.Linear_Amplitude_D(System.Math.PI / 2));
                }
                // create branch
                Galrazo_Depthroot branch = new Galrazo_Depthroot(dms_reference);
                branch.group.Set_Group(group);
                branch.time_range.Set_Range(start_time, start_time + 0.25f);
                branch.spline = branch_spline.Clone();
                branch.spline.Append_Border_Points_For_CTML_Spline();
                // Thickness falls with distance along the root: at k = 0.5 with root.scale 1, the
                // scale is 0.5 * 0.2 = 0.1.
                branch.scale = (float)(1 - k) * root.scale * 0.2f;
                branch.segments = 16;
                branch.mo.Set_Queue(1100);
                // Gray level between 0.1 and 0.9. Next(12) then returns 0 for pink and 1 for punk,
                // about one branch in twelve each, replacing the gray color object.
                float q = (float)dms_reference.rnd.Linear_Range_D(0.1, 0.9);
                branch.color.Set(q, q, q, 1f);
                int paint_police = dms_reference.rnd.r.Next(12);
                if (paint_police == 0) {
                    branch.color = galrazo.Color_Pink();
                }
                if (paint_police == 1) {
                    branch.color = galrazo.Color_Punk();
                }
                
                roots.Add(branch);

            }

        }

        meshobject_background = engine.Create_MeshObject_With_Mesh_And_Material("back1", "texca", true);
        meshobject_background.Set_Group(group);
        meshobject_background.model.Clear();
        // Two large rectangles that meet at y = 540, the first with color 1,1,1,1 and the second
        // with 0,0,0,1. They use queue 999, the lowest in this scene.
        meshobject_background.model.Add_Rect_XY(-8192, 8192, 8192, 540, 1, 1, 1, 1, 0, 1, 1, 0);
        meshobject_background.model.Add_Rect_XY(-8192, 8192, -8192, 540, 0, 0, 0, 1, 0, 1, 1, 0);
        meshobject_background.Disable_Mesh_Normal_Recalculation();
        meshobject_background.Set_Queue(999);
        meshobject_background.Update_Mesh();
        meshobject_background.Set_Texture(engine.Create_Texture_From_Resource("white", true));
    }

    public override void Render(double time_normalized) {
        // Camera progress is 0 before local_camera_start and 1 from local_camera_finish on. In
        // between, the window position is squared and passed twice through Remap_To_Cosine.
        float local_multiplier = 0;
        if (time_normalized >= local_camera_start) {
            local_multiplier = (float)((time_normalized - local_camera_start) / (local_camera_finish - local_camera_start));
            local_multiplier = YVector.Remap_To_Cosine(local_multiplier * local_multiplier, 1f);
            local_multiplier = YVector.Remap_To_Cosine(local_multiplier, 1f);
        }
        if (time_normalized >= local_camera_finish) {
            local_multiplier = 1;
        }

        YEngineCamera camera = engine.camera;
        camera.fov_degrees = 60;
        camera.Update_FOV();
        // y sinks from 540 by up to 1920. z starts at -1080·√3/3 ≈ -623.5 and slides back 270 more
        // by time 1, to about -893.5.
        camera.position.Set(960f, 540 - (float)(local_multiplier * local_camera_depth), -1080 * System.MathF.Sqrt(3) / 3 - 270 * (float)(time_normalized));
        camera.Update_Position();
        camera.angles.Set_Zero();
        camera.Update_Angles();
        camera.z_near = 256;
        camera.z_far = 4096;
        camera.Update_ZRange();

        foreach( var r in roots ) {
            // Roots and branches stay hidden until their own start time, and only shown ones are
            // rendered.
            if(time_normalized >= r.time_range.time_from) {
                r.group.Show();
                r.Render(time_normalized);
            } else {
                r.group.Hide();
            }
        }

        /*
        RENDER HEART
        */
        {
            float qq = 480;
            YVector qq_position = new YVector(960, 540, 0);
            double angle = 0;
            // Before local_camera_start the hearts fall from y 1260 to 540 with a quadratic
            // ease-in; halfway, 1260 - 720 * 0.25 = 1080.
            if(time_normalized <= local_camera_start) {
                double local_time = time_normalized / local_camera_start;
                qq_position.y = (float)(1260 - 720 * local_time * local_time);
            }

            // From local_camera_start to three times it, the tilt eases from 0 to PI/6, then
            // holds.
            if(time_normalized >= local_camera_start && time_normalized <= local_camera_start * 3) {
                double local_time = (time_normalized - local_camera_start) / (local_camera_start * 2);
                local_time = YVector.Remap_To_Cosine((float)local_time, 1);
                angle = System.Math.PI / 6 * local_time;
            }

            if(time_normalized >= local_camera_start * 3) {
                angle = System.Math.PI / 6;
            }

            // Rebuilt each frame: a flat XZ quad is stood up by the X rotation, then tilted by
            // opposite angles so the two halves part, then moved to qq_position.
            heartl.model.Clear();
            heartl.model.Add_Quad_Center_Size_Color_XZ(0, 0, qq, qq);
            heartl.model.Rotate_AX_3D_Self(System.Math.PI / 2);
            heartl.model.Rotate_AZ_3D_Self(angle);
            heartl.model.Translate_XYZ_Self(qq_position);
            heartl.model.Invert_UV();
            heartl.Update_Mesh();

            heartr.model.Clear();
            heartr.model.Add_Quad_Center_Size_Color_XZ(0, 0, qq, qq);
            heartr.model.Rotate_AX_3D_Self(System.Math.PI / 2);
            heartr.model.Rotate_AZ_3D_Self(-angle);
            heartr.model.Translate_XYZ_Self(qq_position);
            heartr.model.Invert_UV();
            heartr.Update_Mesh();
        }
    }
}
