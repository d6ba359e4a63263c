/*
 * Wraps a Unity AudioSource that lives on its own GameObject, named by id, and plays clips held by
 * Unity audio tracks. Create_Source must run first, because playback and both queries read
 * sound_track. Playback_Start takes a track's clip and starts it. The time and length queries
 * report -1 whenever nothing is playing, so a negative value means no playback. Failures are
 * rethrown as a plain Exception whose message joins the class name, the method name and the inner
 * message.
 */
using System;
using UnityEngine;

public class YEngineAudioSource_Unity : YEngineAudioSource
{
	public GameObject game_object_reference;
	public AudioSource sound_track;
	
	public override void Create_Source()
	{
		try
		{
			Debug.Log("creating game object for audio source - " + id);
			game_object_reference = new GameObject(id);
			Debug.Log("adding audio source component - " + id);
			sound_track = game_object_reference.AddComponent<AudioSource>();
			Debug.Log("audio source completed for - " + id);
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}

	public override void Playback_Start(YEngineAudioTrack track)
	{
		try
		{
			if (track == null)
			{
				Debug.Log("the provided audio track is null for - " + id);
				return;
			}
			YEngineAudioTrack_Unity cast_track = track as YEngineAudioTrack_Unity;
			// active_track is recorded before the clip check, so a track with a null clip still
			// becomes the active track while nothing plays.
			active_track = track;
			if (cast_track.sound_track_clip == null)
			{
				Debug.Log("the provided audio clip is null for - " + track.id + " | " + id);
				return;
			}
			sound_track.clip = cast_track.sound_track_clip;
			sound_track.Play();
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}

	public override void Playback_Move(double playback_time)
	{
		if (double.IsNaN(playback_time)) return;
		// Negative times are clamped to 0. NaN is rejected first, because it would fail every
		// comparison and reach the setter.
		if (playback_time < 0) playback_time = 0;
		if (sound_track == null) return;
		if (sound_track.clip == null) return;
		sound_track.time = (float) playback_time;
	}

	public override float Playback_Time(bool is_normalized = false)
	{
		try
		{
			if (sound_track == null) return -1;
			if (sound_track.clip == null) return -1;
			if (!sound_track.isPlaying) return -1;
			if (sound_track.clip.length <= 0f) return -1;
			// Normalized time is a fraction of the clip; for example, 30 seconds into a 120-second
			// clip gives 0.25.
			if (is_normalized) return sound_track.time / sound_track.clip.length;
			return sound_track.time;
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}

	public override float Playback_Length()
	{
		try
		{
			if (sound_track == null) return -1;
			if (sound_track.clip == null) return -1;
			if (!sound_track.isPlaying) return -1;
			if (sound_track.clip.length <= 0f) return -1;
			return sound_track.clip.length;
		}
		catch (Exception e)
		{
			throw new Exception(GetType().Name + "." + System.Reflection.MethodBase.GetCurrentMethod().Name+ "() - failed\n" + e.Message);
		}
	}
}
