/*
 * Groups triangle meshes, plus nested groups of the same type, into one tree, and loads that
 * tree's meshes from OBJ text. Loading fills the flat mesh list and the bounds of each mesh;
 * Boundaries_Update then folds those into the group's own bounds. Search walks nested groups
 * depth-first. Triangle counting and merging cover only the direct meshes. Failures are rethrown
 * as a new exception naming the type and method, keeping only the inner message.
 */
using System;
using System.Collections.Generic;

public class YTriangle_MultiMesh {

    /// <summary>
    /// Has no initializer, so it must be assigned before Boundaries_Update runs, which calls Reset
    /// on it.
    /// </summary>
    public YVector_Boundaries_Cube boundaries;

    public int meshes_count { get { return meshes.Count; } } 
    public int multimeshes_count { get { return multiMeshes.Count; } } 



    public List<YTriangle_Mesh> meshes =
        new List<YTriangle_Mesh>();

    public List<YTriangle_MultiMesh> multiMeshes =
        new List<YTriangle_MultiMesh>();

    /// <summary>
    /// Empties and nulls both lists when the object is finalized.
    /// </summary>
    ~YTriangle_MultiMesh() {
        try {
            if (meshes != null) {  meshes.Clear(); meshes = null; }
            if (multiMeshes != null) { multiMeshes.Clear(); multiMeshes = null; }
        }
        catch (Exception exc) {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exc.Message);
        }
    }

    /// <summary>
    /// Ordinal comparison orders ids by character code and is case-sensitive, so "B" (66) sorts
    /// before "a" (97).
    /// </summary>
    public void Sort_Meshes_By_Id() {
        this.meshes.Sort((YTriangle_Mesh a, YTriangle_Mesh b) => {
            return String.Compare(a.id, b.id, StringComparison.Ordinal);
        });
    }

    /// <summary>
    /// Recomputes every direct mesh's bounds first and then grows the reset cube to enclose each of
    /// them. Nested groups are not included.
    /// </summary>
    public void Boundaries_Update() {
        try {
            boundaries.Reset();
            foreach (YTriangle_Mesh m in meshes) {
                m.Boundaries_Update();
                this.boundaries.Expand(m.boundaries);
            }
            boundaries.Recalculate_Center_And_Radius();
        }
        catch (Exception exc) {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exc.Message);
        }
    }

    /// <summary>
    /// Also drops nested groups; boundaries are left as they were.
    /// </summary>
    public void Clear() {
        try {
            meshes.Clear();
            multiMeshes.Clear();
        }
        catch (Exception exc) {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exc.Message);
        }

    }

    public void Add(YTriangle_Mesh mesh) {
        try {
            // Recreates the list if it has been nulled, so adding still works.
            if (meshes == null) {
                meshes = new List<YTriangle_Mesh>();
            }
            meshes.Add(mesh);
        }
        catch (Exception exc) {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exc.Message);
        }
    }


  




    /// <summary>
    /// Returns the first direct mesh whose data matches; only then does it search nested groups in
    /// order. It returns null when nothing matches.
    /// </summary>
    public YTriangle_Mesh Find_By_Data_Value(String test_value) {
        try {
            if(meshes != null) {
                for(int p = 0; p < meshes.Count; p++) {
                    if(meshes[p].data == test_value) {
                        return meshes[p];
                    }
                }
            }

            if(multiMeshes != null) {
                for(int p = 0; p < multiMeshes.Count; p++) {
                    YTriangle_Mesh f = multiMeshes[p].Find_By_Data_Value(test_value);
                    if(f != null) {
                        return f;
                    }
                }
            }

            return null;
          
        }
        catch (Exception exc) {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exc.Message);
        }
    }





    /// <summary>
    /// Unless appending, first calls Clear, which also removes nested groups.
    /// </summary>
    public void Load_From_OBJ_String(String obj_data, Boolean is_append = false) {
        try {
            if(is_append == false) {
                Clear();
            }

            JALDENOR.OBJObject obj_temp = new JALDENOR.OBJObject();
            obj_temp.Load_OBJ_String(obj_data);

            for(int k = 0; k < obj_temp.Count(); k++) {
                JALDENOR.OBJMesh obj_mesh = obj_temp.meshes[k];

                YTriangle_Mesh mesh = new YTriangle_Mesh(0);
                mesh.id = obj_mesh.name;
                mesh.material = obj_mesh.material_name;
                // A mesh with no material gets an empty string instead of null.
                if (mesh.material == null) { mesh.material = ""; }
                this.meshes.Add(mesh);

                // Triangles are resolved one index at a time from the OBJ mesh and added in order.
                for(int j = 0; j < obj_temp.meshes[k].Count(); j++) {
                    YTriangle t = obj_mesh.Resolve_Triangle_By_Index(j);
                    mesh.triangles.Add(t);
                }
                // Only each new mesh's bounds are updated here; the group's own bounds need a
                // later Boundaries_Update.
                mesh.Boundaries_Update();
            }

            
            obj_temp.Clear();
            obj_temp = null;
        }
        catch (Exception exc) {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exc.Message);
        }
    }






    /// <summary>
    /// Clones each mesh and recursively clones each nested group.
    /// </summary>
    public YTriangle_MultiMesh Clone() {
        try {
            YTriangle_MultiMesh result = new YTriangle_MultiMesh();
            foreach (YTriangle_Mesh mesh in meshes) {
                result.meshes.Add(mesh.Clone());
            }

            foreach(YTriangle_MultiMesh m in multiMeshes) {
                result.multiMeshes.Add(m.Clone());
            }

            // Assigns this object's boundaries value to the clone.
            result.boundaries = this.boundaries;


            return result;
        }
        catch (Exception exc) {
            throw new Exception(this.GetType().Name + "."
              + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exc.Message);
        }
    }

    /// <summary>
    /// Counts only direct meshes. For example, meshes of 3 and 5 triangles give 8, whatever nested
    /// groups hold.
    /// </summary>
    public int Total_Triangles() {
        int result = 0;
        foreach (YTriangle_Mesh mesh in meshes) {
            result += mesh.triangles.Count;
        }
        return result;
    }








    public YTriangle_Mesh Merge_Meshes() {
        try {
            int total_triangles = Total_Triangles();
            // With no triangles, returns a new empty mesh without appending anything.
            if(total_triangles <= 0) {
                return new YTriangle_Mesh(0);
            }

            // The total is passed to the constructor; for meshes of 3 and 5 triangles, the result
            // is built with 8 and then appended in list order.
            YTriangle_Mesh result = new YTriangle_Mesh(total_triangles);
            foreach(YTriangle_Mesh m in this.meshes) {
                result.Append_Mesh(m);
            }
            return result;
        }
        catch (Exception exc) {
            throw new Exception(this.GetType().Name + "."
                + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed" + "\n" + exc.Message);
        }


    }


}
