// Stand-in for the iTween plug-in: each tween is an iTween component on the moved object that runs in its
// Update (scaled time), moves the object's world position (MoveTo) or sends a value (ValueTo), and
// removes itself when done; Stop removes them. Keys of the argument table are read without case.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeOutSine }

	Hashtable args;
	bool isValueTo;
	float time, delay, elapsed;
	bool pingPong, started;
	Vector3 start, end;
	float from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2)
			table[args[i]] = args[i + 1];
		return table;
	}

	// Keys: time, delay, position or y (world), easetype, looptype ("pingPong").
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, false);
	}

	// Keys: from, to, time, delay, easetype, onupdate (message with the value) to onupdatetarget (default:
	// the tweened object), oncomplete (message).
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, true);
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween t in target.GetComponents<iTween>())
		{
			t.enabled = false;
			Destroy(t);
		}
	}

	static void Launch(GameObject target, Hashtable args, bool isValueTo)
	{
		iTween t = target.AddComponent<iTween>();
		t.args = new Hashtable(args, StringComparer.OrdinalIgnoreCase);
		t.isValueTo = isValueTo;
		t.time = Number(t.args, "time", 1f);
		t.delay = Number(t.args, "delay", 0f);
		t.pingPong = string.Equals(Convert.ToString(t.args["looptype"]), "pingPong", StringComparison.OrdinalIgnoreCase);
	}

	static float Number(Hashtable args, string key, float defaultValue)
	{
		return args.Contains(key) ? Convert.ToSingle(args[key]) : defaultValue;
	}

	void Begin()
	{
		started = true;
		if (isValueTo)
		{
			from = Number(args, "from", 0f);
			to = Number(args, "to", 0f);
			return;
		}
		start = transform.position;
		end = args.Contains("position") ? (Vector3)args["position"] : start;
		end.y = Number(args, "y", end.y);
	}

	void Update()
	{
		if (delay > 0f)
		{
			delay -= Time.deltaTime;
			return;
		}
		if (!started)
			Begin();
		elapsed += Time.deltaTime;
		float t = time > 0f ? elapsed / time : 1f;
		bool done = !pingPong && t >= 1f;
		if (pingPong)
		{
			t %= 2f;
			if (t > 1f)
				t = 2f - t;
		}
		else if (done)
			t = 1f;
		float f = Ease(args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear, t);
		if (isValueTo)
			Send("onupdate", from + (to - from) * f);
		else
			transform.position = start + (end - start) * f;
		if (done)
		{
			enabled = false;
			Destroy(this);
			Send("oncomplete", null);
		}
	}

	void Send(string key, object value)
	{
		if (!args.Contains(key))
			return;
		GameObject receiver = args[key + "target"] as GameObject;
		if (receiver == null)
			receiver = gameObject;
		receiver.SendMessage((string)args[key], value, SendMessageOptions.DontRequireReceiver);
	}

	static float Ease(EaseType ease, float t)
	{
		switch (ease)
		{
			case EaseType.easeInSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
			case EaseType.easeOutSine: return (float)Math.Sin(t * Math.PI / 2);
			default: return t;
		}
	}
}
