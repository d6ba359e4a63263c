/*
 * Merges mesh vertices that lie closer together than a distance criterion. Optimize_By_Spacing
 * allocates per-vertex arrays, then repeats a parallel scan that counts the close unused
 * neighbours of each vertex. It picks the vertex with the most neighbours and collapses it and
 * those neighbours onto their average position. The arrays hit_counter, total_spacing and
 * usage_mask are shared by all methods and indexed by vertex, so they must be sized for the
 * current mesh before any scan. Only vertex positions change: the vertex list keeps its length and
 * index data is not touched.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

public class YVertexOptimizer
{
    public YTriangle_Indexed_Mesh indexed_mesh;

    /// <summary>
    /// Per vertex: the number of unused neighbours within the criterion, the sum of their
    /// distances, and whether the vertex has already been merged.
    /// </summary>
    public int[] hit_counter;
    public float[] total_spacing;
    public bool[] usage_mask;

    public void Scan_By_Spacing_Task(float criteria, int mt_index, int mt_count)
    {
        float cr_sq = criteria * criteria;

        for (int i = 0; i < indexed_mesh.vertices.Count; i++)
        {
            // Work is split by index modulo mt_count, so each task writes only its own slots of
            // hit_counter and total_spacing and no two tasks share a slot.
            if ((i % mt_count) == mt_index)
            {
                // reset:
                hit_counter[i] = 0;
                // Counts are rebuilt from zero on every scan, and a used vertex keeps zero, so it
                // is never picked again.
                total_spacing[i] = 0;

                // will not search for matches with used vertex:
                if (usage_mask[i] == false)
                {
                    YVertex v1 = indexed_mesh.vertices[i];

                    for (int j = 0; j < indexed_mesh.vertices.Count; j++)
                    {
                        // cannot match with already used as duplicates:
                        if (usage_mask[j] == false)
                        {
                            // cannot me a match with self for sure:
                            if (j != i)
                            {
                                YVertex v2 = indexed_mesh.vertices[j];

                                float cdsq = v1.position.Distance_To_XYZ_Square(v2.position);
                                // Comparing squared distances avoids a square root per pair. The
                                // test is strict, so a neighbour at exactly the criterion distance
                                // is not counted.
                                if (cdsq < cr_sq)
                                {
                                    // success:
                                    hit_counter[i]++;
                                    total_spacing[i] += (float)Math.Sqrt(cdsq);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    public void Scan_By_Spacing_Tasked(float criteria, int mt_count)
    {
        // algorithm is quite heavy - use tasks here to speed up stuff:
        Task[] tasks = new Task[mt_count];
        for (int i = 0; i < mt_count; i++)
        {
            // The copy gives each lambda its own index; capturing i would let the tasks see a
            // later loop value.
            int local_index = i;
            tasks[i] = Task.Run(() => { Scan_By_Spacing_Task(criteria, local_index, mt_count); });
        }

        // Blocks until every slice is done, so Get_Best_Hit_Index sees complete counts.
        Task.WaitAll(tasks);
        tasks = null;
    }

    /// <summary>
    /// scans vertices list for
    /// "highest hit count" and "lower total spacing" criteria
    /// return [-1] if no items found
    /// </summary>
    /// <returns></returns>
    public int Get_Best_Hit_Index()
    {
        int best_hit_count = 0;
        float best_spacing = float.MaxValue;
        int best_hit_index = -1;

        for (int i = 0; i < hit_counter.Length; i++)
        {
            // not used and success:
            if (usage_mask[i] == false)
            {
                if (hit_counter[i] > 0)
                {
                    if (hit_counter[i] > best_hit_count)
                    {
                        best_hit_count = hit_counter[i];
                        best_hit_index = i;

                        best_spacing = total_spacing[i];
                    }
                    else if (hit_counter[i] == best_hit_count)
                    {
                        // On equal counts the tighter cluster wins: two vertices with 3 hits and
                        // spacings of 1.2 and 0.8 resolve to the one with 0.8.
                        if (total_spacing[i] < best_spacing)
                        {
                            best_hit_count = hit_counter[i];
                            best_hit_index = i;

                            best_spacing = total_spacing[i];
                        }
                    }
                }
            }
        }

        return best_hit_index;
    }

    public void Collapse_Vertex_Index(int index, float criteria)
    {
        try
        {
            float cr_sq = criteria * criteria;

            YVertex v1 = indexed_mesh.vertices[index];

            // Distances are measured from the vertex's original position. The average starts with
            // that position, so mixes counts the vertex itself.
            YVector mix = v1.position.Clone();

            float mixes = 1;

            List<int> matches_index_list = new List<int>();

            for (int j = 0; j < indexed_mesh.vertices.Count; j++)
            {
                // cannot match with already used as duplicates:
                if (usage_mask[j] == false)
                {
                    // cannot me a match with self for sure:
                    if (j != index)
                    {
                        YVertex v2 = indexed_mesh.vertices[j];

                        float cdsq = v1.position.Distance_To_XYZ_Square(v2.position);
                        if (cdsq < cr_sq)
                        {
                            // add..,
                            mix.Add_XYZ_Self(v2.position);
                            mixes++;

                            // remember for later adjustments:
                            matches_index_list.Add(j);
                        }
                    }
                }
            }

            // nothing to merge...
            if (mixes < 1)
            {
                // not succesful scan...
                return;
            }

            // normalie:
            mix.Scale_XYZ_Self(1.0f / mixes);

            // mark for no longer use:
            usage_mask[index] = true;
            // Example with criterion 0.5: a vertex at (0,0,0) and a neighbour at (0.2,0,0) give
            // the sum (0.2,0,0), mixes 2 and the average (0.1,0,0). Both take that position and
            // are marked used.
            v1.position = mix;
            indexed_mesh.vertices[index] = v1;
            for (int i = 0; i < matches_index_list.Count; i++)
            {
                // mark for no longer use:
                int assimilate_index = matches_index_list[i];

                var v = indexed_mesh.vertices[assimilate_index];
                v.position = mix;
                indexed_mesh.vertices[assimilate_index] = v;

                usage_mask[assimilate_index] = true;
            }

            matches_index_list.Clear();
            matches_index_list = null;

        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    public void Optimize_By_Spacing(YTriangle_Indexed_Mesh what_mesh, float criteria)
    {
        try
        {
            // setup reference:
            indexed_mesh = what_mesh;

            // allocate som meta-info:
            hit_counter = new int[indexed_mesh.vertices.Count];
            total_spacing = new float[indexed_mesh.vertices.Count];
            usage_mask = new bool[indexed_mesh.vertices.Count];

            // not used yet:
            for (int i = 0; i < usage_mask.Length; i++)
            {
                usage_mask[i] = false;
            }

            // start with "closeness" scan...
            int best_hit_index = -1;

            // Each scan compares every unused pair, so its time grows with the square of the
            // vertex count, and a new scan runs after every collapse.
            Scan_By_Spacing_Tasked(criteria, 16);
            // The loop ends because each collapse marks at least the chosen vertex as used.
            // Get_Best_Hit_Index only returns unused vertices with hits, so it gives -1 once none
            // remain.
            best_hit_index = Get_Best_Hit_Index();

            // while have best targets:
            while (best_hit_index >= 0)
            {
                // merge all the neighbours:
                Collapse_Vertex_Index(best_hit_index, criteria);

                // start again:
                Scan_By_Spacing_Tasked(criteria, 16);

                // next iteration:
                best_hit_index = Get_Best_Hit_Index();
            }

        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
}
