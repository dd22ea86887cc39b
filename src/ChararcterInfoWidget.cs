/*
 * Drives a slide-out character info panel. Tapping its tab toggles between expanded and collapsed,
 * tweening the Bg container's x and showing a character preview only while expanded.
 * UpdateCharacterInfo fills the HP, lollipop and score bars and labels, the skill text and the
 * skill icon from the current character's PlayerConfig entry, and UpdatePreviewContainer reloads
 * the preview. Awake must run first, since every method uses the Transforms it finds.
 */
using UnityEngine;

public class ChararcterInfoWidget : MonoBehaviour {

	private Transform container;
	private Transform tab;
	private Transform arrow;

	private Transform hpProgress;
	private Transform hpDesp;

	private Transform lolipopProgress;
	private Transform lolipopDesp;

	private Transform scoreProgress;
	private Transform scoreDesp;

	private Transform specialDesp;
	private Transform specialIcon;

	private Transform particle;

	private PreviewWidget previewWidget;
	
	/// <summary>
	/// True while the panel is slid out; Update syncs the preview's visibility to this flag every
	/// frame.
	/// </summary>
	bool bExpand;
	
	void Awake()
	{
		container = transform.FindChild ("Bg");
		tab = container.FindChild ("Tab");
		arrow = container.FindChild ("Arrow");

		hpProgress = container.FindChild ("HP Info/Progress Bar");
		hpDesp = container.FindChild ("HP Info/Buf");

		lolipopProgress = container.FindChild ("Lolipop Info/Progress Bar");
		lolipopDesp = container.FindChild ("Lolipop Info/Buf");
		
		scoreProgress = container.FindChild ("Score Info/Progress Bar");
		scoreDesp = container.FindChild ("Score Info/Buf");

		specialDesp = container.FindChild ("Special Info/Title");
		specialIcon = container.FindChild ("Special Info/Sprite");

		particle = tab.FindChild ("dengji_fx/dengji_liuguang");
		// Sets the tab particle's render queue to 3200, above the default transparent queue of
		// 3000, so it draws after materials in lower queues.
		particle.GetComponent<ParticleSystem> ().renderer.sharedMaterial.renderQueue = 3200;
		
		UIEventListener.Get(tab.gameObject).onClick = OnTabClick;
		
		bExpand = false;

		UpdateSpecialIcon ();

		previewWidget = container.FindChild ("Preview Container").GetComponent<PreviewWidget> ();

	}
	
	void OnWidgetClick(GameObject button)
	{
		Debug.Log("OnWidgetClick bExpand " + bExpand);

		bExpand = !bExpand;
		
		if(!bExpand)
		{
			tab.GetComponent<UISprite>().spriteName = "main_btn_level";
			arrow.gameObject.SetActive(true);

			Holoville.HOTween.HOTween.To(container, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-268,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutExpo));
		}
	}
	
	void OnTabClick(GameObject button)
	{
		SoundManager.PlaySfxClickButton();
		// Expanded moves the container to x=-270 and collapsed moves it to x=-540 over 0.3
		// seconds, with the tab sprite and arrow swapping to match.
		bExpand = !bExpand;
		if(bExpand)
		{
			tab.GetComponent<UISprite>().spriteName = "main_btn_level_back";
			arrow.gameObject.SetActive(false);

			Holoville.HOTween.HOTween.To(container, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-270,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutExpo));
		}
		else
		{
			tab.GetComponent<UISprite>().spriteName = "main_btn_level";
			arrow.gameObject.SetActive(true);

			Holoville.HOTween.HOTween.To(container, 0.3f, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(-540,0,0)).Ease(Holoville.HOTween.EaseType.EaseOutExpo));
		}
	}
	
	void Start () {
	
	}
	
	void Update () {

		// The preview follows bExpand every frame, so the click handler never has to show or hide
		// it.
		if(bExpand)
		{
			if(previewWidget != null)
				previewWidget.gameObject.SetActive(true);
		}
		else
		{
			if(previewWidget != null)
				previewWidget.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reads PlayerConfig.players at GameState.iCurrentCharacter on each call. HP is divided with
	/// float casts, so 30 of 120 gives a slider value of 0.25 and the label reads 30/120.
	/// </summary>
	public void UpdateCharacterInfo()
	{
		// character hp progress bar and hp buf
		hpProgress.GetComponent<UISlider> ().value = (float)(PlayerConfig.players [GameState.iCurrentCharacter].curHP) / (float)(PlayerConfig.players [GameState.iCurrentCharacter].maxHP);
		hpDesp.GetComponent<UILabel> ().text = PlayerConfig.players [GameState.iCurrentCharacter].curHP.ToString () + "/" + PlayerConfig.players [GameState.iCurrentCharacter].maxHP.ToString ();

		// character lolipop progress bar and lolipop buf
		lolipopProgress.GetComponent<UISlider> ().value = PlayerConfig.players [GameState.iCurrentCharacter].curLolipopBuf / PlayerConfig.players [GameState.iCurrentCharacter].maxLolipopoBuf;
		// Buff values are shown multiplied by 100 with a percent sign, so a current 0.25 of a
		// maximum 0.5 reads 25%/50% while the slider shows 0.5.
		lolipopDesp.GetComponent<UILabel> ().text = (PlayerConfig.players [GameState.iCurrentCharacter].curLolipopBuf * 100).ToString () + "%" + "/" + (PlayerConfig.players [GameState.iCurrentCharacter].maxLolipopoBuf * 100).ToString () + "%";

		// character score buff
		scoreProgress.GetComponent<UISlider> ().value = PlayerConfig.players [GameState.iCurrentCharacter].curScoreBuf / PlayerConfig.players [GameState.iCurrentCharacter].maxScoreBuf;
		scoreDesp.GetComponent<UILabel> ().text = (PlayerConfig.players [GameState.iCurrentCharacter].curScoreBuf * 100).ToString () + "%" + "/" + (PlayerConfig.players [GameState.iCurrentCharacter].maxScoreBuf * 100).ToString () + "%";

		specialDesp.GetComponent<UILabel> ().text = "技能：" + PlayerConfig.players [GameState.iCurrentCharacter].skillDesp;

		UpdateSpecialIcon ();
	}

	public void UpdatePreviewContainer()
	{
		// Delegates reloading to the PreviewWidget found at the end of Awake.
		previewWidget.LoadCharacter ();
	}

	void UpdateSpecialIcon()
	{
		// Character indices 0 to 4 each map to a skill sprite; any other index keeps the first
		// character's sprite.
		string spriteName = "main_charInfo_skill_zzx";
		if (GameState.iCurrentCharacter == 0) {
			spriteName = "main_charInfo_skill_zzx";
		} else if (GameState.iCurrentCharacter == 1) {
			spriteName = "main_charInfo_skill_feifei";
		} else if (GameState.iCurrentCharacter == 2) {
			spriteName = "main_charInfo_skill_bobi";
		} else if (GameState.iCurrentCharacter == 3) {
			spriteName = "main_charInfo_skill_xdd";
		} else if (GameState.iCurrentCharacter == 4) {
			spriteName = "main_charInfo_skill_crq";
		}
		specialIcon.GetComponent<UISprite> ().spriteName = spriteName;
	}
}
