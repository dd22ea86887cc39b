/*
 * Draws an index below prefabs.Length. Because Random.Range with ints returns min when max equals
 * min, the destroy branch runs only for an empty array.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DiamondChooser : MonoBehaviour 
{
    public Transform[] prefabs;
    private Vector3 position;
    void Start()
    {
        int random = 0;
        random = Random.Range(0, prefabs.Length);
        if (random > prefabs.Length - 1)
        {
            Destroy(gameObject);
            return;
        }
    }
}
