using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using Xunit;

// Tutorial and story tips, the main menu scene, and the start (the host, run as README.md says).
public class StartTests : GameTest
{
	[Theory]
	[InlineData(1, 4)]
	[InlineData(2, 2)]
	[InlineData(3, 3)]
	[InlineData(4, 3)]
	[InlineData(5, 2)]
	[InlineData(0, 0)]
	[InlineData(6, 0)]
	public void TutorialTipsByStep(int id, int lines)
	{
		string[] tips = TutorialConfig.GetTips(id);
		Assert.Equal(lines, tips == null ? 0 : tips.Length);
		if (id == 2) Assert.Equal("棒棒哒！现在让我们来学习如果攻击怪物吧。", tips[0]);
	}

	// Story levels: one portrait per line.
	[Theory]
	[InlineData(1, 7, "tip_icon_ggbond")]
	[InlineData(5, 7, "tip_icon_crq")]
	[InlineData(9, 5, "tip_icon_teacher")]
	[InlineData(13, 3, "tip_icon_teacher")]
	[InlineData(17, 4, "tip_icon_teacher")]
	[InlineData(21, 5, "tip_icon_crq")]
	[InlineData(24, 10, "tip_icon_ggbond")]
	public void StoryTipContentAndIcons(int level, int lines, string icon)
	{
		Assert.Equal(lines, TipConfig.GetTipContent(level).Length);
		Assert.Equal(lines, TipConfig.GetTipIcon(level).Length);
		Assert.Equal(icon, TipConfig.GetTipIcon(level)[0]);
	}

	// A portrait is sized by its name.
	[Theory]
	[InlineData("tip_icon_all", 237, 285)]
	[InlineData("tip_icon_butterfly", 324, 285)]
	[InlineData("tip_icon_crq", 183, 285)]
	[InlineData("tip_icon_feifei", 183, 297)]
	[InlineData("tip_icon_ggbond", 183, 279)]
	[InlineData("tip_icon_king", 216, 306)]
	[InlineData("tip_icon_konglong", 162, 282)]
	[InlineData("tip_icon_teacher", 174, 282)]
	[InlineData("tip_icon_nobody", 256, 256)]
	public void TipIconSizes(string icon, int w, int h)
	{
		Assert.Equal(new Vector2(w, h), TipConfig.GetTipIconSize(icon));
	}

	[Fact]
	public void StoryTipShowsOnceALevel()
	{
		Assert.Null(TipConfig.GetTipContent(2));
		Assert.Null(TipConfig.GetTipIcon(2));
		Assert.False(TipConfig.ShouldShowTip(2));
		Assert.True(TipConfig.ShouldShowTip(5));
		TipConfig.SetTipShowed(5);
		Assert.False(TipConfig.ShouldShowTip(5));
		Assert.True(TipConfig.ShouldShowTip(9));
		PlayerPrefs.SetInt("enter_guanka13", 0);
		Assert.False(TipConfig.ShouldShowTip(13));
	}

	// The buttons are wired in the inspector: their handlers come as messages. EndlessScene's own
	// GameLogic copies its inspector id (4) in Awake, so the id is read before the frame ends.
	[Theory]
	[InlineData("OnForestButtonClick", 5)]
	[InlineData("OnStreetButtonClick", 4)]
	public void MainMenuOpensTheEndlessRun(string handler, int screen)
	{
		Load("MainMenu");
		Obj("ManiMenuUI").SendMessage(handler, null, SendMessageOptions.RequireReceiver);
		Assert.Equal(screen, GameState.iCurrentScreenId);
		Assert.Equal("MainMenu", EngineLoop.SceneName);
		EngineLoop.Frame();
		Assert.Equal("EndlessScene", EngineLoop.SceneName);
		Assert.NotNull(Obj("GameLogic").GetComponent<GameLogic>());
	}

	static string Host(string dir, string input, params string[] args)
	{
		ProcessStartInfo p = new ProcessStartInfo("dotnet") { WorkingDirectory = dir, RedirectStandardOutput = true, RedirectStandardInput = true };
		p.ArgumentList.Add("exec");
		p.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Host.dll"));
		foreach (string a in args) p.ArgumentList.Add(a);
		using (Process host = Process.Start(p))
		{
			host.StandardInput.Write(input);
			host.StandardInput.Close();
			string output = host.StandardOutput.ReadToEnd();
			Assert.True(host.WaitForExit(60000));
			Assert.Equal(0, host.ExitCode);
			return output;
		}
	}

	// The README's start: commands as arguments (or on standard input), the log printed, the end
	// at quit; the music setting turned off in the first run is still off in the second.
	[Fact]
	public void HostRunsCommandsAndKeepsPrefsAcrossRuns()
	{
		string dir = Directory.CreateTempSubdirectory("host").FullName;
		try
		{
			string open = "call Main Panel OnSecondMenuBtnClick\nclick Setting Button\nwait 1\n";
			string first = Host(dir, "", "MainScene", "call Main Panel OnSecondMenuBtnClick", "click Setting Button",
				"wait 1", "click music button", "show Music Part", "quit", "show");
			Assert.StartsWith("AudioController: play music music_mainscene\n", first);
			Assert.EndsWith("> click music button\nAudioController: stop music music_mainscene\n> show Music Part\n"
				+ "Music Part\n  music button  [main_setting_music_off]\n> quit\n", first);
			string second = Host(dir, open + "click music button\nshow Music Part\nquit\n", "MainScene");
			Assert.Equal(second.IndexOf("play music"), second.LastIndexOf("play music"));
			Assert.EndsWith("> click music button\nAudioController: play music music_mainscene\n> show Music Part\n"
				+ "Music Part\n  music button  [main_setting_music_on]\n> quit\n", second);
		}
		finally { Directory.Delete(dir, true); }
	}
}
