/*
 * Each test starts a scene through Start or the menus, then steps EngineLoop frames and reads
 * scene objects and the static GameData and GameState tallies. Play stands in for a player: it
 * clicks tutorial tips away and taps attack whenever a RoadBlock or SimpleMonster is close ahead.
 * Die lets frames pass with no input until life runs out. Pieces reports the track as names with x
 * positions, which the tests use to follow what is built and removed. Start clears the mode flags
 * that other tests set, since those flags are static.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// The run scenes: loading, a run's start and its track, the runner as the physics moves it and the
/// touch screen drives it, what it meets, the HUD, pause, death and revive, and the stretches of the
/// track (boss, QTE, shape-shift, tutorial, the end of an adventure level).
/// </summary>
public class RunTests : GameTest
{
	// The touch screen's halves: attack on the left, jump on the right (the default operation).
	static readonly Vector2 Left = new Vector2(320, 100), Right = new Vector2(960, 100);

	/// <summary>
	/// The runner is found by its tag on each call, so it follows the runner when it is replaced,
	/// as it is by the trial revive.
	/// </summary>
	static GameObject RunnerGo() { return GameObject.FindWithTag(TagManager.Runner); }
	static Runner Runner() { return RunnerGo().GetComponent<Runner>(); }

	// The track pieces under PlatformManager, as "name@x".
	static string[] Pieces()
	{
		// Only clones count. Each is reported by its name without the suffix plus its x position,
		// so a clone named endless3(Clone) at x 20 gives endless3@20. In these tests the pieces
		// are 20 units apart.
		return GameObject.Find("/PlatformManager").transform.Cast<Transform>().Where(t => t.name.EndsWith("(Clone)"))
			.Select(t => t.name.Replace("(Clone)", "") + "@" + t.position.x).ToArray();
	}

	static void Finger(Vector2 at, float hold = 0)
	{
		// The sequence is down, hold for the given seconds, one frame for the press to be read,
		// then up and one more frame for the release. With a hold of 0 this is a tap lasting one
		// frame.
		FingerGestures.FingerDown(0, at);
		EngineLoop.Run(hold);
		EngineLoop.Frame();
		FingerGestures.FingerUp(0, at);
		EngineLoop.Frame();
	}

	static bool EnemyAhead(float within)
	{
		float x = RunnerGo().transform.position.x;
		// An enemy counts only if it is strictly ahead of the runner and closer than the given
		// distance. A RoadBlock or SimpleMonster level with the runner, or behind it, does not
		// count.
		return Object.FindObjectsOfType<MonoBehaviour>().Any(m => (m is RoadBlock || m is SimpleMonster) && m.transform.position.x > x && m.transform.position.x < x + within);
	}

	// A player: reads each tutorial tip through and attacks what comes at the runner, until the
	// condition holds or a minute has gone by.
	static void Play(Func<bool> until)
	{
		// Play runs at most 1800 frames. In a frame where a tip is found, the tip is clicked and
		// no attack is tapped; down and up within the same frame make an attack tap.
		for (int i = 0; i < 1800 && !until(); i++)
		{
			GameObject tip = EngineLoop.Lookup("Tutorial Tip Widget(Clone)");
			if (tip != null) tip.SendMessage("OnClick", null);
			else if (RunnerGo() != null && EnemyAhead(2.5f))
			{
				FingerGestures.FingerDown(0, Left);
				FingerGestures.FingerUp(0, Left);
			}
			EngineLoop.Frame();
		}
	}

	// Runs on without a hand on the screen until the runner is dead (its life runs out).
	static void Die()
	{
		// After death a further second passes, enough for the revive panel, which appears 0.6 s
		// after death.
		for (int i = 0; i < 1800 && !Runner().IsStated(RunnerState.Dead); i++)
			EngineLoop.Frame();
		EngineLoop.Run(1);
	}

	static void Start(string scene, int character, bool adventure = false)
	{
		// All mode flags are reset because they are static and outlive a test. One frame is run
		// after loading before the test reads the scene.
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
		// The tip label carries three characters before the tip text, so the rest must be one of
		// the known tips. After 1 s the bar reads 32%, and by 2 s the preloaded MainScene is open.
		Assert.Contains(Label("tipsLabel").Substring(3), LoadLevelAsync.tipscontent);
		EngineLoop.Run(1);
		Assert.Equal("努力加载中...32%", Label("tipProgress"));
		Assert.Equal(0.32f, Obj("progressBar").GetComponent<UISlider>().value, 3);
		EngineLoop.Run(1);
		Assert.Equal("MainScene", EngineLoop.SceneName);
	}

	[Fact]
	public void AnEndlessRunMovesOnByItselfTakingTheLolipopsOnTheWay()
	{
		Start("EndlessScene", 1);
		Assert.Equal("Feifei(Clone)", RunnerGo().name);
		// At the start there is exactly one piece, one of endless1 to endless4, at x 0. At 2.2 s a
		// second piece, one of endless11 to endless30, is at x 20.
		Assert.Matches(@"^endless[1-4]@0$", Assert.Single(Pieces()));
		EngineLoop.Run(2);
		// Three lollipops, each 100 and feifei's 5% at level 1.
		Assert.Equal("000315", Label("GameGUI/scoreGo"));
		Assert.Equal(3, GameData.LolipopPerGame);
		Assert.Equal("100 m", Label("distanceGo/Score"));
		Assert.Equal(0.96f, Obj("GameGUI/lifeProgressBar").GetComponent<UISlider>().value, 2);
		EngineLoop.Run(0.2f);
		Assert.Matches(@"^endless(1[1-9]|2\d|30)@20$", Pieces()[1]);

		int scene = GameState.iCurrentGameScene;
		Play(() => RunnerGo().transform.position.x > 91);
		// Past x 91 only the pieces at 80 and 100 are left, so passed pieces are removed, and the
		// scene has not changed yet.
		Assert.Equal(new[] { 80, 100 }, Pieces().Select(p => int.Parse(p.Split('@')[1])));
		Assert.Equal(scene, GameState.iCurrentGameScene);
		// The first order (three easy pieces, a transformation and a blood-bottle piece) is used up:
		// another scene, and difficulty 2 draws from the middle pieces.
		Play(() => RunnerGo().transform.position.x > 111);
		// Past x 111 the scene has changed, and the new piece at 120 is one of endless31 to
		// endless50.
		Assert.NotEqual(scene, GameState.iCurrentGameScene);
		Assert.Matches(@"^endless(3[1-9]|4\d|50)@120$", Pieces().Last());
	}

	[Fact]
	public void FingersJumpOnceMoreInTheAirAttackAndGlideButNotOnThePauseButton()
	{
		Start("EndlessScene", 0);
		EngineLoop.Run(1);
		// Held for 0.2 s, the jump button shows its pressed sprite. On release it returns to
		// normal and the runner is above y 1.
		FingerGestures.FingerDown(0, Right);
		EngineLoop.Run(0.2f);
		Assert.Equal("jump2", Sprite("GameGUI/jumpBtn"));
		FingerGestures.FingerUp(0, Right);
		EngineLoop.Frame();
		Assert.Equal("jump", Sprite("GameGUI/jumpBtn"));
		Assert.True(RunnerGo().transform.position.y > 1);
		// Once more in the air, held: the fall after it glides; a third jump is not taken.
		FingerGestures.FingerDown(0, Right);
		EngineLoop.Run(1);
		// Held in the air, the fall is slowed to a vertical speed between -1.2 and -1.
		Assert.InRange(RunnerGo().rigidbody.velocity.y, -1.2f, -1f);
		FingerGestures.FingerUp(0, Right);
		Finger(Right);
		// The counts show the ground jump and one air jump, so the tap made after the release does
		// not add a third jump.
		Assert.Equal(1, GameData.jumpCountPerGame);
		Assert.Equal(1, GameData.jump2CountPerGame);
		Assert.True(RunnerGo().rigidbody.velocity.y < -1);
		Play(() => RunnerGo().rigidbody.velocity.y == 0);
		// Play stops when the vertical velocity is 0, and by then the runner is back on the ground
		// at y 0.
		Assert.Equal(0, RunnerGo().transform.position.y, 3);

		// Attacks before the obstacle and the monster of a piece are met destroy them: no hurt.
		float life = Runner().lifeHP, end = RunnerGo().transform.position.x + 20;
		int monsters = GameData.MonsterNum;
		Play(() => RunnerGo().transform.position.x > end);
		// Over the 20 units one monster is added to the count and life ends 8 lower.
		Assert.Equal(monsters + 1, GameData.MonsterNum);
		Assert.Equal(life - 8, Runner().lifeHP, 0);
		// An attack in the air glides.
		Finger(Right);
		EngineLoop.Run(0.8f);
		// An attack tap 0.8 s after a jump slows the fall to the glide speed.
		Finger(Left);
		Assert.InRange(RunnerGo().rigidbody.velocity.y, -1.2f, -1f);

		Play(() => RunnerGo().rigidbody.velocity.y == 0);
		Camera ui = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("NGUILayer"));
		// The pause button's world position is turned into screen coordinates of the NGUI camera.
		// A tap there neither lifts the runner nor adds to the jump count, which stays at 2 from
		// the earlier jumps.
		Finger(ui.WorldToScreenPoint(Obj("GameGUI/pauseBtn").transform.position));
		Assert.Equal(0, RunnerGo().transform.position.y, 3);
		Assert.Equal(2, GameData.jumpCountPerGame);
	}

	[Fact]
	public void TheOperationSettingSwapsTheSides()
	{
		// The operation button in the settings swaps the sides. Afterwards a left tap jumps, and a
		// right tap in the air does not count as an air jump.
		Load("MainScene");
		Click("Menu Button");
		Click("Setting Button");
		Click("Operation Part/operation button");
		Click("Setting Panel V2(Clone)/Back Button");
		Click("Startgame Button");
		EngineLoop.Run(4);
		Assert.Equal("EndlessScene", EngineLoop.SceneName);
		Finger(Left);
		Assert.Equal(1, GameData.jumpCountPerGame);
		Finger(Right);
		Assert.Equal(0, GameData.jump2CountPerGame);
	}

	[Fact]
	public void WhatTheRunnerMeetsHurtsItOrTurnsItIntoItsForm()
	{
		Start("EndlessScene", 1);
		// The obstacle that it does not jump or attack takes life and shows the red flash.
		float life = Runner().lifeHP;
		// This waits up to 90 frames for 5 life to be lost. No monster is counted, so the loss
		// came from the obstacle, and the red flash is gone 0.4 s later.
		for (int i = 0; i < 90 && Runner().lifeHP > life - 5; i++)
			EngineLoop.Frame();
		Assert.Equal(0, GameData.MonsterNum);
		Assert.True(Shown("GameGUI/redBlood"));
		EngineLoop.Run(0.4f);
		Assert.False(Shown("GameGUI/redBlood"));

		// A crane pill on the way turns feifei into the crane.
		GameObject pill = new GameObject("pill");
		pill.transform.parent = new GameObject("pickup").transform;
		pill.transform.position = RunnerGo().transform.position + new Vector3(2, 0, 0);
		pill.AddComponent<CranePill>();
		pill.AddComponent<BoxCollider>().isTrigger = true;
		EngineLoop.Run(0.5f);
		Assert.True(Runner().IsStated(RunnerState.Crane));
		Assert.False(Runner().IsStated(RunnerState.Normal));
		// The crane form ends within 10 s, and by then the runner is Normal again.
		EngineLoop.Run(10);
		Assert.True(Runner().IsStated(RunnerState.Normal));
		Assert.False(Runner().IsStated(RunnerState.Crane));

		// The shape-shift button (its unlock paid, in test mode) turns it into its own form.
		AnyPaySDK.PayToolkit.GetInstance().test_pay = true;
		Call("GameGUI", "OnShapeShiftBtnClick");
		Assert.True(Runner().IsStated(RunnerState.Crane));
	}

	[Fact]
	public void TheHudOfAnAdventureLevelShowsGemAndMonsterBarsAndTheLevelTip()
	{
		// Level 3 targets 200 gems and 18 monsters, as the HUD labels show. The gem bar reads 3
		// when the first monster falls.
		AdventureLevelData.SetLevel(3, 2);
		Start("NewGuanka", 0, true);
		Assert.Equal("0/200", Label("Gem Bar/Score"));
		Play(() => GameData.MonsterNum == 1);
		EngineLoop.Frame();
		Assert.Equal("3/200", Label("Gem Bar/Score"));
		Assert.Equal("1/18", Label("Monster Bar/Score"));
		Assert.Equal("[b]收集[ffff00]200个[-]宝石[/b]", Label("Tip Container/NormalGroup/Gem/Label"));
		Assert.Equal("[b]击杀[ffff00]18只[-]怪物[/b]", Label("Tip Container/NormalGroup/Monster/Label"));
		// An adventure level hides the endless distance and score.
		Assert.False(Shown("GameGUI/distanceGo"));
		Assert.False(Shown("GameGUI/scoreGroup"));
	}

	[Fact]
	public void AnAdventureLevelIsWonFromTheAdventureButtonPastItsLastChunk()
	{
		AdventureLevelData.SetLevel(1, 1);
		Load("MainScene");
		Click("Adventure Button");
		// This waits up to 200 frames for the menu to load NewGuanka, then 0.1 s for the first
		// chunk.
		for (int i = 0; i < 200 && EngineLoop.SceneName != "NewGuanka"; i++) EngineLoop.Frame();
		EngineLoop.Run(0.1f);
		Assert.Equal(new[] { "guanqia01-1@0" }, Pieces());
		var built = new HashSet<string>();
		// Pieces are gathered on every frame while the scene is still NewGuanka, so chunks removed
		// before the end are counted too.
		Play(() => { if (EngineLoop.SceneName == "NewGuanka") built.UnionWith(Pieces()); return EngineLoop.SceneName != "NewGuanka"; });
		// Level 1 is three chunks, at 0, 20 and 40. Running past the last one opens the result
		// with the level done, 9 gems and one star saved.
		Assert.Equal(new[] { "guanqia01-1@0", "guanqia01-2@20", "guanqia01-3@40" }, built.OrderBy(p => p));
		Assert.Equal("AdvenResultScene", EngineLoop.SceneName);
		Assert.True(GameState.isAdventrueLevelDone);
		EngineLoop.Frame();
		Assert.True(Shown("GameGUI/victoryPanel"));
		Assert.Equal(9, GameData.GemPerGame);
		Assert.Equal(1, AdventureLevelData.LoadLevelStar(1));
	}

	[Fact]
	public void TheTutorialRunsItsStepsFromTheSettingsToTheLevelScene()
	{
		Load("MainScene");
		Click("Menu Button");
		Click("Setting Button");
		Click("Bottom Part/tutorial button");
		// The tutorial opens EndlessScene. Each tip line seen is kept once, in the order it first
		// appears.
		for (int i = 0; i < 200 && EngineLoop.SceneName != "EndlessScene"; i++) EngineLoop.Frame();
		var steps = new List<string>();
		Play(() =>
		{
			GameObject tip = EngineLoop.Lookup("Tutorial Tip Widget(Clone)/Label");
			string line = tip == null ? null : tip.GetComponent<UILabel>().text;
			if (line != null && !steps.Contains(line)) steps.Add(line);
			return EngineLoop.SceneName != "EndlessScene";
		});
		// The lines must match steps 1 to 5 in order. At the end time runs normally, tutorial mode
		// is off, the maximum level is 2, and Loading is set to open NewGuanka.
		Assert.Equal(Enumerable.Range(1, 5).SelectMany(TutorialConfig.GetTips), steps);
		Assert.Equal(1, Time.timeScale);
		Assert.False(GameState.isTutorialMode);
		Assert.Equal(2, GameData.iCurrentMaxGuanka);
		Assert.Equal("Loading", EngineLoop.SceneName);
		Assert.Equal("NewGuanka", GameState.preloadLevelName);
	}

	[Fact]
	public void ARunStartsWithItsOwnTallies()
	{
		GameData.GoldSum = 900;
		// Every per-run tally is set to 9 and the gold to 900 before the start, so the zeros after
		// it come from the run's own reset.
		GameData.LolipopPerGame = GameData.GemPerGame = GameData.MonsterNum = GameData.jumpCountPerGame = GameData.jump2CountPerGame = GameData.powerupCollectPerGame = 9;
		Start("EndlessScene", 0);
		Assert.Equal("000000", Label("GameGUI/scoreGo"));
		Assert.Equal(new[] { 0, 0, 0, 0, 0, 0 }, new[] { GameData.LolipopPerGame, GameData.GemPerGame, GameData.MonsterNum, GameData.jumpCountPerGame, GameData.jump2CountPerGame, GameData.powerupCollectPerGame });
	}

	[Fact]
	public void TheBloodBottleHealsCoolsDownAndOffersThePowerPackWhenOut()
	{
		// There is one blood bottle in stock. Used after 7 s of running, it adds 30 life.
		PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_XUEPING, 1);
		Start("EndlessScene", 0);
		EngineLoop.Run(7);
		float life = Runner().lifeHP;
		Call("GameGUI", "OnXuepingBtnClick");
		Assert.Equal(life + 30, Runner().lifeHP, 0);
		Assert.Equal(0, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
		Assert.Equal(1, GameData.xuepingUsePerGame);
		// A second click during the cool-down does nothing: no pack is offered, and the gray
		// overlay is still almost full.
		Call("GameGUI", "OnXuepingBtnClick");
		Assert.False(Shown("Libao Power Panel(Clone)"));
		Assert.Equal(0.9933f, Obj("xuepingNode/gray").GetComponent<UISprite>().fillAmount, 4);

		// After a further 10.1 s the cool-down is over. With no bottles left, the click offers the
		// power pack and stops time without showing the pause panel. Once the panel is closed,
		// time runs again.
		float cooled = Time.time + 10.1f;
		Play(() => Time.time > cooled);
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
		// Buying the pack gives five of each item, starting from the zero left before.
		Click("Libao Power Panel(Clone)/Buy Button");
		Assert.True(LibaoConfig.GetLibao(LibaoAttribute.LIBAO_POWERUPS).owned);
		Assert.Equal(5, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
		Assert.Equal(5, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
	}

	[Fact]
	public void TheClearEnemyButtonClearsWhatIsAheadOncePerCoolDown()
	{
		PlayerConfig.UpdatePowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY, 2);
		Start("EndlessScene", 0);
		Assert.True(EnemyAhead(20));
		// There are two clear-enemy items. The second click, made within the cool-down, uses none,
		// so one monster is counted, one item is left and one use is recorded.
		Call("GameGUI", "OnBianshenBtnClick");
		Call("GameGUI", "OnBianshenBtnClick");
		Assert.False(EnemyAhead(20));
		Assert.Equal(1, GameData.MonsterNum);
		Assert.Equal(1, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
		Assert.Equal(1, GameData.clearUsePerGame);
		Die();
		// After death the button uses no item.
		Call("GameGUI", "OnBianshenBtnClick");
		Assert.Equal(1, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
	}

	[Fact]
	public void TheSoundButtonsSwitchMusicAndEffects()
	{
		SoundManager.bEnableMusic = SoundManager.bEnableSfx = true;
		Start("EndlessScene", 0);
		// Both switches start on. Each button turns its own setting off and swaps its sprite, and
		// a second click turns music back on.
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
		float life = Runner().lifeHP, x = RunnerGo().transform.position.x;
		// While the game is paused, a second of engine time changes neither life nor position.
		EngineLoop.Run(1);
		Assert.Equal(life, Runner().lifeHP);
		Assert.Equal(x, RunnerGo().transform.position.x);
		Call("GameGUI", "OnContinueBtnClick");
		Assert.False(Shown("GameGUI/pausePanel"));
		// Continue starts a countdown. At 4 s time is still stopped, and by 5 s it runs at scale 1
		// with the 0.02 fixed step, while life and position change again.
		EngineLoop.Run(4);
		Assert.Equal(0, Time.timeScale);
		EngineLoop.Run(1);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Assert.True(Runner().lifeHP < life);
		Assert.True(RunnerGo().transform.position.x > x);
	}

	[Fact]
	public void RestartReloadsTheRunAndTheMenuGoesThroughLoadingToTheMainScene()
	{
		Start("EndlessScene", 0);
		GameObject logic = Obj("GameLogic");
		Call("GameLogic", "OnPauseButtonClick");
		Call("GameLogic", "OnRestartButtonClick");
		EngineLoop.Run(5);
		// The old GameLogic object is kept so the test can check the restart replaced it: after 5
		// s the reference compares equal to null in the reloaded EndlessScene.
		Assert.True(logic == null);
		Assert.Equal("EndlessScene", EngineLoop.SceneName);
		Assert.Equal(1, Time.timeScale);

		EngineLoop.Frame();
		Call("GameLogic", "OnPauseButtonClick");
		// From pause, the main button goes through Loading towards MainScene, with the time scale
		// back at 1.
		Call("GameGUI", "OnMainBtnClick");
		EngineLoop.Run(0.2f);
		Assert.Equal("Loading", EngineLoop.SceneName);
		Assert.Equal("MainScene", GameState.preloadLevelName);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void DeathOffersTheRevive()
	{
		Start("EndlessScene", 0);
		for (int i = 0; i < 1800 && !Runner().IsStated(RunnerState.Dead); i++)
			EngineLoop.Frame();
		// At death tapping is off and the cause is LessHP. The revive panel comes 0.6 s later with
		// the free content, and the runner stays in place meanwhile.
		Assert.False(RunnerGo().GetComponent<ActionCtrl>().CanTap);
		Assert.Equal("LessHP", GameState.strDieCause);
		Assert.False(Shown("GameGUI/rebornPanel"));
		EngineLoop.Run(0.6f);
		Assert.True(Shown("rebornPanel/FreeRebornContent"));
		float x = RunnerGo().transform.position.x;
		EngineLoop.Run(1);
		Assert.Equal(x, RunnerGo().transform.position.x);
	}

	[Fact]
	public void TheFreeReviveRevivesOnceThenTheNextDeathEndsTheRun()
	{
		Start("EndlessScene", 0);
		Die();
		float x = RunnerGo().transform.position.x;
		// After the free revive and 2 s, the runner is alive on the ground with tapping on, time
		// at scale 1 and life between 67 and 70, and it moves on. The next death goes straight to
		// ResultScene and clears the free-revive flag.
		Call("GameLogic", "OnFreeRebornBtnClick");
		EngineLoop.Run(2);
		Assert.False(Runner().IsStated(RunnerState.Dead));
		Assert.True(RunnerGo().GetComponent<ActionCtrl>().CanTap);
		Assert.InRange(Runner().lifeHP, 67f, 70f);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(0, RunnerGo().transform.position.y, 3);
		Assert.True(RunnerGo().transform.position.x > x);
		Die();
		Assert.Equal("ResultScene", EngineLoop.SceneName);
		Assert.False(GameState.isFreeRebornPlay);
	}

	[Fact]
	public void AnUnpaidReviveWaitsAndAFailedPaymentGoesOnToTheResult()
	{
		// With these two set to 1, the panel shows the paid content instead of the free content
		// seen in DeathOffersTheRevive.
		GameData.iShowFreeReborn = GameData.iShowFreeWuling = 1;
		// An endless stretch of an adventure (scene 0): the run goes on until life runs out.
		GameState.iCurrentCharacter = 0;
		AdventureLevelData.SetLevel(27, 0);
		Load("NewGuanka");
		EngineLoop.Frame();
		Die();
		Assert.True(Shown("rebornPanel/RebornContent"));
		// Without test payment the runner stays dead. The failed-payment callback with 105 then
		// opens the adventure result with the level not done.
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
		// With test payment each of three revives works, and the count rises to 1, 2 and 3. The
		// fourth death ends in ResultScene with the fixed step back at 0.02.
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
		// Character 2, with iShowFreeReborn at 1, gets the trial offer. Taking it swaps the runner
		// for Wlw, character 5, which moves on. Its death opens the result, which puts character 2
		// back and clears the trial flag.
		GameData.iShowFreeReborn = 1;
		Start("EndlessScene", 2);
		Die();
		Assert.True(Shown("rebornPanel/TrailContent"));
		Call("GameLogic", "OnTrailRebornBtnClick");
		EngineLoop.Run(3);
		Assert.Equal("Wlw(Clone)", RunnerGo().name);
		Assert.False(Runner().IsStated(RunnerState.Dead));
		Assert.Equal(5, GameState.iCurrentCharacter);
		float x = RunnerGo().transform.position.x;
		EngineLoop.Run(1);
		Assert.True(RunnerGo().transform.position.x > x);
		Die();
		Assert.Equal("ResultScene", EngineLoop.SceneName);
		Assert.Equal(2, GameState.iCurrentCharacter);
		Assert.False(GameState.isTrailPlay);
	}

	[Fact]
	public void TheQteStretchReplacesTheTrackAndPromptsUntilItEnds()
	{
		Start("EndlessScene", 0);
		EngineLoop.Run(3);
		float x = RunnerGo().transform.position.x;
		// Entering QTE mode and replacing the platform leave a single qte piece at the runner's x,
		// and the jump button is hidden.
		GameEventManager.TriggerEnterQteMode();
		GameEventManager.TriggerReplacePlatform();
		EngineLoop.Frame();
		Assert.Equal(new[] { "qte@" + x }, Pieces());
		Assert.False(Shown("GameGUI/jumpBtn"));
		EngineLoop.Run(1);
		float gold = GameData.GoldSum;
		Click("Qte Panel(Clone)/Qte Button");
		// One click of the QTE button adds 100 gold.
		Assert.Equal(gold + 100, GameData.GoldSum);
		// 11 units on, the last piece is still qte. Once the panel closes the jump button returns,
		// and endless pieces follow with the runner on the ground.
		Play(() => RunnerGo().transform.position.x > x + 11);
		Assert.StartsWith("qte@", Pieces().Last());
		Play(() => !Shown("Qte Panel(Clone)"));
		Assert.True(Shown("GameGUI/jumpBtn"));
		Play(() => Pieces().Last().StartsWith("endless"));
		Assert.Equal(0, RunnerGo().transform.position.y, 3);
	}

	[Fact]
	public void ABossPieceStartsTheBossStretchWhichAttacksEndThenTheShapeShiftTrack()
	{
		Start("EndlessScene", 0);
		// The second order holds a boss piece, the tenth piece of the run.
		Play(() => Shown("Boss Panel(Clone)"));
		// Pieces are 20 apart from x 0, so the tenth starts at 180. There the boss panel opens and
		// the track becomes a single qte piece, with pause and jump hidden.
		Assert.Equal(180, RunnerGo().transform.position.x, 0);
		Assert.StartsWith("qte@", Assert.Single(Pieces()));
		Assert.False(Shown("GameGUI/pauseBtn") || Shown("GameGUI/jumpBtn"));
		FingerGestures.FingerDown(0, Left);
		EngineLoop.Frame();
		// Pressing attack shows the button's pressed sprite.
		Assert.Equal("attack2", Sprite("Boss Panel(Clone)/Attack Button"));
		FingerGestures.FingerUp(0, Left);
		// The boss takes its hits once it is in range.
		EngineLoop.Run(3.5f);
		// Four taps leave the boss panel up. The fifth ends the stretch, the pause button returns
		// and the kill-boss achievement reaches 1.
		for (int i = 0; i < 4; i++) Finger(Left);
		Assert.True(Shown("Boss Panel(Clone)"));
		Finger(Left);
		Play(() => !Shown("Boss Panel(Clone)"));
		Assert.True(Shown("GameGUI/pauseBtn"));
		Assert.Equal(1, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_KILL_BOSS).currentCount);
		Play(() => Pieces().Last().StartsWith("endless"));

		// The shape-shift button (its unlock paid, in test mode): zzx's tiger, on the shape-shift track.
		AnyPaySDK.PayToolkit.GetInstance().test_pay = true;
		// The scene index runs from 1 to 6 into this list, so scene 3 gives DungeonTrunk, the
		// prefix of the shape-shift track's pieces.
		string trunk = new[] { "Forest", "Desert", "Dungeon", "Palace", "Palaceoutside", "Snow" }[GameState.iCurrentGameScene - 1] + "Trunk";
		Call("GameGUI", "OnShapeShiftBtnClick");
		// For character 0 the form is the tiger. The button is hidden while the form lasts, and
		// the track returns to endless pieces with the runner on the ground.
		Assert.True(Runner().IsStated(RunnerState.Tiger));
		Assert.False(Shown("GameGUI/Shapeshift Button"));
		Play(() => Pieces().Any(p => p.StartsWith(trunk)));
		Play(() => Pieces().Last().StartsWith("endless"));
		Assert.Equal(0, RunnerGo().transform.position.y, 3);
	}
}
