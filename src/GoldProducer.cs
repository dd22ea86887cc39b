/*
 * Draws an index from 0 to prefabs.Length + 3. A valid index spawns that prefab as a child at this
 * object's origin; any other destroys this object.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GoldProducer : MonoBehaviour 
{
    public Transform[] prefabs;
    private Transform goldpoint;
    private Vector3 position;
	// Use this for initialization
	void Start () 
    {
        int random = 0;
        // With 4 prefabs the draw covers 0 to 7, so a prefab appears half the time.
        random = Random.Range(0, prefabs.Length+4);
        if (random > prefabs.Length - 1)
        {
            Destroy(gameObject);
            return;
        }
        Transform gold = (Transform)Instantiate(prefabs[random]);
        gold.position = Vector3.zero;
        gold.parent = this.transform;
        gold.localPosition = Vector3.zero;
	}
}
