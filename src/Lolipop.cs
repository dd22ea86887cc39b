using UnityEngine;

/// <summary>
/// A lollipop on the track. When the runner touches it, it goes into the player's lollipops and
/// counts for the run (one more lollipop, GameData.GoldValue more score), it is reported through
/// GameEventManager.CollectCoin (a CandyGroup above it counts it) and it disappears.
/// </summary>
public class Lolipop : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.Runner))
		{
			GameData.LolipopNum++;
			GameData.LolipopPerGame++;
			GameData.GoldSum += GameData.GoldValue;
			GameEventManager.TriggerCollectCoin(RewardItemAttribute.DT_REWARD_LOLIPOP, gameObject, 1);
			Destroy(gameObject);
		}
	}
}
