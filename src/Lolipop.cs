using UnityEngine;

/// <summary>
/// A lollipop on the track. When the runner touches it, it goes into the player's lollipops and
/// counts for the run, with the character's lollipop and score bonus at its level (as the main panel
/// shows them: one more lollipop, and the fractions of a lollipop that the bonus gives add up to whole
/// ones; GameData.GoldValue more score, and the bonus on it); in an adventure level it is also one of
/// the level's gems. It is reported through GameEventManager.CollectCoin (a CandyGroup above it
/// counts it) and it disappears.
/// </summary>
public class Lolipop : MonoBehaviour
{
	private static float lolipopBonus;

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.Runner))
		{
			CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
			lolipopBonus += character.curLolipopBuf;
			int count = 1 + (int)lolipopBonus;
			lolipopBonus -= count - 1;
			GameData.LolipopNum += count;
			GameData.LolipopPerGame += count;
			GameData.GoldSum += GameData.GoldValue + GameData.GoldValue * character.curScoreBuf;
			if (GameState.isAdventureMode && !GameState.isEndlessInAdventrue)
			{
				GameData.GemPerGame++;
			}
			GameEventManager.TriggerCollectCoin(RewardItemAttribute.DT_REWARD_LOLIPOP, gameObject, 1);
			Destroy(gameObject);
		}
	}
}
