/*
 * On the runner's first entry, tweens moveUp up and moveDown down by moveDistance, each over
 * moveDuration after delay seconds.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using Holoville.HOTween;

public class DeathGate : MonoBehaviour 
{
    public Transform moveDown;
    public Transform moveUp;
    public float moveDuration;
    public float moveDistance = 1.0f;
    public float delay = 0.5f;

    /// <summary>
    /// Set on the first qualifying entry so the tweens never start twice.
    /// </summary>
    private bool _launched = false;

	void OnTriggerEnter(Collider other)
	{
        if (!_launched && other.CompareTag(TagManager.Runner) && moveDown != null && moveUp != null)
        {
            _launched = true;
            // The true flag makes the target relative to the current position.
            HOTween.To(moveUp, moveDuration, new TweenParms().Prop("position", new Vector3(0,moveDistance,0), true).Delay(delay));
            HOTween.To(moveDown, moveDuration, new TweenParms().Prop("position", new Vector3(0, -moveDistance, 0), true).Delay(delay));
        }
	}
}
