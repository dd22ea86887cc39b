/*
 * Spawns one randomly chosen obstacle prefab as a child of this object, either at its origin or
 * 0.1 lower depending on the index drawn.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class ObstacleProducer : MonoBehaviour 
{
    public GameObject[] objects;

    void Start()
    {
        int random = Random.Range(0, objects.Length);
        Transform obstacle = ((GameObject)Instantiate(objects[random])).transform;
        obstacle.position = Vector3.zero;
        obstacle.parent = this.transform;
        // Indexes 1 and 6 sit 0.1 lower, and all others, 0 included, sit at the origin; an empty
        // objects array fails at the Instantiate index.
        if (random == 1)
        {
            obstacle.localPosition = new Vector3(0.0f, -0.1f, 0.0f);
        }
        else if (random == 0)
        {
            obstacle.localPosition = Vector3.zero;
        }
        else if (random == 6)
        {
            obstacle.localPosition = new Vector3(0.0f, -0.1f, 0.0f);
        }
        else
        {
            obstacle.localPosition = Vector3.zero;
        }
    }
}
