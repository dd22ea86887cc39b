/*
 * Shows a secondary menu panel with a background and five buttons, each of which opens another
 * main-scene panel. Showing it shrinks every part to zero scale, activates the panel and then
 * grows the parts back with HOTween. The background grows first, and the buttons follow one after
 * another. Hiding it deactivates the panel at once, with no animation.
 */
using UnityEngine;

public class MainSecondMenu : UIBasePanel
{
	private Transform bg;
	private Transform settingBtn;
	private Transform tousuBtn;
	private Transform feedbackBtn;
	private Transform helpBtn;
	private Transform aboutBtn;
	
	/// <summary>
	/// Looks up the background and button children by fixed names and sends all five clicks to the
	/// one handler, so these child names must match the prefab.
	/// </summary>
	void Awake()
	{
		base.Awake();
		bg = transform.FindChild("Bg");
		settingBtn = transform.FindChild("Setting Button");
		tousuBtn = transform.FindChild("Tousu Button");
		feedbackBtn = transform.FindChild("Feedback Button");
		helpBtn = transform.FindChild("Help Button");
		aboutBtn = transform.FindChild("About Button");
		
		UIEventListener.Get(settingBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(tousuBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(feedbackBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(helpBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(aboutBtn.gameObject).onClick = OnButtonClick;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	/// <summary>
	/// ResetToBegin must run before EntryAnimation so the tweens start from zero scale on an active
	/// object.
	/// </summary>
	public void ShowHideMenu(bool bShow)
	{
		if(bShow)
		{
			ResetToBegin();
			EntryAnimation();
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// HOTween.Kill() with no target stops every running tween, not only this menu's, so a replayed
	/// show does not stack on a half-finished one. The background grows in 0.4s with a small
	/// overshoot (0.05). Each button grows in 0.35s with a larger overshoot (0.2), and their delays
	/// step by 0.05s from 0.15s. The last button therefore ends at 0.35 + 0.35 = 0.7s.
	/// </summary>
	private void EntryAnimation()
	{
		Holoville.HOTween.HOTween.Kill();
		float bgOvershoot = 0.05f;
		Holoville.HOTween.HOTween.To(bg, 0.4f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack,bgOvershoot));
		float btnOvershoot = 0.2f;
		Holoville.HOTween.HOTween.To(settingBtn, 0.35f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack,btnOvershoot).Delay(0.15f));
		Holoville.HOTween.HOTween.To(tousuBtn, 0.35f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack,btnOvershoot).Delay(0.2f));
		Holoville.HOTween.HOTween.To(feedbackBtn, 0.35f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack,btnOvershoot).Delay(0.25f));
		Holoville.HOTween.HOTween.To(helpBtn, 0.35f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack,btnOvershoot).Delay(0.3f));
		Holoville.HOTween.HOTween.To(aboutBtn, 0.35f, new Holoville.HOTween.TweenParms().Prop("localScale", new Vector3(1f,1f,1f)).Ease(Holoville.HOTween.EaseType.EaseOutBack,btnOvershoot).Delay(0.35f));
	}
	
	private void ResetToBegin()
	{
		bg.localScale = Vector3.zero;
		settingBtn.localScale = Vector3.zero;
		tousuBtn.localScale = Vector3.zero;
		feedbackBtn.localScale = Vector3.zero;
		helpBtn.localScale = Vector3.zero;
		aboutBtn.localScale = Vector3.zero;
		
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Picks the target by comparing the clicked object's name with each stored button's name, so
	/// two buttons with the same name would both open the first matching panel.
	/// </summary>
	private void OnButtonClick(GameObject button)
	{
		if(button.name.Equals(settingBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_SETTING, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.Equals(tousuBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_TOUSU, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.Equals(feedbackBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_FEEDBACK, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.Equals(helpBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_HELP, MainSceneV2.PRE_PANEL);
		}
		else if(button.name.Equals(aboutBtn.name))
		{
			mainscene.ShowPanel(MainScene.PANEL_ABOUT, MainSceneV2.PRE_PANEL);
		}
	}
}
