/*
 * Data holders and generators for particle effects. DMS_Particle carries the animation phase,
 * speed, angle and size. DMS_Particle_Fire adds a start and final position and a texture-atlas
 * cell. DMS_Particle_Fire_Set first creates particles with Append_From_Point_Linear. The
 * Randomize_* and Spread_To_Model passes then rewrite fields on the particles already in the list,
 * so they only affect particles appended before they run. Each method builds its own YRandom.
 */
using System;
using UnityEngine;

public class DMS_Particle
{
    public float phase = 0; 
    public float phase_speed = 0.001f;    // period filter (high frequency to low frequency)
    public float angle_start = 0;   // sync
    public float size = 1;
    public float angle_speed = 1;
    public DMS_Particle()
    {
    }
}

public class DMS_Particle_Fire : DMS_Particle
{
    public YVector position_start = new YVector(0, 0, 0, 0);    // pos
    public YVector position_final = new YVector(1, 1, 1, 0);   // pos
    public float atlas_index_u_from = 0, atlas_index_v_from = 0;
    public float atlas_index_u_to = 1;
    public float atlas_index_v_to = 1;
    public DMS_Particle_Fire()
    {
    }
}

public class DMS_Particle_Fire_Set
{
    public System.Collections.Generic.List<DMS_Particle_Fire> particles = new System.Collections.Generic.List<DMS_Particle_Fire>();
    public YEngineMeshObject meshobject { get; set; }
    /// <summary>
    /// Appends count new particles to the existing list; nothing is cleared, so repeated calls
    /// accumulate.
    /// </summary>
    public void Append_From_Point_Linear(int count, YVector point, YVector offset_amplitude, YVector direction, YVector direction_angle_amplitude, float min_distance, float max_distance)
    {
        YRandom rnd = new YRandom();
        for (int pi = 0; pi < count; pi++)
        {
            // Each particle starts from a clone of point, shifted on each axis by a value drawn
            // between minus and plus that axis's offset amplitude.
            YVector pivot = point.Clone();
            pivot.x += (float)rnd.Linear_Range_D(-offset_amplitude.x, offset_amplitude.x);
            pivot.y += (float)rnd.Linear_Range_D(-offset_amplitude.y, offset_amplitude.y);
            pivot.z += (float)rnd.Linear_Range_D(-offset_amplitude.z, offset_amplitude.z);
            // The travel vector is direction scaled by a distance drawn between min_distance and
            // max_distance. It is then turned about X, Y and Z in that order by random amounts
            // bounded by the matching component of direction_angle_amplitude.
            YVector final = direction.Scale((float)rnd.Linear_Range_D(min_distance, max_distance));
            final = final.Rotate_AX_3D(rnd.Linear_Amplitude_D(direction_angle_amplitude.x));
            final = final.Rotate_AY_3D(rnd.Linear_Amplitude_D(direction_angle_amplitude.y));
            final = final.Rotate_AZ_3D(rnd.Linear_Amplitude_D(direction_angle_amplitude.z));
            DMS_Particle_Fire newone = new DMS_Particle_Fire();
            newone.position_start = pivot;
            // The final position is the jittered start plus the rotated travel vector, so each
            // particle moves along its own offset.
            newone.position_final = pivot.Add_XYZ(final);
            // A random initial phase between 0 and 1 keeps particles from animating in step.
            newone.phase = (float)rnd.Linear_Range_D(0, 1);
            particles.Add(newone);
        }
    }
    public void Randomize_Texture_Atlas_Positions(int u_count, int v_count)
    {
        try
        {
            // The atlas is treated as a u_count by v_count grid, and each step is the width of one
            // cell in texture coordinates.
            double index_step_u = 1.0 / u_count;
            double index_step_v = 1.0 / v_count;
            YRandom rnd = new YRandom();
            foreach (DMS_Particle_Fire particle in particles)
            {
                // A column and a row index are drawn independently for each particle.
                int index_particle_u = rnd.r.Next(u_count);
                int index_particle_v = rnd.r.Next(v_count);
                // Each index becomes the cell's span. For example, with u_count 4 the step is
                // 0.25, so column 2 gives u from 0.5 to 0.75.
                particle.atlas_index_u_from = (float)(index_particle_u * index_step_u);
                particle.atlas_index_u_to = (float)((index_particle_u + 1) * index_step_u);
                particle.atlas_index_v_from = (float)(index_particle_v * index_step_v);
                particle.atlas_index_v_to = (float)((index_particle_v + 1) * index_step_v);
            }
        }
        catch (Exception E)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message);
        }
    }
    public void Randomize_Sizes_Linear(float min_size, float max_size)
    {
        YRandom rnd = new YRandom();
        foreach (DMS_Particle_Fire particle in particles)
        {
            particle.size = (float)rnd.Linear_Range_D(min_size, max_size);
        }
    }
    public void Randomize_Speed_Linear(float min_speed, float max_speed)
    {
        YRandom rnd = new YRandom();
        foreach (DMS_Particle_Fire particle in particles)
        {
            particle.phase_speed = (float)rnd.Linear_Range_D(min_speed, max_speed);
        }
    }
    /// <summary>
    /// !!! WARNING !!! model needs to be in ABSOLUTE position coordinates
    /// </summary>
    /// <param name="model"></param>
    public void Spread_To_Model(YTriangle_Mesh model)
    {
        try
        {
            YRandom _r = new YRandom();
            // Moves every particle onto a random point of a random triangle of the model while
            // keeping its travel offset.
            foreach (DMS_Particle_Fire particle in particles)
            {
                int _index = _r.r.Next(model.triangles.Count);
                float _a = (float)_r.Linear_Range_D(0, 1);
                float _b = (float)_r.Linear_Range_D(0, 1);
                YTriangle _t = model.triangles[_index];
                // The point is vertex a blended toward b by _a, and that result is then blended
                // toward c by _b, using Transform_XYZ.
                YVector _v = _t.a.position.Transform_XYZ(model.triangles[_index].b.position, _a).Transform_XYZ(model.triangles[_index].c.position, _b);
                // The old start-to-final offset is captured before position_start is overwritten,
                // then re-added to the new start.
                YVector _offset = particle.position_final.Sub_XYZ(particle.position_start);
                particle.position_start = _v;
                particle.position_final = _v.Add_XYZ(_offset);
            }
        }
        catch (Exception E) { throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + E.Message); }
    }
}

/// <summary>
/// Parameter holder for a per-object wiggle motion; no logic is defined here.
/// </summary>
public class DMS_Particle_Wiggler
{
    // this particle system serves propose to slightly move, rotate, shake and so on initially static objects
    public YVector pivot;
    public float scale;
    public float angle;   // just an angle of orientation
    public float angle_amplitude;
    public YVector direction;          // and where does it look to
    public float phase;
    public float speed;               // period filter (high frequency to low frequency)
    public float index;
    public DMS_Particle_Wiggler()
    {
    }
}
