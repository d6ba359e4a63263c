/*
 * Loads a Unity AudioClip from Resources by name for an audio source to play; a missing resource
 * leaves sound_track_clip null.
 */
using System;
using UnityEngine;

public class YEngineAudioTrack_Unity : YEngineAudioTrack
{
	public AudioClip sound_track_clip;

	public override void Load_By_Name(string name, string source = "")
	{
		try
		{
			sound_track_clip = Resources.Load<AudioClip>(name);
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}
}
