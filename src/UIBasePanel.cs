using UnityEngine;

/// <summary>
/// Base of the V2 panels: finds the UI root and, in the main scene, its controller; shows the tip
/// popup and the wallet in the panel's own top bar.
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
}
