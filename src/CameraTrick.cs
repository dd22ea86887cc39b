using UnityEngine;

/// <summary>
/// A short effect with the run camera's field of view, run by iTween on the camera, so
/// iTween.Stop(Camera.main.gameObject) cuts it short.
/// </summary>
public class CameraTrick : MonoBehaviour
{
	private float fieldOfView;
	private float halfTime;

	/// <summary>
	/// Pulls the view back by angle degrees and brings it in again, over time seconds in all.
	/// </summary>
	public void ZoomOut(float time, float angle)
	{
		fieldOfView = GetComponent<Camera>().fieldOfView;
		halfTime = time / 2;
		iTween.ValueTo(gameObject, iTween.Hash("time", halfTime,
			"from", fieldOfView,
			"to", fieldOfView + angle,
			"onupdate", "UpdateFieldOfView",
			"easetype", iTween.EaseType.easeOutSine,
			"oncomplete", "ZoomBack"));
	}

	private void ZoomBack()
	{
		iTween.ValueTo(gameObject, iTween.Hash("time", halfTime,
			"from", GetComponent<Camera>().fieldOfView,
			"to", fieldOfView,
			"onupdate", "UpdateFieldOfView",
			"easetype", iTween.EaseType.easeInSine));
	}

	private void UpdateFieldOfView(float value)
	{
		GetComponent<Camera>().fieldOfView = value;
	}
}
