/*
 * Draws animated line strokes along the splines loaded from the "title_in" resource. Each frame, a
 * short window slides along every spline and is drawn as a coloured ribbon with two thinner
 * trailing ribbons. The constructor creates the group and two mesh objects and resamples the
 * loaded splines; Render rebuilds the "mo" mesh from them on every call.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

public class Galrazo_Scene_Intro_Inception_Lines : DMS_Timed_Object
{
    public YEngineMeshObject mo { get; set; }

    public YEngineMeshObject meshobject_fluff { get; set; }

    public float parameter_span { get; set; } = 0.015f;
    public float parameter_width { get; set; } = 6;
    public int parameter_segments { get; set; } = 12;
    public List<YSpline> splines { get; set; }= new List<YSpline>();

    /// <summary>
    /// dms_reference must be a DMS_Galrazo. With any other type the as-cast yields null, reading
    /// texture_fluff_white throws, and the catch rewraps the error.
    /// </summary>
    public Galrazo_Scene_Intro_Inception_Lines(DMS dms_reference) : base(dms_reference)
    {
        try
        {
            this.group = this.engine.Create_Group_Object("intro_lines_43b618de-faf2-4383-8351-be55a008c77f");
            DMS_Galrazo dms = dms_reference as DMS_Galrazo;

            this.meshobject_fluff = engine.Create_MeshObject("fluffpuing");
            this.meshobject_fluff.Create_Mesh();
            this.meshobject_fluff.mesh.model = new YTriangle_Mesh();
            this.meshobject_fluff.Create_Render();
            this.meshobject_fluff.Set_Material(this.dms_reference.engine.materials.By_Id("texca"));
            this.meshobject_fluff.Set_Texture(dms.texture_fluff_white);
            this.meshobject_fluff.Set_Group(this.group);
            this.meshobject_fluff.Set_Queue(999);

            this.mo = engine.Create_MeshObject_With_Mesh_And_Material("mo", "texca", true);
            this.mo.Set_Queue(1100);
            this.mo.Set_Texture(engine.Create_Texture_From_Resource("intro_bleep", true));
            this.mo.Set_Group(this.group);

            engine.Log("loading inception lines");
            this.splines = this.dms_reference.Load_Splines_From_Yolka_Format_Resource_XML("title_in");

            // Each loaded spline gets border points and is then replaced in the list by an equally
            // spaced resample written into a new YSpline. Render therefore samples the resampled
            // copies, not the loaded originals.
            for (int i = 0; i < this.splines.Count; i++)
            {
                YSpline caspline = this.splines[i];
                caspline.Append_Border_Points_For_CTML_Spline();
                YSpline target = new YSpline();
                caspline.Generate_equal_space_ctml_spline(target, 999, 999);
                this.splines[i] = target;
            }
            engine.Log("loading inception lines - finished");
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
            DMS_Galrazo dms = dms_reference as DMS_Galrazo;

            // The ribbon width is 6 × |sin(πt)|^(1/3): 0 at both ends and 6 at t = 0.5. The cube
            // root keeps it wide for most of the time, for example about 4.1 at t = 0.1.
            float width = (float)((float)this.parameter_width * Math.Pow(Math.Abs(Math.Sin(MathF.PI * time_normalized)), 0.333));
            float t = (float)Math.Pow(Math.Abs(time_normalized), 2.0f);
            // The window [u, v] has length parameter_span and starts at 0.015 + 0.97·t². At t = 0
            // it is [0.015, 0.03], at t = 0.5 it is [0.2575, 0.2725] and at t = 1 it is [0.985,
            // 1.0], so it speeds up toward the spline's end.
            double u = this.parameter_span + (1.0f - 2.0f * this.parameter_span) * t;
            double v = u + this.parameter_span;

            // The shared model is cleared once; then every spline appends three ribbons to it.
            this.mo.model.Clear();

            YVector c_white = new YVector(1,1,1,1);
            YVector c_pink = dms.Color_Pink();
            YVector c_purple = dms.Color_Punk();

            for (int i = 0; i < this.splines.Count; i++)
            {
                YTriangle_Mesh mesh = new YTriangle_Mesh();
                mesh.Clear();
                mesh.Generate_Width_Path_XZ_From_Spline(this.splines[i], (float)u, (float)v, 0.001f, width, this.parameter_segments);
                // White is the default. The first spline is recoloured with Color_Pink and the
                // second with Color_Punk; any others stay white.
                mesh.Set_Color(c_white);
                if (i == 0)
                {
                    mesh.Set_Color(c_pink);
                }
                if (i == 1)
                {
                    mesh.Set_Color(c_purple);
                }
                this.mo.model.Append_Mesh(mesh);

                mesh.Clear();
                // The trails start further back, at u − 0.03 here and u − 0.075 below, and both
                // end at v. They use a third and a fifth of the main width. Near t = 0 these
                // starts are below zero.
                mesh.Generate_Width_Path_XZ_From_Spline(this.splines[i], (float)u - this.parameter_span * 2, (float)v, 0.001f, width/3, this.parameter_segments);
                mesh.Set_Color(c_white);
                if (i == 0)
                {
                    mesh.Set_Color(c_pink);
                }
                if (i == 1)
                {
                    mesh.Set_Color(c_purple);
                }
                this.mo.model.Append_Mesh(mesh);

                mesh.Clear();
                mesh.Generate_Width_Path_XZ_From_Spline(this.splines[i], (float)u - this.parameter_span * 5, (float)v, 0.001f, width/5, this.parameter_segments);
                mesh.Set_Color(c_white);
                if (i == 0)
                {
                    mesh.Set_Color(c_pink);
                }
                if (i == 1)
                {
                    mesh.Set_Color(c_purple);
                }
                this.mo.model.Append_Mesh(mesh);
            }

            // The π/2 rotation is applied once to the combined model after all ribbons are
            // appended, so every ribbon is turned together.
            this.mo.model.Rotate_AX_3D_Self(MathF.PI/2);
            this.mo.Disable_Mesh_Normal_Recalculation();
            this.mo.Update_Mesh();
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
}
