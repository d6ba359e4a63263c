/*
 * A scene with a growing plant in front of a textured sky. The constructor creates the engine
 * group, a tint sphere, a moon, the sky sphere, and mesh objects for the stem and the leaves. It
 * also loads the stem spline and precomputes a frame, timing and size for each leaf along it.
 * Render takes a normalized scene time and places the camera, the sky and the tint on it. It then
 * rebuilds the stem mesh and the leaf mesh from scratch on every call.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Galrazo_Scene_Universe : DMS_Scene
{
    public YEngineMeshObject mo_moon { get; set; }
    public YEngineMeshObject mo_universe { get; set; }
    public YEngineMeshObject mo_stem { get; set; }
    public YSpline spline_weed { get; set; }
    public YSpline spline_weed_radius { get; set; }
    public YTriangle_Mesh leaf_model { get; set; }
    public YEngineMeshObject mo_leafs { get; set; }
    public int leaf_count = 300;
    public List<Universe_Leaf> leaves { get; set; } = new List<Universe_Leaf>();
    public YEngineMeshObject mo_tint { get; set; }

    public Galrazo_Scene_Universe(DMS custom_dms) : base(custom_dms)
    {

        try
        {
            // The group is created first so that every mesh object below can be attached to it and
            // shown or hidden together with the scene.
            group = engine.Create_Group_Object("scene_universe");
            // background tint
            mo_tint = engine.Create_MeshObject_With_Mesh_And_Material("mo_tint", "texca", true);
            mo_tint.Set_Group(group);
            mo_tint.Set_Queue(2200);
            mo_tint.mesh.model = engine.Resources_Load_OBJ_MergedMesh("sphere", true);
            mo_tint.Update_Mesh();
            mo_tint.Set_Texture(engine.Create_Texture_From_Resource("white", true));
            // moon 
            mo_moon = engine.Create_MeshObject_With_Mesh_And_Material("mo_moon", "std", true);
            mo_moon.Set_Group(group);
            mo_moon.Set_Queue(1000);
            mo_moon.mesh.model = engine.Resources_Load_OBJ_MergedMesh("sphere", true);
            mo_moon.Update_Mesh();
            mo_moon.Set_Texture(engine.Create_Texture_From_Resource("moon", true));
            // background
            mo_universe = engine.Create_MeshObject_With_Mesh_And_Material("mo_universe", "texca", true);
            mo_universe.Set_Group(group);
            mo_universe.Set_Queue(100);
            mo_universe.mesh.model = engine.Resources_Load_OBJ_MergedMesh("sphere", true);
            // The sky sphere's model is scaled, reordered and UV-inverted before Update_Mesh, so
            // these edits reach the displayed mesh.
            mo_universe.model.Scale_Self(2f);
            mo_universe.model.Reverse_Order_Self();
            mo_universe.model.Invert_UV();
            mo_universe.Update_Mesh();
            YEngineTexture tex_univere = engine.Create_Texture_From_Resource("universe", true);
            mo_universe.Set_Texture(tex_univere);
            // leaves
            mo_leafs = engine.Create_MeshObject_With_Mesh_And_Material("mo_leaves", "par", true);
            mo_leafs.Set_Group(group);
            mo_leafs.Set_Queue(1000);
            mo_leafs.Set_Texture(engine.Create_Texture_From_Resource("broad0", true));
            mo_leafs.Set_Material_Enable_Alpha_Test();
            leaf_model = engine.Resources_Load_OBJ_MergedMesh("universe_leaf2", true);
            engine.Log("leaf model is " + leaf_model.triangles.Count);
            {
                // load weed spline
                string xs_spiral = engine.Resources_Get_XML("universe_spiralos");
                // The stem path is read from an XML resource and given border points for the
                // spline evaluation used below.
                spline_weed = new YSpline("");
                spline_weed.Load_OBJ_Spline_Simplest(xs_spiral);
                spline_weed.Append_Border_Points_For_CTML_Spline();
                spline_weed_radius = new YSpline("");
                // The radius profile gets a fixed point count here; Generate_Stem rewrites the
                // values of these points on every frame.
                spline_weed_radius.Set_Size(125);
                mo_stem = engine.Create_MeshObject_With_Mesh_And_Material("mo_stem", "par", true);
                mo_stem.Set_Group(group);
                mo_stem.Set_Queue(1000);
                YVector dirforupX = new YVector(0, 1, 0, 0);
                // The loop starts at 1, so leaf_count 300 yields 299 leaves.
                for (int leafc = 1; leafc < leaf_count; leafc++)
                {
                    Universe_Leaf un_leaf = new Universe_Leaf();
                    // Spline parameter for the leaf: its index jittered by up to about a third of
                    // a slot, divided by leaf_count. For example, leaf 150 lands near t 0.5.
                    float t = (float)((leafc + dms_reference.rnd.Linear_Amplitude_D(0.333)) / (float)leaf_count);
                    un_leaf.position = spline_weed.Get_Spline_CTMLf(t);
                    un_leaf.direction = spline_weed.Get_Direction_Vector(t, 0.001f).Normalize_XYZ();
                    // The cross vector is perpendicular to the stem tangent and the fixed up
                    // vector, and depth is perpendicular to both, giving the leaf its own axes.
                    un_leaf.cross = un_leaf.direction.Cross_3D(dirforupX).Normalize_XYZ();
                    un_leaf.depth = un_leaf.direction.Cross_3D(un_leaf.cross).Normalize_XYZ();
                    // rotate by random around the leaf direction
                    float rotation_rad = (float)dms_reference.rnd.Linear_Amplitude_D(Math.PI);
                    un_leaf.cross = un_leaf.cross.Rotate_Around_Axis_3D(un_leaf.direction, rotation_rad).Normalize_XYZ();
                    un_leaf.depth = un_leaf.depth.Rotate_Around_Axis_3D(un_leaf.direction, rotation_rad).Normalize_XYZ();
                    // Start time is half the spline parameter, so leaves further along the stem
                    // appear later. For example, t 0.5 starts at 0.25.
                    un_leaf.start_time = t / 2;
                    // Growth lasts between 0.1 and 0.5 of the scene time after the leaf starts.
                    un_leaf.final_time = un_leaf.start_time + (float)dms_reference.rnd.Linear_Range_D(0.1, 0.5);
                    // Leaf size falls between 0.1 and 0.32.
                    un_leaf.size = 0.1f + (float)dms_reference.rnd.Linear_Range_D(0, 0.22);
                    leaves.Add(un_leaf);
                }
            }
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }

    public void Generate_Stem(double time_normalized)
    {
        try
        {
            DMS_Galrazo galrazo = dms_reference as DMS_Galrazo;
            float rad_base = 0.025f;
            // The radius wave is driven by audio playback time rather than by scene time. If the
            // DMS has no audio source, Playback_Time is NaN and every radius below becomes NaN.
            double pseudotime = dms_reference.Playback_Time() * 4;
            double prestime = 10;
            // The stem length grows as the square root of scene time and is capped at 1. For
            // example, t 0.25 gives 0.5 × 1.333 ≈ 0.667, and from about t 0.563 onward it stays at
            // 1.
            float rescale = (float)(Math.Sqrt(Math.Abs(time_normalized)) * 1.333);
            if (rescale > 1) rescale = 1;
            for (int ki = 0; ki < spline_weed_radius.points_count; ki++)
            {
                float tk = ki / (float)spline_weed_radius.points_count_d_m1;
                // The base radius 0.025 is modulated by a quarter of itself, with ten sine periods
                // along the stem that drift as playback time advances.
                float krad = (float)(rad_base + rad_base / 4 * Math.Sin(pseudotime + tk * prestime * Math.PI * 2));
                spline_weed_radius.points[ki].Set(krad, 0, 0, 0);
            }
            // The first and last radii are forced to zero so that the tube closes at both ends.
            spline_weed_radius.points[0].Set(0, 0, 0, 0);
            spline_weed_radius.points[spline_weed_radius.points_count - 1].Set(0, 0, 0, 0);
            YTriangle_Indexed_Mesh volstem = new YTriangle_Indexed_Mesh("");
            volstem.Generate_Volumetric_Radial_Spline(
                spline_weed,
                0, rescale, spline_weed_radius, 0, 1, 0, 50.265484f, 500, 12,
                new YVector(0, 1, 0, 0),
                false);
            // A new mesh is generated and assigned on every call; Render then calls Update_Mesh to
            // apply it.
            mo_stem.mesh.model = volstem.Generate_Mesh(false);
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
    public void Generate_Leaves(double time_normalized)
    {
        try
        {
            DMS_Galrazo galrazo = dms_reference as DMS_Galrazo;
            YTriangle_Mesh mo_leafs_model = mo_leafs.model;
            // The shared leaf model is emptied and refilled on every call, so only the leaves
            // visible at this time are present.
            mo_leafs_model.Clear();
            foreach (Universe_Leaf un_leaf in leaves)
            {

                // Local growth progress: (t − start) / (final − start). For example, start 0.25,
                // final 0.55 and t 0.4 give 0.5.
                float this_time = (float)time_normalized - un_leaf.start_time;
                this_time /= (un_leaf.final_time - un_leaf.start_time);
                // A leaf whose progress is zero or negative, including exactly at its start time,
                // adds no geometry.
                if (this_time > 0)
                {
                    if (this_time > 1) { this_time = 1; }
                    // Size grows with the square root of progress, clamped at full size. For
                    // example, size 0.2 at progress 0.5 gives about 0.141.
                    float rescale = (float)(un_leaf.size * Math.Sqrt(this_time));

                    // The leaf template is mapped onto the leaf's depth, cross and direction axes,
                    // scaled, then moved to its point on the stem.
                    YTriangle_Mesh leafak = leaf_model.Reproject_By_Vectors(un_leaf.depth.Scale(rescale), un_leaf.cross.Scale(rescale), un_leaf.direction.Scale(rescale));
                    leafak.Set_Color_White();
                    leafak.Translate_XYZ_Self(un_leaf.position);
                    mo_leafs_model.Append_Mesh(leafak);
                }
            }
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
    public override void Render(double time_normalized)
    {
        try
        {
            YVector ca_final = new YVector((float)30, 0, 0, 0);
            YVector ca_start = new YVector(0, 1.5f, -1.5f, 0);
            YVector cp_final = new YVector((float)(0 / 20.0), 0, 0, 0);
            YVector cp_start = new YVector((float)0, 0, -7.15f, 0);
            // set camera
            float _templin = (float)Math.Sqrt(Math.Abs(time_normalized));
            YVector campos = ca_start.Transform_XYZ(cp_start, _templin);
            YVector camang = ca_final.Transform_XYZ(cp_final, _templin);
            YEngineCamera cam = engine.camera;
            cam.fov_degrees = 90;
            cam.Update_FOV();
            cam.position = campos;
            cam.Update_Position();
            cam.angles = camang;
            cam.Update_Angles();
            // The near and far planes follow the camera's distance along z: z −4 gives near 0.25
            // and far 16. Shadow distance is set to twice that distance.
            cam.z_near = (float)Math.Abs(cam.position.z / (16 * 1.0f));
            cam.z_far = (float)Math.Abs(cam.position.z * 4 * 1.0f);
            cam.Update_ZRange();
            engine.Quality_Set_Shadows_Distance(Mathf.Abs(cam.position.z * 2));
            // The sky sphere follows the camera position so the camera always stays inside it.
            mo_universe.position = engine.camera.position;
            mo_universe.Set_Position();
            mo_universe.rotation.Set(0, -90, 0, 0);
            mo_universe.Set_Rotation();

            // The fourth component is (1 − sin(πt))^8. It is 1 at t 0 and t 1 and 0 at t 0.5, and
            // it is already about 0.00005 at t 0.25, so the tint is strong only near the ends of
            // the scene.
            YVector lux_light = new YVector(0, 0, 0,(float)Math.Pow(1-Math.Sin(Math.PI*time_normalized),8));
            mo_tint.Set_Group(group);
            mo_tint.model.Set_Color(lux_light);
            mo_tint.Update_Mesh();
            mo_tint.position = engine.camera.position;
            mo_tint.Set_Position();

            // Each generator is followed by Update_Mesh so that the rebuilt model reaches the mesh
            // object in the same frame.
            Generate_Stem(time_normalized);
            mo_stem.Update_Mesh();
            Generate_Leaves(time_normalized);
            mo_leafs.Update_Mesh();
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
}
