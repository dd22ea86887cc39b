// Stand-in for the FingerGestures touch plug-in: there is no touch screen here, so no finger event comes;
// the global touch filter that the game sets is kept for the touches that would be filtered.
using UnityEngine;

public class FingerGestures
{
	public delegate bool GlobalTouchFilterDelegate(int fingerIndex, Vector2 position);

	public static GlobalTouchFilterDelegate GlobalTouchFilter;
}

public class FingerDownEvent
{
	public Vector2 Position;
}
