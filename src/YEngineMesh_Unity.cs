/*
 * Converts the engine's triangle models into a Unity Mesh held in mesh_reference. It uses 32-bit
 * indices, so a mesh may exceed 65535 vertices. Update_Mesh reads the triangle list in model and
 * gives every triangle its own three vertices. Update_Mesh_Indexed reads model_indexed and keeps
 * its shared vertex list and index triples. Both clear the mesh, fill the position, UV and color
 * arrays, assign them, and recalculate normals and bounds only when asked.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using System;
using UnityEngine.Rendering;

public class YEngineMesh_Unity : YEngineMesh
{
	public Mesh mesh_reference;
	
	public override void Create_Mesh()
	{
		mesh_reference = new Mesh();
		mesh_reference.indexFormat = IndexFormat.UInt32; // use 32 bit indices (large meshes)
	}
	
	public override void Update_Mesh()
	{
		if (mesh_reference == null)
		{
			Create_Mesh();
		}
		// Clearing first drops the old triangles, so a vertex array of a different size cannot
		// leave indices pointing past its end.
		mesh_reference.Clear();
		YTriangle_Mesh cast_model = model;
		
		// Vertices are not shared: two triangles give six vertices and indices 0 to 5, so
		// recalculated normals come out flat per face.
		Vector3[] vertices = new Vector3[cast_model.triangles.Count * 3];
		Vector2[] uv = new Vector2[cast_model.triangles.Count * 3];
		Color[] colors = new Color[cast_model.triangles.Count * 3];
		int[] triangles = new int[cast_model.triangles.Count * 3];
		
		// Triangle i fills slots i*3 to i*3+2 of all four arrays; for example, triangle 2 uses
		// slots 6, 7 and 8.
		for (int i = 0; i < cast_model.triangles.Count; i++)
		{
			// set position
			vertices[i * 3] = new Vector3(cast_model.triangles[i].a.position.x, cast_model.triangles[i].a.position.y, cast_model.triangles[i].a.position.z);
			vertices[i * 3 + 1] = new Vector3(cast_model.triangles[i].b.position.x, cast_model.triangles[i].b.position.y, cast_model.triangles[i].b.position.z);
			vertices[i * 3 + 2] = new Vector3(cast_model.triangles[i].c.position.x, cast_model.triangles[i].c.position.y, cast_model.triangles[i].c.position.z);
			
			// set uv
			uv[i * 3] = new Vector2(cast_model.triangles[i].a.texture.x, 1f - cast_model.triangles[i].a.texture.y);
			uv[i * 3 + 1] = new Vector2(cast_model.triangles[i].b.texture.x, 1f - cast_model.triangles[i].b.texture.y);
			uv[i * 3 + 2] = new Vector2(cast_model.triangles[i].c.texture.x, 1f - cast_model.triangles[i].c.texture.y);
			
			// set colors
			colors[i * 3].r = cast_model.triangles[i].a.color.x;
			colors[i * 3].g = cast_model.triangles[i].a.color.y;
			colors[i * 3].b = cast_model.triangles[i].a.color.z;
			colors[i * 3].a = cast_model.triangles[i].a.color.w;
			colors[i * 3 + 1].r = cast_model.triangles[i].b.color.x;
			colors[i * 3 + 1].g = cast_model.triangles[i].b.color.y;
			colors[i * 3 + 1].b = cast_model.triangles[i].b.color.z;
			colors[i * 3 + 1].a = cast_model.triangles[i].b.color.w;
			colors[i * 3 + 2].r = cast_model.triangles[i].c.color.x;
			colors[i * 3 + 2].g = cast_model.triangles[i].c.color.y;
			colors[i * 3 + 2].b = cast_model.triangles[i].c.color.z;
			colors[i * 3 + 2].a = cast_model.triangles[i].c.color.w;
			
			// set triangles
			triangles[i * 3] = i * 3;
			triangles[i * 3 + 1] = i * 3 + 1;
			triangles[i * 3 + 2] = i * 3 + 2;
		}
		
		// Vertices are assigned before triangles because Unity checks each index against the
		// current vertex count.
		mesh_reference.vertices = vertices;
		mesh_reference.triangles = triangles;
		mesh_reference.colors = colors;
		mesh_reference.uv = uv;

		if (is_recalculate_normals) mesh_reference.RecalculateNormals();
		if (is_recalculate_boundaries) mesh_reference.RecalculateBounds();
	}

	public override void Update_Mesh_Indexed()
	{
		try
		{
			Mesh mesh = mesh_reference;
			YTriangle_Indexed_Mesh cast_mesh = model_indexed;
			// Unlike Update_Mesh, this method does not create a missing Unity mesh; it just
			// returns.
			if (mesh == null) return;
			if (cast_mesh == null) return;

			mesh.Clear();
			int vertices_count = cast_mesh.vertices.Count;
			int triangles_count = cast_mesh.triangles.Count;
			
			Vector3[] vertices = new Vector3[vertices_count];
			Vector2[] uv = new Vector2[vertices_count];
			Color[] colors = new Color[vertices_count];
			int[] triangles = new int[triangles_count * 3];
			
			try
			{
				for (int i = 0; i < vertices_count; i++)
				{
					YVertex vertex = cast_mesh.vertices[i];
					vertices[i] = new Vector3(vertex.position.x, vertex.position.y, vertex.position.z);
					uv[i] = new Vector2(vertex.texture.x, vertex.texture.y);
					colors[i].r = vertex.color.x;
					colors[i].g = vertex.color.y;
					colors[i].b = vertex.color.z;
					colors[i].a = vertex.color.w;
				}

				for (int i = 0; i < triangles_count; i++)
				{
					YTriangleIndexed triangle = cast_mesh.triangles[i];
					triangles[i * 3 + 0] = triangle.a_index;
					triangles[i * 3 + 1] = triangle.b_index;
					triangles[i * 3 + 2] = triangle.c_index;
				}
			}
			catch (Exception e)
			{
				// Errors while filling the arrays get this message first; the outer handler then
				// adds a fixed identifier string and rethrows.
				throw new Exception("failed to populate vertices\n" + e.Message);
			}
			
			mesh.vertices = vertices;
			mesh.triangles = triangles;
			mesh.colors = colors;
			mesh.uv = uv;

			if (is_recalculate_normals) mesh.RecalculateNormals();
			if (is_recalculate_boundaries) mesh.RecalculateBounds();
		}
		catch (Exception e)
		{
			throw new Exception("01c15c9d-c2ff-4cb8-8f70-fa7df78674a3 failed\n" + e.Message);
		}
	}

	public override void Load_OBJ(string obj_data)
	{
	}
}
