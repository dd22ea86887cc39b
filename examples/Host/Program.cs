// The start: plays the engine's part. Loads the scene named by the first argument (default MainScene),
// then runs the commands given as the further arguments, one command an argument, or, when there are
// none, read from standard input one a line; the game's Debug.Log output is printed as it comes.
// Saved progress: PlayerPrefs.txt in the current directory.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		Application.LoadLevel(args.Length > 0 ? args[0] : "MainScene");
		EngineLoop.Frame();
		EngineLoop.Frame();
		IEnumerable<string> commands = args.Length > 1 ? args.Skip(1) : ReadLines();
		foreach (string line in commands)
		{
			if (EngineLoop.QuitRequested) break;
			string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			Console.WriteLine("> " + line.Trim());
			if (w[0] == "quit") break;
			if (!Run(w)) Console.WriteLine("commands: scene NAME | wait SECONDS | click PATH | call PATH METHOD [ARG] | key NAME | finger X Y [SECONDS] | touch PATH OTHER | show [PATH] | quit");
		}
		return 0;
	}

	static IEnumerable<string> ReadLines()
	{
		for (string line; (line = Console.ReadLine()) != null; ) yield return line;
	}

	static bool Run(string[] w)
	{
		string cmd = w[0], rest = string.Join(" ", w.Skip(1));
		GameObject go;
		switch (cmd)
		{
			case "scene" when w.Length == 2:
				Application.LoadLevel(w[1]);
				EngineLoop.Frame();
				return true;
			case "wait" when w.Length == 2:
				EngineLoop.Run(float.Parse(w[1], CultureInfo.InvariantCulture));
				return true;
			case "finger" when w.Length == 3 || w.Length == 4:
				// A finger down at a screen position (pixels from the bottom left), held for SECONDS
				// (one frame without), then lifted.
				Vector2 at = new Vector2(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture));
				FingerGestures.FingerDown(0, at);
				EngineLoop.Run(w.Length == 4 ? float.Parse(w[3], CultureInfo.InvariantCulture) : EngineLoop.FrameTime);
				FingerGestures.FingerUp(0, at);
				EngineLoop.Frame();
				return true;
			case "key" when w.Length == 2:
				Input.Hold((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				EngineLoop.Frame();
				return true;
			case "show":
				foreach (Transform t in w.Length > 1 ? Lookup(rest) is GameObject g ? new[] { g.transform } : new Transform[0]
					: UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
					Show(t, "");
				return true;
			case "click" when w.Length >= 2:
				if ((go = Lookup(rest)) == null) return true;
				go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				EngineLoop.Frame();
				return true;
		}
		// call PATH METHOD [ARG] and touch PATH OTHER: a path may hold spaces, so the longest path
		// prefix that names an object is taken.
		for (int n = w.Length - 1; n >= 1 && (cmd == "call" || cmd == "touch"); n--)
		{
			string path = string.Join(" ", w.Skip(1).Take(n));
			if ((go = Lookup(path, false)) == null) continue;
			string[] tail = w.Skip(1 + n).ToArray();
			if (cmd == "touch" && tail.Length > 0 && Lookup(string.Join(" ", tail)) is GameObject other)
				go.SendMessage("OnTriggerEnter", other.GetComponent<Collider>(), SendMessageOptions.DontRequireReceiver);
			else if (cmd == "call" && (tail.Length == 1 || tail.Length == 2))
				go.SendMessage(tail[0], tail.Length == 2 ? Arg(tail[1]) : null, SendMessageOptions.RequireReceiver);
			else continue;
			EngineLoop.Frame();
			return true;
		}
		if (cmd == "call" || cmd == "touch") { Console.WriteLine("no such object: " + rest); return true; }
		return false;
	}

	static object Arg(string s)
	{
		int i;
		float f;
		bool b;
		if (bool.TryParse(s, out b)) return b;
		if (int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out i)) return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		return s;
	}

	static GameObject Lookup(string path, bool say = true)
	{
		GameObject go = EngineLoop.Lookup(path);
		if (go == null && say) Console.WriteLine("no such object: " + path);
		return go;
	}

	// The screen: active objects with their label texts and sprite names.
	static void Show(Transform t, string indent)
	{
		if (!t.gameObject.activeInHierarchy) return;
		string line = indent + t.name;
		foreach (UILabel l in t.gameObject.GetComponents<UILabel>()) line += "  \"" + l.text + "\"";
		foreach (UISprite s in t.gameObject.GetComponents<UISprite>()) line += "  [" + s.spriteName + "]";
		Console.WriteLine(line);
		for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
	}
}
