/*
 * Represents a named, empty GameObject that other objects and groups can be parented under, and
 * shows or hides it together with its children. Create_GameObject must run before the other
 * methods do anything. Set_Group silently skips null or non-Unity groups.
 */
using System;
using UnityEngine;

public class YEngine_Group_Object_Unity : YEngine_Group_Object
{
	public GameObject game_object;

	public void Create_GameObject()
	{
		game_object = new GameObject(id);
	}

	public override void Set_Group(YEngine_Group_Object group)
	{
		try
		{
			if (game_object == null) return;
			if (group == null) return;
			if (!(group is YEngine_Group_Object_Unity)) return; // if not implemented for the engine platform

			YEngine_Group_Object_Unity cast_group = group as YEngine_Group_Object_Unity;
			game_object.transform.SetParent(cast_group.game_object.transform);
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}

	public override void Show()
	{
		if (game_object == null) return;
		game_object.SetActive(true);
	}

	public override void Hide()
	{
		if (game_object == null) return;
		game_object.SetActive(false);
	}
}
