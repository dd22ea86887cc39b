using System.Collections;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The run camera. It follows the runner along x at the distance it had when it began to follow
/// (on finding a runner, and again on GameResume); GamePause holds it still, as while a revived
/// runner drops in. RotateCamera and MoveCameraY ease it into a pose.
/// </summary>
public class CameraTrack : MonoBehaviour
{
	private Transform runner;
	private float offsetX;
	private bool bPaused;

	void LateUpdate()
	{
		if (runner == null)
		{
			GameObject go = GameObject.FindWithTag(TagManager.Runner);
			if (go == null)
			{
				return;
			}
			runner = go.transform;
			offsetX = transform.position.x - runner.position.x;
		}
		if (!bPaused)
		{
			Vector3 pos = transform.position;
			pos.x = runner.position.x + offsetX;
			transform.position = pos;
		}
	}

	public void GamePause()
	{
		bPaused = true;
	}

	public void GameResume()
	{
		bPaused = false;
		if (runner != null)
		{
			offsetX = transform.position.x - runner.position.x;
		}
	}

	/// <summary>
	/// Turns the camera to the given local angles over time seconds; HOTween.Complete() ends it at once.
	/// </summary>
	public void RotateCamera(float x, float y, float z, float time)
	{
		HOTween.To(transform, time, new TweenParms().Prop("localEulerAngles", new Vector3(x, y, z)));
	}

	/// <summary>
	/// After delay seconds, eases the camera's height to y and its depth to z over time seconds;
	/// x stays with the runner.
	/// </summary>
	public void MoveCameraY(float y, float z, float time, float delay)
	{
		StartCoroutine(MoveYZ(y, z, time, delay));
	}

	private IEnumerator MoveYZ(float y, float z, float time, float delay)
	{
		yield return new WaitForSeconds(delay);
		float startY = transform.position.y;
		float startZ = transform.position.z;
		for (float t = 0; ; t += Time.deltaTime)
		{
			float f = time > 0 ? t / time : 1;
			Vector3 pos = transform.position;
			pos.y = Mathf.Lerp(startY, y, f);
			pos.z = Mathf.Lerp(startZ, z, f);
			transform.position = pos;
			if (f >= 1)
			{
				yield break;
			}
			yield return null;
		}
	}
}
