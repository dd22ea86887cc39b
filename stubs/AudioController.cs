// Stand-in for the AudioController sound plug-in: no audio device; it records what plays and stops (one
// music track at a time, sounds by their audio id) and logs each change with Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public static class AudioController
{
	static string music;
	static readonly HashSet<string> playing = new HashSet<string>();

	public static void Play(string audioID)
	{
		playing.Add(audioID);
		Debug.Log("AudioController: play " + audioID);
	}

	public static void PlayMusic(string audioID)
	{
		StopMusic();
		music = audioID;
		Debug.Log("AudioController: play music " + audioID);
	}

	// Stops every sound of that audio id.
	public static void Stop(string audioID)
	{
		if (playing.Remove(audioID))
			Debug.Log("AudioController: stop " + audioID);
	}

	public static void StopMusic()
	{
		if (music == null)
			return;
		Debug.Log("AudioController: stop music " + music);
		music = null;
	}
}
