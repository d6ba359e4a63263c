/*
 * Holds a Unity Sprite loaded from Resources by name; a missing resource leaves it null.
 */
using UnityEngine;

public class YEngineSprite_Unity : YEngineSprite
{
	public Sprite sprite;

	public override void Discard()
	{
		
	}

	public override void Load_From_Resource(string resource_name)
	{
		sprite = Resources.Load<Sprite>(resource_name);
	}
}
