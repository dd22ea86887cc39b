using UnityEngine;

/// <summary>
/// Base of the V2 panels: finds the UI root and, in the main scene, its controller; shows the tip
/// popup and the wallet in the panel's own top bar; holds the shop's draws, which the gacha shares.
/// </summary>
public class UIBasePanel : MonoBehaviour
{
	protected GameObject uiRoot;

	/// <summary>
	/// Null outside the main scene, e.g. for the shop opened from a result screen.
	/// </summary>
	protected MainSceneV2 mainscene;

	protected void Awake()
	{
		uiRoot = GameObject.Find("UI Root");
		mainscene = MainSceneV2.instance;
	}

	protected void OnButtonClick(GameObject button)
	{
		Debug.Log("OnButtonClick " + button.name);
	}

	/// <summary>
	/// Shows text in a tip popup over every panel for two seconds; kind is the tip's style,
	/// 0 (the plain tip) for every caller.
	/// </summary>
	public void ShowTipPopup(string text, int kind = 0)
	{
		GameObject tip = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Tip Popup"));
		tip.transform.FindChild("Label").GetComponent<UILabel>().text = text;
		Destroy(tip, 2f);
	}

	/// <summary>
	/// Writes the wallet (lollipops, gold eggs, energy) into the top bar under this panel.
	/// </summary>
	public void UpdateTopbar()
	{
		Transform topBar = transform.FindChild("TopBar");
		topBar.FindChild("Lolipop Bar/Num").GetComponent<UILabel>().text = GameData.LolipopNum.ToString();
		topBar.FindChild("Goldegg Bar/Num").GetComponent<UILabel>().text = GameData.GoldEggNum.ToString();
		topBar.FindChild("Energy Bar/Num").GetComponent<UILabel>().text = GameData.EnergyNum.ToString();
	}

	/// <summary>
	/// The draws of the shop and the gacha panel, one for 50 gold eggs or ten for 450: the panel
	/// hides and the reward panel shows what was drawn, then shows the panel again (in the main
	/// scene; over a result screen the shop brings the screen back).
	/// </summary>
	protected void OnChoujiangBtnClick(){
		if(GameData.GoldEggNum>=50){
			GameData.GoldEggNum-=50;
			
			Gacha_Return r=GachaConfig.Gacha(1,PlayerConfig.GetOwnedPetId());
			
			TDGAUtils.GetInstance().OnPurchase("gacha",1,50);

			LogClientConnect.GetInstance().LogBuy(6,50);

			UpdateTopbar();
			gameObject.SetActive(false);

			AchievementsAttribute ach=AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_GOLDEGG);
			ach.currentCount+=50;
			ach.SaveAttribute();

			GameObject panel=NGUITools.AddChild(uiRoot,(GameObject)Resources.Load("UI/MainsceneV2/Reward Panel V2"));
			RewardPanelV2 rp=panel.GetComponent<RewardPanelV2>();
			rp.AddData(r);
			rp.UpdatePanel(mainscene!=null?mainscene.GetCurrentPanelID():MainScene.PANEL_SHOP);
			
		}else{
			ShowTipPopup("您的金蛋不足，请购买。");
		}
	}

	protected void OnChoujiang10BtnClick(){
		if(GameData.GoldEggNum>=450){
			GameData.GoldEggNum-=450;
			
			UpdateTopbar();
			gameObject.SetActive(false);

			AchievementsAttribute ach=AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_GOLDEGG);
			ach.currentCount+=450;
			ach.SaveAttribute();

			GameObject panel=NGUITools.AddChild(uiRoot,(GameObject)Resources.Load("UI/MainsceneV2/Reward Panel V2"));
			RewardPanelV2 rp=panel.GetComponent<RewardPanelV2>();

			for(int i=0;i<10;i++){//10 times
				Gacha_Return r=GachaConfig.Gacha(1,PlayerConfig.GetOwnedPetId());

				TDGAUtils.GetInstance().OnPurchase("gacha",1,450);

				LogClientConnect.GetInstance().LogBuy(6,450);

				rp.AddData(r);
			}
			rp.UpdatePanel(mainscene!=null?mainscene.GetCurrentPanelID():MainScene.PANEL_SHOP);

		}else{
			ShowTipPopup("您的金蛋不足，请购买。");
		}
	}
}
