/*
 * On touching a ground-tagged trigger or collider, spawns the Animations/luodi_baozha effect. The
 * effect is attached to runner at a small offset, or placed at this object's position when runner
 * is unset, and then this object is destroyed.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Object = UnityEngine.Object;
using PathologicalGames;

public class RebornLight : MonoBehaviour 
{
	public Transform runner;
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Ground))
        {
			Object rebornRes = Resources.Load("Animations/luodi_baozha");
			GameObject rebornAni = (GameObject)Instantiate(rebornRes);
			if (runner != null)
			{
				rebornAni.transform.parent = runner;
				rebornAni.transform.localPosition = new Vector3(0.1f,0.1f,0.0f);
			}
			else
			{
				rebornAni.transform.position = this.transform.position;
			}
            rebornRes = null;
			Destroy(gameObject);
        }
    }
}
