/*
 * Applies the grow intro's morphing-outline method to four "prologue" shapes, using linear time
 * and a remapped blend fraction. It adds a backdrop whose vertex colour flips between white and
 * black in 1/16 steps. The shaper loads and pads the splines in its constructor. Each Render
 * clamps time, flashes the backdrop, blends four neighbouring shapes point by point, smooths and
 * tessellates the loop and highlights a moving set of triangles. The scene class places the camera
 * and shows and renders the shaper only within its time range.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class Galrazo_Scene_GrowPrologue_Shaper : DMS_Timed_Object
{
    protected YSpline runtime_spline { get; set; }

    public YEngineMeshObject meshobject_background { get; set; }
    public YEngineMeshObject meshobject_shaper { get; set; }
    public List<YSpline> splines = new List<YSpline>();

    public Galrazo_Scene_GrowPrologue_Shaper(DMS custom_dms) : base(custom_dms)
    {
        try
        {
            this.group = this.engine.Create_Group_Object("timedobject_growintro_shapers");

            this.engine.Log("loading shaper");

            // Loads prologue0 through prologue3 and pads the ends: i = 0 is added twice and i = 3
            // three times. The list becomes p0, p0, p1, p2, p3, p3, p3: seven entries.
            for (int s = 3, i = 0; i <= s; i++)
            {
                string c = i.ToString();
                string spline_xml_string = this.engine.Resources_Get_XML("prologue" + c);
                YNode spline_node = new YNode();
                spline_node.Load_From_Xml_String(spline_xml_string);
                YNode spline_points_node = spline_node.Find_By_Name("points");
                if (spline_points_node == null)
                {
                    // This is only logged; Set_From_Node still receives the null node.
                    this.engine.Log("ERROR - <points> not found");
                }
                YSpline spline = new YSpline(c);
                spline.Set_From_Node(spline_points_node);
                this.splines.Add(spline);

                if (i == s)
                {
                    this.splines.Add(spline);
                }

                if (i == s)
                {
                    this.splines.Add(spline);
                }

                if (i == 0)
                {
                    this.splines.Add(spline);
                }
            }

            this.meshobject_background = engine.Create_MeshObject_With_Mesh_And_Material("growprologue_shaperobjbg", "texca", true);
            YQuad q = new YQuad();
            q.Setup_Rect_XY(-8192.0f, 8192.0f, -8192.0f, 8192.0f);
            q.Setup_UV(0.5f, 0.5f, 0.5f, 0.5f);
            q.Set_Color_White();
            this.meshobject_background.mesh.model.Add(q);
            this.meshobject_background.mesh.Update_Mesh();

            YEngineTexture texture1 = engine.Create_Texture_From_Resource("white", true);
            this.meshobject_background.Set_Texture(texture1);
            this.meshobject_background.Set_Group(this.group);
            this.meshobject_background.Set_Queue(1000);

            this.meshobject_shaper = engine.Create_MeshObject_With_Mesh_And_Material("growprologue_shaperobj", "texca", true);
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

            // Clamping to [0, 0.999999] keeps a between 1 and 4, so index a + 2 is at most 6, the
            // last entry.
            if (time_normalized < 0)
            {
                time_normalized = 0;
            }
            if (time_normalized >= 1)
            {
                time_normalized = 0.999999;
            }

            // Built once on the first call. Its size, taken from splines[0], sets how many points
            // are read from every shape, so no shape may have fewer.
            if (runtime_spline == null)
            {
                runtime_spline = new YSpline();
                runtime_spline.Set_Size(splines[0].points_count);
            }

            double t = time_normalized;

            // check = round(16·tn); even gives a white backdrop and odd gives black. tn = 0.03
            // gives 0.48 → 0, white; tn = 0.04 gives 0.64 → 1, black. Math.Round rounds exact
            // halves to the even integer, so 2.5 becomes 2.
            int check = (int)Math.Round(time_normalized * 16);

            if (check % 2 == 0)
            {
                this.meshobject_background.model.Set_Color(1, 1, 1, 1);
                this.meshobject_background.Update_Mesh();
            }
            else
            {
                this.meshobject_background.model.Set_Color(0, 0, 0, 1);
                this.meshobject_background.Update_Mesh();
            }

            // Time is linear here: k = 1 + 4·tn. Example: tn = 0.6 gives k = 3.4, a = 3 and
            // fraction 0.4, using entries 2–5 (p1, p2, p3, p3). The fraction passes through
            // Remap_To_CosineX before it is used for blending.
            double k = (1 + (splines.Count - 3) * t);
            int a = ((int)(k));
            float g = YVector.Remap_To_CosineX((float)(k - a), 2, 1.0f);
            YSpline sa = splines[a-1];
            YSpline sb = splines[a];
            YSpline sc = splines[a+1];
            YSpline sd = splines[a+2];
            YVector_List vl = new YVector_List();
            YVector v = new YVector(0, 0, 0, 0);

            for (int i = 0; i < runtime_spline.points_count; i++)
            {
                // Only x and z are blended; each output point i uses point i of the four chosen
                // shapes.
                v.x = sb.Get_Spline_Patch_CTMLf(sa.points[i].x, sb.points[i].x, sc.points[i].x, sd.points[i].x, g);
                v.z = sb.Get_Spline_Patch_CTMLf(sa.points[i].z, sb.points[i].z, sc.points[i].z, sd.points[i].z, g);
                vl.list.Add(v);
            }

            // The smoothing call takes 6 here where the intro shaper passes 5. If tessellation
            // returns false, the recolouring and upload are skipped for this frame.
            YVector_List vl_final = YVector.Replace_Points_In_Loop_With_Smooth_Radiuses_XZ(vl, 1024, 0, 6, true);
            if (this.meshobject_shaper.mesh.model.Tesselate_2D_XZ_Rolling(vl_final.list) == true)
            {
                
                YTriangle_Mesh mesh_model = this.meshobject_shaper.mesh.model;
                mesh_model.Rotate_AX_3D_Self(MathF.PI * 0.5f);
                mesh_model.Set_Color(0, 0, 0, 1);
               

                // Below tn = 0.75 the offset is ⌊64·tn⌋; from 0.75 on it is ⌊256·tn⌋, so the
                // highlighted triangles shift four times faster. Example: tn = 0.75 gives 192, and
                // (192/2) % 2 = 0, so pink. tn = 0.76 gives 194, and 97 is odd, so Color_Punk.
                int color_offset = (int)(64 * time_normalized);
                if (time_normalized >= 0.75f)
                {
                    color_offset = (int)(256 * time_normalized);
                }
                for (int i = 0; i < mesh_model.triangles.Count; i++)
                {
                    if ((i + color_offset) % 13 == 0)
                    {
                        YTriangle triangle = mesh_model.triangles[i];
                        if (time_normalized >= 0.75f)
                        {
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
                            // Before 0.75, the highlighted triangles are dark grey (0.0751).
                            triangle.Set_Color(new YVector(0.0751f, 0.0751f, 0.0751f, 1));
                        }
                        mesh_model.triangles[i] = triangle;
                    }
                }
                this.meshobject_shaper.Disable_Mesh_Normal_Recalculation();
                this.meshobject_shaper.Update_Mesh();
            }

            // The backdrop alpha still follows 1 − (1 − sin(π·tn))^8, applied through the material
            // on top of the white or black vertex colour chosen above.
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
/// Scene wrapper with one shaper over the full range. Unlike the intro scene, it has no Prepare
/// override and leaves the camera angles untouched.
/// </summary>
public class Galrazo_Scene_GrowPrologue : DMS_Scene
{
    public Galrazo_Scene_GrowPrologue_Shaper shaper { get; set; }
    public Galrazo_Scene_GrowPrologue(DMS custom_dms) : base(custom_dms)
    {
        try
        {
            base.group = custom_dms.engine.Create_Group_Object("scene_growprologue");

            this.shaper = new Galrazo_Scene_GrowPrologue_Shaper(custom_dms);
            this.shaper.time_range.Set_Range(0, 1);
            this.shaper.group.Set_Group(this.group);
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
            YEngineCamera camera = engine.camera;
            camera.fov_degrees = 60.0f;
            camera.Update_FOV();
            // Same camera placement as the intro scene: (960, 540, ≈ −935.3), with a depth range
            // of 256 to 2048.
            camera.position.Set(1280.0f * 0.75f, 720.0f * 0.75f, -1080.0f * MathF.Sqrt(3) / 2.0f, 0);
            camera.Update_Position();
            camera.z_near = 256.0f;
            camera.z_far = 2048.0f;
            camera.Update_ZRange();

            // Outside its range the shaper group is hidden rather than rendered.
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
