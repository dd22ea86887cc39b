using UnityEngine;

public static class RunnerPosConfig {
	// On the first piece, which is placed at the origin, at the depth (z 1) of the track.
	public static Vector3 dungeonStartPos = new Vector3(0f, 0f, 1f);
}
