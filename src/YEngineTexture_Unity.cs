using UnityEngine;

public class YEngineTexture_Unity : YEngineTexture
{
	public Texture texture;

	/// <summary>
	/// A zero-height texture gives infinity or NaN here.
	/// </summary>
	public override float Get_Aspect()
	{
		return (float)texture.width / (float)texture.height;
	}

	/// <summary>
	/// Only the copy made by Remove_MipMaps belongs to this object; a loaded resource stays loaded.
	/// </summary>
	public override void Discard()
	{
		if (mipmaps_removed) Object.Destroy(texture);
	}

	/// <summary>
	/// Copies pixels into a new mipmap-free texture; the flag makes later calls do nothing. The
	/// source must be readable.
	/// </summary>
	public override void Remove_MipMaps()
	{
		if (mipmaps_removed) return;
		
		Texture2D texture_unmipped = new Texture2D ((texture as Texture2D).width, (texture as Texture2D).height, (texture as Texture2D).format, false);
		texture_unmipped.SetPixels ((texture as Texture2D).GetPixels ());
		texture_unmipped.Apply (false, false);
		texture = texture_unmipped;
		mipmaps_removed = true;
	}
}
