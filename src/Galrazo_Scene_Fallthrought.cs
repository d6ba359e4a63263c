using System;
using System.Reflection;

/// <summary>
/// One ring of the fall effect, shown only inside its time_range. Within that range it grows,
/// turns, fades, and now and then flashes a color.
/// </summary>
public class Galrazo_Fallthrough_Frame : DMS_Timed_Object {
    public YTriangle_Mesh reference_model { get; set; }
    public YEngineMeshObject mo_frame { get; set; }
    public YVector position_start;
    public float scale_start;
    public float scale_final = 1.0f;
    public float angle_from_degrees;
    public float angle_to_degrees = 180f;
    public float phase;

    public Galrazo_Fallthrough_Frame(DMS custom_dms) : base(custom_dms) {
        group = engine.Create_Group_Object("framegroup");

        mo_frame = engine.Create_MeshObject_With_Mesh_And_Material("framexxx", "texca");
        mo_frame.Set_Group(group);
    }

    public override void Render(double time_normalized) {
        try {
            DMS_Galrazo dms = dms_reference as DMS_Galrazo;

            // Outside its window the frame hides its own group and skips all updates.
            if (!time_range.is_Hit(time_normalized)) {
                group.Hide();
                return;
            }

            group.Show();

            double time_range_normalized = time_range.Get_Normalized(time_normalized);
            double scale = scale_start + (scale_final - scale_start) * time_range_normalized;
            // The white level reaches 0 halfway through the window, e.g. 0.5 at a quarter of the
            // way in.
            float fade = (float)(1.0 - time_range_normalized * 2.0);
            if (fade < 0) {
                fade = 0;
            }

            double angle = angle_from_degrees + (angle_to_degrees - angle_from_degrees) * time_range_normalized;

            // i steps 64 times per unit of scene time, offset per frame by phase. Multiples of 13
            // flash pink, which is checked first, so i = 0 or 26 is pink. Other multiples of 17,
            // such as 34 or 51, use the second color, and everything else is faded white.
            int i = (int)(64 * (time_normalized + phase));

            YVector cp = dms.Color_Pink();
            YVector cu = dms.Color_Punk();
            YVector cw = new YVector(fade, fade, fade, 1);
            if (i % 13 == 0) {
                mo_frame.mesh.model.Set_Color(cp);
            } else if (i % 17 == 0) {
                mo_frame.mesh.model.Set_Color(cu);
            } else {
                mo_frame.mesh.model.Set_Color(cw);
            }

            mo_frame.scale.SetD(scale, scale, scale, 0);
            mo_frame.Set_Scale();
            mo_frame.rotation.SetD(0, 0, angle, 0);
            mo_frame.Set_Rotation();

            mo_frame.Disable_Mesh_Normal_Recalculation();
            mo_frame.mesh.Update_Mesh();
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
}

/// <summary>
/// Fall effect. Splines from a resource become star-shaped patches, and 64 frames built from those
/// patches sweep outward in staggered time windows over a large background rect, all drawn with an
/// orthographic camera.
/// </summary>
public class Galrazo_Scene_Fallthrought : DMS_Scene {
    public YEngineMeshObject mo_background { get; set; }
    public System.Collections.Generic.List<YSpline> splines { get; set; }
    public System.Collections.Generic.List<YTriangle_Mesh> patches { get; set; }
    public System.Collections.Generic.List<Galrazo_Fallthrough_Frame> frames = new();

    public Galrazo_Scene_Fallthrought(DMS custom_dms) : base(custom_dms) {
        group = engine.Create_Group_Object("scene_fallthrought");

        splines = dms_reference.Load_Splines_From_Yolka_Format_Resource_XML("fall_splines");
        patches = new System.Collections.Generic.List<YTriangle_Mesh>();
        foreach (YSpline s in splines) {
            YTriangle_Mesh m = new YTriangle_Mesh(0);
            // Each spline is flattened to y = 0. Its loop corners are then smoothed and the
            // outline tessellated into a flat shape, which is turned upright.
            s.Override_Y_Value(0.0f);
            YVector_List p = YVector.Replace_Points_In_Loop_With_Smooth_Radiuses_XZ(s.Get_As_YVectorList(), 1024.0f, 0.0f, 3, true);
            m.Tesselate_2D_XZ_Rolling(p.list);
            m.Rotate_AXDegrees_3D_Self(90.0);

            YTriangle_Mesh m2 = new YTriangle_Mesh(0);

            // Seven copies are mapped radially around the full circle; ray i covers angles 2π·i/7
            // to 2π·(i+1)/7.
            int star_ray_count = 07;
            for (int i = 0; i < star_ray_count; i++) {
                double a = (double)i / (double)star_ray_count;
                double b = (double)(i + 1) / (double)star_ray_count;
                m2.Append_Mesh_Radial_Mapped_XY(m, 0, 0, 540, 1, -540, 540, 0, (2 * Math.PI) * a, (2 * Math.PI) * b);
            }
            patches.Add(m2);
        }

        mo_background = engine.Create_MeshObject_With_Mesh_And_Material("back", "texca");
        mo_background.Set_Group(group);

        // The background is a 16384-unit square, drawn at queue 500 so that frames (1100 and up)
        // draw after it.
        mo_background.mesh.model.Add_Rect_XY(-8192, 8192, -8192, 8192, 1, 1, 1, 1, 0, 1, 1, 0);
        mo_background.mesh.Update_Mesh();
        mo_background.Set_Texture(engine.Create_Texture_From_Resource("white"));
        mo_background.Set_Queue(500);

        int frame_belt_count = 64;
        double belt_time = (double)0.4;
        double belt_time_max = 0.0;
        double belt_time_min = 1.0 - belt_time;
        for (int i = 0; i < frame_belt_count; i++) {
            // With 64 frames, bn runs from 0 to 1. Window starts therefore fall from 0.6 for frame
            // 0 to 0 for frame 63, and each window lasts 0.4. For example, frame 32 starts at
            // about 0.295.
            double bn = (double)i / ((double)frame_belt_count - 1);
            Galrazo_Fallthrough_Frame frame = new Galrazo_Fallthrough_Frame(dms_reference);

            double tr_start = belt_time_min + (belt_time_max - belt_time_min) * bn;
            frame.time_range.Set_Range(tr_start, tr_start + belt_time);
            frame.scale_start = 1.0f * 0.01f;
            frame.scale_final = 1.0f * 4f;
            // The angle sweep starts at bn·270 and spans 120 degrees, and both ends are then
            // halved. Frame 63 therefore turns from 135 to 195 degrees.
            frame.angle_from_degrees = (float)(bn * 270.0);
            frame.angle_to_degrees = frame.angle_from_degrees + 120f;

            frame.angle_from_degrees /= 2.0f;
            frame.angle_to_degrees /= 2.0f;

            frame.mo_frame.Set_Queue(1100 + i);
            frame.group.Set_Group(group);

            // Integer division spreads frames evenly over the patches. With 3 patches, frames 0–21
            // use patch 0, 22–42 use patch 1, and 43–63 use patch 2. An empty spline resource
            // leaves patches empty, and this indexing throws. Each frame gets its own clone
            // because Render recolors the model in place.
            frame.mo_frame.mesh.model = patches[patches.Count * i / frame_belt_count].Clone();
            frame.reference_model = frame.mo_frame.mesh.model.Clone();
            frame.mo_frame.Disable_Mesh_Normal_Recalculation();

            frame.mo_frame.Set_Material_Disable_Culling();

            // A random phase per frame offsets its color flashes from its neighbours'.
            frame.phase = (float)dms_reference.rnd.Linear_Range_D(0.0, 1.0);

            frames.Add(frame);
        }
    }

    public override void Render(double time_normalized) {
        try {
            // engine.camera is shared and other scenes reconfigure it (Burn1 sets a perspective
            // FOV), so it is set to orthographic on every frame here.
            engine.camera.Setup_3d_As_Ortho_XY(1920, 1080, 60, 1, 0, 0);
            engine.camera.Set_ZRange(1, 2048);

            foreach (Galrazo_Fallthrough_Frame f in frames) {
                f.Render(time_normalized);
            }
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
}
