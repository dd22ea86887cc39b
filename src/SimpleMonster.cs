/*
 * A monster that reacts to triggers. When the runner enters with moveForward set, it runs along
 * -x. When an object tagged Deer, Bear, Tiger or Monkey enters, it shows an optional mark, turns
 * to 90 degrees about y and flees along +x. HandleDestroyBlock removes it with a pooled explosion
 * and a sound, and all movement is applied in FixedUpdate.
 */
using System;
using System.Collections;
using UnityEngine;
using PathologicalGames;
using Random = UnityEngine.Random;
using Holoville.HOTween;
public class SimpleMonster : MonoBehaviour 
{
    public GameObject amazedMark;
    public float moveSpeed = 1.0f;
    public bool moveForward;
    private AnimationState animRun;
    private bool bEscape;
    private bool enterRange;
    protected void Start () 
    {
        animRun = animation["run"];
        if (animRun != null)
        {
            animRun.wrapMode = WrapMode.Loop;
        }
        // This overrides any inspector value, so every instance moves at 0.5 units per second.
        moveSpeed = 0.5f;
    }
    protected void FixedUpdate()
    {
        if (bEscape)
        {
            // Fleeing moves it only while the run clip plays.
            if (animRun != null && animation.IsPlaying(animRun.name))
            {
                transform.position += new Vector3(Time.fixedDeltaTime*moveSpeed, 0.0f, 0.0f);
            }
        }
        else if (moveForward&&enterRange)
        {
            // Forward movement needs both moveForward and a runner entry, and it goes on even
            // without a run clip.
            transform.position -= new Vector3(Time.fixedDeltaTime * moveSpeed, 0.0f, 0.0f);
        }
    }
    protected void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag(TagManager.Runner))
        {
			enterRange = true;
            if (animRun != null && moveForward)
            {
                animation.Play(animRun.name);
            }
        }
        if (other.CompareTag(TagManager.Deer) || other.CompareTag(TagManager.Bear) ||
            other.CompareTag(TagManager.Tiger) || other.CompareTag(TagManager.Monkey))
        {
            // Escape starts only when a run clip exists, and each such entry starts another
            // coroutine.
            if (animation["run"] != null)
            {
               StartCoroutine(Escape());
            }
           
        }
    }

    public void HandleDestroyBlock()
    {
        // Collider is read before it is disabled, since a disabled collider has empty bounds.
		Destroy(gameObject);
		Transform particle = PathologicalGames.PoolManager.Pools["ParticlePool"].Spawn("baozha");
		particle.position = collider.bounds.center + new Vector3(0.0f, 0.1f, -collider.bounds.size.x*0.5f);
        collider.enabled = false;

		SoundManager.PlayExposionSound();
    }

    IEnumerator Escape()
    {
		if (amazedMark!=null)
        {
			amazedMark.SetActive(true);
            // The mark must carry an AmazedMark component; its timer sets the wait before the
            // monster turns.
            float amazedMakeDuration = amazedMark.GetComponent<AmazedMark>().timer;
            yield return new WaitForSeconds(amazedMakeDuration);
        }
        float turnbackDuration = 0.3f;
         HOTween.To(transform, turnbackDuration, new TweenParms().Prop("localEulerAngles", new Vector3(0,90,0)));
         yield return new WaitForSeconds(turnbackDuration);

        if (animation["run"] != null)
        {
            animRun = animation["run"];
            animRun.wrapMode = WrapMode.Loop;
            animation.CrossFade(animRun.name);
        }
        // Set only after the 0.3 second turn, so fleeing begins after the mark time plus 0.3
        // seconds.
        bEscape = true;
        yield return null;
    }
}
