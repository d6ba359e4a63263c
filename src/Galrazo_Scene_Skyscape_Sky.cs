/*
 * Builds a textured sky sphere and a tree model once, in one group, and has no per-frame code of
 * its own; the tracers scene moves the sphere to the camera and hides the tree. Both meshes are
 * parsed from OBJ text, mirrored in X and texture V, and uploaded before their render objects are
 * created. Any failure during construction is rethrown with the class and method name prefixed.
 */
using System;

public class Galrazo_Scene_Skyscape_Sky : DMS_Timed_Object
{
    public YEngineMeshObject meshobject_sky { get; set; }
    public YEngineMeshObject meshobject_tree { get; set; }
    
    public Galrazo_Scene_Skyscape_Sky(DMS custom_dms) : base(custom_dms)
    {
        try
        {
            group = engine.Create_Group_Object("scene_skyscape_sky");
            _ = dms_reference;


            YEngineTexture tex_skytest = engine.Create_Texture_From_Resource("night_sky");

            meshobject_sky = engine.Create_MeshObject("skyscape_sky");
            meshobject_sky.Create_Mesh();
            meshobject_sky.mesh.model = new YTriangle_Mesh(0);
            string xml_text = engine.Resources_Get_XML("sphere");
            YTriangle_MultiMesh mm = new YTriangle_MultiMesh();
            mm.Load_From_OBJ_String(xml_text, is_append: false);
            xml_text = null;

            // The merged OBJ mesh replaces the empty model assigned just above.
            meshobject_sky.mesh.model = mm.Merge_Meshes();
            meshobject_sky.mesh.model.Mirror_X_With_Normal_Control();
            meshobject_sky.mesh.model.Mirror_Texture_Vs();
            meshobject_sky.mesh.model.Boundaries_Update();
            meshobject_sky.mesh.model.Set_Color_White();
            meshobject_sky.mesh.Update_Mesh();
            meshobject_sky.Create_Render();
            meshobject_sky.Set_Material(dms_reference.engine.materials.By_Id("texca"));
            meshobject_sky.Set_Texture(tex_skytest);
            meshobject_sky.Set_Group(group);
            
            // The sphere is scaled by 8 on the object; its queue 1000 is one below the tree's
            // 1001.
            meshobject_sky.scale.Set(8, 8, 8);
            meshobject_sky.Set_Scale();
            meshobject_sky.Set_Queue(1000);



            YEngineTexture tex_blackground = engine.Create_Texture_From_Resource("black");
            meshobject_tree = engine.Create_MeshObject("skyscape_tree");
            meshobject_tree.Create_Mesh();
            meshobject_tree.mesh.model = new YTriangle_Mesh(0);

            string xml_text_tree = engine.Resources_Get_XML("burn_tree2");
            YTriangle_MultiMesh mm_tree = new YTriangle_MultiMesh();
            mm_tree.Load_From_OBJ_String(xml_text_tree, is_append: false);
            xml_text_tree = null;

            meshobject_tree.mesh.model = mm_tree.Merge_Meshes();
            meshobject_tree.mesh.model.Mirror_X_With_Normal_Control();
            meshobject_tree.mesh.model.Mirror_Texture_Vs();
            // The tree is shrunk to 0.4 in its vertices before the bounds update, so the bounds
            // match the scaled size.
            meshobject_tree.mesh.model.Scale_Self(0.4f);
            meshobject_tree.mesh.model.Boundaries_Update();
            meshobject_tree.mesh.Update_Mesh();
            meshobject_tree.Create_Render();
            meshobject_tree.Set_Material(dms_reference.engine.materials.By_Id("texa"));
            meshobject_tree.Set_Texture(tex_blackground);
            meshobject_tree.Set_Group(group);
            meshobject_tree.Set_Queue(1001);
        }
        catch (Exception ex)
        {
            // Only the original message is carried into the new exception, after the class and
            // method name.
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + ex.Message);
        }
    }
}
