/*
 * Drives the result scenes from the tallies a run leaves behind, then checks what they save, show
 * and open next. RunEnds and AdventureEnds write the static GameData, GameState and
 * AdventureLevelData values the scene reads as it loads, so each test calls them before Load. A
 * test then calls handlers by message, clicks buttons and steps EngineLoop frames, and reads
 * labels, panels, PlayerPrefs and the achievement and daily-task counters. The last test plays a
 * whole endless run from the main menu, through death and the result, and back to the main scene.
 */
using System;
using UnityEngine;
using Xunit;

public class ResultTests : GameTest
{
	// The tallies a run leaves for the result scene.
	static void RunEnds(int gems, int monsters, float score = 0, float distance = 0, int lolipops = 0)
	{
		// Every per-run tally is overwritten, and the jump and power-up counts are zeroed, so each
		// result scene starts from exactly the values passed in. A test that needs other counts
		// sets them after this call, as the daily-task test does.
		GameData.GemPerGame = gems;
		GameData.MonsterNum = monsters;
		GameData.GoldSum = score;
		GameData.distancePerGame = distance;
		GameData.LolipopPerGame = lolipops;
		GameData.jump2CountPerGame = 0;
		GameData.powerupCollectPerGame = 0;
		// Both flags are cleared here, and the character-restore test sets them again after this
		// call.
		GameState.isSwitchCharacter = GameState.isTrailPlay = false;
	}

	static void AdventureEnds(int level, bool won)
	{
		// Sets the level the result scene reports on. The win flag decides whether the victory
		// panel or the failure panel opens.
		AdventureLevelData.SetLevel(level, 1);
		GameState.isAdventrueLevelDone = won;
	}

	[Theory]
	[InlineData(0, 0, 1, 4, 6)]
	[InlineData(220, 0, 2, 4, 6)]
	[InlineData(0, 8, 3, 4, 6)]
	[InlineData(0, 0, 1, 24, 1)]
	public void AdventureVictory_StarsFromTheGoals_SavedRewardedAndNextLevelFirstPassed(int gems, int monsters, int stars, int level, int nextScene)
	{
		RunEnds(gems, monsters);
		AdventureEnds(level, true);
		// The saved maximum starts equal to the level, so the later check that currentmaxguanka
		// reads level + 1 shows the win moved it on by one, for example from 4 to 5.
		GameData.iCurrentMaxGuanka = level;
		Load("AdvenResultScene");

		// At level 4, a win with no gems and no monsters gives one star, 220 gems give two and 8
		// monsters give three. The count is saved for the level and also fed to the rate-stars
		// achievement.
		Assert.Equal(stars, AdventureLevelData.LoadLevelStar(level));
		Assert.Equal(stars, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_RATE_STARS).currentCount);
		Assert.True(Shown("GameGUI/victoryPanel") && !Shown("GameGUI/failPanel"));
		// The buttons wait for the stars.
		Call("GameGUI", "OnVsNextBtnClick");
		// The level has not changed, so this first click, made before the stars have landed, is
		// ignored.
		Assert.Equal(level, AdventureLevelData.iCurrentLevel);

		// Each star lands with its burst and shakes the camera, which comes back to rest.
		Transform camera = Obj("UI Root/Camera").transform;
		Vector3 rest = camera.localPosition;
		bool shook = false;
		// Ninety frames cover the star animation. The camera must have moved in at least one frame
		// and be back at its resting position by the end.
		for (int i = 0; i < 90; i++)
		{
			EngineLoop.Frame();
			shook |= camera.localPosition != rest;
		}
		Assert.True(shook);
		Assert.Equal(rest, camera.localPosition);
		Assert.True(Shown("Title/LeftYellowStar/baodian_one"));
		// The middle and right bursts show only for the second and third stars, so a one-star row
		// leaves both of them hidden.
		Assert.Equal(stars > 1, Shown("Title/MidYellowStar/baodian_one"));
		Assert.Equal(stars > 2, Shown("Title/RightYellowStar/baodian_one"));
		Assert.True(Shown("UI Root/Fanpai Panel(Clone)"));

