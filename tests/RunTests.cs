using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The run scenes (issue 7): loading, a run's start and its track, the HUD, the controls, pause,
/// death and revive, and the stretches that the track's events start. The runner has no physics
/// here: the tests move its transform as the engine's physics would.
/// </summary>
public class RunTests : GameTest
{
	static GameObject RunnerGo() { return GameObject.FindWithTag(TagManager.Runner); }
	static Runner Runner() { return RunnerGo().GetComponent<Runner>(); }
	static GameGUI Gui() { return GameObject.Find("GameGUI").GetComponent<GameGUI>(); }

	// The track pieces under PlatformManager, as "name@x".
	static string[] Pieces()
	{
		return GameObject.Find("/PlatformManager").transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)"))
			.Select(t => t.name.Replace("(Clone)", "") + "@" + t.position.x).ToArray();
	}

	static void MoveTo(float x)
	{
		for (float p = RunnerGo().transform.position.x; p < x; EngineLoop.Frame())
		{
			p = Mathf.Min(p + 2, x);
			RunnerGo().transform.position = new Vector3(p, 0, 1);
		}
	}

	static void Die()
	{
		Runner().lifeHP = 0;
		EngineLoop.Run(1);
	}

	static void Start(string scene, int character, bool adventure = false)
	{
		GameState.isAdventureMode = adventure;
		GameState.isEndlessInAdventrue = GameState.isTutorialMode = GameState.isTrailPlay = GameState.isFreeRebornPlay = false;
		GameState.iCurrentCharacter = character;
		Load(scene);
		EngineLoop.Frame();
	}

	[Fact]
	public void LoadingShowsATipAndItsProgressThenOpensThePreloadedScene()
	{
		GameState.preloadLevelName = "MainScene";
		Load("Loading");
		Assert.Contains(Label("tipsLabel").Substring(3), LoadLevelAsync.tipscontent);
		EngineLoop.Run(1);
		Assert.Equal("努力加载中...32%", Label("tipProgress"));
		Assert.Equal(0.32f, Obj("progressBar").GetComponent<UISlider>().value, 3);
		EngineLoop.Run(1);
		Assert.Equal("MainScene", EngineLoop.SceneName);
	}

	[Fact]
	public void EndlessRunSpawnsTheCharacterAndBuildsTheTrackAsTheRunnerMovesOn()
	{
		Start("EndlessScene", 1);
		Assert.Equal("Feifei(Clone)", RunnerGo().name);
		Assert.Equal("Feifei", global::Runner.id);
		Assert.Equal(GameState.GAMESTATE_STARTED, GameState.iCurrentState);
		Assert.Matches(@"^endless[1-4]@0$", Assert.Single(Pieces()));
		EngineLoop.Run(2);
		Assert.Single(Pieces());

		MoveTo(11);
		Assert.Matches(@"^endless(1[1-9]|2\d|30)@20$", Pieces()[1]);
		int scene = GameState.iCurrentGameScene;
		MoveTo(109);
		Assert.EndsWith("@100", Pieces().Last());
		Assert.Equal(scene, GameState.iCurrentGameScene);
		// The first order (three easy pieces, a transformation and a blood-bottle piece) is used up:
		// another scene, and difficulty 2 draws from the middle pieces.
		MoveTo(111);
		Assert.NotEqual(scene, GameState.iCurrentGameScene);
		Assert.Matches(@"^endless(3[1-9]|4\d|50)@120$", Pieces().Last());
	}

	[Fact]
	public void AnAdventureLevelBuildsItsOwnPieces()
	{
		AdventureLevelData.SetLevel(3, 2);
		Start("NewGuanka", 2, true);
		Assert.Equal("Bobe(Clone)", RunnerGo().name);
		Assert.Equal(new[] { "guanqia03-1@0" }, Pieces());
		MoveTo(11);
		Assert.Equal(new[] { "guanqia03-1@0", "guanqia03-2@20" }, Pieces());
		MoveTo(31);
		Assert.Equal("guanqia03-3@40", Pieces().Last());
		Assert.Equal(2, GameState.iCurrentGameScene);
		MoveTo(55);
		Assert.Equal(new[] { "guanqia03-3@40" }, Pieces());
	}

	[Fact]
	public void TheTutorialLoopsUntilATipIsReadThenBuildsItsNextStep()
	{
		GameState.isAdventureMode = GameState.isTutorialMode = true;
		GameState.isEndlessInAdventrue = false;
		GameState.iCurrentCharacter = 0;
		Load("EndlessScene");
		EngineLoop.Frame();
		Assert.Equal(new[] { "start@0" }, Pieces());
		MoveTo(31);
		Assert.Matches(@"^xunhuan_\d+@20,xunhuan_\d+@40$", string.Join(",", Pieces().Skip(1)));

		GameEventManager.TriggerShowTutorial(1);
		EngineLoop.Frame();
		Assert.Equal(0, Time.timeScale);
		Assert.Equal(TutorialConfig.GetTips(1)[0], Label("Tutorial Tip Widget(Clone)/Label"));
		for (int i = 0; i < TutorialConfig.GetTips(1).Length; i++)
			Click("Tutorial Tip Widget(Clone)");
		Assert.False(Shown("Tutorial Tip Widget(Clone)"));
		Assert.Equal(1, Time.timeScale);
		MoveTo(51);
		Assert.Equal("tutor_1@60", Pieces().Last());

		GameEventManager.TriggerEndTutorialLoop(5);
		EngineLoop.Frame();
		Assert.False(GameState.isTutorialMode);
		Assert.Equal(2, GameData.iCurrentMaxGuanka);
		Assert.Equal("Loading", EngineLoop.SceneName);
		Assert.Equal("NewGuanka", GameState.preloadLevelName);
	}

	[Fact]
	public void TheHudShowsScoreDistanceAndLife()
	{
		Start("EndlessScene", 0);
		var lolipop = new GameObject("Lolipop");
		lolipop.AddComponent<Lolipop>();
		lolipop.SendMessage("OnTriggerEnter", RunnerGo().collider);
		MoveTo(15);
		Runner().lifeHP = 40;
		EngineLoop.Frame();
		Assert.Equal("000100", Label("GameGUI/scoreGo"));
		Assert.Equal("150 m", Label("distanceGo/Score"));
		Assert.Equal(0.4f, Obj("GameGUI/lifeProgressBar").GetComponent<UISlider>().value, 2);
	}

	[Fact]
	public void TheHudOfAnAdventureLevelShowsGemAndMonsterBarsAndTheLevelTip()
	{
		AdventureLevelData.SetLevel(3, 2);
		Start("NewGuanka", 0, true);
		Assert.Equal("0/200", Label("Gem Bar/Score"));
		GameData.MonsterNum = 4;
		EngineLoop.Frame();
		Assert.Equal("4/18", Label("Monster Bar/Score"));
		Assert.Equal("[b]收集[ffff00]200个[-]宝石[/b]", Label("Tip Container/NormalGroup/Gem/Label"));
		Assert.Equal("[b]击杀[ffff00]18只[-]怪物[/b]", Label("Tip Container/NormalGroup/Monster/Label"));
		Assert.False(Shown("GameGUI/distanceGo"));
		Assert.False(Shown("GameGUI/scoreGroup"));
	}

	[Fact]
	public void ARunStartsWithItsOwnTallies()
	{
		GameData.GoldSum = 900;
		GameData.LolipopPerGame = GameData.GemPerGame = GameData.MonsterNum = GameData.jump2CountPerGame = GameData.powerupCollectPerGame = 9;
		Start("EndlessScene", 0);
		Assert.Equal("000000", Label("GameGUI/scoreGo"));
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, new[] { GameData.LolipopPerGame, GameData.GemPerGame, GameData.MonsterNum, GameData.jump2CountPerGame, GameData.powerupCollectPerGame });
	}

	[Fact]
	public void JumpAndAttackButtonsShowTheirPressAlsoOnTheBossPanel()
	{
		Start("EndlessScene", 0);
		Call("GameGUI", "ChangeAttackBtnState", true);
		Assert.Equal("attack2", Gui().attackBtn.spriteName);
		Assert.Equal(136, Gui().attackBtn.width);
		Call("GameGUI", "ChangeAttackBtnState", false);
		Assert.Equal("attack", Gui().attackBtn.spriteName);
		Assert.Equal(145, Gui().attackBtn.height);

		GameEventManager.TriggerEnterBossMode();
		EngineLoop.Frame();
		Call("GameGUI", "ChangeJumpBtnState", true);
		Assert.Equal("jump2", Gui().jumpBtn.spriteName);
		Assert.Equal("jump2", Sprite("Boss Panel(Clone)/Jump Button"));
		Call("GameGUI", "ChangeJumpBtnState", false);
		Assert.Equal("jump", Sprite("Boss Panel(Clone)/Jump Button"));
	}

	[Fact]
	public void TheBloodBottleHealsCoolsDownAndOffersThePowerPackWhenOut()
	{
		PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
		Start("EndlessScene", 0);
		Runner().lifeHP = 50;
		Call("GameGUI", "OnXuepingBtnClick");
		Assert.Equal(80f, Runner().lifeHP, 0);
		Assert.Equal(0, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
		Assert.Equal(1, GameData.xuepingUsePerGame);
		Call("GameGUI", "OnXuepingBtnClick");
		Assert.False(Shown("Libao Power Panel(Clone)"));
		Assert.Equal(0.996f, Obj("xuepingNode/gray").GetComponent<UISprite>().fillAmount, 4);

		EngineLoop.Run(17);
		Call("GameGUI", "OnXuepingBtnClick");
		Assert.Equal("libao_" + LibaoAttribute.LIBAO_POWERUPS, Sprite("Libao Power Panel(Clone)/Libao 0"));
		Assert.Equal(0, Time.timeScale);
		Assert.False(Shown("GameGUI/pausePanel"));
		Click("Libao Power Panel(Clone)/Close Button");
		EngineLoop.Run(5);
		Assert.False(Shown("Libao Power Panel(Clone)"));
		Assert.Equal(1, Time.timeScale);

		// bought (paid in test mode): the pack's five blood bottles and five clear-enemy items
		AnyPaySDK.PayToolkit.GetInstance().test_pay = true;
		Call("GameGUI", "OnXuepingBtnClick");
		Click("Libao Power Panel(Clone)/Buy Button");
		Assert.True(LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS).owned);
		Assert.Equal(5, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
		Assert.Equal(5, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
	}

	[Fact]
	public void TheTransformationButtonClearsTheEnemiesOncePerCoolDown()
	{
		PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 2);
		int cleared = 0;
		Start("EndlessScene", 0);
		GameEventManager.ClearFullScreenEnemy += () => cleared++;
		Call("GameGUI", "OnBianshenBtnClick");
		Call("GameGUI", "OnBianshenBtnClick");
		Assert.Equal(1, cleared);
		Assert.Equal(1, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
		Assert.Equal(1, GameData.clearUsePerGame);
		EngineLoop.Run(17);
		Call("GameGUI", "OnBianshenBtnClick");
		Assert.Equal(2, cleared);
		Assert.Equal(0, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
		Die();
		Call("GameGUI", "OnBianshenBtnClick");
		Assert.Equal(2, cleared);
	}

	[Fact]
	public void TheSoundButtonsSwitchMusicAndEffects()
	{
		SoundManager.bEnableMusic = SoundManager.bEnableSfx = true;
		Start("EndlessScene", 0);
		Call("GameGUI", "OnSoundBtnClick");
		Call("GameGUI", "OnSfxBtnClick");
		Assert.False(SoundManager.bEnableMusic || SoundManager.bEnableSfx);
		Assert.Equal("gameui_btn_sound_off", Sprite("PausePanel/Sound Button"));
		Assert.Equal("gameui_btn_sfx_off", Sprite("PausePanel/Sfx Button"));
		Call("GameGUI", "OnSoundBtnClick");
		Assert.Equal("gameui_btn_sound_on", Sprite("PausePanel/Sound Button"));
	}

	[Fact]
	public void PauseStopsTimeAndContinueBringsItBackAfterTheCountdown()
	{
		Start("EndlessScene", 0);
		Call("GameLogic", "OnPauseButtonClick");
		Assert.True(Shown("GameGUI/pausePanel"));
		float life = Runner().lifeHP;
		EngineLoop.Run(1);
		Assert.Equal(life, Runner().lifeHP);
		Call("GameGUI", "OnContinueBtnClick");
		Assert.False(Shown("GameGUI/pausePanel"));
		EngineLoop.Run(4);
		Assert.Equal(0, Time.timeScale);
		EngineLoop.Run(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Assert.True(Runner().lifeHP < life);
	}

	[Fact]
	public void RestartReloadsTheRunAndTheMenuGoesThroughLoadingToTheMainScene()
	{
		Start("EndlessScene", 0);
		GameObject logic = Obj("GameLogic");
		Call("GameLogic", "OnPauseButtonClick");
		Call("GameLogic", "OnRestartButtonClick");
		EngineLoop.Run(5);
		Assert.True(logic == null);
		Assert.Equal("EndlessScene", EngineLoop.SceneName);
		Assert.Equal(1, Time.timeScale);

		EngineLoop.Frame();
		Call("GameLogic", "OnPauseButtonClick");
		Call("GameGUI", "OnMainBtnClick");
		EngineLoop.Run(0.2f);
		Assert.Equal("Loading", EngineLoop.SceneName);
		Assert.Equal("MainScene", GameState.preloadLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Theory]
	[InlineData(0f, 0f, "LessHP")]
	[InlineData(50f, -2f, "Fall")]
	public void DeathOffersTheRevive(float life, float y, string cause)
	{
		Start("EndlessScene", 0);
		Runner().lifeHP = life;
		RunnerGo().transform.position = new Vector3(0, y, 1);
		EngineLoop.Run(0.4f);
		Assert.True(Runner().IsStated(RunnerState.Dead));
		Assert.False(RunnerGo().GetComponent<ActionCtrl>().CanTap);
		Assert.Equal(cause, GameState.strDieCause);
		Assert.False(Shown("GameGUI/rebornPanel"));
		EngineLoop.Run(0.2f);
		Assert.True(Shown("rebornPanel/FreeRebornContent"));
	}

	[Fact]
	public void TheFreeReviveRevivesOnceThenTheNextDeathEndsTheRun()
	{
		Start("EndlessScene", 0);
		MoveTo(31);
		Die();
		Call("GameLogic", "OnFreeRebornBtnClick");
		EngineLoop.Run(2);
		Assert.False(Runner().IsStated(RunnerState.Dead));
		Assert.True(RunnerGo().GetComponent<ActionCtrl>().CanTap);
		Assert.InRange(Runner().lifeHP, 67f, 70f);
		Assert.Equal(1, Time.timeScale);
		Die();
		Assert.Equal("ResultScene", EngineLoop.SceneName);
		Assert.False(GameState.isFreeRebornPlay);
	}

	[Fact]
	public void AnUnpaidReviveWaitsAndAFailedPaymentGoesOnToTheResult()
	{
		GameData.iShowFreeReborn = GameData.iShowFreeWuling = 1;
		AdventureLevelData.SetLevel(1, 1);
		Start("NewGuanka", 0, true);
		Die();
		Assert.True(Shown("rebornPanel/RebornContent"));
		Call("GameLogic", "OnRebornBtnClick");
		EngineLoop.Run(2);
		Assert.True(Runner().IsStated(RunnerState.Dead));
		Call("GameLogic", "OnRebornPayFailed", "105");
		Assert.Equal("AdvenResultScene", EngineLoop.SceneName);
		Assert.False(GameState.isAdventrueLevelDone);
	}

	[Fact]
	public void PaidRevivesRunOutAfterThreeAndThenGoOnToTheResult()
	{
		GameData.iShowFreeReborn = GameData.iShowFreeWuling = 1;
		Start("EndlessScene", 0);
		AnyPaySDK.PayToolkit.GetInstance().test_pay = true;
		for (int i = 1; i <= 3; i++)
		{
			Die();
			Call("GameLogic", "OnRebornBtnClick");
			EngineLoop.Run(2);
			Assert.False(Runner().IsStated(RunnerState.Dead));
			Assert.Equal(i, GameData.rebornPurchasePerGame);
		}
		// With no paid revive left, the next death skips the offer.
		Die();
		Assert.Equal("ResultScene", EngineLoop.SceneName);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
	}

	[Fact]
	public void TheTrialReviveRunsOnAsWlwAndTheResultRestoresThePlayersCharacter()
	{
		GameData.iShowFreeReborn = 1;
		Start("EndlessScene", 2);
		MoveTo(31);
		Die();
		Assert.True(Shown("rebornPanel/TrailContent"));
		Call("GameLogic", "OnTrailRebornBtnClick");
		EngineLoop.Run(3);
		Assert.Equal("Wlw(Clone)", RunnerGo().name);
		Assert.False(Runner().IsStated(RunnerState.Dead));
		Assert.Equal(5, GameState.iCurrentCharacter);
		Die();
		Assert.Equal("ResultScene", EngineLoop.SceneName);
		Assert.Equal(2, GameState.iCurrentCharacter);
		Assert.False(GameState.isTrailPlay);
	}

	[Fact]
	public void TheQteStretchReplacesTheTrackAndPromptsUntilItEnds()
	{
		Start("EndlessScene", 0);
		MoveTo(31);
		GameEventManager.TriggerEnterQteMode();
		GameEventManager.TriggerReplacePlatform();
		EngineLoop.Frame();
		Assert.Equal(new[] { "qte@31" }, Pieces());
		Assert.False(Shown("GameGUI/jumpBtn"));
		EngineLoop.Run(1);
		Click("Qte Panel(Clone)/Qte Button");
		Assert.Equal(100f, GameData.GoldSum);
		MoveTo(45);
		Assert.Equal("qte@51", Pieces().Last());
		EngineLoop.Run(4);
		Assert.False(Shown("Qte Panel(Clone)"));
		Assert.True(Shown("GameGUI/jumpBtn"));
		MoveTo(65);
		Assert.StartsWith("endless", Pieces().Last());
	}

	[Fact]
	public void TheBossStretchAndTheForcedTransformationThatFollowsIt()
	{
		PlayerConfig.GetCharacter(0).isWulingUnLock = true;
		Start("EndlessScene", 0);
		MoveTo(31);
		GameEventManager.TriggerEnterBossMode();
		EngineLoop.Frame();
		Assert.True(Shown("Boss Panel(Clone)"));
		Assert.False(Shown("GameGUI/pauseBtn"));
		MoveTo(51);
		Assert.Equal("qte@60", Pieces().Last());
		GameEventManager.TriggerExitBossMode();
		EngineLoop.Run(2);
		Assert.False(Shown("Boss Panel(Clone)"));
		Assert.True(Shown("GameGUI/pauseBtn"));
		Assert.Equal(1, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_BOSS).currentCount);

		string trunk = new[] { "Forest", "Desert", "Dungeon", "Palace", "Palaceoutside", "Snow" }[GameState.iCurrentGameScene - 1] + "Trunk";
		Call("GameGUI", "OnShapeShiftBtnClick");
		Assert.False(Shown("GameGUI/Shapeshift Button"));
		EngineLoop.Run(2.1f);
		Assert.Equal(new[] { trunk + "@50.5" }, Pieces());
		MoveTo(65);
		Assert.StartsWith("endless", Pieces().Last());
	}
}
