/*
 * Destroys the object once targetAnim has been seen playing and then stops; nothing happens if it
 * never starts.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class DestroyAnimation : MonoBehaviour 
{
    public AnimationClip targetAnim;
    private bool isPlayed = false;
	
    void Update()
    {
        if (targetAnim!=null && !isPlayed)
        {
            isPlayed = animation.IsPlaying(targetAnim.name);
        }
        else if(isPlayed && !animation.IsPlaying(targetAnim.name))
        {
            Destroy(gameObject);
        }
    }
}
