/*
 * Builds and drives a scene with three layers: a black ground band hanging below a curved ground
 * line, a white backdrop that fades in and out, and two child timed objects placed in the scene's
 * group. The constructor creates the children, the ground spline and both mesh objects. Each
 * Render call sets the camera, rebuilds the ground mesh from the spline, then shows and renders or
 * hides each child according to its time range. The tree spans the whole scene and the grass only
 * its second half.
 */
using System;
using System.Reflection;

public class Galrazo_Scene_Grow : DMS_Scene
{
    public Galrazo_Scene_GrowTree tree { get; set; }
    public Galrazo_Scene_GrowGrass grass { get; set; }
    public YEngineMeshObject meshobject_background { get; set; }
    public YEngineMeshObject meshobject_ground { get; set; }
    public YSpline ground_level { get; set; }

    public Galrazo_Scene_Grow(DMS custom_dms) : base(custom_dms)
    {
        // Any failure, including the two wrapped child failures below, is rethrown with the type
        // name and the reflected method name prefixed to the inner message. For a constructor that
        // name is ".ctor". Only the message text is carried on, not the exception object.
        try
        {
            base.group = custom_dms.engine.Create_Group_Object("scene_grow");
            try
            {
                tree = new Galrazo_Scene_GrowTree(custom_dms);
                tree.time_range.Set_Range(0, 1);
                tree.group.Set_Group(group);
            }
            catch (Exception e)
            {
                throw new Exception("failed to create tree object\n" + e.Message);
            }

            try
            {
                grass = new Galrazo_Scene_GrowGrass(custom_dms);
                // The grass is given 0.5 to 1.0, so it is shown and rendered only during the
                // second half of the scene; before that, Render hides its group.
                grass.time_range.Set_Range(0.5, 1.0);
                grass.group.Set_Group(group);
            }
            catch (Exception e)
            {
                throw new Exception("failed to create grass\n" + e.Message);
            }

            this.ground_level = new YSpline();
            this.ground_level.accumulator = new YVector_List();
            // These five control points are x = -3840, -1920, 0, 1920, 3840 and y = -256, -128, 0,
            // -128, -256, all multiples of 1280. They form a ridge whose top is at x = 0 before
            // the shift below.
            this.ground_level.accumulator.Append_XYZWd(-3 * 1280, -0.2f * 1280, 0, 0);
            this.ground_level.accumulator.Append_XYZWd(-1.5 * 1280, -0.1f * 1280, 0, 0);
            this.ground_level.accumulator.Append_XYZWd(0, 0, 0, 0);
            this.ground_level.accumulator.Append_XYZWd(1.5 * 1280, -0.1f * 1280, 0, 0);
            this.ground_level.accumulator.Append_XYZWd(3 * 1280, -0.2f * 1280, 0, 0);
            // Shifting by 960 (1280 × 0.75) moves the ridge top to x = 960, the same x the camera
            // is placed at in Render. The shift is done on the accumulator before conversion, so
            // the converted points and the border points appended after them follow the shifted
            // ridge.
            this.ground_level.accumulator.Translate(new YVector(1280.0f * 0.75f, 0, 0, 0));
            this.ground_level.Convert_Accumulator_Into_Points(true);
            this.ground_level.Append_Border_Points_For_CTML_Spline();

            YEngineTexture texture_black = engine.Create_Texture_From_Resource("black", true);
            this.meshobject_ground = engine.Create_MeshObject("grow_ground");
            this.meshobject_ground.Create_Mesh();
            // The ground starts with an empty model; Render_Ground fills in its triangles on every
            // frame.
            this.meshobject_ground.mesh.model = new YTriangle_Mesh();
            this.meshobject_ground.Create_Render();
            this.meshobject_ground.Set_Material(this.dms_reference.engine.materials.By_Id("texa"));
            this.meshobject_ground.Set_Texture(texture_black);
            this.meshobject_ground.Set_Group(this.group);
            // Queue 1001 is one above the backdrop's 1000.
            this.meshobject_ground.Set_Queue(1001);

            YEngineTexture texture1 = engine.Create_Texture_From_Resource("white", true);
            this.meshobject_background = engine.Create_MeshObject("growintro_shaperobjbg");
            this.meshobject_background.Create_Mesh();
            this.meshobject_background.mesh.model = new YTriangle_Mesh();
            // This is a 3840 × 2160 quad (three times 1280 × 720) centred at (960, 540), the
            // camera's x and y. It is built with the XZ helper, turned by π/2 with
            // Rotate_AX_3D_Self and moved to z = -1 before the mesh is uploaded.
            this.meshobject_background.mesh.model.Add_Quad_Center_Size_Color_XZ(1280.0f * 0.75f, 720.0f * 0.75f, 1280.0f * 3, 720.0f * 3, 1, 1, 1, 1);
            this.meshobject_background.mesh.model.Rotate_AX_3D_Self(MathF.PI / 2.0f);
            this.meshobject_background.mesh.model.Set_Color_Web_Normalized("#ffffff");
            this.meshobject_background.mesh.model.Translate_Z_Self(-1.0f);
            this.meshobject_background.mesh.Update_Mesh();
            this.meshobject_background.Create_Render();
            this.meshobject_background.Set_Material(this.dms_reference.engine.materials.By_Id("texa"));
            this.meshobject_background.Set_Texture(texture1);
            this.meshobject_background.Set_Group(this.group);
            this.meshobject_background.Set_Queue(1000);
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Rebuilds the ground mesh from scratch on each call. It makes 64 strips along the spline
    /// parameter from 0 to 1. Each strip is a quad reaching from the curve down 256 units (0.2 ×
    /// 1280), split into two triangles, for 128 triangles per frame.
    /// </summary>
    protected void Render_Ground(double time_normalized)
    {
        try
        {
            int iterations = 64;
            YTriangle_Mesh model = meshobject_ground.mesh.model;
            // Clearing first keeps triangles from piling up across frames.
            model.Clear();

            for (int i = 0; i < iterations; i++)
            {
                // For i = 0, a = 0 and b = 1/64; for the last strip, i = 63, a = 63/64 and b = 1.
                // The strips therefore meet end to end and cover the whole parameter range.
                float a = (float)(i) / (float)(iterations);
                float b = (float)(i+1) / (float)(iterations);

                YVector ga = ground_level.Get_Spline_CTMLf(a);
                YVector gb = ground_level.Get_Spline_CTMLf(b);

                YQuad quad = new YQuad();
                quad.Set_Color_White();
                quad.a.position = ga;
                quad.b.position = gb;
                quad.c.position = gb.Add(new YVector(0, -0.2f * 1280, 0, 0));
                quad.d.position = ga.Add(new YVector(0, -0.2f * 1280, 0, 0));

                model.triangles.Add(quad.Get_Triangle_One());
                model.triangles.Add(quad.Get_Triangle_Two());
            }

            this.meshobject_ground.Disable_Mesh_Normal_Recalculation();
            this.meshobject_ground.Update_Mesh();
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
            // The fade is alpha = 1 − (1 − sin(πt))^8. It is 0 at t = 0 and t = 1 and 1 at t =
            // 0.5. At t = 0.1 it is already about 0.95 (sin ≈ 0.309, 0.691^8 ≈ 0.052), so it fades
            // quickly at both ends with a long plateau between.
            float alpha = 1.0f - (float)Math.Pow(1.0f - Math.Sin((time_normalized) * Math.PI), 8);

            this.meshobject_background.Set_Material_Parameter_Float4("_Color", 1, 1, 1, alpha);

            YEngineCamera camera = engine.camera;
            camera.fov_degrees = 60.0f;
            camera.Update_FOV();
            // The camera sits at x 960, y 540 and z = −1080·√3/2·1.2 ≈ −1122.4. The base distance
            // 1080·√3/2 ≈ 935.3 is where a 60° angle spans 1080 units (935.3 × tan 30° = 540 each
            // side), and the factor 1.2 pulls the camera back from that.
            camera.position.Set(1280.0f * 0.75f, 720.0f * 0.75f, -1080.0f * MathF.Sqrt(3) / 2.0f * 1.2f, 0);
            camera.Update_Position();
            camera.z_near = 256.0f;
            camera.z_far = 2048.0f;
            camera.Update_ZRange();

            Render_Ground(time_normalized);

            // Each child is either shown and rendered with its time remapped into its own range,
            // or hidden. A child outside its range is therefore not left visible with its last
            // frame.
            if (this.tree.time_range.is_Hit(time_normalized) == true)
            {
                this.tree.group.Show();
                this.tree.Render(this.tree.time_range.Get_Normalized(time_normalized));
            }
            else
            {
                this.tree.group.Hide();
            }

            if (this.grass.time_range.is_Hit(time_normalized) == true)
            {
                this.grass.group.Show();
                this.grass.Render(this.grass.time_range.Get_Normalized(time_normalized));
            }
            else
            {
                this.grass.group.Hide();
            }
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
}
