using UnityEngine;

/// <summary>
/// A layer of a background that hangs on the run camera. As the camera travels, the picture's
/// texture slides along by speed texture widths per world unit, so a far layer seems to pass
/// slowly. PlatformGenerator enables it once the background has faded in.
/// </summary>
public class ScrollPicture : MonoBehaviour
{
	public float speed = 0.01f;

	private float lastX;

	void OnEnable()
	{
		lastX = transform.position.x;
	}

	void Update()
	{
		Material material = GetComponent<Renderer>().material;
		Vector2 offset = material.mainTextureOffset;
		offset.x += (transform.position.x - lastX) * speed;
		material.mainTextureOffset = offset;
		lastX = transform.position.x;
	}
}
