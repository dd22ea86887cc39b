/*
 * Counts coins collected from this object's children through the static
 * GameEventManager.CollectCoin event. Once the running total reaches coincount, it calls
 * TriggerInsertLivelyRun, attaches a Bonus/bao instance to the runner at its origin, and plays the
 * coin bonus sound.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
public class CandyGroup : MonoBehaviour 
{
	public int coincount;
    private int currentcount;
	// Use this for initialization
	void Start () 
    {
       GameEventManager.CollectCoin += HandleCollectCoin;
	}

    private void HandleCollectCoin(int type, GameObject coin,int count)
    {
        // Every group hears every collected coin, so only coins under this group count.
        if (coin.transform.IsChildOf(this.transform))
        {
            currentcount += count;
            // The total is never reset, so any further coin from this group repeats the bonus.
            if (currentcount >= coincount)
            {
                GameEventManager.TriggerInsertLivelyRun();

                GameObject runner = GameObject.FindWithTag(TagManager.Runner);
                if (runner != null)
                {
                    Object fb = Resources.Load("Bonus/bao");
                    GameObject fbIns = (GameObject)Instantiate(fb);
                    fbIns.transform.parent = runner.transform;
                    fbIns.transform.localPosition = Vector3.zero;
                    fb = null;
                }

                SoundManager.PlayCoinBonusSound();
            }
            else
            {
                
            }
        }
        
    }

    /// <summary>
    /// Unsubscribes so the static event stops calling into a destroyed object.
    /// </summary>
    void OnDestroy()
    {
        GameEventManager.CollectCoin -= HandleCollectCoin;
    }
}
