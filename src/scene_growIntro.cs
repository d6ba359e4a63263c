/*
 * Morphs a filled 2D outline through seven loaded shapes over a white backdrop that fades in and
 * out, inside a scene that sets the camera. The shaper loads the "growintro_phase" splines into a
 * padded list. Each Render picks four neighbouring shapes from the eased time, blends them point
 * by point, smooths the outline, tessellates it and recolours a moving set of triangles. The scene
 * object renders the shaper over its full time range and hides it otherwise.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class Galrazo_Scene_GrowIntro_Shaper : DMS_Timed_Object
{
    /// <summary>
    /// Created lazily on the first Render; only its point count is used, taken from the first
    /// loaded spline.
    /// </summary>
    protected YSpline runtime_spline { get; set; }

    public YEngineMeshObject meshobject_background { get; set; }
    public YEngineMeshObject meshobject_shaper { get; set; }
    public List<YSpline> splines = new List<YSpline>();

    public Galrazo_Scene_GrowIntro_Shaper(DMS custom_dms) : base(custom_dms)
    {
        try
        {
            this.group = this.engine.Create_Group_Object("timedobject_growintro_shapers");

            this.engine.Log("loading shaper");

            int splines_count = 6;
            // Loading runs from phase6 down to phase0, and the ends are repeated so that
            // four-entry windows exist at both ends. The list becomes p6, p6, p5, p4, p3, p2, p1,
            // p0, p0, p0: ten entries.
            for (int s = splines_count; s >= 0; s--)
            {
                string ss = s.ToString();
                string spline_xml_string = this.engine.Resources_Get_XML("growintro_phase" + ss);
                YNode spline_node = new YNode();
                spline_node.Load_From_Xml_String(spline_xml_string);
                YNode spline_points_node = spline_node.Find_By_Name("points");
                // A missing <points> node is only logged; the null node is still passed to
                // Set_From_Node.
                if (spline_points_node == null)
                {
                    this.engine.Log("ERROR - <points> not found");
                }
                YSpline spline = new YSpline(ss);
                spline.Set_From_Node(spline_points_node);
                this.splines.Add(spline);

                if (s == splines_count)
                {
                    this.splines.Add(spline);
                }

                if (s == 0)
                {
                    this.splines.Add(spline);
                }

                if (s == 0)
                {
                    this.splines.Add(spline);
                }

            }
           
            this.meshobject_background = engine.Create_MeshObject_With_Mesh_And_Material("growintro_shaperobjbg", "texca", true);
            YQuad q = new YQuad();
            q.Setup_Rect_XY(-8192.0f, 8192.0f, -8192.0f, 8192.0f);
            // All four UVs are 0.5, so the ±8192 quad samples a single point of the white texture.
            q.Setup_UV(0.5f, 0.5f, 0.5f, 0.5f);
            q.Set_Color_White();
            this.meshobject_background.mesh.model.Add(q);
            this.meshobject_background.mesh.Update_Mesh();

            YEngineTexture texture1 = engine.Create_Texture_From_Resource("white", true);
            this.meshobject_background.Set_Texture(texture1);
            this.meshobject_background.Set_Group(this.group);
            this.meshobject_background.Set_Queue(1000);

            this.meshobject_shaper = engine.Create_MeshObject_With_Mesh_And_Material("growintro_shaperobj", "texca", true);
            this.meshobject_shaper.Create_Render();

            YEngineTexture texture2 = engine.Create_Texture_From_Resource("white", true);
            this.meshobject_shaper.Set_Texture(texture2);
            this.meshobject_shaper.Set_Group(this.group);
            this.meshobject_shaper.Set_Queue(1001);

            this.engine.Log("loaded shaper");
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public override void Render (double time_normalized)
    {
        try
        {
            DMS_Galrazo dms = this.dms_reference as DMS_Galrazo;

            this.meshobject_background.Set_Group(this.group);

            // Time is clamped into [0, 0.999999], which keeps the index a below within 1..7, so a
            // + 2 never goes past the last entry.
            if (time_normalized < 0)
            {
                time_normalized = 0;
            }
            if (time_normalized >= 1)
            {
                time_normalized = 0.999999;
            }

            // runtime_spline is built once. Every loaded spline must have at least as many points
            // as splines[0], because each one is indexed with the same i.
            if (runtime_spline == null)
            {
                runtime_spline = new YSpline();
                runtime_spline.Set_Size(splines[0].points_count);
            }

            // The eased time is t = tn², and with ten entries k = 1 + 7t. Example: tn = 0.5 gives
            // t = 0.25, k = 2.75, a = 2 and g = 0.75, blending entries 1–4 (p6, p5, p4, p3). At tn
            // = 0, k = 1 uses entries 0–3 with g = 0; near tn = 1, a = 7 uses entries 6–9.
            double t = (time_normalized * time_normalized);
            double k = (1 + (splines.Count - 3) * t);
            int a = ((int)(k));
            float g = (float)(k - a);
            YSpline sa = splines[a -1];
            YSpline sb = splines[a];
            YSpline sc = splines[a +1];
            YSpline sd = splines[a +2];
            YVector_List vl = new YVector_List();
            YVector v = new YVector(0, 0, 0, 0);

            for (int i = 0; i < runtime_spline.points_count; i++)
            {
                // Only x and z are blended per point; the four input values come from the same
                // point index in each of the four shapes.
                v.x = sb.Get_Spline_Patch_CTMLf(sa.points[i].x, sb.points[i].x, sc.points[i].x, sd.points[i].x, g);
                v.z = sb.Get_Spline_Patch_CTMLf(sa.points[i].z, sb.points[i].z, sc.points[i].z, sd.points[i].z, g);
                vl.list.Add(v);
            }

            // The blended loop is smoothed before tessellation. When Tesselate_2D_XZ_Rolling
            // returns false, the recolouring and Update_Mesh are skipped for this frame.
            YVector_List vl_final = YVector.Replace_Points_In_Loop_With_Smooth_Radiuses_XZ(vl, 1024, 0, 5, true);
            if (this.meshobject_shaper.mesh.model.Tesselate_2D_XZ_Rolling(vl_final.list) == true)
            {
                YTriangle_Mesh mesh_model = this.meshobject_shaper.mesh.model;
                mesh_model.Rotate_AX_3D_Self(MathF.PI * 0.5f);
                // Every triangle is first set black; the loop below then recolours every 13th
                // triangle.
                mesh_model.Set_Color_Web_Normalized("#000000");

                // color_offset = ⌊64·tn⌋, from 0 to 63. It shifts which triangles satisfy (i +
                // color_offset) % 13 == 0, so the highlighted set moves as time passes.
                int color_offset = (int)(64 * time_normalized);
                for (int i = 0; i < mesh_model.triangles.Count; i++)
                {
                    if ((i + color_offset) % 13 == 0)
                    {
                        YTriangle triangle = mesh_model.triangles[i];
                        if (time_normalized >= 0.75f)
                        {
                            // (color_offset / 2) % 2 uses integer division, so the colour flips
                            // every two offset steps. tn = 0.78 gives offset 49, then 24, which is
                            // even, so pink. tn = 0.8 gives 51, then 25, which is odd, so
                            // Color_Punk.
                            if (color_offset/2 % 2 == 0)
                            {
                                triangle.Set_Color(dms.Color_Pink());
                            }
                            else
                            {
                                triangle.Set_Color(dms.Color_Punk());
                            }
                        }
                        else
                        {
                            // Before tn reaches 0.75, the highlighted triangles are dark grey
                            // (0.051) instead of pink or Punk.
                            triangle.Set_Color(new YVector(0.051f, 0.051f, 0.051f, 1));
                        }
                        mesh_model.triangles[i] = triangle;
                    }
                }
                this.meshobject_shaper.Update_Mesh();
            }

            // Same fade as the grow scene's backdrop: 0 at the ends and 1 in the middle, which
            // near the clamped 0.999999 is close to 0.
            float alpha = 1.0f - (float)Math.Pow(1.0f - Math.Sin((time_normalized) * Math.PI), 8);
            this.meshobject_background.Set_Material_Parameter_Float4("_Color", 1, 1, 1, alpha);
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
}

/// <summary>
/// Scene wrapper that owns one shaper spanning its whole time range.
/// </summary>
public class Galrazo_Scene_GrowIntro : DMS_Scene
{
    public Galrazo_Scene_GrowIntro_Shaper shaper { get; set; }
    public Galrazo_Scene_GrowIntro(DMS custom_dms) : base(custom_dms)
    {
        try
        {
            base.group = custom_dms.engine.Create_Group_Object("scene_growintro");

            this.shaper = new Galrazo_Scene_GrowIntro_Shaper(custom_dms);
            this.shaper.time_range.Set_Range(0, 1);
            this.shaper.group.Set_Group(this.group);
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// id is assigned before base.Prepare() runs, so that call already sees "scene_growintro".
    /// </summary>
    public override void Prepare()
    {
        base.id = "scene_growintro";
        base.Prepare();
    }

    public override void Render (double time_normalized)
    {
        try
        {
            YEngineCamera camera = engine.camera;
            camera.fov_degrees = 60.0f;
            camera.Update_FOV();
            // The camera sits at (960, 540, −1080·√3/2 ≈ −935.3), the distance at which a 60°
            // angle spans 1080 units. Unlike Galrazo_Scene_Grow and Galrazo_Scene_GrowPrologue,
            // this Render also zeroes the camera angles.
            camera.position.Set(1280.0f * 0.75f, 720.0f * 0.75f, -1080.0f * MathF.Sqrt(3) / 2.0f, 0);
            camera.Update_Position();
            camera.angles.Set(0, 0, 0, 0);
            camera.Update_Angles();
            camera.z_near = 256.0f;
            camera.z_far = 2048.0f;
            camera.Update_ZRange();

            // Outside its range the shaper group is hidden instead of rendered.
            if (this.shaper.time_range.is_Hit(time_normalized) == true)
            {
                this.shaper.group.Show();
                this.shaper.Render(this.shaper.time_range.Get_Normalized(time_normalized));
            }
            else
            {
                this.shaper.group.Hide();
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
}
