/*
 * Draws a growing flat path along a spline as one mesh object with a white texture. On each Render
 * call, the mesh is rebuilt from the spline's start up to the fraction of time_range that has
 * elapsed, so the path extends over its window.
 */
using System;
using System.Reflection;

public class Galrazo_Depthroot : DMS_Timed_Object {
    public YEngineMeshObject mo;

    public YSpline spline;
    public double scale = 1.0;
    public int segments = 200;
    public YVector color = new YVector(1f, 1f, 1f, 1f);

    public Galrazo_Depthroot(DMS custom_dms) : base(custom_dms) {
        try {
            group = engine.Create_Group_Object("group");

            mo = engine.Create_MeshObject_With_Mesh_And_Material("root", "texca");
            mo.Set_Texture(engine.Create_Texture_From_Resource("white"));
            mo.Set_Group(group);
        } catch (Exception e) { throw new Exception("" + GetType().Name + "." + MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }

    public override void Render(double time_normalized) {
        // Past the end of its window, the path stays fully drawn (clamped to 1). At or before the
        // start, the mesh is not rebuilt and keeps whatever geometry it last had.
        double local_time = time_range.Get_Normalized(time_normalized);
        if (local_time > 1.0) { local_time = 1.0; }
        if (local_time > 0.0) {
            YTriangle_Mesh mesh = mo.model;
            mesh.Clear();
            // The two size arguments scale linearly with scale, giving 32 and 4 at scale 1. The
            // path is generated in XZ and then rotated a quarter turn about X.
            mesh.Generate_Width2_Path_XZ_From_Spline(spline, 0.0f, (float)local_time, 0.0001f, (float)(32 * scale), (float)(4 * scale), segments);
            mesh.Set_Color(color);
            mesh.Rotate_AX_3D_Self(Math.PI / 2.0);
            mo.mesh.is_recalculate_normals = false;
            mo.Update_Mesh();
        }
    }
}
