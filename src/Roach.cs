/*
 * Extends SimpleMonster with a run clip that loops from the start, and a straight move toward dest
 * at moveSpeed units per second once StartMoving is called.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class Roach : SimpleMonster 
{
    public float moveSpeed;
    private AnimationState run;
    private bool isMoving;
    private Vector3 dest;
   
    public void StartMoving(Vector3 dest, float moveSpeed)
    {
        isMoving = true;
        this.dest = dest;
        this.moveSpeed = moveSpeed;
    }

    void Start()
    {
        run = animation["run"];
        run.wrapMode = WrapMode.Loop;
        animation.Play(run.name);
        
    }
    void Update()
    {
        if (isMoving)
        {
            // MoveTowards never overshoots, so the roach stops exactly at dest.
            transform.position =
                Vector3.MoveTowards(transform.position, dest, moveSpeed*Time.deltaTime);
        }
    }
	void HandleDestroyBlock()
	{
	}
}
