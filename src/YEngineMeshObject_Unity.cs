/*
 * Places a mesh in the Unity scene as a GameObject named by meshobject_id, with a MeshFilter for
 * geometry and a MeshRenderer for materials. The expected order is Create_Mesh (object, mesh and
 * filter), then Create_Render, and only then the material, texture, queue and shadow setters,
 * since they all go through mesh_renderer_reference. The transform setters copy the base class's
 * position, scale and rotation fields onto the GameObject. Set_Group parents it under a Unity
 * group object.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;

public class YEngineMeshObject_Unity : YEngineMeshObject
{
	public GameObject game_object_reference;
	public MeshFilter mesh_filter_reference;
	public MeshRenderer mesh_renderer_reference;

	public YEngineMesh_Unity mesh_unity
	{
		// This is null when the assigned mesh is not a YEngineMesh_Unity; Create_Mesh, Assign_Mesh
		// and Update_Mesh all depend on it.
		get { return mesh as YEngineMesh_Unity; }
	}
	
	public override void Show()
	{
		if (game_object_reference == null) return;
		game_object_reference.SetActive(true);
	}

	public override void Hide()
	{
		if (game_object_reference == null) return;
		game_object_reference.SetActive(false);
	}

	public override void Assign_Mesh(YEngineMesh mesh)
	{
		// game_object_reference must already exist; the mesh's mesh_reference is attached as it is
		// and is not built here.
		this.mesh = mesh;
		mesh_filter_reference = game_object_reference.AddComponent<MeshFilter>();
		mesh_filter_reference.mesh = mesh_unity.mesh_reference;
	}
	
	public override void Create_Mesh()
	{
		// An empty id throws before any GameObject is made.
		if (meshobject_id.Length <= 0) throw new Exception("failed to create mesh with empty id");
		
		// creae the in-game object with a name as the id
		game_object_reference = new GameObject(meshobject_id);
		
		// create the mesh
		mesh_unity.Create_Mesh();
		mesh_filter_reference = game_object_reference.AddComponent<MeshFilter>();
		mesh_filter_reference.mesh = mesh_unity.mesh_reference;
	}
	
	public override void Create_Render()
	{
		// The renderer is added only once, so repeated calls keep the same component.
		if (mesh_renderer_reference == null) mesh_renderer_reference = game_object_reference.AddComponent<MeshRenderer>();
	}

	public override void Set_Queue(int value)
	{
		// Reading renderer.material gives this renderer its own material instance, so this setter
		// and the other parameter setters change only this object.
		mesh_renderer_reference.material.renderQueue = value;
	}
	
	public override void Set_Material(YEngineMaterial material)
	{
		mesh_renderer_reference.material = (material as YEngineMaterial_Unity).material;
	}

	public override void Set_Material_Parameter_Float(string parameter_name, float parameter_value)
	{
		mesh_renderer_reference.material.SetFloat(parameter_name, parameter_value);
	}

	public override void Set_Material_Parameter_Float4(string parameter_name, float v0, float v1, float v2, float v3)
	{
		mesh_renderer_reference.material.SetVector(parameter_name, new Vector4(v0, v1, v2, v3));
	}

	public override void Set_Material_Shadow_Cast(bool value)
	{
		if (value)
		{
			mesh_renderer_reference.shadowCastingMode = ShadowCastingMode.On;
		}
		else
		{
			mesh_renderer_reference.shadowCastingMode = ShadowCastingMode.Off;
		}
	}

	public override void Set_Material_Shadow_Receive(bool value)
	{
		mesh_renderer_reference.receiveShadows = value;
	}

	public override void Set_Material_Enable_Alpha_Test()
	{
		// This is a cut-out setup using Standard-shader properties. Pixels with alpha under 0.667
		// are discarded and depth is written. Queue 2450 places the object between opaque and
		// transparent objects. Culling is then turned off so both faces draw.
		mesh_renderer_reference.material.SetFloat("_Mode", 1); // set the render pipeline to cut-out mode
		mesh_renderer_reference.material.SetInt("_SrcBlend", 1); // source blend factor for diffuse texture
		mesh_renderer_reference.material.SetInt("_DstBlend", 0); // destination blend factor for blending
		mesh_renderer_reference.material.SetInt("_ZWrite", 1); // enable depth writing
		mesh_renderer_reference.material.EnableKeyword("_ALPHATEST_ON"); // % enable alpha testing
		mesh_renderer_reference.material.DisableKeyword("_ALPHABLEND_ON"); // % disable alpha blending
		mesh_renderer_reference.material.DisableKeyword("_ALPHAPREMULTIPLY_ON"); // % disable alpha premultiplication
		mesh_renderer_reference.material.renderQueue = 2450; // set queue position for proper overlapping polygon rendering
		mesh_renderer_reference.material.SetFloat("_Cutoff", 0.667f); // alpha-testing cutout threshold - that's between 0 and 1
		Set_Material_Disable_Culling();
	}

	public override void Set_Material_Disable_Culling()
	{
		mesh_renderer_reference.material.SetInt("_Cull", (int) UnityEngine.Rendering.CullMode.Off);
	}

	public override void Set_Texture(YEngineTexture texture)
	{
		mesh_renderer_reference.material.mainTexture = (texture as YEngineTexture_Unity).texture;
	}
	
	public override void Update_Mesh()
	{
		mesh_unity.Update_Mesh();
	}
	
	public override void Set_Position()
	{
		game_object_reference.transform.position = new Vector3(position.x, position.y, position.z);
	}
	
	public override void Set_Scale()
	{
		game_object_reference.transform.localScale = new Vector3(scale.x, scale.y, scale.z);
	}
	
	public override void Set_Rotation()
	{
		// Euler angles are in degrees, and Unity applies them around z, then x, then y.
		game_object_reference.transform.rotation = Quaternion.Euler(rotation.x, rotation.y, rotation.z);
	}
	
	public override void Set_Layer(string layer_name)
	{
		game_object_reference.layer = LayerMask.NameToLayer(layer_name);
	}

	public override void Set_Group(YEngine_Group_Object group)
	{
		try
		{
			if (game_object_reference == null) return;
			if (group == null) return;
			// Returns silently for a missing object, a missing group or a group from another
			// platform; SetParent keeps the object's world position.
			if (!(group is YEngine_Group_Object_Unity)) return; // if not implemented for the engine platform

			YEngine_Group_Object_Unity cast_group = group as YEngine_Group_Object_Unity;
			game_object_reference.transform.SetParent(cast_group.game_object.transform);
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}
}
