using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
/// <summary>
/// Tank that explodes when the runner collides with it, plays its bomb clip and is removed after
/// 0.8 seconds.
/// </summary>
public class OilTank : MonoBehaviour 
{
	private AnimationState bomb;
	public GameObject boomPrefab;
	// Use this for initialization
	void Start () 
    {
	    bomb = animation["bomb"];
		bomb.wrapMode = WrapMode.Once;
	}
	void OnCollisionEnter(Collision other)
	{
        if (other.collider.CompareTag(TagManager.Runner))
        {
            DestroyItself();
        }
	}

    private void DestroyItself()
    {
        Object boomObj = Resources.Load("Obstacles/baozha");
        GameObject boomIns = (GameObject)Instantiate(boomObj);
        boomIns.transform.position = collider.bounds.center + new Vector3(0.0f, 0.0f, -collider.bounds.size.x*0.5f);
        // Disabled once its bounds have placed the explosion (a disabled collider has empty
        // bounds), so the runner does not hit it again during the 0.8 second delay.
        collider.enabled = false;
        boomObj = null;

        animation.Play(bomb.name);
		SoundManager.PlayExposionSound();
        // Delay leaves time for the bomb clip to play.
        Destroy(gameObject,0.8f);
    }
}
