/*
 * Removes an effect object when its particles finish. With time above zero, it destroys itself
 * after a fixed 1.5 seconds. Otherwise it deactivates or destroys itself, as justDisactive
 * selects, once no listed particle system is alive.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using PathologicalGames;

public class DestroyParticle : MonoBehaviour
{
    public bool justDisactive;
    public ParticleSystem[] particles;
    private int particleCount;
    public float time = 0;

    void Start()
    {
        if (time > 0)
        {
            Invoke("Dismiss",1.5f);
        }
        else
        {
            // An empty inspector list is filled from this object and its children.
            if (particles.Length <= 0)
            {
                particles = GetComponentsInChildren<ParticleSystem>();
            }
            particleCount = particles.Length;
        }
    }

    public void Dismiss()
    {
        Destroy(gameObject);
    }

    void Update()
    {
        if (time <= 0)
        {
            // Uses the count left by the previous frame, so removal lags one frame behind the last
            // system dying; an empty list ends the effect on the first Update.
            if (particleCount <= 0)
            {
                if (justDisactive)
                {
                    gameObject.SetActive(false);
                }
                else
                {
                    Destroy(gameObject);
                } 
            }
            // The systems still alive are counted anew each frame.
            particleCount = particles.Length;
            foreach (ParticleSystem particle in particles)
            {
                if (!particle.IsAlive())
                {
                    particleCount--;
                }
            }
        }
    }
}
