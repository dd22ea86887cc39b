using UnityEngine;

/// <summary>
/// Shakes this object (the result screen's UI camera) along the chosen axes: a sine wave of
/// amplitude units at frequency radians a second that dies away over duration seconds, after which
/// the object is back where it was.
/// </summary>
public class PeriodicShake : MonoBehaviour
{
	public float duration = 0.3f;
	public float amplitude = 10f;
	public float frequency = 60f;

	private Vector3 origin;
	private Vector3 axes;
	private float elapsed = -1;

	/// <summary>
	/// A shake that starts while one runs restarts it from the same resting place.
	/// </summary>
	public void PlayShake(bool x, bool y, bool z)
	{
		if (elapsed < 0)
		{
			origin = transform.localPosition;
		}
		axes = new Vector3(x ? 1 : 0, y ? 1 : 0, z ? 1 : 0);
		elapsed = 0;
	}

	void Update()
	{
		if (elapsed < 0)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= duration)
		{
			elapsed = -1;
			transform.localPosition = origin;
			return;
		}
		float offset = amplitude * (1 - elapsed / duration) * Mathf.Sin(elapsed * frequency);
		transform.localPosition = origin + axes * offset;
	}
}
