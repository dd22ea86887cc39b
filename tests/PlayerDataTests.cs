/*
 * Tests how GameData, SoundManager and AdventureLevelData keep the player's data in PlayerPrefs,
 * under keys starting with GameData.storeKeyPrefix, and the game rules built on that data. Reopen
 * reloads PlayerPrefs from its file, so any check made after it sees only what reached disk. Many
 * tests set fields, save them, overwrite them in memory, then load them again and compare, so a
 * value passes only if it came back from storage. Changing GameData.userId switches to another
 * player's separate set of values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PlayerDataTests : GameTest
{
	/// <summary>Reads PlayerPrefs back from its file: what was not saved to disk is gone.</summary>
	static void Reopen() { PlayerPrefs.FilePath = PlayerPrefs.FilePath; }

	/// <summary>
	/// The -99 default tells a missing key apart from any stored value, including 0 and the load
	/// defaults.
	/// </summary>
	static int Pref(string key) { return PlayerPrefs.GetInt(GameData.storeKeyPrefix + key, -99); }

	[Fact]
	public void WalletSettersSaveAtOnceAndRefuseNegative()
	{
		// Each wallet value is set once to a positive number and then to a negative one, with no
		// explicit save call.
		GameData.GoldEggNum = 7; GameData.LolipopNum = 8; GameData.EnergyNum = 9; GameData.HudiejieNum = 10;
		GameData.ExpNum = 11; GameData.ActivenessNum = 12; GameData.RMBPayed = 13.5f;
		GameData.GoldEggNum = -1; GameData.LolipopNum = -1; GameData.EnergyNum = -1; GameData.HudiejieNum = -1;
		GameData.ExpNum = -1; GameData.ActivenessNum = -1; GameData.RMBPayed = -1f;
		// After the file is read again, 7 to 12 and 13.5 are still there. So the negative writes
		// were refused, and the setters wrote the positive ones to disk straight away.
		Reopen();
		Assert.Equal(new int[] { 7, 8, 9, 10, 11, 12 }, new int[] { GameData.GoldEggNum, GameData.LolipopNum,
			GameData.EnergyNum, GameData.HudiejieNum, GameData.ExpNum, GameData.ActivenessNum });
		Assert.Equal(13.5f, GameData.RMBPayed);
		// Checking the raw keys as well shows which key name each setter writes to.
		Assert.Equal(new int[] { 7, 8, 9, 10, 11, 12 }, new int[] { Pref("goldNum"), Pref("lolipopNum"),
			Pref("energyNum"), Pref("hudiejieNum"), Pref("expNum"), Pref("activenessNum") });
		Assert.Equal(13.5f, PlayerPrefs.GetFloat(GameData.storeKeyPrefix + "rmbpayed", 0f));
	}

	[Fact]
	public void SavePlayerInfoThenLoadPlayerInfoBringsThePlayerBack()
	{
		GameData.GoldEggNum = 70; GameData.LolipopNum = 80; GameData.EnergyNum = 9; GameData.HudiejieNum = 3;
		GameData.RMBPayed = 6f;
		GameState.iCurrentCharacter = 3;
		GameData.characterOwned[2] = 4;
		GameData.iCurrentBianshenLevels[1] = 5;
		GameData.iCurrentMaxGuanka = 12;
		SoundManager.bEnableMusic = false; SoundManager.bEnableSfx = false; GameData.bLeftAttackOp = false;
		GameData.SetLibaoSetting("0|1|0|1");
		GameData.iShowFreeReborn = 1; GameData.iShowFreeWuling = 1;
		GameData.SavePlayerInfo();
		Reopen();
		// Overwrites every restored field with a different value, so the checks below pass only if
		// LoadPlayerInfo reads them back from storage.
		GameState.iCurrentCharacter = 0; GameData.characterOwned[2] = 1; GameData.iCurrentBianshenLevels[1] = 1;
		GameData.iCurrentMaxGuanka = 1; SoundManager.bEnableMusic = true; SoundManager.bEnableSfx = true;
		GameData.bLeftAttackOp = true; GameData.sLibaoToggle[0] = "1"; GameData.iShowFreeReborn = GameData.iShowFreeWuling = 0;

		GameData.LoadPlayerInfo();

		Assert.Equal(new float[] { 70, 80, 9, 3, 6 }, new float[] { GameData.GoldEggNum, GameData.LolipopNum,
			GameData.EnergyNum, GameData.HudiejieNum, GameData.RMBPayed });
		Assert.Equal(3, GameState.iCurrentCharacter);
		// Only index 2 was set to 4; the other entries keep the load default of 1.
		Assert.Equal(new int[] { 1, 1, 4, 1, 1 }, GameData.characterOwned);
		Assert.Equal(new int[] { 1, 5, 1, 1, 1 }, GameData.iCurrentBianshenLevels);
		Assert.Equal(12, GameData.iCurrentMaxGuanka);
		Assert.False(SoundManager.bEnableMusic || SoundManager.bEnableSfx || GameData.bLeftAttackOp);
		Assert.Equal(new string[] { "0", "1", "0", "1" }, GameData.sLibaoToggle);
		Assert.Equal(1, GameData.iShowFreeReborn);
		Assert.Equal(1, GameData.iShowFreeWuling);
	}

	[Fact]
	public void AnotherUserKeepsItsOwnValues()
	{
		string first = GameData.userId;
		GameData.GoldEggNum = 5; GameState.iCurrentCharacter = 2; GameData.ExpNum = 40;
		GameData.SavePlayerInfo();
		// A new userId has nothing saved, so loading gives the defaults: 50 gold eggs, character 0
		// and 0 exp.
		GameData.userId = first + "b";
		GameData.LoadPlayerInfo();
		Assert.Equal(50, GameData.GoldEggNum);
		Assert.Equal(0, GameState.iCurrentCharacter);
		Assert.Equal(0, GameData.ExpNum);
		// This 6 is written while the other user is active. Reloading the first user still gives
		// 5, so the write did not touch the first user's values.
		GameData.GoldEggNum = 6;
		GameData.userId = first;
		GameData.LoadPlayerInfo();
		Assert.Equal(5, GameData.GoldEggNum);
		Assert.Equal(2, GameState.iCurrentCharacter);
		Assert.Equal(40, GameData.ExpNum);
	}

	[Fact]
	public void NothingSavedGivesTheDocumentedDefaults()
	{
		// Sets values away from the defaults first, so each default must be written by
		// LoadPlayerInfo and not left over from earlier.
		GameState.iCurrentCharacter = 4; GameData.historyScore = 1000000; GameData.iCurrentMaxGuanka = 9;
		GameData.characterOwned[0] = 4; GameData.iCurrentBianshenLevels[0] = 3; GameData.iShowFreeWuling = 1;
		SoundManager.bEnableMusic = false; GameData.bLeftAttackOp = false; GameData.sLibaoToggle[3] = "0";
		GameData.LoadPlayerInfo();
		Assert.Equal(new float[] { 50, 3000, 30, 0, 0 }, new float[] { GameData.GoldEggNum, GameData.LolipopNum,
			GameData.EnergyNum, GameData.HudiejieNum, GameData.RMBPayed });
		Assert.Equal(0, GameState.iCurrentCharacter);
		Assert.Equal(0, GameData.historyScore);
		Assert.Equal(1, GameData.iCurrentMaxGuanka);
		Assert.Equal(new int[] { 1, 1, 1, 1, 1 }, GameData.characterOwned);
		Assert.Equal(new int[] { 1, 1, 1, 1, 1 }, GameData.iCurrentBianshenLevels);
		Assert.True(SoundManager.bEnableMusic && SoundManager.bEnableSfx && GameData.bLeftAttackOp);
		Assert.Equal(new string[] { "1", "1", "1", "1" }, GameData.sLibaoToggle);
		Assert.Equal(0, GameData.iShowFreeReborn);
		Assert.Equal(0, GameData.iShowFreeWuling);
	}

	[Fact]
	public void SettingPanelSwitchesAreSavedAndLoaded()
	{
		Load("MainScene");
		// Each switch starts on and is clicked once, so all three end up off. For the operation
		// switch, off shows the "operation1" sprite.
		Click("BottomBar/Menu Button");
		Click("Bottom Second Menu Widget/Setting Button");
		Click("Board/Sfx Part/sfx button");
		Click("Board/Music Part/music button");
		Click("Board/Operation Part/operation button");
		Assert.Equal("main_setting_sfx_off", Sprite("Board/Sfx Part/sfx button"));
		Assert.Equal("main_setting_music_off", Sprite("Board/Music Part/music button"));
		Assert.Equal("main_setting_operation1", Sprite("Board/Operation Part/operation button"));
		Reopen();
		// The clicks alone saved all three keys as 0, because the values are still there after the
		// file is read again.
		Assert.Equal(new int[] { 0, 0, 0 }, new int[] { Pref("musictoggle"), Pref("sfxtoggle"), Pref("leftattack") });
		SoundManager.bEnableMusic = true; SoundManager.bEnableSfx = true; GameData.bLeftAttackOp = true;
		GameData.LoadSettings();
		Assert.False(SoundManager.bEnableMusic || SoundManager.bEnableSfx || GameData.bLeftAttackOp);
	}

	[Fact]
	public void OnBasePaySoundIsOnWhateverWasSaved()
	{
		// Everything is saved as off. With the BasePay channel, LoadSettings turns music and sfx
		// back on but still loads left-attack as off.
		SoundManager.bEnableMusic = false; SoundManager.bEnableSfx = false; GameData.bLeftAttackOp = false;
		GameData.SaveSettings();
		AnyPaySDK.PayToolkit.GetInstance().ChannelID = AnyPaySDK.ChannelID.BasePay;
		try { GameData.LoadSettings(); }
		finally { AnyPaySDK.PayToolkit.GetInstance().ChannelID = AnyPaySDK.ChannelID.Midas; }
		Assert.True(SoundManager.bEnableMusic && SoundManager.bEnableSfx);
		Assert.False(GameData.bLeftAttackOp);
	}

	[Theory]
	[InlineData(true, false)]
	[InlineData(false, true)]
	public void SoundSwitchesSilenceTheGame(bool music, bool sfx)
	{
		// Each case turns off exactly one of the two switches. That way each check sees one kind
		// of sound go silent while the other still plays.
		SoundManager.bEnableMusic = music; SoundManager.bEnableSfx = sfx;
		GameData.SaveSettings();
		string played = Log(() => { Load("MainScene"); Click("BottomBar/Menu Button"); });
		Assert.Equal(music, played.Contains("play music music_mainscene"));
		Assert.Equal(sfx, played.Contains("play sfx_click_button"));
		Assert.Equal(sfx, played.Contains("play dialogue_zzx"));
		// PlaySfxDialogueFeifei returns the name of the clip it played, or an empty string when
		// sfx is off.
		Assert.Equal(sfx ? "dialogue_feifei" : string.Empty, SoundManager.PlaySfxDialogueFeifei());
	}

	[Theory]
	[InlineData(-1, 4, 0)]	// nothing stored: the first call
	[InlineData(2, 4, -1)]	// the same day
	[InlineData(25, 4, 5)]	// the next day
	[InlineData(25, 6, 0)]	// the next day after 6 wraps
	[InlineData(49, 4, 0)]	// more than one day later starts again
	public void GetDayCountsDaysSinceTheLastLogin(int hoursAgo, int currentDay, int expected)
	{
		string key = GameData.storeKeyPrefix + "logintime";
		// The login time is stored in DateTime.ToBinary form, the same form that is parsed back
		// below.
		string old = DateTime.Now.AddHours(-hoursAgo).ToBinary().ToString();
		// -1 means no login time is stored, so GetDay sees a first call.
		if(hoursAgo >= 0)
			PlayerPrefs.SetString(key, old);
		PlayerPrefs.SetInt(GameData.storeKeyPrefix + "currentday", currentDay);
		Assert.Equal(expected, GameData.GetDay());
		// On the same day, currentday is left as it was; otherwise it is saved as the result. For
		// example, 25 hours ago on day 4 stores 5, and on day 6 it wraps to 0.
		Assert.Equal(expected == -1 ? currentDay : expected, PlayerPrefs.GetInt(GameData.storeKeyPrefix + "currentday", -9));
		DateTime stored = DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key, "")));
		// The login time is reset to now in every case except the same-day one.
		Assert.Equal(expected != -1, (DateTime.Now - stored).TotalMinutes < 1);
	}

	[Fact]
	public void DailyAwardIsCollectedAndReset()
	{
		Assert.False(GameData.IsDailyAwardCollected(3));
		GameData.CollectDailyAward(3);
		Assert.True(GameData.IsDailyAwardCollected(3));
		// Collecting day 3 leaves the other days uncollected.
		Assert.False(GameData.IsDailyAwardCollected(2));
		GameData.ResetDailyAwardCollected(3);
		Assert.False(GameData.IsDailyAwardCollected(3));
	}

	[Fact]
	public void OneTimeFlagsAnswerOncePerUser()
	{
		// These flags are true on the first call only.
		Assert.True(GameData.IsFirstLogin());
		Assert.False(GameData.IsFirstLogin());
		Assert.True(GameData.IsFirstShowWulingGuide());
		Assert.False(GameData.IsFirstShowWulingGuide());
		Assert.False(GameData.IsTutorialShowed(2));
		GameData.SetTutorialShowed(2);
		Assert.Equal(0, GameData.GetFirstPass());
		GameData.SaveFirstPass();
		// The tutorial and first-pass flags are still set after the file is read again, so they
		// were saved to disk.
		Reopen();
		Assert.True(GameData.IsTutorialShowed(2));
		Assert.False(GameData.IsTutorialShowed(3));
		Assert.Equal(1, GameData.GetFirstPass());
		// Adding "b" to the userId makes a new user, for whom all the one-time flags start over.
		GameData.userId += "b";
		Assert.True(GameData.IsFirstLogin());
		Assert.False(GameData.IsTutorialShowed(2));
		Assert.Equal(0, GameData.GetFirstPass());
	}

	[Fact]
	public void GiftCodesAndGiftPackSwitchesAreKept()
	{
		Assert.False(GameData.IsGameCodeUsed("A1"));
		GameData.SaveGameCode("A1");
		GameData.SaveGameCode("B2");
		Assert.True(GameData.IsGameCodeUsed("A1"));
		Assert.True(GameData.IsGameCodeUsed("B2"));
		// "A" is not found inside "A1|B2", so codes are matched whole, not as parts of the string.
		Assert.False(GameData.IsGameCodeUsed("A"));
		// Used codes are kept as one string, joined with "|" in the order they were saved.
		Assert.Equal("A1|B2", PlayerPrefs.GetString(GameData.storeKeyPrefix + "gamegiftcode", ""));
		GameData.SetLibaoSetting("0|1|1|0");
		// Changes the in-memory toggle first, so the check can only pass if LoadLibaoSetting reads
		// the value from storage.
		GameData.sLibaoToggle[0] = "1";
		GameData.LoadLibaoSetting();
		Assert.Equal(new string[] { "0", "1", "1", "0" }, GameData.sLibaoToggle);
		// Five parts are given, but only the first four are loaded into the four toggles.
		GameData.SetLibaoSetting("1|0|0|1|1");
		GameData.LoadLibaoSetting();
		Assert.Equal(new string[] { "1", "0", "0", "1" }, GameData.sLibaoToggle);
	}

	[Fact]
	public void RankListIsSavedAndLoaded()
	{
		List<Rank_info> list = new List<Rank_info>();
		for(int i = 0; i < 30; i++)
			list.Add(new Rank_info { rank = i + 1, nick_name = "p" + i, week_charactor_id = i % 5, week_charactor_lv = i, week_score = 100 * i });
		GameData.SaveRankInfo(list);
		Reopen();
		List<Rank_info> back = GameData.LoadRankInfo(false);
		Assert.Equal(30, back.Count);
		for(int i = 0; i < 30; i++)
			Assert.Equal(new object[] { i + 1, "p" + i, i % 5, i, 100 * i }, new object[] { back[i].rank, back[i].nick_name,
				back[i].week_charactor_id, back[i].week_charactor_lv, back[i].week_score });
		// Passing true ignores the saved list and returns one default entry.
		Rank_info d = Assert.Single(GameData.LoadRankInfo(true));
		Assert.Equal(new object[] { 1, "小灰机", 0, 1, 0 }, new object[] { d.rank, d.nick_name, d.week_charactor_id,
			d.week_charactor_lv, d.week_score });
	}

	[Theory]
	[InlineData(0, "5,20,40,60,100", "2,2,2,2,3", "5,10,30,50,80")]
	[InlineData(1, "5,30,40,60,80", "1,2,3,3,4", "5,20,30,50,80")]
	[InlineData(2, "5,30,50,80,120", "1,2,3,4,5", "5,20,40,60,100")]
	[InlineData(3, "5,30,40,50,70", "1,1,2,3,4", "5,30,40,50,70")]
	[InlineData(4, "5,20,40,60,90", "1,2,2,3,4", "5,20,40,60,90")]
	public void CharacterTablesFollowTheCurrentCharacter(int character, string lolipop, string hp, string score)
	{
		// Characters 0 to 4 each have their own three tables; character 5 has none, so all three
		// getters return null.
		GameState.iCurrentCharacter = character;
		Assert.Equal(lolipop, string.Join(",", GameData.getCurrentLolipopBonus()));
		Assert.Equal(hp, string.Join(",", GameData.getCurrentHPArray()));
		Assert.Equal(score, string.Join(",", GameData.getCurrentScoreArray()));
		GameState.iCurrentCharacter = 5;
		Assert.Null(GameData.getCurrentLolipopBonus());
		Assert.Null(GameData.getCurrentHPArray());
		Assert.Null(GameData.getCurrentScoreArray());
	}

	[Theory]
	[InlineData(27, "收集", 500, 800, 1200, "个宝石")]
	[InlineData(28, "奔跑", 3000, 4000, 5000, "米")]
	[InlineData(29, "打败", 80, 150, 300, "只怪物")]
	[InlineData(30, "完成", 100, 150, 240, "次跳跃")]
	[InlineData(31, "拾取到", 3, 5, 8, "个磁铁道具")]
	[InlineData(32, "单局游戏时间超过", 6, 7, 8, "分钟")]
	public void AdventureGoalsShowAndGiveStars(int level, string before, int one, int two, int three, string after)
	{
		AdventureLevelData.SetLevel(level, 0);
		Load("EndlessScene");
		int[] goals = { one, two, three };
		for(int i = 0; i < 3; i++)
			Assert.Equal(before + "[ffff00]" + goals[i] + "[-]" + after, Label("Tip Container/LabelGroup/Label" + (i + 1)));
		// The values sit just below and exactly at each goal. For level 29 they are 79, 80, 149,
		// 150, 299, 300 and 600, which give 0, 1, 1, 2, 2, 3 and 3 stars.
		int[] values = { one - 1, one, two - 1, two, three - 1, three, three * 2 };
		int[] stars = { 0, 1, 1, 2, 2, 3, 3 };
		for(int i = 0; i < values.Length; i++)
		{
			int v = values[i];
			// Only the counter that this level measures is nonzero, so the stars cannot come from
			// another goal.
			GameData.GemPerGame = level == 27 ? v : 0;
			GameData.distancePerGame = level == 28 ? v : 0;
			GameData.MonsterNum = level == 29 ? v : 0;
			GameData.jumpCountPerGame = level == 30 ? v : 0;
			GameData.magnetperGame = level == 31 ? v : 0;
			// Puts the run's start v minutes plus 0.01 s before now; level 32 measures this
			// elapsed time in minutes.
			GameData.timeperAdventureGame = Time.realtimeSinceStartup - v * 60 - 0.01f;
			// The flag is set the opposite way to what the call should leave.
			// GetEndlessAdventureStar then sets it to whether at least one star was earned.
			GameState.isAdventrueLevelDone = i == 0;
			Assert.Equal(stars[i], AdventureLevelData.GetEndlessAdventureStar(level));
			Assert.Equal(i != 0, GameState.isAdventrueLevelDone);
		}
	}

	[Fact]
	public void LevelStarsAndLevelChoice()
	{
		// -1 means no star has been saved for that level. A saved 0 is different from that.
		Assert.Equal(-1, AdventureLevelData.LoadLevelStar(3));
		AdventureLevelData.SaveLevelStar(3, 0);
		Assert.Equal(0, AdventureLevelData.LoadLevelStar(3));
		AdventureLevelData.SaveLevelStar(3, 2);
		AdventureLevelData.SaveLevelStar(4, 3);
		Assert.Equal(2, AdventureLevelData.LoadLevelStar(3));
		Assert.Equal(3, AdventureLevelData.LoadLevelStar(4));
		GameState.isEndlessInAdventrue = false;
		AdventureLevelData.SetLevel(5, 0);
		// Level 5 turns on both adventure mode and the endless-in-adventure flag.
		Assert.True(GameState.isAdventureMode && GameState.isEndlessInAdventrue);
		Assert.Equal(5, AdventureLevelData.iCurrentLevel);
		Assert.Same(AdventureLevelData.level5ChunkOrder, AdventureLevelData.iCurrentChunkOrder);
		AdventureLevelData.SetLevel(31, 2);
		// Level 31 clears the endless-in-adventure flag.
		Assert.False(GameState.isEndlessInAdventrue);
		Assert.Equal(2, AdventureLevelData.iCurrentScene);
		Assert.Same(AdventureLevelData.level31ChunkOrder, AdventureLevelData.iCurrentChunkOrder);
		AdventureLevelData.SetLevel(40, 2);
		// Level 40 uses the same chunk order array as level 31.
		Assert.Same(AdventureLevelData.level31ChunkOrder, AdventureLevelData.iCurrentChunkOrder);
	}
}
