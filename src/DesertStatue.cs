/*
 * Lifts the statue 10000 units up when it collides with, or enters a trigger tagged as, ground.
 * Every frame it also nudges itself 0.001 along z, alternating sign.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
public class DesertStatue : MonoBehaviour 
{
    private int dirct = -1;
	void OnCollisionEnter(Collision other)
	{
        if (other.collider.CompareTag(TagManager.Ground))
        {
            transform.position += new Vector3(0.0f, 10000.0f, 0.0f);
        }

	}
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Ground))
        {
            transform.position += new Vector3(0.0f, 10000.0f, 0.0f);
        }
    }
    void Update()
    {
        // The sign flips each frame, so every pair of frames returns it to the same z.
        transform.position += new Vector3(0, 0, dirct * 0.001f);
        dirct *= -1; 
    }

}
