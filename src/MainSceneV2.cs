using UnityEngine;

/// <summary>
/// The main scene's controller on "UI Root": shows one panel at a time by id. The main panel is
/// the scene's "UI Root/Main Panel"; every other panel is made from its prefab under
/// Resources/UI/MainsceneV2 and removed when another one is shown.
/// </summary>
public class MainSceneV2 : MonoBehaviour
{
	/// <summary>
	/// As ShowPanel's previous: the panel shown now.
	/// </summary>
	public static int PRE_PANEL = 4;

	/// <summary>
	/// The scene's controller, for the panels; null once its scene is gone.
	/// </summary>
	public static MainSceneV2 instance;

	/// <summary>
	/// Prefab names by panel id (MainScene); id 1 is the scene's own main panel.
	/// </summary>
	private static string[] panelNames = new string[] {null, null, "Pet Panel V2", "Pet Gallery Panel V2",
		"Shop Panel V2", "Achievement Panel V2", "Gacha Panel V2", "Setting Panel V2", "Tousu Panel V2",
		"Feedback Panel V2", "Help Panel V2", "About Panel V2", "Wuling Panel V2"};

	/// <summary>
	/// The user whose saved player was last loaded; null until the first load.
	/// </summary>
	private static string loadedUserId;

	private GameObject mainPanel;
	private GameObject currentPanel;
	private int iCurrentPanelID;

	void Awake()
	{
		instance = this;
		// The saved player is read once per user, before any panel reads it; later entries keep
		// what this run has changed.
		if(loadedUserId != GameData.userId)
		{
			loadedUserId = GameData.userId;
			GameData.LoadPlayerInfo();
		}
		MainSceneUIV2.iEnterMainCount++;
	}

	void Start()
	{
		mainPanel = transform.FindChild("Main Panel").gameObject;
		SoundManager.PlayMainSceneMusic();
		if(MainSceneUI.bShopFromJiesuan)
		{
			MainSceneUI.bShopFromJiesuan = false;
			ShowPanel(MainScene.PANEL_SHOP, MainScene.PANEL_MAINMENU);
		}
		else
		{
			ShowPanel(MainScene.PANEL_MAINMENU, PRE_PANEL);
		}
	}

	/// <summary>
	/// Hides the panel shown now and shows panel id; previous names the panel to go back to (or
	/// PRE_PANEL), which no panel asks for again.
	/// </summary>
	public void ShowPanel(int id, int previous)
	{
		if(currentPanel != null)
		{
			currentPanel.SetActive(false);
			if(currentPanel != mainPanel)
				Destroy(currentPanel);
		}
		iCurrentPanelID = id;
		if(id == MainScene.PANEL_MAINMENU)
			currentPanel = mainPanel;
		else
			currentPanel = NGUITools.AddChild(gameObject, (GameObject)Resources.Load("UI/MainsceneV2/" + panelNames[id]));
		currentPanel.SetActive(true);
	}

	public int GetCurrentPanelID()
	{
		return iCurrentPanelID;
	}
}
