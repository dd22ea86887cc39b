// Stand-in for the FingerGestures touch plug-in: there is no touch screen here, so the driver (the host's
// finger command, a test) puts a finger down and lifts it at a screen position. A touch that the game's
// GlobalTouchFilter lets through goes, as the OnFingerDown / OnFingerUp message with its event, to the
// scripts of every active object (the plug-in's detectors sit on the objects that handle them).
using System.Linq;
using UnityEngine;

public class FingerGestures
{
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

	public static GlobalTouchFilterDelegate GlobalTouchFilter;

	// Driver side.
	public static void FingerDown(int fingerIndex, Vector2 position)
	{
		Deliver(fingerIndex, position, "OnFingerDown", new FingerDownEvent { Position = position });
	}

	public static void FingerUp(int fingerIndex, Vector2 position)
	{
		Deliver(fingerIndex, position, "OnFingerUp", new FingerUpEvent());
	}

	static void Deliver(int fingerIndex, Vector2 position, string message, object e)
	{
		if (GlobalTouchFilter != null && !GlobalTouchFilter(fingerIndex, position)) return;
		foreach (GameObject go in Object.FindObjectsOfType<MonoBehaviour>().Select(b => b.gameObject).Distinct().ToList())
			go.SendMessage(message, e, SendMessageOptions.DontRequireReceiver);
	}
}

public class FingerDownEvent
{
	public Vector2 Position;
}

public class FingerUpEvent
{
}
