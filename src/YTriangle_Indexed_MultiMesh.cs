using System;
using System.Collections.Generic;

/// <summary>
/// Holds several indexed meshes as one unit; Clear and Clone walk the list in order and act on
/// every child.
/// </summary>
public class YTriangle_Indexed_MultiMesh
{
    public List<YTriangle_Indexed_Mesh> meshes;

    public YTriangle_Indexed_MultiMesh()
    {
        try
        {
            meshes = new List<YTriangle_Indexed_Mesh>();
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }
    /// <summary>
    /// The finalizer calls Clear; any exception from a child's Clear is caught there and not
    /// passed on from the finalizer thread.
    /// </summary>
    ~YTriangle_Indexed_MultiMesh()
    {
        try
        {
            // as much as possible prevent leaks after finalizing these objects:
            Clear();
        }
        catch (Exception)
        {
            // nothing more can be done while finalizing; exceptions stay here.
        }
    }

    /// <summary>
    /// prevent mem leaks on objects...
    /// </summary>
    public void Clear()
    {
        try
        {
            // cleanup children:
            for (int i = 0; i < meshes.Count; i++)
            {
                // Every entry is dereferenced here, so a null entry in meshes makes Clear throw.
                meshes[i].Clear();
                meshes[i] = null;
            }

            meshes.Clear();
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }

    /// <summary>
    /// Deep copy: each child mesh is cloned through its own Clone, so the result shares no mesh
    /// objects with this one.
    /// </summary>
    public YTriangle_Indexed_MultiMesh Clone()
    {
        try
        {
            // create a new one...
            YTriangle_Indexed_MultiMesh result = new YTriangle_Indexed_MultiMesh();

            // and go:
            for (int i = 0; i < meshes.Count; i++)
            {
                var m = meshes[i].Clone();
                result.meshes.Add(m);
            }

            return result;
        }
        catch (Exception e)
        {
            throw new Exception(this.GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + "() - failed\n" + e.Message);
        }
    }


}
