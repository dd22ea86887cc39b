using UnityEngine;

/// <summary>
/// The endless run's result screen. Start puts back a character that was switched or tried for the
/// run only, keeps the run's score as the best one when it beats it, and shows the score, the
/// distance and the lollipops picked up (they went into the player's lollipops as they were
/// picked up). The shop opens over the screen and ShopPanelV2 calls Reset to come back; the back
/// button returns to the main scene.
/// </summary>
public class ResultUI : MonoBehaviour
{
	private Transform shopBtn;
	private Transform shopPanel;

	void Start()
	{
		if (GameState.isSwitchCharacter || GameState.isTrailPlay)
		{
			GameState.iCurrentCharacter = GameState.iCharacterBeforeSwitch;
			GameState.isSwitchCharacter = GameState.isTrailPlay = false;
		}
		// A wlw not owned falls back to zzx, as on the adventure result screen.
		if (!PlayerConfig.bPlayerOwned[5] && GameState.iCurrentCharacter == 5)
		{
			GameState.iCurrentCharacter = 0;
		}

		int score = (int)GameData.GoldSum;
		if (score > GameData.historyScore)
		{
			GameData.historyScore = score;
			GameData.SaveHistoryScore();
		}

		transform.FindChild("Score").GetComponent<UILabel>().text = score.ToString();
		// The run's HUD shows the distance ten times over, in metres.
		transform.FindChild("Distance").GetComponent<UILabel>().text = (Mathf.RoundToInt(GameData.distancePerGame) * 10) + " m";
		transform.FindChild("Lolipop").GetComponent<UILabel>().text = GameData.LolipopPerGame.ToString();
		transform.FindChild("Best").GetComponent<UILabel>().text = GameData.historyScore.ToString();

		shopBtn = transform.FindChild("Shop Button");
		UIEventListener.Get(shopBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(transform.FindChild("Back Button").gameObject).onClick = OnButtonClick;
	}

	void OnButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		if (button.name.Equals(shopBtn.name))
		{
			// The shop destroys itself when it is hidden, so each visit makes a new one.
			gameObject.SetActive(false);
			shopPanel = NGUITools.AddChild(GameObject.Find("UI Root"), (GameObject)Resources.Load("UI/MainsceneV2/Shop Panel V2")).transform;
			shopPanel.GetComponent<ShopPanelV2>().SetResultUI(this);
		}
		else
		{
			GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
			Application.LoadLevel("MainScene");
		}
	}

	/// <summary>
	/// Back from the shop: the result screen shows again and the shop goes.
	/// </summary>
	public void Reset()
	{
		gameObject.SetActive(true);
		shopPanel.gameObject.SetActive(false);
	}
}
