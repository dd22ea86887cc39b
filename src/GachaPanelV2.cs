using UnityEngine;

/// <summary>
/// The gacha: the shop's single and ten draws (UIBasePanel), the wallet, and a way back to the
/// main panel.
/// </summary>
public class GachaPanelV2 : UIBasePanel
{
	void Awake()
	{
		base.Awake();
		UIEventListener.Get(transform.FindChild("Back Button").gameObject).onClick = OnButtonClick;
		UIEventListener.Get(transform.FindChild("Choujiang").gameObject).onClick = OnButtonClick;
		UIEventListener.Get(transform.FindChild("Choujiang10").gameObject).onClick = OnButtonClick;
	}

	void OnEnable()
	{
		UpdateTopbar();
	}

	void OnButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		base.OnButtonClick(button);
		if(button.name.Equals("Back Button"))
			mainscene.ShowPanel(MainScene.PANEL_MAINMENU, MainSceneV2.PRE_PANEL);
		else if(button.name.Equals("Choujiang"))
			OnChoujiangBtnClick();
		else
			OnChoujiang10BtnClick();
	}
}
