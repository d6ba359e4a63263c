/*
 * Builds a Unity material from a shader found by name and can switch it to alpha-blended
 * transparency. A missing shader is only logged before the Material is constructed.
 */
using System;
using UnityEngine;

public class YEngineMaterial_Unity : YEngineMaterial
{
	public Shader shader;
	public Material material;

	public override void Create_From_Shader(string shader_name)
	{
		try
		{
			shader = Shader.Find(shader_name);
			if (shader == null)
			{
				Debug.Log("failed to find shader = " + shader_name);
			}
			material = new Material(shader);
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "(" + shader_name + ") - failed\n" + e.Message);
		}
	}

	public override void Enable_Alpha()
	{
		Debug.Log("enabled alpha");
		// These are Unity Standard-shader property names. The material blends by source alpha,
		// writes no depth and uses render queue 3000, so it draws after opaque geometry.
		// Create_From_Shader must run first.
		material.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.SrcAlpha);
		material.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
		material.SetInt("_ZWrite", 0);
		material.SetFloat("_Mode", 2);
		material.renderQueue = 3000;
		material.EnableKeyword("_ALPHABLEND_ON");
		material.DisableKeyword("_ALPHATEST_ON");
		material.DisableKeyword("_ALPHAPREMULTIPLY_ON");
	}
}
