/*
 * When the runner enters the trigger, loops a shake clip if one exists and eases the platform down
 * to world y -2 after delay seconds.
 */
using UnityEngine;

public class DropPlatform : MonoBehaviour 
{
    public float moveDuration = 1.0f;
    public float delay = 0.25f;

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner))
        {
            OnTriggerStart();
            iTween.MoveTo(gameObject, iTween.Hash("time", moveDuration, "delay", delay, "y", -2, "easetype", iTween.EaseType.easeInSine));
        }
    }

    void OnTriggerStart()
    {
        // Skipped when there is no Animation component or no clip named shake.
        if (animation != null && animation["shake"] != null)
        {
            AnimationState shake = animation["shake"];
            shake.wrapMode = WrapMode.Loop;
            animation.Play(shake.name);
        }
    }
}
