using System;
using UnityEngine;

using Random = UnityEngine.Random;
using Object = UnityEngine.Object;

/// <summary>
/// Obstacle that explodes via HandleDestroyBlock, loading its effect from Resources.
/// </summary>
public class RoadBlock : MonoBehaviour 
{
	void OnCollisionEnter(Collision other)
	{
		
	}
	
    void HandleDestroyBlock()
    {
        Destroy(gameObject);
		
		Object exploObj = Resources.Load("Obstacles/baozha");
		GameObject exploInstance = (GameObject)Instantiate(exploObj);
		// Placed at the collider's centre, raised 0.1 and pulled back by half its width in z; the
		// collider is disabled after, since a disabled collider has empty bounds.
		exploInstance.transform.position = collider.bounds.center + new Vector3(0.0f,0.1f,-collider.bounds.size.x*0.5f);
        collider.enabled = false;
		exploObj = null;
		
		SoundManager.PlayExposionSound();
    }
}
