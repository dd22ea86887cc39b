/*
 * Drives the main menu panel. Start looks up its child widgets by path and wires its buttons to
 * one OnButtonClick dispatcher. It then keeps the center character carousel, the lock and upgrade
 * buttons and the particle effects in step with GameState.iCurrentCharacter. Centering a character
 * in the grid calls OnCharacterCenter, which updates that index, refreshes the button group and
 * restarts the looping voice line. In-game currency is spent directly against GameData, while
 * real-money purchases go through AnyPaySDK with an id string whose trailing code OnPaySuccess
 * later matches. Mode buttons check ownership and energy, set GameState flags and load the Loading
 * scene with the next level name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using System.IO.Compression;


public class MainPanel : UIBasePanel
{
	/// <summary>
	/// Display names indexed by GameState.iCurrentCharacter (0 to 5), in the same order
	/// GetCurrentCharacter and UpdateCharacterID use for the grid containers;
	/// UpdateCharacterUIGroup builds the center name label from it.
	/// </summary>
	string[] jueseName = new string[6] {"猪猪侠", 
 		"菲菲", 
		"波比", 
		"小呆呆",
		"超人强",
		"五灵王"};

	/// <summary>
	/// Five nicknames; Start picks one with Random.Range(0, 5), whose int overload excludes 5, so
	/// indexes 0 to 4 cover the whole array.
	/// </summary>
	string[] nickNameStr = new string[5]{
		"小飞机",
		"小苹果",
		"龙龙",
		"贝贝",
		"黑米"
	};

	private Transform bottomMenuBar;
	
	private Transform secondMenuBtn;
	
	private Transform petBtn;
	
	private Transform shopBtn;
	
	private Transform taskBtn;
	
	private Transform pkBtn;
	
	private MainSecondMenu bottomSecondMenu;
	
	/// <summary>
	/// Mirrors whether bottomSecondMenu is open; the other menu buttons call OnSecondMenuBtnClick
	/// to close it before switching panels, so the flag and the menu must always change together.
	/// </summary>
	private bool bShowSecondMenu;
	
	private Transform adventureButton;
	
	private Transform endlessButton;
	
	// middle ui group
	private Transform mCharacterScrollView;
	
	private Transform mCharacterGrid;
	
	private Transform zzxTrans;
	
	private Transform feifeiTrans;
	
	private Transform bobiTrans;
	
	private Transform xddTrans;
	
	private Transform crqTrans;
	
	private Transform wlwTrans;
	
	private Transform upgradeBtn;
	
	private Transform maxUpgradeBtn;
	
	private Transform unlockBtn;
	
	private Transform maxStamp;
	
	private Transform lockIcon;

	private	Transform unlockFeifeiBtn;
	
	/// <summary>
	/// Id returned by the last dialogue SoundManager call; PlayDialogue stops it before starting
	/// the next line so voice clips do not overlap.
	/// </summary>
	private string dialogueAudioId;
	
	/// <summary>
	/// Created on the first InitDialogue and reused afterwards with Restart, so only one Tick
	/// subscription to PlayDialogue is ever added.
	/// </summary>
	private Timer playDialogureTimer;

	private Transform mMidCharacterName;

	private ChararcterInfoWidget charInfo;
	
	private Transform userInfoWidget  ;
	
	private Transform userName  ;
	
	private Transform userLevelLabel  ;
	
	private Transform userLevelProgress  ;
	
	private Transform choujiangBtn  ;
	
	private Transform wulingBtn  ;
	
	private Transform libaoBtn  ;
	
	private Transform levelupParticle;
	
	/// <summary>
	/// Per-character focus effects indexed like GameState.iCurrentCharacter; OnCharacterCenter
	/// never shows index 5, because that character uses wlwParticle instead.
	/// </summary>
	private Transform[] focusParticle;
	/// <summary>
	/// Public, so Unity serializes it and it is filled outside this class; Start and
	/// OnCharacterCenter loop over it, so it must not be null.
	/// </summary>
	public Transform[] wlwParticle;
	
	private Transform historyNode;
	
	private Transform achieveBtnStateIcon;
	
	private Transform scrollingTicker;
	
	private Transform scrollingTextPanel;
	
	/// <summary>
	/// Real time of the last handled Escape press, used by Update to ignore repeats within one
	/// second.
	/// </summary>
	private float escapetime;

	void Awake () {
		base.Awake();
	}
	
	void Start () {
		// Every FindChild path below must exist in the panel hierarchy; a missing child leaves its
		// field null, and the following gameObject or GetComponent access throws.
		bottomMenuBar = transform.FindChild("BottomBar");

		secondMenuBtn = bottomMenuBar.FindChild("Menu Button");
		petBtn = bottomMenuBar.FindChild("Pet Button");
		shopBtn = bottomMenuBar.FindChild("Shop Button");
		taskBtn = bottomMenuBar.FindChild("Task Button");

		pkBtn = bottomMenuBar.FindChild("PK Button");

		adventureButton = transform.FindChild("Adventure Button");
		endlessButton = transform.FindChild("Startgame Button");

		UIEventListener.Get(secondMenuBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(petBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(shopBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(taskBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(pkBtn.gameObject).onClick = OnButtonClick;

		UIEventListener.Get(adventureButton.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(endlessButton.gameObject).onClick =	OnButtonClick;

		bottomSecondMenu = transform.FindChild("Bottom Second Menu Widget").GetComponent<MainSecondMenu>();
		// The second menu starts hidden, matching bShowSecondMenu being false.
		bottomSecondMenu.gameObject.SetActive(false);

		bShowSecondMenu = false;

		//////////////////////////////////////////////////
		// particle
		//////////////////////////////////////////////////
		levelupParticle = transform.FindChild("leave_up_fx");	
		// The level-up effect stays off until OnUpgradeButtonClick enables it;
		// IsLeveupParticlePlay turns it off again once its particles have died.
		levelupParticle.gameObject.SetActive(false);
		
		focusParticle =  new Transform[6];
		focusParticle[0] =  transform.FindChild("zzx_fx");
		focusParticle[1] =  transform.FindChild("ff_fx");
		focusParticle[2] =  transform.FindChild("bobi_fx");
		focusParticle[3] =  transform.FindChild("xdd_fx");
		focusParticle[4] =  transform.FindChild("crq_fx");
		focusParticle[5] =  transform.FindChild("wlw_fx");
		
		// All focus effects start off; OnCharacterCenter turns on the one for the centered
		// character.
		for(int i=0;i<focusParticle.Length;i++) {
			focusParticle[i].gameObject.SetActive(false);	
		}
		
		for(int i=0;i<wlwParticle.Length;i++) {
			wlwParticle[i].gameObject.SetActive(false);	
		}
		
		/////////////////////////////////////////////////
		// center character
		/////////////////////////////////////////////////
		mCharacterScrollView = transform.FindChild("Scroll View");
		mCharacterGrid = mCharacterScrollView.FindChild("Grid");
		
		zzxTrans = mCharacterGrid.FindChild("cZzx Container");
		feifeiTrans = mCharacterGrid.FindChild("bFeifei Container");
		bobiTrans = mCharacterGrid.FindChild("fBobi Container");
		xddTrans = mCharacterGrid.FindChild("aXdd Container");
		crqTrans = mCharacterGrid.FindChild("eCrq Container");
		wlwTrans = mCharacterGrid.FindChild("dWlw Container");
		
		upgradeBtn = transform.FindChild("Upgrade Button");
		maxUpgradeBtn = transform.FindChild("Upgrade Max Button");
		unlockBtn = transform.FindChild("Unlock Button");
		maxStamp =	transform.FindChild("Max Stamp");
		lockIcon = transform.FindChild("Lock");
		unlockFeifeiBtn = transform.FindChild("Unlock Fifei Button");

		historyNode = transform.FindChild("History Score");
		// The label is filled even when the node is hidden; the node only shows once a history
		// score above zero exists.
		historyNode.FindChild("Label").GetComponent<UILabel>().text = GameData.historyScore.ToString();
		if(GameData.historyScore>0)
			historyNode.gameObject.SetActive(true);
		else
			historyNode.gameObject.SetActive(false);

		mMidCharacterName = transform.FindChild("Character Name");
		charInfo = transform.FindChild("CharacterInfo Widget").GetComponent<ChararcterInfoWidget>();

		// The handler is subscribed before CenterOn, so the initial centering can run
		// OnCharacterCenter and fill the character UI, effects and dialogue for the saved
		// selection.
		mCharacterGrid.GetComponent<UICenterOnChild>().onCenter += OnCharacterCenter;

		mCharacterGrid.GetComponent<UICenterOnChild>().CenterOn(GetCurrentCharacter());	

		
		/////////////////////////////////////////////////
		// top user info 
		/////////////////////////////////////////////////
		userInfoWidget = transform.FindChild("UserInfo Widget");
		userName = userInfoWidget.FindChild("NickName");
		int index = UnityEngine.Random.Range(0, 5);
		userName.GetComponent<UILabel>().text = "昵称: "+nickNameStr[index];
		userLevelProgress  = userInfoWidget.FindChild("Progress Bar");
		userLevelLabel = userInfoWidget.FindChild("Level");
		// Fraction of the current level's experience. For example, ExpNum 50 with
		// userlevelExpNeed[2] = 200 at level 3 gives 0.25. The float casts avoid integer division,
		// which would give 0.
		userLevelProgress.GetComponent<UISlider>().value = (float)GameData.ExpNum/(float)GameData.userlevelExpNeed[PlayerConfig.iUserLevel-1];
		userLevelLabel.GetComponent<UILabel>().text = "[b]Lv "+PlayerConfig.iUserLevel+"/60[/b]";

		//////////////////////////////////////////////////
		// right menu 
		//////////////////////////////////////////////////
		choujiangBtn = transform.FindChild("RightMenu Widget/Choujiang");
		// Raises the render queue of the effect's sharedMaterial to 3200; because the material is
		// shared, every renderer using it is affected.
		choujiangBtn.FindChild("choujianglizi").renderer.sharedMaterial.renderQueue = 3200;

		wulingBtn = transform.FindChild("RightMenu Widget/Wuling");	
		libaoBtn = transform.FindChild("RightMenu Widget/Libao");	

		// State icon on the task button, switched by UpdateTaskBtnState.
		achieveBtnStateIcon = taskBtn.FindChild("state");

		//////////////////////////////////////////////////
		// bottom scrolling ticker 
		//////////////////////////////////////////////////
		scrollingTextPanel = transform.FindChild("Scrolling Tick Panel");
		scrollingTicker = transform.FindChild("Scrolling Tick Panel/Label");

		UIEventListener.Get(choujiangBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(wulingBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(libaoBtn.gameObject).onClick = OnButtonClick;


		UIEventListener.Get(upgradeBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(maxUpgradeBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(unlockBtn.gameObject).onClick = OnButtonClick;
		UIEventListener.Get(unlockFeifeiBtn.gameObject).onClick = OnButtonClick;

		// register receivers 
		GameEventManager.ShowGameCodeGift += HandleShowGameCodeGift;
		GameEventManager.ShowGameCodeError += HandleShowGameCodeError;

		// The gift panel pops up only when its popup flag is nonzero and the main scene count is
		// even and above one (2 and 4 qualify, 1 and 3 do not), and only when the current panel id
		// is not 0.
		if (LibaoPopupControl.popupFlags[LibaoPopupControl.MAINSCENE_POPUP] != 0) {
			int iNum = MainSceneUIV2.iEnterMainCount % 2;
			if (MainSceneUIV2.iEnterMainCount > 1 && iNum == 0 && mainscene.GetCurrentPanelID() != 0) {
				StartCoroutine(ShowLibao(1f));
			}
		}
	}
	
	/// <summary>
	/// After the delay, adds the gift panel under uiRoot, hands it this panel as the one to return
	/// to, and hides this panel. The libao button in OnButtonClick does the same without a delay.
	/// </summary>
	IEnumerator ShowLibao(float delay) {
		yield return new WaitForSeconds(delay);
		
		GameObject libao = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Libao Panel V2"));
		GiftPanelV2 panel = libao.GetComponent<GiftPanelV2>();
		panel.SetLibao(LibaoConfig.GetLibaoIDForMainPanel());
		panel.SetPrePanel(gameObject);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Runs on every activation, including the return from the gift panel. The top bar is refreshed
	/// each time, and BuyLibao is subscribed only while the panel is active; OnDisable removes it
	/// so repeated show and hide cycles never stack handlers.
	/// </summary>
	void OnEnable() {
		UpdateTopbar();	
		GameEventManager.BuyGiftPack += BuyLibao;
	}

	void OnDisable() {
		GameEventManager.BuyGiftPack -= BuyLibao;
	}

	void Update() {
		// GetKey is true on every frame the key is held, so the one-second gap keeps a single
		// press from firing several exits; realtimeSinceStartup ignores timeScale.
		if(Input.GetKey(KeyCode.Escape) && Time.realtimeSinceStartup-escapetime>1f) {
			escapetime = Time.realtimeSinceStartup;
			Debug.Log("Escape called ");
			SoundManager.PlaySfxClickButton();
			// The exit path depends on the pay channel. Non-test BasePay uses the billing exit
			// dialog on Android. Non-test BaiduPay, and BaseThree in a platform build, call
			// exitGame on the current Android activity. The remaining cases quit the application.
			if((AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BasePay && !AnyPaySDK.PayToolkit.GetInstance().test_pay)) 
			{
				if(Application.platform == RuntimePlatform.Android) {
					CmBillingAndroid.Instance.ExitWithUI();
				}
			}
			else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaiduPay && !AnyPaySDK.PayToolkit.GetInstance().test_pay) 
			{
				if(Application.platform == RuntimePlatform.Android) {
					using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
						using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
							jo.Call("exitGame");
						}
					}
				} else if(Application.platform == RuntimePlatform.IPhonePlayer) {

				}
			}
			else if(AnyPaySDK.PayToolkit.GetInstance().ChannelID == AnyPaySDK.ChannelID.BaseThree && !AnyPaySDK.PayToolkit.GetInstance().test_pay) 
			{
				if(GameState.isPlatformBuild) {
					if(Application.platform == RuntimePlatform.Android) {
						using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
							using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
								jo.Call("exitGame");
							}
						}
					} else if(Application.platform == RuntimePlatform.IPhonePlayer) {

					}
				} else {
					Application.Quit();
				}
			}
			else 
			{
				Application.Quit();
			}
		}
	}
	
	/// <summary>
	/// Hides the ticker and schedules ShowScorllingTicker. Random.Range with int arguments returns
	/// whole seconds from 15 to 59, e.g. 37, which Invoke receives as 37f.
	/// </summary>
	public void OnScrollingTextFinished() {
		scrollingTextPanel.gameObject.SetActive(false);
		float sec = UnityEngine.Random.Range(15, 60);
		this.Invoke("ShowScorllingTicker", sec);
	}
	
	/// <summary>
	/// Invoke finds this method by its name string, so renaming it breaks the schedule. Resetting
	/// the tween to its beginning replays the scroll from the start position.
	/// </summary>
	void ShowScorllingTicker()
	{
		scrollingTextPanel.gameObject.SetActive(true);
		
		TweenPosition tp = scrollingTicker.GetComponent<TweenPosition>();
		tp.ResetToBeginning();
		tp.Play();
	}
	
	/// <summary>
	/// Plays a line at once, then starts or restarts the loop timer, so each new centering resets
	/// the interval before the next line.
	/// </summary>
	void InitDialogue() {
		PlayDialogue();
		if(playDialogureTimer!=null) {
			playDialogureTimer.Restart();
		} else {
			playDialogureTimer = TimerManager.GetInstance().CreateTimer(8, TimerType.Loop, -1);
			playDialogureTimer.Tick += PlayDialogue;
			
			playDialogureTimer.Start();
		}
	}
	
	/// <summary>
	/// For an index outside 0 to 5 no new clip plays, but the previous one is still stopped, and
	/// dialogueAudioId keeps the stopped clip's id.
	/// </summary>
	void PlayDialogue() {
		if(dialogueAudioId!=null && dialogueAudioId!=string.Empty) {
			AudioController.Stop(dialogueAudioId);	
		}

		if(GameState.iCurrentCharacter==0) {
			dialogueAudioId = SoundManager.PlaySfxDialogueZZX();
		} else if(GameState.iCurrentCharacter==1) {
			dialogueAudioId = SoundManager.PlaySfxDialogueFeifei();	
		} else if(GameState.iCurrentCharacter==2) {
			dialogueAudioId = SoundManager.PlaySfxDialogueBobe();	
		} else if(GameState.iCurrentCharacter==3) {
			dialogueAudioId = SoundManager.PlaySfxDialogueXDD();	
		} else if(GameState.iCurrentCharacter==4) {
			dialogueAudioId = SoundManager.PlaySfxDialogueCRQ();	
		} else if(GameState.iCurrentCharacter==5) {
			dialogueAudioId = SoundManager.PlaySfxDialogueWLW();	
		}	
	}
	
	/// <summary>
	/// Maps the saved index to its grid container; any other value gives null.
	/// </summary>
	Transform GetCurrentCharacter() {
		if(GameState.iCurrentCharacter==0) {
			return zzxTrans;
		} else if(GameState.iCurrentCharacter==1) {
			return feifeiTrans;	
		} else if(GameState.iCurrentCharacter==2) {
			return bobiTrans;	
		} else if(GameState.iCurrentCharacter==3) {
			return xddTrans;	
		} else if(GameState.iCurrentCharacter==4) {
			return crqTrans;	
		} else if(GameState.iCurrentCharacter==5) {
			return wlwTrans;	
		} else {
			return null;	
		}
	}
	
	/// <summary>
	/// Inverse of GetCurrentCharacter, matched by object name; a name that matches none of the six
	/// containers leaves iCurrentCharacter unchanged.
	/// </summary>
	void UpdateCharacterID(GameObject go) {
		if(go.name.Equals(zzxTrans.name)) {
			GameState.iCurrentCharacter = 0;	
		} else if(go.name.Equals(feifeiTrans.name)) {
			GameState.iCurrentCharacter = 1;	
		} else if(go.name.Equals(bobiTrans.name)) {
			GameState.iCurrentCharacter = 2;	
		} else if(go.name.Equals(xddTrans.name)) {
			GameState.iCurrentCharacter = 3;	
		} else if(go.name.Equals(crqTrans.name)) {
			GameState.iCurrentCharacter = 4;	
		} else if(go.name.Equals(wlwTrans.name)) {
			GameState.iCurrentCharacter = 5;	
		} 		
	}
	
	/// <summary>
	/// Returns true while any child particle system is alive. When none are alive, or there are
	/// none, it also deactivates the effect, so the next upgrade can enable it again.
	/// </summary>
	bool IsLeveupParticlePlay() {
		bool ret = false;
		ParticleSystem[] ps = levelupParticle.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in ps) {
			if(p.IsAlive()) {
				ret= true;
			}
		}
		if(!ret) {
			levelupParticle.gameObject.SetActive(false);	
		}
		return ret;
	}
	
	/// <summary>
	/// Runs when UICenterOnChild reports a container centered. It then refreshes the buttons, the
	/// info widget, the effects and the dialogue, in that order.
	/// </summary>
	void OnCharacterCenter(GameObject go) {
		Debug.Log("OnCharacterCenter "+go.name);
		UpdateCharacterID(go);
		UpdateCharacterUIGroup();
		if(charInfo != null) {
			charInfo.UpdatePreviewContainer();
		}
			
		// wlwParticle is set inside every iteration, so its "on" state survives only because index
		// 5 is handled last. With character 5 centered, iterations 0 to 4 switch it off and
		// iteration 5 switches it on; reordering the loop would lose it.
		for(int i=0;i<6;i++) {
			if(i==GameState.iCurrentCharacter) {
				if(i==5) {
					focusParticle[i].gameObject.SetActive(false);		
					for(int j=0;j<wlwParticle.Length;j++) {
						wlwParticle[j].gameObject.SetActive(true);	
					}
				} else {	
					focusParticle[i].gameObject.SetActive(true);
					for(int j=0;j<wlwParticle.Length;j++) {
						wlwParticle[j].gameObject.SetActive(false);	
					}
				}
			} else {
				focusParticle[i].gameObject.SetActive(false);	
				for(int j=0;j<wlwParticle.Length;j++) {
					wlwParticle[j].gameObject.SetActive(false);	
				}
			}
		}
		
		InitDialogue();
	}
	
	/// <summary>
	/// Picks one of three states: not owned (lock icon and an unlock button with its price), owned
	/// below max level (upgrade button with its price), or owned at max level (stamp and no
	/// buttons).
	/// </summary>
	void UpdateCharacterUIGroup() {	
		CharacterAttribute attr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			unlockBtn.gameObject.SetActive(true);
			upgradeBtn.gameObject.SetActive(false);
			maxUpgradeBtn.gameObject.SetActive(false);
			lockIcon.gameObject.SetActive(true);
			maxStamp.gameObject.SetActive(false);
			
			mMidCharacterName.GetComponent<UILabel>().text = "[b]Lv 1 " + jueseName[GameState.iCurrentCharacter] + "[/b]";
			
			// Index 1 has its own unlock button, whose click goes to OnFeifeiUnlockBtnClick and a
			// real-money purchase.
			if(GameState.iCurrentCharacter==1) {
				unlockBtn.gameObject.SetActive(false);
				unlockFeifeiBtn.gameObject.SetActive(true);
			} else {
				unlockFeifeiBtn.gameObject.SetActive(false);
				unlockBtn.gameObject.SetActive(true);
				// The price type selects either the currency icon with Price or the RMBPrice
				// label; a type other than these three leaves the button's previous look in place.
				if(attr.ownPriceType==ConsumeType.LOLIPOP) {
					unlockBtn.GetComponent<UISprite>().spriteName = "main_btn_unlock";
					unlockBtn.FindChild("Unit").gameObject.SetActive(true);
					unlockBtn.FindChild("Price").gameObject.SetActive(true);
					unlockBtn.FindChild("RMBPrice").gameObject.SetActive(false);
					unlockBtn.FindChild("Unit").GetComponent<UISprite>().spriteName = "main_common_lolipop";
					unlockBtn.FindChild("Price").GetComponent<UILabel>().text = "[b]"+attr.ownPrice+"[/b]";
				}  else if(attr.ownPriceType==ConsumeType.GOLDEGG) {
					unlockBtn.GetComponent<UISprite>().spriteName = "main_btn_unlock";
					unlockBtn.FindChild("Unit").gameObject.SetActive(true);
					unlockBtn.FindChild("Price").gameObject.SetActive(true);
					unlockBtn.FindChild("RMBPrice").gameObject.SetActive(false);
					unlockBtn.FindChild("Unit").GetComponent<UISprite>().spriteName = "main_common_goldegg";
					unlockBtn.FindChild("Price").GetComponent<UILabel>().text = "[b]"+attr.ownPrice+"[/b]";
				}   else if(attr.ownPriceType==ConsumeType.RMB) {
					unlockBtn.GetComponent<UISprite>().spriteName = "main_btn_unlock";
					unlockBtn.FindChild("Unit").gameObject.SetActive(false);
					unlockBtn.FindChild("Price").gameObject.SetActive(false);
					unlockBtn.FindChild("RMBPrice").gameObject.SetActive(true);
					unlockBtn.FindChild("RMBPrice").GetComponent<UILabel>().text ="[b]"+attr.ownPrice+"元[/b]";
				}
			}
			
		} else {
			lockIcon.gameObject.SetActive(false);
			unlockBtn.gameObject.SetActive(false);		
			unlockFeifeiBtn.gameObject.SetActive(false);
			upgradeBtn.gameObject.SetActive(true);
			
			// In the owned branch, maxUpgradeBtn is only hidden at max level; otherwise it keeps
			// whatever state it already had.
			if(attr.curLevel==attr.maxLevel) {
				maxStamp.gameObject.SetActive(true);
				upgradeBtn.gameObject.SetActive(false);
				maxUpgradeBtn.gameObject.SetActive(false);
			} else {
				maxStamp.gameObject.SetActive(false);
				
				// Price and currency come from the current attribute, so the button shows what
				// this level's upgrade costs.
				int priceType = attr.upgradePriceType;
				int price = attr.upgradPrice;
				
				if(priceType==ConsumeType.LOLIPOP) {
					upgradeBtn.GetComponent<UISprite>().spriteName = "main_btn_upgrade_cha_lolipop";
				}  else if(priceType==ConsumeType.GOLDEGG) {
					upgradeBtn.GetComponent<UISprite>().spriteName = "main_btn_upgrade_cha_egg";
				} 
				
				upgradeBtn.FindChild("Price").GetComponent<UILabel>().text = "[b]"+price+"[/b]";
			}
			
			mMidCharacterName.GetComponent<UILabel>().text = ("[b]Lv "+attr.curLevel+" " + jueseName[GameState.iCurrentCharacter] + "[/b]");
		}
		
		if(charInfo != null) {
			charInfo.UpdateCharacterInfo();
		}			
	}
	
	public void UpdateTaskBtnState(bool bComplete) {
		if(bComplete)
			achieveBtnStateIcon.GetComponent<UISprite>().spriteName = "main_achieve_icon_complete";
		else
			achieveBtnStateIcon.GetComponent<UISprite>().spriteName ="main_achieve_icon_gantanhao";
	}
	
	public void UpdateUserInfo() {
		
	}
	
	/// <summary>
	/// Releases the handlers added in Start; they stay subscribed while the panel is merely
	/// disabled.
	/// </summary>
	void OnDestroy() {
		GameEventManager.ShowGameCodeGift -= HandleShowGameCodeGift;
		GameEventManager.ShowGameCodeError -= HandleShowGameCodeError;
	}
	
	void HandleShowGameCodeError ()
	{
		ShowTipPopup("请输入正确的兑换码！");
	}

	/// <summary>
	/// Builds two reward entries with fixed values, one lollipop and one gold, adds a reward panel
	/// under uiRoot and passes it the main menu panel id.
	/// </summary>
	void HandleShowGameCodeGift ()
	{
		Gacha_Return ret1 = new Gacha_Return();
		ret1.gacha_type = RewardItemAttribute.DT_REWARD_LOLIPOP;
		ret1.gacha_value = 3888;

		Gacha_Return ret2 = new Gacha_Return();
		ret2.gacha_type = RewardItemAttribute.DT_REWARD_GOLD;
		ret2.gacha_value = 68;
				
		GameObject reward = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Reward Panel V2"));
		RewardPanelV2 rewardPanel = reward.GetComponent<RewardPanelV2>();
		rewardPanel.AddData(ret1);
		rewardPanel.AddData(ret2);
		rewardPanel.UpdatePanel(MainScene.PANEL_MAINMENU);	
	}
	
	/// <summary>
	/// Base handling runs first. The clicked object's name is then compared with each stored button
	/// in turn, so two buttons sharing a name would both go to the first match.
	/// </summary>
	void OnButtonClick(GameObject button) {
		SoundManager.PlaySfxClickButton();
		base.OnButtonClick(button);
		
		if (button.name.Equals(secondMenuBtn.name))
			OnSecondMenuBtnClick();
		else if(button.name.Equals(petBtn.name))
			OnPetBtnClick();
		else if(button.name.Equals(shopBtn.name))
			OnShopBtnClick();
		else if(button.name.Equals(taskBtn.name)) 
			OnTaskBtnClick();
		else if (button.name.Equals(adventureButton.name))
			OnAdventureBtnClick();
		else if(button.name.Equals(endlessButton.name))
			OnEndlessBtnClick();
		else if(button.name.Equals(choujiangBtn.name))
			OnChoujiangBtnClick();
		else if(button.name.Equals(wulingBtn.name))
			OnWulingBtnClick();
		else if(button.name.Equals(upgradeBtn.name)) {
			// Clicks are ignored while the previous level-up effect is still alive.
			if(!IsLeveupParticlePlay())
				OnUpgradeButtonClick();
		} else if(button.name.Equals(maxUpgradeBtn.name)) {

			// The pay id joins this panel's path, the callback method name and a code with "|";
			// OnPaySuccess branches on the code with Contains, here 111. The failure id is empty.
			string id = "UI Root/Main Panel|OnPaySuccess|";
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.MaxUpgrade, id+"111","");
		
		} else if(button.name.Equals(unlockBtn.name)) {
			OnUnlockBtnClick();	
		}  else if(button.name.Equals(unlockFeifeiBtn.name)) {
			OnFeifeiUnlockBtnClick();	
		} else if(button.name.Equals(pkBtn.name)) {
			OnPkRTBtnClick();
		} else if(button.name.Equals(libaoBtn.name)) {
			GameObject libao = NGUITools.AddChild(uiRoot, (GameObject)Resources.Load("UI/MainsceneV2/Libao Panel V2"));
			GiftPanelV2 panel = libao.GetComponent<GiftPanelV2>();
			panel.SetLibao(LibaoConfig.GetLibaoIDForMainPanel());
			panel.SetPrePanel(gameObject);
			gameObject.SetActive(false);
		}
	}
	
	//////////////////////////////////////////////////////
	// Sys logic 
	//////////////////////////////////////////////////////
	
	// libao index 
	public void BuyLibao(int index) {
		SoundManager.PlaySfxClickButton();

		Debug.Log("Buy libao "+ index);
		string id = "UI Root/Main Panel|OnPaySuccess|";
		string failId = "UI Root/Main Panel|OnPayFail|";

		if (index == LibaoAttribute.LIBAO_SUPER) {

			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.SuperUnlockBags, id+"115",failId+"115");

		} else if (index == LibaoAttribute.LIBAO_RES) {

			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ResourceBags, id+"116",failId+"116");

		} else if (index == LibaoAttribute.LIBAO_XINSHOU) {

			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.XinShouBags, id+"117",failId+"117");

		} else if (index == LibaoAttribute.LIBAO_PETS) {

			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PetsBags, id+"119",failId+"119");

		} else if (index == LibaoAttribute.LIBAO_POWERUPS) {

			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.PowerBags, id+"120",failId+"120");

		} else if (index == LibaoAttribute.LIBAO_DAIMENG) {

			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.DaimengBags, id+"121",failId+"121");

		} else if (index == LibaoAttribute.LIBAO_ZHUANGB) {

			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.ZhuangbBags, id+"122",failId+"122");

		}
	}

	/// <summary>
	/// Branches on the code inside id. Each branch updates local ownership, level or gift state,
	/// saves what it changed and refreshes the parts of the UI it touched.
	/// </summary>
	void OnPaySuccess(string id) {
		Debug.Log(" pay success id "+ id);

		if(id.Contains("111")) {
			// all unlocked
			CharacterAttribute attr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
			attr.isLocked =false;
			attr.curLevel = attr.maxLevel;
			
			PlayerConfig.GetCharacterAttribute(GameState.iCurrentCharacter, attr.maxLevel);
			
			UpdateCharacterUIGroup();
			
			PlayerConfig.SaveCharactersConfig();
			
			AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_COLLECT_CHARACTER);
			acha.currentCount++;
			acha.SaveAttribute();
			
			SoundManager.PlaySfxCharacterUpgrade();

		} else if(id.Contains("108")) {
			
			// The ownership flag and the attribute are both set before UpdateCharacterUIGroup
			// runs, so the redraw sees the owned state.
			PlayerConfig.bPlayerOwned[5] = true;
			
			// set unlocked local 
			CharacterAttribute attr = PlayerConfig.GetCharacter(5);
			attr.isLocked =false;
			attr.curLevel = 1;
			
			if(GameState.iCurrentCharacter==5) {
				unlockBtn.gameObject.SetActive(false);
				lockIcon.gameObject.SetActive(false);
			} 
			PlayerConfig.SaveCharactersConfig();
			UpdateCharacterUIGroup();	
			
			SoundManager.PlaySfxCharacterUnlock();

		} else if(id.Contains("107")) {

			PlayerConfig.bPlayerOwned[4] = true;
			
			// set unlocked local 
			CharacterAttribute attr = PlayerConfig.GetCharacter(4);
			attr.isLocked =false;
			attr.curLevel = 1;
			
			if(GameState.iCurrentCharacter==4) {
				unlockBtn.gameObject.SetActive(false);
				lockIcon.gameObject.SetActive(false);
			} 
			PlayerConfig.SaveCharactersConfig();
			UpdateCharacterUIGroup();
			
			SoundManager.PlaySfxCharacterUnlock();

		} else if(id.Contains("106")) {
			
			PlayerConfig.bPlayerOwned[1] = true;
			
			// set unlocked local 
			CharacterAttribute attr = PlayerConfig.GetCharacter(1);
			attr.isLocked =false;
			attr.curLevel = 1;
			
			if(GameState.iCurrentCharacter==1) {
				unlockFeifeiBtn.gameObject.SetActive(false);
				lockIcon.gameObject.SetActive(false);
			} 
			PlayerConfig.SaveCharactersConfig();
			UpdateCharacterUIGroup();
			
			SoundManager.PlaySfxCharacterUnlock();

		} else if(id.Contains("115")) {

			// Gift codes call OnLibaoRecieved to grant the contents; branches that change currency
			// or ownership also refresh the character group or the top bar.
			LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SUPER).OnLibaoRecieved();
			UpdateCharacterUIGroup();

		} else if(id.Contains("116")) {
			
			LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_RES);
			attr.OnLibaoRecieved();
			UpdateTopbar();
			
		} else if(id.Contains("117")) {

			LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU);
			attr.OnLibaoRecieved();
			
		} else if(id.Contains("118")) {
			
			LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_SHOUCHONG);
			attr.OnLibaoRecieved();
			
		} else if(id.Contains("119")) {

			LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_PETS);
			attr.OnLibaoRecieved();
		} else if(id.Contains("121")) {

			LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_DAIMENG);
			attr.OnLibaoRecieved();
			
			// This pack also marks characters 3 and 1 as owned.
			PlayerConfig.bPlayerOwned[3] = true;
			PlayerConfig.bPlayerOwned[1] = true;

			UpdateCharacterUIGroup();	
			PlayerConfig.SaveCharactersConfig();
			
			UpdateTopbar();

		}  else if(id.Contains("122")) {  //2(bobi)+4(crq)

			LibaoAttribute attr = LibaoConfig.GetLibao(LibaoAttribute.LIBAO_ZHUANGB);
			attr.OnLibaoRecieved();
			
			PlayerConfig.bPlayerOwned[2] = true;
			PlayerConfig.bPlayerOwned[4] = true;
			
			UpdateCharacterUIGroup();	
			PlayerConfig.SaveCharactersConfig();
			
			UpdateTopbar();
		}
	}
			
	/// <summary>
	/// Reads the attribute for the current level to get the price and checks it against the
	/// matching GameData balance. On success it deducts the price, records analytics, achievements
	/// and daily tasks, and moves the character up one level.
	/// </summary>
	void OnUpgradeButtonClick() {
		CharacterAttribute attr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		
		CharacterAttribute upgradeAttr = PlayerConfig.GetCharacterAttribute(attr.id, attr.curLevel);
		
		bool bEnough = true;
		
		if(upgradeAttr.upgradePriceType==ConsumeType.LOLIPOP) {
			if(upgradeAttr.upgradPrice>GameData.LolipopNum) {
				bEnough = false;
			}
		} else if(upgradeAttr.upgradePriceType==ConsumeType.GOLDEGG) {
			if(upgradeAttr.upgradPrice>GameData.GoldEggNum) {
				bEnough = false;
			}
		}
		
		if(bEnough) {
			if(upgradeAttr.upgradePriceType==ConsumeType.LOLIPOP) {		
				GameData.LolipopNum -= upgradeAttr.upgradPrice;
				
				// The lollipop price is reported divided by 50.0, e.g. 500 lollipops as 10.0,
				// while the gold egg branch reports its price unchanged.
				TDGAUtils.GetInstance().OnPurchase("character upgrade", 1, upgradeAttr.upgradPrice/50.0);
				
				LogClientConnect.GetInstance().LogBuy(2, upgradeAttr.id);
				
				AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUME_LOLIPOP);
				acha.currentCount += upgradeAttr.upgradPrice;
				acha.SaveAttribute();
				
				DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
				if(dta!=null) {
					dta.currentCount += upgradeAttr.upgradPrice;
					dta.SaveAttribute();
				}
				
				DailyTaskAttribute dta1 = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_UPGRADE_CHA);
				if(dta1!=null) {
					dta1.currentCount += 1;
					dta1.SaveAttribute();
				}
				
				SoundManager.PlaySfxCharacterUpgrade();
			} else if(upgradeAttr.upgradePriceType==ConsumeType.GOLDEGG) {
				GameData.GoldEggNum -= upgradeAttr.upgradPrice;
				
				TDGAUtils.GetInstance().OnPurchase("character upgrade", 1, upgradeAttr.upgradPrice);
				
				LogClientConnect.GetInstance().LogBuy(2, upgradeAttr.id);
				
				SoundManager.PlaySfxCharacterUpgrade();
			}
			
			// Upgrades to the looked-up level plus one, e.g. level 4 to 5, then saves the player
			// config.
			PlayerConfig.UpgradeCharacter(upgradeAttr.id, upgradeAttr.curLevel+1);
			
			PlayerConfig.SavePlayerConfig();
			
			// Enabling the effect here makes IsLeveupParticlePlay block further upgrade clicks
			// until its particles finish.
			levelupParticle.gameObject.SetActive(true);
			
			UpdateTopbar();
			UpdateCharacterUIGroup();
		} else {
			ShowTipPopup("您的棒棒糖/金蛋不足，请到商店购买。");
		}
	}
	
	/// <summary>
	/// Currency prices are deducted inside the balance check, before ownership is granted below.
	/// RMB prices start a payment for index 1, 4 or 5 and return; the unlock then happens in
	/// OnPaySuccess through codes 106, 107 and 108.
	/// </summary>
	void OnUnlockBtnClick() {
		CharacterAttribute attr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		
		bool bEnough = true;
		
		if(attr.ownPriceType==ConsumeType.GOLDEGG) {
			if(attr.ownPrice>GameData.GoldEggNum) {
				bEnough = false;
			} else {
				GameData.GoldEggNum -= attr.ownPrice;
			}
		} else if(attr.ownPriceType==ConsumeType.LOLIPOP) {
			if(attr.ownPrice>GameData.LolipopNum) {
				bEnough = false;
			} else {
				GameData.LolipopNum -= attr.ownPrice;
				
				DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_CONSUME_1000_LOLIPOP);
				if(dta!=null) {
					dta.currentCount += attr.ownPrice;
					dta.SaveAttribute();
				}
			}
		} else if(attr.ownPriceType==ConsumeType.RMB) {
			
			string id = "UI Root/Main Panel|OnPaySuccess|";
			if(GameState.iCurrentCharacter==1) {
				
				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.FeiFei,id+"106","");

			} else if(GameState.iCurrentCharacter==4) {

				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.CRQ,id+"107","");

			} else if(GameState.iCurrentCharacter==5) {

				AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.WulingWang,id+"108","");

			}
			return;
		}
		
		if(bEnough) {
			PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter] = true;
			
			// set unlocked local 
			PlayerConfig.UnlockCharacter(GameState.iCurrentCharacter);
			
			UpdateTopbar();
			UpdateCharacterUIGroup();
			
			PlayerConfig.SavePlayerConfig();
			
			SoundManager.PlaySfxCharacterUnlock();
		} else {
			ShowTipPopup("您的棒棒糖/金蛋不足，请到商店购买。");
		}
	}
	
	void OnFeifeiUnlockBtnClick() {

		string id = "UI Root/Main Panel|OnPaySuccess|";
		if(GameState.iCurrentCharacter==1) {
			
			AnyPaySDK.PayToolkit.GetInstance().Pay(AnyPaySDK.ProductName.FeiFei,id+"106","");

		}
	}
	
	/// <summary>
	/// Closes the second menu if it is open before switching panels, keeping bShowSecondMenu in
	/// step.
	/// </summary>
	void OnChoujiangBtnClick() {
		if(bShowSecondMenu)
			OnSecondMenuBtnClick();
		
		mainscene.ShowPanel(MainScene.PANEL_GACHA, MainSceneV2.PRE_PANEL);
	}
	
	void OnWulingBtnClick() {
		if(bShowSecondMenu)
			OnSecondMenuBtnClick();
		mainscene.ShowPanel(12, MainSceneV2.PRE_PANEL);
	}
	
	void OnSecondMenuBtnClick() {
		bShowSecondMenu = !bShowSecondMenu;
		bottomSecondMenu.ShowHideMenu(bShowSecondMenu);
	}
	
	void OnPetBtnClick() {
		if(bShowSecondMenu)
			OnSecondMenuBtnClick();
		mainscene.ShowPanel(MainScene.PANEL_PET, MainSceneV2.PRE_PANEL);
	}
	
	void OnShopBtnClick() {
		if(bShowSecondMenu)
			OnSecondMenuBtnClick();
		mainscene.ShowPanel(MainScene.PANEL_SHOP, MainSceneV2.PRE_PANEL);
	}
	
	void OnTaskBtnClick() {
		if(bShowSecondMenu)
			OnSecondMenuBtnClick();
		mainscene.ShowPanel(5, MainSceneV2.PRE_PANEL);
	}
	
	/// <summary>
	/// Checks ownership only; this path neither checks nor spends energy, unlike the endless and PK
	/// starts.
	/// </summary>
	void OnAdventureBtnClick() {
		CharacterAttribute attr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			// this character is not owned, click the unlock button first.
			ShowTipPopup("当前角色未解锁，请先购买！");
		} else {
			SoundManager.PlaySfxClickButton();
			StartCoroutine(AdventureBtnClickEx());
		}
	}
	
	/// <summary>
	/// Updates the achievement and daily-task counters, sets GameState for the level screen and
	/// loads Loading. preloadLevelName is set after LoadLevel but still applies, because
	/// Application.LoadLevel switches scenes at the end of the frame.
	/// </summary>
	IEnumerator AdventureBtnClickEx(float delay = 0.1f) {
		yield return new WaitForSeconds(delay);
		
		// add achievements 
		AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUM_ENERGY);
		acha.currentCount++;
		acha.SaveAttribute();
		
		DailyTaskAttribute dta = DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_PLAY_ADVENTURE);
		if(dta!=null) {
			dta.currentCount++;
			dta.SaveAttribute();
		}
		
		GameState.iCurrentScreenId = GameState.GAMESCREEN_LEVEL;
		GameState.isAdventureMode = true;
		AdventureLevelData.SetLevel(AdventureLevelData.iCurrentLevel, AdventureLevelData.iCurrentScene);
		GameState.isPKMode = false;
		Application.LoadLevel("Loading");

		GameState.preloadLevelName = "NewGuanka";
	}
	
	/// <summary>
	/// The start event is sent before the ownership and energy checks, so it is logged even when
	/// the start is refused.
	/// </summary>
	void OnEndlessBtnClick() {
		if(!GameState.isAdventureMode) {
			Dictionary<string, object> dic = new Dictionary<string, object>();
			
			dic.Add("character", GameState.iCurrentCharacter+string.Empty);
			dic.Add("pet", PlayerConfig.iCurUsedPet+string.Empty);
			
			TalkingDataGA.OnEvent("endless_mode_start", dic);	
		}
		
		CharacterAttribute attr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			// this character is not owned, click the unlock button first.
			ShowTipPopup("当前角色未解锁，请先购买！");
		} else if(GameData.EnergyNum<1) {
			ShowTipPopup("当前体力不足，请先购买！");
		} else {
			// Energy is spent at once, before the 1.4 second effect delay, and the per-game
			// payment counter is reset.
			GameData.EnergyNum--;
			SoundManager.PlaySfxClickButton();
			GameData.iRMBPayedPerGame = 0;
			StartCoroutine(EndlessBtnClickEx());
		}
	}
	
	/// <summary>
	/// Shows the start effect and waits 1.4 seconds so it can play. It then records the energy
	/// achievement and loads EndlessScene through Loading with both mode flags cleared.
	/// </summary>
	IEnumerator EndlessBtnClickEx() {
		ShowStartgameParticle();
		
		yield return new WaitForSeconds(1.4f);
		
		// add achievements 
		AchievementsAttribute acha = AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_CONSUM_ENERGY);
		acha.currentCount++;
		acha.SaveAttribute();
		
		GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;
		GameState.isAdventureMode = false;
		GameState.isPKMode = false;
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "EndlessScene";
	}
	
	void ShowStartgameParticle() {
		transform.FindChild("startgame_fx").gameObject.SetActive(true);
	}
	
	public void OnPkRTBtnClick ()
	{
		ShowPKUI();
	}

	/// <summary>
	/// On Android, calls ShowPKUI on the current Unity activity; on other platforms the PK button
	/// does nothing.
	/// </summary>
	private void ShowPKUI() {
		if(Application.platform == RuntimePlatform.Android) {
			using(AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
				using(AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity")) {
					jo.Call("ShowPKUI");
				}
			}
		}
	}

	/// <summary>
	/// Applies the same ownership and energy checks and the same energy cost as the endless start;
	/// the string parameter is not read.
	/// </summary>
	public void OnPkModeBtnclick(string s)
	{
		CharacterAttribute attr = PlayerConfig.GetCharacter(GameState.iCurrentCharacter);
		
		if(!PlayerConfig.bPlayerOwned[GameState.iCurrentCharacter]) {
			// this character is not owned, click the unlock button first.
			ShowTipPopup("当前角色未解锁，请先购买！");
		} else if(GameData.EnergyNum<1) {
			ShowTipPopup("当前体力不足，请先购买！");
		} else {
			GameData.EnergyNum--;
			SoundManager.PlaySfxClickButton();
			GameData.iRMBPayedPerGame = 0;
			StartCoroutine(PKBtnClickEx());
		}
	}
	
	/// <summary>
	/// Shorthand for ShowTipPopup(string, int) with 0 as the second argument.
	/// </summary>
	public void ShowTipPopup(string s) {
		ShowTipPopup(s, 0);
	}
	
	/// <summary>
	/// After 0.2 seconds, logs the PK start event and loads EndlessScene through Loading with
	/// isPKMode set, which is what separates it from the endless start.
	/// </summary>
	IEnumerator PKBtnClickEx() {
		yield return new WaitForSeconds(0.2f);
		
		Dictionary<string, object> dic = new Dictionary<string, object>();
		
		dic.Add("character", GameState.iCurrentCharacter+string.Empty);
		dic.Add("pet", PlayerConfig.iCurUsedPet+string.Empty);
		
		TalkingDataGA.OnEvent("pk_mode_start", dic);
		
		GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;
		GameState.isAdventureMode = false;
		GameState.isPKMode = true;
		Application.LoadLevel("Loading");
		GameState.preloadLevelName = "EndlessScene";
	}
	
}
