/*
 * Drives one scene's run: at startup it binds to the scene's PlatformGenerator and GameGUI, spawns
 * the chosen character prefab and, once it is placed, raises GameStart, which comes back here to
 * start the platforms. GameEventManager's static events and the UI button handlers pause the game
 * by saving Time.timeScale and Time.fixedDeltaTime in oldTimeScale and oldFixedDeltaTime and then
 * zeroing them, and later restore or reset them. Death leads to the reborn panel, where a paid,
 * free or trial revival resumes the run and declining leaves for a result, menu or reload scene.
 * Run status is shared through the static GameState fields, chiefly iCurrentState and
 * iCurrentScreenId.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLogic : MonoBehaviour {

	/// <summary>
	/// Left null by Awake outside the four gameplay screens; GameStart looks it up by path in that
	/// case.
	/// </summary>
	private PlatformGenerator platformManager;
	/// <summary>
	/// Left null by Awake except on gameplay and result screens, so most handlers look it up on
	/// first use through the root path /GameGUI.
	/// </summary>
	private GameGUI gamegui;

	/// <summary>
	/// True from Start until the GameStart event fires, and again after GameOver.
	/// </summary>
	private bool isGameOver = false;

	/// <summary>
	/// Set per scene in the Inspector; Awake copies it into GameState.iCurrentScreenId, replacing
	/// whatever the previous scene's button handler stored there.
	/// </summary>
	public int iCurrentScreenId;

	/// <summary>
	/// Saved by each pausing method just before it zeroes the time settings; every pause must be
	/// followed by a restore before the next pause, or the second pause saves the zeroed values.
	/// </summary>
	private float oldTimeScale;
	private float oldFixedDeltaTime;

	void Awake(){
	
		GameState.iCurrentScreenId = iCurrentScreenId;
		// Screens 4 to 7 are gameplay screens and need both components; the result screen (3)
		// needs only the GUI.
		if(GameState.iCurrentScreenId == GameState.GAMESCREEN_STREET
		   || GameState.iCurrentScreenId == GameState.GAMESCREEN_FOREST
		   || GameState.iCurrentScreenId == GameState.GAMESCREEN_DESERT
		   || GameState.iCurrentScreenId == GameState.GAMESCREEN_DUNGEON){
			platformManager = GameObject.Find("/PlatformManager").GetComponent(typeof(PlatformGenerator)) as PlatformGenerator;
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
		}else if(iCurrentScreenId == GameState.GAMESCREEN_RESULT){
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
			}
		
	}
	//register for events from events manager to fire functions
	void Start(){
		// The run counts as over until the GameStart event, which InitCharacter raises after the
		// character spawns.
		isGameOver = true;
		// These handlers are attached to static events, so OnDestroy must remove each one;
		// otherwise the events keep a reference to this component and go on calling it after it is
		// destroyed.
		GameEventManager.GameStart += GameStart;
		GameEventManager.GameOver += GameOver;
		GameEventManager.GameReborn += GameReborn;
		GameEventManager.GotoRewardScene += GotoRewardScene;
		
		//this is detached from other events because in this case the player is still alive, only the mode changes
		GameEventManager.FireMissles += HandleFireMissles;
		GameEventManager.GameTransitionComplete += GameTransitionComplete;
		// The result and main screens spawn no character; every other screen hides the character
		// panel and spawns the stored choice.
		if(GameState.iCurrentScreenId != GameState.GAMESCREEN_RESULT
		   &&GameState.iCurrentScreenId != GameState.GAMESCREEN_MAIN){
			gamegui.ShowHideCharactorPanel(false);
			GenerateRandomCharacter();
		}
	}

	/// <summary>
	/// Picks the prefab from GameState.iCurrentCharacter, not at random: with GameData.bXMEanble
	/// set it maps 0 to 7 onto the Panda prefabs, otherwise 0 to 5 onto the other six; e.g. flag
	/// off and index 2 loads Characters/Bobe. An index outside the table spawns nothing and leaves
	/// Runner.id unchanged.
	/// </summary>
	void GenerateRandomCharacter()
	{
		int ichar=GameState.iCurrentCharacter;
		if(GameData.bXMEanble)
		{
			if(ichar==0){
				// StartCoroutine runs InitCharacter up to its first yield, so the prefab is
				// already instantiated here, and Runner.id is assigned before the resumed
				// coroutine raises GameStart.
				StartCoroutine(InitCharacter("Panda"));
				Runner.id="Panda";
			}else if(ichar==1){
				StartCoroutine(InitCharacter("Panda_iron"));
				Runner.id="Panda_iron";
			}else if(ichar==2){
				StartCoroutine(InitCharacter("Panda_usa"));
				Runner.id="Panda_usa";
			}else if(ichar==3){
				StartCoroutine(InitCharacter("Panda_super"));
				Runner.id="Panda_super";
			}else if(ichar==4){
				StartCoroutine(InitCharacter("Panda_bfx"));
				Runner.id="Panda_bfx";
			}else if(ichar==5){
				StartCoroutine(InitCharacter("Panda_zzx"));
				Runner.id="Panda_zzx";
			}else if(ichar==6){
				StartCoroutine(InitCharacter("Panda_ldx"));
				Runner.id="Panda_ldx";
			}else if(ichar==7){
				StartCoroutine(InitCharacter("Panda_maonv"));
				Runner.id="Panda_maonv";
			}
		}else{
			if(ichar==0){
				StartCoroutine(InitCharacter("GGBond"));
				Runner.id="GGBond";
			}else if(ichar==1){
				StartCoroutine(InitCharacter("Feifei"));
				Runner.id="Feifei";
			}else if(ichar==2){
				StartCoroutine(InitCharacter("Bobe"));
				Runner.id="Bobe";
			}else if(ichar==3){
				StartCoroutine(InitCharacter("Slowpoke"));
				Runner.id="Slowpoke";
			}else if(ichar==4){
				StartCoroutine(InitCharacter("StrongPig"));
				Runner.id="StrongPig";
			}else if(ichar==5){
				StartCoroutine(InitCharacter("Wlw"));
				Runner.id="Wlw";
			}
		}
	}

	void OnDestroy(){
		GameEventManager.GameStart -= GameStart;
		GameEventManager.GameOver -= GameOver;
		GameEventManager.GameReborn -= GameReborn;
		GameEventManager.GotoRewardScene -= GotoRewardScene;
		
		//this is detached from other events because in this case the player is still alive, only the mode changes
		GameEventManager.FireMissles -= HandleFireMissles;
		
		GameEventManager.GameTransitionComplete -= GameTransitionComplete;
		
	}
	
	void HandleFireMissles () {}

	//game functioalities
	private void GameStart(){
		//start the game
		isGameOver = false;
		// Then the platform generator is started, looked up by path if Awake skipped it on this
		// screen.
		GameState.iCurrentState = GameState.GAMESTATE_STARTED;
		if(platformManager != null){
			platformManager.OnGameStartState();
		}else{
				platformManager = GameObject.Find("/PlatformManager").GetComponent(typeof(PlatformGenerator)) as PlatformGenerator;
				platformManager.OnGameStartState();
		}
	}
	
	private void GameOver(){
		//game is finished and the player is dead, so the game ends

		isGameOver = true;
		// With gamegui already known the panel appears after a half-second delay; when it must
		// first be looked up, the panel is shown at once.
		if(gamegui != null){
			StartCoroutine(RebornCoroutine());
		}else{
				gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
				gamegui.ShowRebornPanel();
		}
	}

	private void GameReborn(){
		
		// maxRebornCount starts at 3 and drops only on paid revivals; with none left the run goes
		// straight to the adventure or result scene through OnGameSceneReplayClick.
		if(maxRebornCount <= 0 ){
			OnGameSceneReplayClick();
			return;
		}
		GameEventManager.TriggerGamePause();
		if(gamegui != null){
			StartCoroutine(RebornCoroutine());
		}else{
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
			gamegui.ShowRebornPanel();
		}
		GameState.iCurrentState = GameState.GAMESTATE_PAUSED;
		// Save the running time settings, then freeze: fixedDeltaTime is multiplied by the
		// timeScale just set to 0.
		oldTimeScale = Time.timeScale;
		oldFixedDeltaTime = Time.fixedDeltaTime;
		
		Time.timeScale = 0;
		Time.fixedDeltaTime = Time.fixedDeltaTime * Time.timeScale;
	}
	/// <summary>
	/// Waits 0.5 s of real time, polling once per frame, rather than using WaitForSeconds, because
	/// GameReborn sets Time.timeScale to 0 and a scaled wait would never finish.
	/// </summary>
	private IEnumerator RebornCoroutine() {
		float startTime = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup - startTime < 0.5f)
		{
			yield return null;
		}
		gamegui.ShowRebornPanel();
	}
	
	private void GotoRewardScene(){
	}

	/// <summary>
	/// Pauses like OnPauseButtonClick but shows no panel.
	/// </summary>
	public void OnCongraAchieved(){
		if(gamegui == null){
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
		}
		
		oldTimeScale = Time.timeScale;
		oldFixedDeltaTime = Time.fixedDeltaTime;
		
		Time.timeScale = 0;
		Time.fixedDeltaTime = Time.fixedDeltaTime * Time.timeScale;
		
		GameState.iCurrentState = GameState.GAMESTATE_PAUSED;
	}

	public void OnPauseButtonClick(){
		SoundManager.PlaySfxClickButton();
		if(gamegui == null){
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
		}
		// The pause panel is skipped while gamegui.bLibaoShowed is true, but the game is paused
		// either way.
		if (!gamegui.bLibaoShowed)
		{
			gamegui.ShowPausePanel();
		}
		oldTimeScale = Time.timeScale;
		oldFixedDeltaTime = Time.fixedDeltaTime;
		
		Time.timeScale = 0;
		Time.fixedDeltaTime = Time.fixedDeltaTime * Time.timeScale;
		
		GameState.iCurrentState = GameState.GAMESTATE_PAUSED;

	}
	
	/// <summary>
	/// Pairs with OnTutorialResume, which puts back exactly the values saved here.
	/// </summary>
	public void OnTutorialPause(){
		oldTimeScale = Time.timeScale;
		oldFixedDeltaTime = Time.fixedDeltaTime;
		
		Time.timeScale = 0;
		Time.fixedDeltaTime = Time.fixedDeltaTime * Time.timeScale;
		
		GameState.iCurrentState = GameState.GAMESTATE_PAUSED;
	}
	
	public void OnTutorialResume(){
		Time.timeScale = oldTimeScale;
		Time.fixedDeltaTime = oldFixedDeltaTime;
		GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
		GameEventManager.TriggerGameResume();
	}
	
	/// <summary>
	/// Time is not restored here: OnPauseDismissFinished does that when it finds the RESUMED state
	/// set below.
	/// </summary>
	public void OnContinueButtonClick(){
		if(gamegui != null){
			gamegui.DismissPausePanel();
		}else{
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
			gamegui.DismissPausePanel();
		}
		GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
		GameEventManager.TriggerGameResume();

	}
	
	/// <summary>
	/// Marks the run OVER so that OnPauseDismissFinished, on seeing that state, resets time and
	/// reloads EndlessScene.
	/// </summary>
	public void OnRestartButtonClick(){
        Debug.Log("OnRestartButtonClick");
		if(gamegui != null){
			gamegui.DismissPausePanel();
		}else{
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
			gamegui.DismissPausePanel();
		}
		GameState.iCurrentState = GameState.GAMESTATE_OVER;
	}
	

	/// <summary>
	/// Raising GameOver runs this instance's GameOver handler among any others, which shows the
	/// reborn panel again after the half-second real-time wait.
	/// </summary>
	public void OnReplayBtnClick(){
        Debug.Log("OnReplayBtnClick");
		if(gamegui != null){
			gamegui.DismissRebornPanel();
		}else{
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
			gamegui.DismissRebornPanel();
		}
		GameState.iCurrentState = GameState.GAMESTATE_OVER;
		GameEventManager.TriggerGameOver();
	}

	/// <summary>
	/// Paid revivals left in this scene instance; only OnRebornPaySucess lowers it, while free and
	/// trial revivals leave it unchanged.
	/// </summary>
	int maxRebornCount = 3;
	public void OnRebornBtnClick(){
		SoundManager.PlaySfxClickButton();
		Debug.Log("OnRebornBtnClick");
		
		// Only exactly 0 ends the run here, whereas GameReborn also ends it on negative values.
		if(maxRebornCount==0){
			OnGameSceneReplayClick();
			return;
		}
		
		// Revival is bought through AnyPaySDK; the two strings carry this class name and the names
		// of the success and failure methods below.
		AnyPaySDK.PayToolkit api = AnyPaySDK.PayToolkit.GetInstance ();
		api.Pay(AnyPaySDK.ProductName.Reborn, "GameLogic|OnRebornPaySucess|105",
		        "GameLogic|OnRebornPayFailed|105");
	}

	/// <summary>
	/// Counts the purchase in GameData.rebornPurchasePerGame and spends one of maxRebornCount; e.g.
	/// after three successes the count is 0, and both GameReborn and OnRebornBtnClick send the
	/// player down the result path.
	/// </summary>
	public void OnRebornPaySucess() {
			if(gamegui != null){
				gamegui.DismissRebornPanel();
			}else{
				gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
				gamegui.DismissRebornPanel();
			}
			
			OnRebornDismissFinished();
			GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
			GameEventManager.TriggerGameResume();
			GameData.rebornPurchasePerGame++;
			StartCoroutine(platformManager.GetComponent<PlatformGenerator>().RunnerReborn(null));
			Debug.Log("OnRebornPaySucess"+GameData.rebornPurchasePerGame);
			maxRebornCount--;
	}

	/// <summary>
	/// Revives without touching maxRebornCount and flags the run with GameState.isFreeRebornPlay.
	/// </summary>
	public void OnFreeRebornBtnClick(){
		
		if(gamegui != null){
			gamegui.DismissRebornPanel();
		}else{
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
			gamegui.DismissRebornPanel();
		}
		OnRebornDismissFinished();
		GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
		GameEventManager.TriggerGameResume();
		
		StartCoroutine(platformManager.GetComponent<PlatformGenerator>().RunnerReborn(null));
		//you are on freeRebornPlay
		GameState.isFreeRebornPlay = true;
	}

	public void OnTrailRebornBtnClick(){
		
		if(gamegui != null){
			gamegui.DismissRebornPanel();
		}else{
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
			gamegui.DismissRebornPanel();
		}
		OnRebornDismissFinished();
		GameState.iCurrentState = GameState.GAMESTATE_RESUMED;
		GameEventManager.TriggerGameResume();
		
		// Swaps in a fresh Characters/Wlw runner: the old runner is removed before the new one is
		// set and marked not over. If the prefab is missing, only a warning is logged, and the
		// delayed revival below still runs.
		Object prefab = Resources.Load("Characters/Wlw");
		if (prefab != null){
			GameObject go = (GameObject)Instantiate(prefab);
			prefab = null;
			
			platformManager.GetComponent<PlatformGenerator>().RemoveRunner();
			platformManager.GetComponent<PlatformGenerator>().SetRunner(go);
			go.GetComponent<ActionCtrl>().SetGameOver(false);
			Debug.Log("InitCharacter " + name);
		}else{
			Debug.LogWarning("Character prefab which is named " +  name + " can be found.");
		}
		StartCoroutine(reborne());

	}
	
	/// <summary>
	/// Waits one scaled second after time is restored, then revives as Wlw; the player's character
	/// is kept as the pre-switch character before index 5 becomes the current one.
	/// </summary>
	IEnumerator reborne()
	{
		yield return new WaitForSeconds(1f);
		StartCoroutine(platformManager.GetComponent<PlatformGenerator>().RunnerReborn("Wlw"));
		GameState.isTrailPlay = true;
		GameState.iCharacterBeforeSwitch = GameState.iCurrentCharacter;
		GameState.iCurrentCharacter = 5;
	}

	/// <summary>
	/// The failure text is ignored; a failed purchase ends the run the same way as running out of
	/// revivals.
	/// </summary>
	public void OnRebornPayFailed(string param) {
		OnGameSceneReplayClick();
	}
	/// <summary>
	/// Unlike OnReplayBtnClick, marks the run OVER without raising the GameOver event.
	/// </summary>
	public void OnRebornButtonClick(){
		Debug.Log("OnRestartButtonClick");
		if(gamegui != null){
			gamegui.DismissRebornPanel();
		}else{
			gamegui = GameObject.Find("/GameGUI").GetComponent(typeof(GameGUI)) as GameGUI;
			gamegui.DismissRebornPanel();
		}
		GameState.iCurrentState = GameState.GAMESTATE_OVER;
	}

	public void OnRebornDismissFinished(){OnPauseDismissFinished();}
	/// <summary>
	/// Acts on the state current at call time: RESUMED restores the saved time settings; OVER sets
	/// timeScale to 1, rescales fixedDeltaTime by 1/oldTimeScale, drops all event handlers and
	/// reloads EndlessScene. Any other state leaves time untouched.
	/// </summary>
	public void OnPauseDismissFinished(){
		if(GameState.iCurrentState == GameState.GAMESTATE_RESUMED){
			//resume the game
			Time.timeScale = oldTimeScale;
			Time.fixedDeltaTime = oldFixedDeltaTime;
			
			gamegui.DisableRebornPanel();
		}else if(GameState.iCurrentState == GameState.GAMESTATE_OVER){
			// E.g. oldTimeScale 0.5 and oldFixedDeltaTime 0.01 give fixedDeltaTime 0.02, the step
			// that matches timeScale 1.
			float timeScaleRevert = 1 / oldTimeScale;
			Time.timeScale = 1;
			Time.fixedDeltaTime = timeScaleRevert * oldFixedDeltaTime;
			
			Debug.Log("time scale" + Time.timeScale + "fixedDeltaTime:" +  Time.fixedDeltaTime);
			
			GameEventManager.UnregisterAll();
			
			Application.LoadLevel("EndlessScene");
		}
	}
	public void OnMainMenuClick(){
		Application.LoadLevel("MainMenu");
	}

	public void OnMainScenePlayClick(){
		GameState.iCurrentScreenId = GameState.GAMESCREEN_GAME;	
		// Clearing isAdventureMode makes OnGameSceneReplayClick take the ResultScene path instead
		// of AdvenResultScene.
		GameState.isAdventureMode = false;
		Application.LoadLevel("Loading");		
		GameState.preloadLevelName = "EndlessScene";
	}

	public void OnGameSceneReplayClick(){
		if (GameState.isAdventureMode) {
			SoundManager.PlaySfxClickButton();
			// Both branches reset time to normal speed before leaving, using the same
			// 1/oldTimeScale rescale as OnPauseDismissFinished.
			float timeScaleRevert = 1 / oldTimeScale;
			Time.timeScale = 1;
			Time.fixedDeltaTime = timeScaleRevert * oldFixedDeltaTime;

			GameState.isAdventrueLevelDone = false;
			Application.LoadLevel ("AdvenResultScene");
		} else {
			SoundManager.PlaySfxClickButton();
			float timeScaleRevert = 1 / oldTimeScale;
			Time.timeScale = 1;
			Time.fixedDeltaTime = timeScaleRevert * oldFixedDeltaTime;
			
			Dictionary<string,object> data = new System.Collections.Generic.Dictionary<System.String, System.Object>();
			data.Add("dismiss","reborn");
			TalkingDataGA.OnEvent("closereborn", data);
			// Invoke counts scaled time, which elapses here because timeScale was just set to 1;
			// GameSceneTanchu then loads ResultScene after 0.1 s.
			Invoke("GameSceneTanchu",0.1f);
		}
	}
	
	public void GameSceneTanchu()
	{
		GameState.iCurrentScreenId = GameState.GAMESCREEN_RESULT;
		Application.LoadLevel("ResultScene");
	}

	public void OnGameSceneMenuBtnClick(){
		// The coroutine waits 0.1 scaled seconds, which can elapse only because the lines after it
		// set timeScale back to 1 in the same call.
		StartCoroutine(GameSceneMainMenuClickEx());
		SoundManager.PlaySfxClickButton();
		float timeScaleRevert = 1 / oldTimeScale;
		Time.timeScale = 1;
		Time.fixedDeltaTime = timeScaleRevert * oldFixedDeltaTime;
		
		Debug.Log("time scale" + Time.timeScale + "fixedDeltaTime:" +  Time.fixedDeltaTime);
		
		GameEventManager.UnregisterAll();
	}

	IEnumerator GameSceneMainMenuClickEx()
	{
		yield return new WaitForSeconds(0.100f);
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;	
		Application.LoadLevel("Loading");		
		GameState.preloadLevelName = "MainScene";

	}

	public void OnPlayClick(){
		// Awake of a GameLogic in the loaded scene overwrites this with its own Inspector value.
		GameState.iCurrentScreenId = GameState.GAMESCREEN_STREET;
		Application.LoadLevel("EndlessScene");
}

	public void OnMarketButtonClick(){
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		MainSceneUI.bShopFromJiesuan = true;
		Application.LoadLevel("MainScene");		
	}

	public void OnSettingButtonClick(){
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		Application.LoadLevel("MainScene");
		
	}

	public void OnConfirmButtonClick(){
		GameState.iCurrentScreenId = GameState.GAMESCREEN_MAIN;
		Application.LoadLevel("MainScene");

	}

	public void OnUpgradeButtonClick(){
	}
	
	/// <summary>
	/// Each of these handlers spawns one fixed prefab regardless of GameState.iCurrentCharacter,
	/// then hides the character panel; InitCharacter raises GameStart once the prefab is placed.
	/// </summary>
	public void onDaiDaiClick()
	{
		StartCoroutine(InitCharacter("Slowpoke"));
		Runner.id="Slowpoke";
		gamegui.ShowHideCharactorPanel(false);
	}
	public void onCrqClick()
	{
		StartCoroutine(InitCharacter("StrongPig"));
		Runner.id="StrongPig";
		gamegui.ShowHideCharactorPanel(false);
	}
	public void onTeacherClick()
	{
		StartCoroutine(InitCharacter("Teacher"));
		Runner.id="Teacher";
		gamegui.ShowHideCharactorPanel(false);
	}
	public void onZZXClick()
	{
		StartCoroutine(InitCharacter("GGBond"));
		Runner.id="GGBond";
		gamegui.ShowHideCharactorPanel(false);
	}
	public void onBobiClick()
	{
		StartCoroutine(InitCharacter("Bobe"));
		Runner.id="Bobe";
		gamegui.ShowHideCharactorPanel(false);
	}
	public void onFeifeiClick()
	{
		StartCoroutine(InitCharacter("Feifei"));
		Runner.id="Feifei";
		gamegui.ShowHideCharactorPanel(false);
	}
	
	void OnTransitionComplete(){
		Debug.Log("recieve message from EMTransition");
	}
	
	void GameTransitionComplete(){
		Debug.Log("GameTransitionComplete from EMTransition");
	}
	
	/// <summary>
	/// Loads Characters/&lt;name&gt; from Resources and places it at
	/// RunnerPosConfig.dungeonStartPos; the yield lets the caller set Runner.id before GameStart is
	/// raised. A missing prefab logs a warning, and GameStart is not raised here.
	/// </summary>
	private IEnumerator InitCharacter(string name)
	{
		Object prefab = Resources.Load("Characters/" + name);
		if (prefab != null)
		{
			GameObject go = (GameObject)Instantiate(prefab);
			go.transform.position = RunnerPosConfig.dungeonStartPos;
			yield return new WaitForSeconds(0.0f);
			GameEventManager.TriggerGameStart();
			prefab = null;
			Debug.Log("InitCharacter " + name);
		}
		else
		{
			Debug.LogWarning("Character prefab which is named " +  name + " can be found.");
		}
	}
}
