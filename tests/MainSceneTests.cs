/*
 * Tests of the main scene, driven through the GameTest helpers: each one seeds saved values under
 * the test user's key prefix or sets static game fields, loads the scene, clicks or messages
 * objects by path while frames advance, then checks labels, sprites, which objects are active,
 * saved prefs and static game state. State() folds the player's holdings into one string, so a
 * test can compare them before and after an action or after reloading another user's data. Static
 * fields set before Load, such as bShopFromJiesuan and iEnterMainCount, decide which panel the
 * scene opens.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The main scene: the main panel at the start, the character carousel, starting a run, the second
/// menu and settings, gift packs, Escape.
/// </summary>
public class MainSceneTests : GameTest
{
	/// <summary>
	/// Compared whole against the tip popup's label, so a change to the game's wording must be
	/// copied here.
	/// </summary>
	const string NotEnough = "您的棒棒糖/金蛋不足，请到商店购买。";
	const string Locked = "当前角色未解锁，请先购买！";

	// The main panel offers a gift pack by itself on every second entry into the scene; the tests
	// enter it for the first time unless they say otherwise.

	static string Key(string key) { return GameData.storeKeyPrefix + key; }

	/// <summary>
	/// A click on a carousel container centres that character; the path is relative to the main
	/// panel's grid.
	/// </summary>
	static void Choose(string container) { Click("Main Panel/Scroll View/Grid/" + container); }

	/// <summary>
	/// Reads the label of the cloned tip popup; Obj fails the test when no popup is active.
	/// </summary>
	static string Tip() { return Label("UI Root/Tip Popup(Clone)/Label"); }

	/// <summary>Frames until the scene that was asked for replaces the main scene.</summary>
	static void UntilSceneChanges()
	{
		// Capped at 100 frames, so a scene change that never comes ends the loop and the next
		// assertion fails instead of the test hanging.
		for (int i = 0; i < 100 && EngineLoop.SceneName == "MainScene"; i++)
			EngineLoop.Frame();
	}

	/// <summary>
	/// Load runs the first frames; each Click then runs one more, so the second menu is open before
	/// its Setting button is clicked.
	/// </summary>
	static void OpenSettings()
	{
		Load("MainScene");
		Click("Menu Button");
		Click("Setting Button");
	}

	/// <summary>Owned characters, zzx's level, eggs, lolipops, unlocked pets, clear-enemy items.</summary>
	static string State()
	{
		// Example: "100000 1 50 3000 1000000000000 0" means only the first owned flag is set,
		// character 0 is at level 1, 50 gold eggs, 3000 lolipops, only the first pet unlocked and
		// no clear-enemy items.
		return string.Concat(PlayerConfig.bPlayerOwned.Select(b => b ? "1" : "0")) + " " + PlayerConfig.GetCharacter(0).curLevel
			+ " " + GameData.GoldEggNum + " " + GameData.LolipopNum + " " + string.Concat(PlayerConfig.pets.Select(p => p.isLocked ? "0" : "1"))
			+ " " + PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count;
	}

	[Fact]
	public void StartShowsTheSavedWalletUserLevelAndCharacter()
	{
		// Written before Load, so the scene reads them as it reads a saved player.
		PlayerPrefs.SetInt(Key("lolipopNum"), 1234);
		PlayerPrefs.SetInt(Key("goldNum"), 56);
		PlayerPrefs.SetInt(Key("energyNum"), 7);
		PlayerPrefs.SetInt(Key("userlevel"), 3);
		PlayerPrefs.SetInt(Key("expNum"), 1000);
		PlayerPrefs.SetInt(Key("activenessNum"), 16);
		PlayerPrefs.SetInt(Key("currentcharacter"), 2);
		Load("MainScene");
		Assert.Equal("1234", Label("Main Panel/TopBar/Lolipop Bar/Num"));
		Assert.Equal("56", Label("Main Panel/TopBar/Goldegg Bar/Num"));
		Assert.Equal("7", Label("Main Panel/TopBar/Energy Bar/Num"));
		Assert.Equal("[b]Lv 3/60[/b]", Label("UserInfo Widget/Level"));
		// The game derives the bar's value from the saved level and experience; these inputs pin
		// it at 0.5.
		Assert.Equal(0.5f, Obj("UserInfo Widget/Progress Bar").GetComponent<UISlider>().value);
		Assert.Equal(16, GameData.ActivenessNum);
		Assert.Equal("[b]Lv 1 波比[/b]", Label("Main Panel/Character Name"));
		Assert.Equal("main_charInfo_skill_bobi", Sprite("Special Info/Sprite"));
		Assert.Equal(1, MainSceneV2.instance.GetCurrentPanelID());
		// The base constructor resets the count to 0, so this first entry makes it 1.
		Assert.Equal(1, MainSceneUIV2.iEnterMainCount);
	}

	[Fact]
	public void AfterAResultScreenTheShopOpensInsteadOnce()
	{
		// Set before loading; the scene opens the shop as panel 4 and clears the flag, so only
		// this entry skips the main panel.
		MainSceneUI.bShopFromJiesuan = true;
		Load("MainScene");
		Assert.True(Shown("UI Root/Shop Panel V2(Clone)"));
		Assert.False(Shown("UI Root/Main Panel"));
		Assert.Equal(4, MainSceneV2.instance.GetCurrentPanelID());
		Assert.False(MainSceneUI.bShopFromJiesuan);
	}

	// The carousel: the centred character at full size, its neighbours at 0.8, the others at 0.6.
	[Fact]
	public void TheCarouselSizesEachCharacterByItsDistanceFromTheCentre()
	{
		Load("MainScene");
		Choose("bFeifei Container");
		// Rounding to three places lets the scaled values compare exactly with 0.8 and 0.6.
		float[] scales = new[] { "aXdd", "bFeifei", "cZzx", "dWlw", "eCrq", "fBobi" }
			.Select(c => (float)Math.Round(Obj("Grid/" + c + " Container").transform.localScale.x, 3)).ToArray();
		Assert.Equal(new[] { 0.8f, 1f, 0.8f, 0.6f, 0.6f, 0.6f }, scales);
	}

	[Fact]
	public void ChoosingACharacterShowsItsNameButtonsAndInfo()
	{
		Load("MainScene");
		Choose("bFeifei Container");
		Assert.Equal(1, GameState.iCurrentCharacter);
		Assert.Equal("[b]Lv 1 菲菲[/b]", Label("Main Panel/Character Name"));
		// This character has its own unlock button instead of the shared one.
		Assert.True(Shown("Main Panel/Unlock Fifei Button") && Shown("Main Panel/Lock"));
		Assert.False(Shown("Main Panel/Unlock Button") || Shown("Main Panel/Upgrade Button"));
		Assert.Equal("main_charInfo_skill_feifei", Sprite("Special Info/Sprite"));
		Assert.Equal("1/4", Label("HP Info/Buf"));
		Choose("fBobi Container");
		Assert.Equal("main_common_goldegg", Sprite("Unlock Button/Unit"));
		Assert.Equal("[b]90[/b]", Label("Unlock Button/Price"));
		Choose("eCrq Container");
		// A money price shows in RMBPrice, and the in-game Price label is hidden.
		Assert.Equal("[b]10元[/b]", Label("Unlock Button/RMBPrice"));
		Assert.False(Shown("Unlock Button/Price"));
		Choose("cZzx Container");
		Assert.Equal("[b]Lv 1 猪猪侠[/b]", Label("Main Panel/Character Name"));
		Assert.Equal("[b]3000[/b]", Label("Upgrade Button/Price"));
		Assert.False(Shown("Main Panel/Lock") || Shown("Main Panel/Unlock Button"));
		Assert.Equal("2/3", Label("HP Info/Buf"));
	}

	[Theory]
	[InlineData("fBobi Container", 2, 90, true)]
	[InlineData("fBobi Container", 2, 89, false)]
	[InlineData("aXdd Container", 3, 30000, true)]
	[InlineData("aXdd Container", 3, 29999, false)]
	public void UnlockingWithGoldEggsOrLolipops(string container, int id, int wallet, bool enough)
	{
		// Per the data, id 2 is bought with gold eggs and id 3 with lolipops; a wallet of exactly
		// 90 or 30000 succeeds and empties it, one less fails.
		bool eggs = id == 2;
		if (eggs) GameData.GoldEggNum = wallet; else GameData.LolipopNum = wallet;
		Load("MainScene");
		Choose(container);
		Click("Unlock Button");
		Assert.Equal(enough, PlayerConfig.bPlayerOwned[id]);
		// The default -1 tells a missing key from a saved zero; on failure the saved count must
		// still equal the starting wallet.
		Assert.Equal(enough ? 0 : wallet, PlayerPrefs.GetInt(Key(eggs ? "goldNum" : "lolipopNum"), -1));
		Assert.Equal((enough ? 0 : wallet).ToString(), Label("Main Panel/TopBar/" + (eggs ? "Goldegg" : "Lolipop") + " Bar/Num"));
		Assert.Equal(enough, Shown("Main Panel/Upgrade Button"));
		Assert.Equal(!enough, Shown("Main Panel/Lock"));
		if (enough)
			Assert.Equal(eggs ? "1|0|1|0|0|0" : "1|0|0|1|0|0", PlayerPrefs.GetString(Key("playerowned"), ""));
		else
			Assert.Equal(NotEnough, Tip());
	}

	[Fact]
	public void UpgradingWithLolipopsCostsTheShownPrice()
	{
		Load("MainScene");
		// The starting 3000 lolipops exactly cover the first upgrade; the next costs 15000, so the
		// second click fails with the tip and the level stays at 2.
		Click("Upgrade Button");
		Assert.Equal("[b]Lv 2 猪猪侠[/b]", Label("Main Panel/Character Name"));
		Assert.Equal("0", Label("Main Panel/TopBar/Lolipop Bar/Num"));
		Assert.Equal("[b]15000[/b]", Label("Upgrade Button/Price"));
		Assert.Equal("2|1|1|1|1|1", PlayerPrefs.GetString(Key("playerlevel"), ""));
		Click("Upgrade Button");
		Assert.Equal(NotEnough, Tip());
		Assert.Equal(2, PlayerConfig.GetCharacter(0).curLevel);
	}

	[Fact]
	public void TheLastUpgradeTakesGoldEggsAndShowsTheMaxStamp()
	{
		// Raising character 0 to level 4 before loading makes the next upgrade the last one,
		// priced at 50 gold eggs, which empties the starting 50.
		PlayerConfig.UpgradeCharacter(0, 4);
		Load("MainScene");
		Assert.Equal("main_btn_upgrade_cha_egg", Sprite("Main Panel/Upgrade Button"));
		Assert.Equal("[b]50[/b]", Label("Upgrade Button/Price"));
		Click("Upgrade Button");
		Assert.Equal("[b]Lv 5 猪猪侠[/b]", Label("Main Panel/Character Name"));
		Assert.Equal(0, GameData.GoldEggNum);
		Assert.True(Shown("Main Panel/Max Stamp"));
		Assert.False(Shown("Main Panel/Upgrade Button") || Shown("Main Panel/Upgrade Max Button"));
	}

	[Theory]
	[InlineData("bFeifei Container", "Unlock Fifei Button")]
	[InlineData("eCrq Container", "Unlock Button")]
	[InlineData("dWlw Container", "Unlock Button")]
	[InlineData("cZzx Container", "Upgrade Max Button")]
	public void PaidOnesReachThePaymentLayerAndStayLocked(string character, string button)
	{
		Load("MainScene");
		Choose(character);
		string before = State();
		// Log captures the console, where the payment layer prints its call; nothing is granted
		// until a success message arrives.
		Assert.Contains("MidasPay::Pay", Log(() => Click("Main Panel/" + button)));
		Assert.Equal(before, State());
		Assert.True(Shown("Main Panel/" + button));
	}

	[Theory]
	[InlineData("111", "100000 5 50 3000 1000000000000 0")]
	[InlineData("106", "110000 1 50 3000 1000000000000 0")]
	[InlineData("107", "100010 1 50 3000 1000000000000 0")]
	[InlineData("108", "100001 1 50 3000 1000000000000 0")]
	[InlineData("115", "111110 1 50 3000 1000000000000 0")]
	[InlineData("116", "100000 1 318 23000 1000000000000 0")]
	[InlineData("117", "100000 1 50 5000 1000000000000 3")]
	[InlineData("118", "100000 1 50 8000 1001000000000 0")]
	[InlineData("119", "100000 1 50 3000 1110100000000 0")]
	[InlineData("121", "110100 1 50 3000 1000000000000 0")]
	[InlineData("122", "101010 1 50 3000 1000000000000 0")]
	public void APaySuccessGrantsWhatItsIdStandsForAndSavesIt(string id, string granted)
	{
		Load("MainScene");
		// The argument carries target path, method and product id separated by pipes;
		// RequireReceiver makes a missing handler fail the test.
		Call("UI Root/Main Panel", "OnPaySuccess", "UI Root/Main Panel|OnPaySuccess|" + id);
		Assert.Equal(granted, State());
		// Loading another user and then this one again shows the grant was saved under this user's
		// key prefix.
		string user = GameData.userId;
		GameData.userId = "other";
		GameData.LoadPlayerInfo();
		Assert.NotEqual(granted, State());
		GameData.userId = user;
		GameData.LoadPlayerInfo();
		Assert.Equal(granted, State());
	}

	[Theory]
	[InlineData("Startgame Button", "EndlessScene", false, 29)]
	[InlineData("Adventure Button", "NewGuanka", true, 30)]
	public void StartingARunRequestsLoadingWithItsLevel(string button, string level, bool adventure, int energy)
	{
		Load("MainScene");
		Click(button);
		// Per the data, the endless run takes one energy (30 to 29) and the adventure run takes
		// none at this point.
		Assert.Equal(energy, GameData.EnergyNum);
		UntilSceneChanges();
		Assert.Equal("Loading", EngineLoop.SceneName);
		Assert.Equal(level, GameState.preloadLevelName);
		Assert.Equal(adventure, GameState.isAdventureMode);
	}

	[Theory]
	[InlineData("Startgame Button", 0, "cZzx Container", "当前体力不足，请先购买！")]
	[InlineData("Startgame Button", 5, "bFeifei Container", Locked)]
	[InlineData("Adventure Button", 5, "fBobi Container", Locked)]
	public void NoRunWithoutEnergyOrWithALockedCharacter(string button, int energy, string character, string tip)
	{
		GameData.EnergyNum = energy;
		Load("MainScene");
		Choose(character);
		Click(button);
		Assert.Equal(tip, Tip());
		// Two seconds of frames give any delayed scene change time to happen, so the scene and
		// energy checks cover it.
		EngineLoop.Run(2f);
		Assert.Equal("MainScene", EngineLoop.SceneName);
		Assert.Equal(energy, GameData.EnergyNum);
	}

	[Theory]
	[InlineData("Setting Button", 7, "Setting Panel V2")]
	[InlineData("Tousu Button", 8, "Tousu Panel V2")]
	[InlineData("Feedback Button", 9, "Feedback Panel V2")]
	[InlineData("Help Button", 10, "Help Panel V2")]
	[InlineData("About Button", 11, "About Panel V2")]
	[InlineData("RightMenu Widget/Wuling", 12, "Wuling Panel V2")]
	[InlineData("RightMenu Widget/Choujiang", 6, "Gacha Panel V2")]
	public void TheMenusOpenTheirPanelsWithAWayBack(string button, int id, string panel)
	{
		Load("MainScene");
		Assert.False(Shown("Bottom Second Menu Widget"));
		Click("Menu Button");
		Assert.True(Shown("Bottom Second Menu Widget"));
		Click(button);
		Assert.True(Shown("UI Root/" + panel + "(Clone)"));
		Assert.False(Shown("UI Root/Main Panel"));
		// Each panel reports its own ID while open; its Back Button must bring the main panel
		// back.
		Assert.Equal(id, MainSceneV2.instance.GetCurrentPanelID());
		Click("UI Root/" + panel + "(Clone)/Back Button");
		Assert.True(Shown("UI Root/Main Panel"));
		Assert.False(Shown("UI Root/" + panel + "(Clone)"));
	}

	[Fact]
	public void SettingsShowTheSavedMusicSoundAndOperation()
	{
		// Music saved as 0 shows off, sound left unsaved shows on, and leftattack 0 selects the
		// operation1 sprite.
		PlayerPrefs.SetInt(Key("musictoggle"), 0);
		PlayerPrefs.SetInt(Key("leftattack"), 0);
		OpenSettings();
		Assert.Equal("main_setting_music_off", Sprite("Music Part/music button"));
		Assert.Equal("main_setting_sfx_on", Sprite("Sfx Part/sfx button"));
		Assert.Equal("main_setting_operation1", Sprite("Operation Part/operation button"));
	}

	[Fact]
	public void TheTutorialButtonStartsTheTutorialRunWithItsItems()
	{
		OpenSettings();
		Click("Bottom Part/tutorial button");
		Assert.Equal("Loading", EngineLoop.SceneName);
		Assert.True(GameState.isTutorialMode && GameState.isAdventureMode);
		Assert.Equal("EndlessScene", GameState.preloadLevelName);
		Assert.Equal(1, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_CLEARENEMY).count);
		Assert.Equal(1, PlayerConfig.GetPowerupItem(PowerupItemAttribute.POWERUP_XUEPING).count);
		// A static flag, cleared here because later tests run in the same process.
		GameState.isTutorialMode = false;
	}

	[Fact]
	public void TheAccountSwitchLogsOutToTheLogin()
	{
		OpenSettings();
		Click("Bottom Part/exchange button");
		Assert.Equal("TestAssetBundle_tencent", EngineLoop.SceneName);
		// The account switch empties userId and loads the login scene.
		Assert.Equal("", GameData.userId);
	}

	[Theory]
	[InlineData("Back Button", 1, "UI Root/Main Panel")]
	[InlineData("Setting Panel V2(Clone)/Choujiang", 6, "UI Root/Gacha Panel V2(Clone)")]
	public void SettingsLeadBackToTheMainPanelOrOnToGacha(string button, int id, string shown)
	{
		OpenSettings();
		Click(button);
		Assert.True(Shown(shown));
		Assert.False(Shown("UI Root/Setting Panel V2(Clone)"));
		Assert.Equal(id, MainSceneV2.instance.GetCurrentPanelID());
	}

	[Fact]
	public void GiftPacksOfferedOnTheMainPanelAreBoughtThroughThePaymentLayer()
	{
		Load("MainScene");
		Click("RightMenu Widget/Libao");
		Assert.False(Shown("UI Root/Main Panel"));
		// The first offer on an empty save shows the libao_2 pack.
		Assert.Equal("libao_2", Sprite("Libao Panel V2(Clone)/Libao"));
		Click("Libao Panel V2(Clone)/Close Button");
		Assert.True(Shown("UI Root/Main Panel"));
		Assert.False(Shown("Libao Panel V2(Clone)"));
		Click("RightMenu Widget/Libao");
		Assert.Contains("MidasPay::Pay", Log(() => Click("Libao Panel V2(Clone)/Buy Button")));
		// Without test_pay the buy only reaches the payment layer, so the holdings keep their
		// starting values.
		Assert.Equal("100000 1 50 3000 1000000000000 0", State());
		AnyPaySDK.PayToolkit.GetInstance().test_pay = true;
		Click("RightMenu Widget/Libao");
		Click("Libao Panel V2(Clone)/Buy Button");
		// With test_pay the purchase is granted at once, giving the same holdings as pay id 117.
		Assert.Equal("100000 1 50 5000 1000000000000 3", State());
		Click("RightMenu Widget/Libao");
		Assert.Equal("libao_0", Sprite("Libao Panel V2(Clone)/Libao"));
		Click("Libao Panel V2(Clone)/Buy Button");
		// The next offer, libao_0, grants what pay id 115 grants, and the carousel stays on
		// character 0.
		Assert.Equal("111110 1 50 5000 1000000000000 3", State());
		Assert.Equal("[b]Lv 1 猪猪侠[/b]", Label("Main Panel/Character Name"));
		Click("RightMenu Widget/Libao");
		Assert.Equal("libao_1", Sprite("Libao Panel V2(Clone)/Libao"));
	}

	[Theory]
	[InlineData(0, "1|1|1|1", false)]
	[InlineData(1, "1|1|1|1", true)]
	[InlineData(2, "1|1|1|1", false)]
	[InlineData(1, "0|1|1|1", false)]
	public void EverySecondEntryOffersAGiftPackWhereSwitchedOn(int entries, string switches, bool offered)
	{
		// Load adds one entry, so 1 becomes the second entry; the data shows an offer only then,
		// and not when the first switch is 0.
		MainSceneUIV2.iEnterMainCount = entries;
		PlayerPrefs.SetString(Key("LibaoSwitch"), switches);
		Load("MainScene");
		// The offer appears after a delay, so 1.2 seconds of frames run before checking.
		EngineLoop.Run(1.2f);
		Assert.Equal(offered, Shown("UI Root/Libao Panel V2(Clone)"));
		Assert.Equal(!offered, Shown("UI Root/Main Panel"));
	}

	[Fact]
	public void EscapeOnTheMainPanelQuits()
	{
		Load("MainScene");
		// Frames run for a moment before Escape is held for one frame, which must set the quit
		// request.
		EngineLoop.Run(1.1f);
		Input.Hold(KeyCode.Escape);
		EngineLoop.Frame();
		Assert.True(EngineLoop.QuitRequested);
	}
}
