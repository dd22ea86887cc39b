using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Moves every timer on by the frame's game time. It lives in the scene it was first asked for,
/// so its timers end with that scene.
/// </summary>
public class TimerManager : MonoBehaviour
{
	private static TimerManager instance;
	private List<Timer> timers = new List<Timer>();

	public static TimerManager GetInstance()
	{
		if(instance == null)
			instance = new GameObject("TimerManager").AddComponent<TimerManager>();
		return instance;
	}

	/// <summary>
	/// Only loop timers exist: repeat ticks in all, -1 for no end.
	/// </summary>
	public Timer CreateTimer(float interval, TimerType type, int repeat)
	{
		Timer timer = new Timer(interval, repeat);
		timers.Add(timer);
		return timer;
	}

	void Update()
	{
		for(int i=0;i<timers.Count;i++)
			timers[i].Update(Time.deltaTime);
	}
}
