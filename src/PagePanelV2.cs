using UnityEngine;

/// <summary>
/// A page of the main scene with nothing to do but go back (complaints, feedback, help, about,
/// wuling): its Back Button shows the main panel again.
/// </summary>
public class PagePanelV2 : UIBasePanel
{
	void Awake()
	{
		base.Awake();
		UIEventListener.Get(transform.FindChild("Back Button").gameObject).onClick = OnButtonClick;
	}

	void OnButtonClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		base.OnButtonClick(button);
		mainscene.ShowPanel(MainScene.PANEL_MAINMENU, MainSceneV2.PRE_PANEL);
	}
}