		Call("GameGUI", "OnVsNextBtnClick");
		// Once the stars have landed, the same click moves on to the next level. Level 24's next
		// level is in scene 1, and level 4's is in scene 6.
		Assert.Equal(level + 1, AdventureLevelData.iCurrentLevel);
		Assert.Equal(nextScene, AdventureLevelData.iCurrentScene);
		Assert.Equal(level + 1, PlayerPrefs.GetInt(GameData.storeKeyPrefix + "currentmaxguanka", 0));
		// After 0.4 s the Loading scene is running, with EndlessScene as the scene it will open.
		EngineLoop.Run(0.4f);
		Assert.Equal("Loading", EngineLoop.SceneName);
		Assert.Equal("EndlessScene", GameState.preloadLevelName);
	}

	[Fact]
	public void AdventureFailure_ShowsTheGoalsReportsTheCauseAndRetries()
	{
		RunEnds(10, 2);
		AdventureEnds(3, false);
		// The cause set here must come back in the log line, together with mission GK3 for level
		// 3.
		GameState.strDieCause = "Fall";
		string log = Log(() => Load("AdvenResultScene"));

		Assert.Contains("mission=GK3, cause=Fall", log);
		Assert.Contains("stats stage level=3 scores=0/0/0", log);
		Assert.True(Shown("GameGUI/failPanel") && !Shown("GameGUI/victoryPanel"));
		// The title and the two goal lines show level 3 and its targets of 200 gems and 18
		// monsters. The level-27 label stays hidden for this level.
		Assert.Equal("第[b]3[/b]关", Label("failPanel/Title/Level Label"));
		Assert.Equal("[b]收集[ffff00]200颗宝石[-][/b]", Label("PassRequest/Label1"));
		Assert.Equal("[b]击杀[ffff00]18个怪物[-][/b]", Label("PassRequest/Label2"));
		Assert.False(Shown("PassRequest/Level27Label"));
		// A lost level saves no stars, so the stored value stays at -1.
		Assert.Equal(-1, AdventureLevelData.LoadLevelStar(3));

		// Retrying keeps the same level and goes through Loading to the NewGuanka scene.
		Call("GameGUI", "OnContinueBtnClick");
		EngineLoop.Run(0.4f);
		Assert.Equal("Loading", EngineLoop.SceneName);
		Assert.Equal("NewGuanka", GameState.preloadLevelName);
		Assert.Equal(3, AdventureLevelData.iCurrentLevel);
	}

	[Theory]
	[InlineData(1, 0)]
	[InlineData(2, 1)]
	public void AdventureResult_MovesTheRunsAchievementsAndDailyTasks(int petLevel, int petTask)
	{
		// The daily-task day is set to now and a task list is stored before the scene loads, so
		// the result scene finds its daily tasks already in place.
		PlayerPrefs.SetString(GameData.storeKeyPrefix + "dailytaskday", DateTime.Now.ToBinary().ToString());
		PlayerPrefs.SetString(GameData.storeKeyPrefix + "dailytaskids", "6|7|8|1|2");
		// The pet-use task moves to 1 with the current pet at level 2, and stays at 0 with the pet
		// at level 1.
		PlayerConfig.GetPet(PlayerConfig.iCurUsedPet).level = petLevel;
		RunEnds(120, 0);
		// These are set after RunEnds, which zeroes both counts.
		GameData.jump2CountPerGame = 4;
		GameData.powerupCollectPerGame = 3;
		AdventureEnds(5, false);
		Load("AdvenResultScene");

		Assert.Equal(4, AchievementsConfig.GetAchievement(AchievementsAttribute.ACH_DO_2JUMP).currentCount);
		Assert.Equal(petTask, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_USEPET2_PLAY).currentCount);
		Assert.Equal(120, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_400_GEM).currentCount);
		Assert.Equal(3, DailyTaskConfig.GetDailyTask(DailyTaskAttribute.DT_COLLECT_6_POWER).currentCount);
	}

	[Theory]
	[InlineData("AdvenResultScene", true, false, 2, 4, 2)]
	[InlineData("AdvenResultScene", false, true, 0, 5, 0)]
	[InlineData("ResultScene", true, false, 3, 1, 3)]
	[InlineData("ResultScene", false, false, 1, 5, 0)]
	public void ResultScenes_RestoreTheCharacterAfterASwitchOrATrial(string scene, bool switched, bool trial, int before, int current, int restored)
	{
		// A switch restores the character held before it: 4 goes back to 2 in the adventure
		// result, and 1 goes back to 3 in the endless one. The adventure trial row and the endless
		// row with neither flag both end on character 0. In every row both flags end cleared.
		RunEnds(0, 0);
		AdventureEnds(1, false);
		GameState.isSwitchCharacter = switched;
		GameState.isTrailPlay = trial;
		GameState.iCharacterBeforeSwitch = before;
		GameState.iCurrentCharacter = current;
		Load(scene);

		Assert.Equal(restored, GameState.iCurrentCharacter);
		Assert.False(GameState.isSwitchCharacter || GameState.isTrailPlay);
	}

	[Fact]
	public void AdventureResult_OffersTheShopAndAGiftPackPaidBackToTheScreen()
	{
		RunEnds(0, 0);
		AdventureEnds(2, false);
		Load("AdvenResultScene");

		// The shop replaces the failure panel, and its Back button brings the panel back.
		Call("GameGUI", "OnUpgradeBtnClick");
		EngineLoop.Run(0.1f);
		Assert.True(Shown("UI Root/Shop Panel V2(Clone)") && !Shown("GameGUI/failPanel"));
		Click("Shop Panel V2(Clone)/Back Button");
		Assert.True(Shown("GameGUI/failPanel") && !Shown("UI Root/Shop Panel V2(Clone)"));
		// a draw in the shop: the screen comes back after the reward
		Call("GameGUI", "OnUpgradeBtnClick");
		EngineLoop.Run(0.1f);
		// A draw opens the reward panel, and closing that panel also closes the shop and shows the
		// failure panel again.
		Click("Shop Panel V2(Clone)/Choujiang");
		Click("Reward Panel V2(Clone)/Button");
		Assert.True(Shown("GameGUI/failPanel") && !Shown("UI Root/Shop Panel V2(Clone)"));

		// ShowLibao offers the starter pack and hides the failure panel. A test-mode payment marks
		// the pack owned and returns to the failure panel.
		Call("GameGUI", "ShowLibao");
		Assert.Equal("libao_" + LibaoAttribute.LIBAO_XINSHOU, Sprite("Libao Panel V2(Clone)/Libao"));
		Assert.False(Shown("GameGUI/failPanel"));
		AnyPaySDK.PayToolkit.GetInstance().test_pay = true;
		Click("Libao Panel V2(Clone)/Buy Button");
		Assert.True(LibaoConfig.GetLibao(LibaoAttribute.LIBAO_XINSHOU).owned);
		Assert.True(Shown("GameGUI/failPanel") && !Shown("Libao Panel V2(Clone)"));
	}

	[Fact]
	public void AdventureResult_GoesBackToTheMainScene()
	{
		RunEnds(0, 0);
		AdventureEnds(1, false);
		Load("AdvenResultScene");
		// Confirm opens MainScene without passing through Loading, and sets the main screen id.
		Call("GameLogic", "OnConfirmButtonClick");
		Assert.Equal("MainScene", EngineLoop.SceneName);
		Assert.Equal(GameState.GAMESCREEN_MAIN, GameState.iCurrentScreenId);
	}

	[Theory]
	[InlineData(1200, 0, "1200")]
	[InlineData(300, 900, "900")]
	public void EndlessResult_ShowsTheRunKeepsTheBestAndGoesBack(int score, int best, string shownBest)
	{
		RunEnds(0, 0, score, 41.6f, 7);
		GameData.historyScore = best;
		Load("ResultScene");

		// The score, distance and lollipops are shown from the run's tallies. The best shown is
		// the larger of the score and the saved best.
		Assert.Equal(score.ToString(), Label("Result Panel/Score"));
		Assert.Equal("420 m", Label("Result Panel/Distance"));
		Assert.Equal("7", Label("Result Panel/Lolipop"));
		Assert.Equal(shownBest, Label("Result Panel/Best"));
		// The best score is saved only when the run beats it. 1200 over 0 stores 1200, while 300
		// under 900 leaves the key unset, so it reads back as the default 0.
		Assert.Equal(score > best ? score : 0, PlayerPrefs.GetInt(GameData.storeKeyPrefix + "history_score", 0));

		Click("Result Panel/Shop Button");
		// In the endless result the shop replaces the Result Panel, and Back brings that panel
		// back.
		Assert.True(Shown("UI Root/Shop Panel V2(Clone)") && !Shown("UI Root/Result Panel"));
		Click("Shop Panel V2(Clone)/Back Button");
		Assert.True(Shown("UI Root/Result Panel") && !Shown("UI Root/Shop Panel V2(Clone)"));

		Click("Result Panel/Back Button");
		Assert.Equal("MainScene", EngineLoop.SceneName);
	}

	[Fact]
	public void WholeLoop_EndlessRunDiesReviveDeclinedResultBackToMainSceneGainsSaved()
	{
		// Starting from the main menu spends one energy, and the 4 s wait covers the Loading
		// scene.
		Load("MainScene");
		int energy = GameData.EnergyNum, lolipops = GameData.LolipopNum;
		Click("Startgame Button");
		EngineLoop.Run(4);
		Assert.Equal("EndlessScene", EngineLoop.SceneName);
		// The runner runs on by itself, takes the lollipops on its way and is hurt by what it does not
		// jump or attack, until its life runs out.
		for (int i = 0; i < 1800 && !Shown("GameGUI/rebornPanel"); i++)
			EngineLoop.Frame();
		// Restart on the revive panel declines the revive and opens ResultScene.
		Call("GameGUI", "OnRestartBtnClick");
		EngineLoop.Run(0.2f);
		Assert.Equal("ResultScene", EngineLoop.SceneName);
		// Four pieces with three lollipops each, 105 apiece for zzx.
		Assert.Equal("1260", Label("Result Panel/Score"));
		Assert.Equal("750 m", Label("Result Panel/Distance"));
		Assert.Equal("12", Label("Result Panel/Lolipop"));
		Click("Result Panel/Back Button");
		Assert.Equal("MainScene", EngineLoop.SceneName);

		PlayerPrefs.FilePath = PlayerPrefs.FilePath;
		// The saved values are read back through LoadPlayerInfo: one energy fewer, 12 more
		// lollipops, and 1260 as the best score.
		GameData.LoadPlayerInfo();
		Assert.Equal(energy - 1, GameData.EnergyNum);
		Assert.Equal(lolipops + 12, GameData.LolipopNum);
		Assert.Equal(1260, GameData.historyScore);
	}
}
