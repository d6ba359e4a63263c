/*
 * Keeps a row of randomly placed grass quads and rebuilds them into one mesh every frame.
 * Generate_Grass runs once from the constructor and fixes each tile's position, size, flip and
 * sway rates. Render grows every quad with time, sets its base on an arc that is highest
 * mid-screen, and wobbles two corners independently.
 */
using System.Collections.Generic;

/// <summary>
/// Per-blade settings; the left and right phase and rate fields drive the two corners that sway
/// separately.
/// </summary>
public class Galrazo_Grass_Tile {
    public YVector position;
    public float scale;
    public float sway_x_amplitude = 8;
    public float sway_y_amplitude = 5;
    public bool is_reverse;
    public YVector color;
    public float phase_left { get; set; }
    public float phase_right { get; set; }
    public float sway_x_left = 5;
    public float sway_x_right = 7;
    public float sway_y_left = 5;
    public float sway_y_right = 7;
}

public class Galrazo_Scene_GrowGrass : DMS_Timed_Object {
    public List<Galrazo_Grass_Tile> grasses = new List<Galrazo_Grass_Tile>();
    public YEngineMeshObject mo_grass;
    public float grass_size_min = 33;
    public float grass_size_max = 77;
    public int grass_count = 200;
    public void Generate_Grass() {
        YRandom r = dms_reference.rnd;
        for (int i = 0; i < grass_count; i++) {
            Galrazo_Grass_Tile t = new Galrazo_Grass_Tile();
            // x is scattered around 960 by Linear_Amplitude_D(1152), which is 0.6 of 1920. Render
            // never reads the y of 256 and computes its own base height.
            t.position.SetD(
                960 + r.Linear_Amplitude_D(1920 * 0.6),
                256,
                0);
            t.scale = (float)r.Linear_Range_D(grass_size_min, grass_size_max);
            t.color.Set(0, 0, 0, 1);
            // Random flip that Render turns into a mirrored U mapping.
            t.is_reverse = r.TrueOrFalse();
            t.phase_left = (float)r.Linear_Amplitude_D(1);
            t.phase_right = (float)r.Linear_Amplitude_D(1);
            t.sway_x_left = (float)r.Linear_Range_D(3, 8);
            t.sway_y_left = (float)r.Linear_Range_D(3, 8);
            t.sway_x_right = (float)r.Linear_Range_D(3, 8);
            t.sway_y_right = (float)r.Linear_Range_D(3, 8);
            grasses.Add(t);
        }
    }
    public Galrazo_Scene_GrowGrass(DMS custom_dms) : base(custom_dms) {
        try {
            group = custom_dms.engine.Create_Group_Object("graass");
            mo_grass = engine.Create_MeshObject_With_Mesh_And_Material("grassobj", "texca", true);
            mo_grass.Set_Group(group);
            mo_grass.Set_Queue(1150);
            mo_grass.Set_Texture(engine.Create_Texture_From_Resource("grass0", true));
            Generate_Grass();
        } catch (System.Exception e) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
    public override void Render(double time_normalized) {
        try {
            YTriangle_Mesh geometry = mo_grass.model;
            geometry.Clear();
            YQuad quad = new YQuad();
            for (int index = 0; index < grasses.Count; index++) {
                Galrazo_Grass_Tile g = grasses[index];
                double sa = g.position.x / 1920;
                // Base height follows a sine arc across the screen. x = 960 gives sa 0.5 and ry =
                // -4, and x = 0 gives -54. x = -192, off screen, gives sin -0.309 and ry ≈ -69.5.
                float ry = (float)(-4 - 50 * (1 - System.Math.Sin(sa * System.Math.PI)));
                // Half-width rs scales with Remap_To_CosineX of the time, and the quad is 2·rs
                // tall, so blades keep their shape while growing.
                float rs = (float)(g.scale * YVector.Remap_To_CosineX((float)time_normalized, 1));
                quad.Setup_Rect_XY(
                          g.position.x - rs,
                          g.position.x + rs,
                          ry,
                          ry + rs * 2
                          );
                quad.Set_Color(g.color);
                // Corners a and b get separate sine offsets with amplitudes 8 and 5 and rates of 3
                // to 8 cycles per unit time, so the two sides of a blade never move in step.
                YVector left_sway = new YVector(
                    (float)(g.sway_x_amplitude * System.Math.Sin((g.phase_left + time_normalized) * g.sway_x_left * System.Math.PI * 2)),
                    (float)(g.sway_y_amplitude * System.Math.Sin((g.phase_left + time_normalized) * g.sway_y_left * System.Math.PI * 2)),
                    0
                    );
                quad.a.position.Add_XYZ_Self(left_sway);
                YVector right_sway = new YVector(
                    (float)(g.sway_x_amplitude * System.Math.Sin((g.phase_right + time_normalized) * g.sway_x_right * System.Math.PI * 2)),
                    (float)(g.sway_y_amplitude * System.Math.Sin((g.phase_right + time_normalized) * g.sway_y_right * System.Math.PI * 2)),
                    0
                    );
                quad.b.position.Add_XYZ_Self(right_sway);
                if (g.is_reverse) {
                    quad.Setup_UV(0f, 1f, 0f, 1f);
                } else {
                    quad.Setup_UV(1f, 0f, 0f, 1f);
                }
                geometry.Add(quad);

            }
            // The quads are rebuilt from scratch each frame, so normal recalculation is turned off
            // before the upload.
            mo_grass.Disable_Mesh_Normal_Recalculation();
            mo_grass.Update_Mesh();
        } catch (System.Exception e) { throw new System.Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message); }
    }
}
