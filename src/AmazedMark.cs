using UnityEngine;

/// <summary>
/// The surprise mark over an animal: each time it is shown, it stays timer seconds and hides again.
/// </summary>
public class AmazedMark : MonoBehaviour
{
	public float timer = 0.5f;

	void OnEnable()
	{
		Invoke("Hide", timer);
	}

	private void Hide()
	{
		gameObject.SetActive(false);
	}
}
