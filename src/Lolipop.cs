using UnityEngine;

/// <summary>
/// A lollipop on the track. When the runner touches it, it counts for the run and goes into the
/// player's lollipops with the character's lollipop bonus at its level (as the main panel shows it:
/// a bonus of 5% gives one more lollipop for each 20 taken in a run), and it scores GameData.GoldValue
/// and the character's score bonus on it; in an adventure level it is also one of the level's gems.
/// It is reported through GameEventManager.CollectCoin (a CandyGroup above it counts it) and it
/// disappears.
/// </summary>
public class Lolipop : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag(TagManager.Runner))
		{
			CharacterAttribute character = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
			int bonus = Mathf.RoundToInt(character.curLolipopBuf * 100);
			GameData.LolipopPerGame++;
			GameData.LolipopNum += 1 + GameData.LolipopPerGame * bonus / 100 - (GameData.LolipopPerGame - 1) * bonus / 100;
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
