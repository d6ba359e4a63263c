/*
 * Implements the engine's platform layer on Unity. It creates the Unity-backed cameras, materials,
 * mesh objects, audio, sprites, UI images, groups and textures. It also forwards input, logging,
 * quality and screen queries to Unity's static APIs. Most factories only fill in an id, and the
 * Unity objects are built later through the returned wrapper; groups and textures get theirs at
 * once. Textures loaded from resources can be cached in textures by resource name.
 */
using UnityEngine;
using System;
using UnityEngine.Profiling;
using System.Reflection;

public class YEngine_Unity : YEngine
{
	public override void Quit()
	{
		Application.Quit();
	}
	
	public override void Cursor_Hide()
	{
		Cursor.visible = false;
	}
	
	/// <summary>
	/// This should run once per frame. GetMouseButtonDown and GetMouseButtonUp are true only in the
	/// frame the left button changes, while pointer_move fires on every call. The pointer id is
	/// always 0, and coordinates are screen pixels from the bottom-left.
	/// </summary>
	public override void Process_Pointer_Events()
	{
		try
		{
			Vector3	mouse_position = Input.mousePosition;
			if (events.pointer_move != null)
			{
				events.pointer_move(0, mouse_position.x, mouse_position.y);
			}
			if (Input.GetMouseButtonDown(0))
			{
				if (events.pointer_down != null)
				{
					events.pointer_down(0, mouse_position.x, mouse_position.y);
				}
			}
			if (Input.GetMouseButtonUp(0))
			{
				if (events.pointer_up != null)
				{
					events.pointer_up(0, mouse_position.x, mouse_position.y);
				}
			}
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}
	
	public override YEngineCamera Create_Camera(string unity_camea_name)
	{
		try
		{
			if (unity_camea_name == null)
			{
				Add_Error("failed to create camera with null name");
				return null;
			}
			if (unity_camea_name == "")
			{
				Add_Error("failed to create camera with empty name");
				return null;
			}
			YEngineCamera_Unity  temp_camera = new YEngineCamera_Unity();
			// GameObject.Find matches only active objects, and camera_object stays null if the
			// found object has no Camera.
			temp_camera.camera_game_object = GameObject.Find(unity_camea_name);
			if (temp_camera.camera_game_object == null)
			{
				Add_Error("failed to find camera with name " + unity_camea_name);
				return null;
			}
			temp_camera.camera_object = temp_camera.camera_game_object.GetComponent<Camera>();
			return temp_camera;
		}
		catch (Exception e)
		{
			throw new Exception("337a53e4-bdca-494a-80be-4bd5a8f63f33() - failed\n" + e.Message);
		}
	}
	
	public override YEngineMaterial Create_Material(string id)
	{
		return new YEngineMaterial_Unity{ material_id = id };
	}
	
	public override YEngineMeshObject Create_MeshObject(string id)
	{
		// No GameObject exists yet; the caller must run Create_Mesh and Create_Render on the
		// result.
		return new YEngineMeshObject_Unity
		{
			meshobject_id = id,
			mesh = new YEngineMesh_Unity{}
		};
	}

	public override YEngineMeshObject Create_MeshObject_With_Mesh(string id, YEngineMesh custom_mesh)
	{
		// If custom_mesh is not a YEngineMesh_Unity, the object's mesh_unity accessor returns
		// null.
		return new YEngineMeshObject_Unity
		{
			meshobject_id = id,
			mesh = custom_mesh
		};
	}

	public override YEngineAudioSource Create_AudioSource(string id)
	{
		try
		{
			YEngineAudioSource_Unity temp = new YEngineAudioSource_Unity {
				id = id
			};
			return temp;
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}
	
	public override YEngineAudioTrack Create_AudioTrack(string id)
	{
		try
		{
			YEngineAudioTrack_Unity temp = new YEngineAudioTrack_Unity {
				id = id
			};
			return temp;
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}

	public override YEngineSprite Create_Sprite(string id)
	{
		YEngineSprite_Unity temp = new YEngineSprite_Unity{ sprite_id = id};
		return temp;
	}

	public override YEngineUIImage Create_UIImage(string id)
	{
		YEngineUIImage_Unity temp = new YEngineUIImage_Unity{ uiimage_id = id};
		return temp;
	}

	public override YEngine_Group_Object Create_Group_Object(string id)
	{
		YEngine_Group_Object_Unity temp = new YEngine_Group_Object_Unity
		{
			id = id
		};
		// Unlike a mesh object, a group gets its GameObject right away, so other objects can be
		// parented to it at once.
		temp.Create_GameObject();
		return temp;
	}

	public override void Log(string msg)
	{
		Debug.Log(msg);
	}

	public override void DebugGUI(string s, int index, int line_height)
	{
		GUI.Label(new Rect(line_height, line_height * index, Screen.width, line_height), s);
	}

	public override void DebugLine(float x1, float y1, float z1, float x2, float y2, float z2)
	{
		Vector3 p1 = new Vector3(x1, y1, z1);
		Vector3 p2 = new Vector3(x2, y2, z2);
		Color c = Color.red;
		float time = 0.0f;
		// A duration of 0 shows the line for a single frame.
		Debug.DrawLine(p1, p2, c, time);
	}

	public override YEngineTexture Create_Texture_From_Resource(string resource_name, bool is_allowed_to_use_cache = true)
	{
		try
		{
			if (is_allowed_to_use_cache)
			{
				// A cached texture is returned as it is, without reloading it or resetting its
				// wrap mode.
				YEngineTexture t_temp = textures.By_Id(resource_name);
				if (t_temp != null) return t_temp;
			}

			Texture2D texture_2D = Resources.Load<Texture2D>(resource_name);
			if (texture_2D == null) throw new Exception("texture " + resource_name + " is not found");

			// Clamp is set on the loaded asset itself, so it holds wherever that asset is used.
			texture_2D.wrapMode = TextureWrapMode.Clamp;
			YEngineTexture_Unity temp = new YEngineTexture_Unity();
			temp.texture = texture_2D;
			temp.texture_id = resource_name;
			// Only cached loads are registered, so with caching off every call returns a fresh
			// wrapper.
			if (is_allowed_to_use_cache) textures.Add(temp);
			return temp;
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}
	
	public override YEngineTexture Create_Texture_Empty(int width, int height, bool point_filter = false)
	{
		YEngineTexture_Unity temp = new YEngineTexture_Unity();
		temp.texture = new Texture2D(width, height, TextureFormat.RGBA32, false); // no mipmaps
		if (point_filter) temp.texture.filterMode = FilterMode.Point; // pixel perfect texture filtering
		return temp;
	}

	public override void Update_Texture_Pixels_RAW(YEngineTexture texture, byte[] data, bool mipmaps = false)
	{
		// LoadRawTextureData needs data sized to the texture's format. For a 64 by 32 RGBA32
		// texture from Create_Texture_Empty, that is 8192 bytes. Apply then uploads the data to
		// the GPU.
		YEngineTexture_Unity cast_texture = texture as YEngineTexture_Unity;
		(cast_texture.texture as Texture2D).LoadRawTextureData(data);
		(cast_texture.texture as Texture2D).Apply(mipmaps);
	}

	public YEngineTexture Create_Texture_Bytes(string texture_name, byte[] texture_bytes, string options = "")
	{
		try
		{
			if (texture_name == null) return null;
			if (texture_name == "") return null;
			if (texture_bytes == null) return null;
			// Inputs shorter than 32 bytes return null. LoadImage resizes the 2 by 2 placeholder
			// to the decoded image's size. The result is not added to the texture cache.
			if (texture_bytes.Length < 32) return null;
			Texture2D texture_2D = new Texture2D(2, 2, TextureFormat.RGBA32, false);
			texture_2D.LoadImage(texture_bytes);
			texture_2D.wrapMode = TextureWrapMode.Clamp;
			return new YEngineTexture_Unity
			{
				texture_id = texture_name,
				texture = texture_2D
			};
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}

	public override void Bloom_Intensity(float value)
	{
	}

	public override void Quality_Set_Shadows_Distance(float value)
	{
		// NaN and non-positive distances leave the current shadow distance unchanged.
		if (float.IsNaN(value))
		{
			return;
		}
		if (value <= 0)
		{
			return;
		}
		QualitySettings.shadowDistance = value;
	}

	public override int Screen_Width()
	{
		return Screen.width;
	}
	
	public override int Screen_Height()
	{
		return Screen.height;
	}

	public override void File_Downloads_Write(string fileName, string content, bool is_append)
	{
		// This only logs; nothing is written.
		Debug.Log("Save only works on Android device.");
	}

	public override long Get_Unity_Memory_Usage()
	{
		// Returns the bytes Unity currently has allocated, as reported by the profiler.
		return Profiler.GetTotalAllocatedMemoryLong();
	}

	public override string Resources_Get_XML(string resource_name)
	{
		try
		{
			TextAsset text_asset = Resources.Load<TextAsset>(resource_name);
			// A missing asset yields an empty string rather than null.
			if (text_asset != null) return text_asset.text;
			return "";
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}

}
