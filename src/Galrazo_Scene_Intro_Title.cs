/*
 * Shows a full-frame quad textured from the "intro_title" resource and fades it out over the
 * object's time range. The constructor builds the quad once; Render only changes the material's
 * alpha.
 */
using System;
using System.Reflection;

public class Galrazo_Scene_Intro_Title : DMS_Timed_Object
{
    public YEngineMeshObject mesh_text { get; set; }

    public Galrazo_Scene_Intro_Title(DMS dms_reference) : base(dms_reference)
    {
        this.group = this.engine.Create_Group_Object("intro_title_90270dbf-1e67-4f4e-b488-51a2265c45c9");

        YEngineTexture tex = this.engine.Create_Texture_From_Resource("intro_title", true);

        this.mesh_text = this.engine.Create_MeshObject("275caa2a-55f7-40e4-9efd-b23c3f5490bc");
        this.mesh_text.Create_Mesh();
        this.mesh_text.mesh.model = new YTriangle_Mesh();
        YTriangle_Mesh m = this.mesh_text.mesh.model;
        m.Clear();

        // The two triangles cover 0..1920 by 0..1080. UV (0,0) sits at the top-left corner (0,
        // 1080) and (1,1) at (1920, 0), so v grows as y falls.
        YTriangle t1 = new YTriangle();
        t1.a.position.Set(0, 1080, 0, 0);
        t1.b.position.Set(1920, 1080, 0, 0);
        t1.c.position.Set(1920, 0, 0, 0);
        t1.a.texture.Set(0, 0, 0, 0);
        t1.b.texture.Set(1, 0, 0, 0);
        t1.c.texture.Set(1, 1, 0, 0);
        t1.Set_Color_White();
        m.triangles.Add(t1);

        YTriangle t2 = new YTriangle();
        t2.a.position.Set(1920, 0, 0, 0);
        t2.b.position.Set(0, 0, 0, 0);
        t2.c.position.Set(0, 1080, 0, 0);
        t2.a.texture.Set(1, 1, 0, 0);
        t2.b.texture.Set(0, 1, 0, 0);
        t2.c.texture.Set(0, 0, 0, 0);
        t2.Set_Color_White();
        m.triangles.Add(t2);

        this.mesh_text.mesh.Update_Mesh();
        this.mesh_text.Create_Render();
        this.mesh_text.Set_Material(dms_reference.engine.materials.By_Id("texa"));
        this.mesh_text.Set_Texture(tex);
        this.mesh_text.Set_Group(this.group);
    }

    public override void Render (double time_normalized)
    {
        try
        {
            // Alpha is 1 − t²: 1 at t = 0, 0.75 at t = 0.5 and 0 at t = 1, so the fade starts
            // slowly and speeds up.
            float final_alpha = (float)(1.0f - Math.Pow(time_normalized, 2));
            this.mesh_text.Set_Material_Parameter_Float4("_Color", 1, 1, 1, final_alpha);
        }
        catch (Exception e)
        {
            throw new Exception(GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
}
