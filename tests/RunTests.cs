using System;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	static GameObject Runner() { return GameObject.FindWithTag(TagManager.Runner); }
	static void Pieces() { var pg = GameObject.Find("/PlatformManager"); string s = ""; foreach (Transform t in pg.transform) s += t.name + "@" + t.position.x + " "; Console.WriteLine(s); }
	static void MoveTo(float x) { var r = Runner(); for (float p = r.transform.position.x; p < x; ) { p = Mathf.Min(p + 2, x); r.transform.position = new Vector3(p, 0, 1); EngineLoop.Frame(); } }

	
	public void XExploreAdv()
	{
		GameState.isTutorialMode = false;
		AdventureLevelData.SetLevel(3, 2);
		GameState.iCurrentCharacter = 2;
		Load("NewGuanka");
		EngineLoop.Run(1);
		Pieces();
		Console.WriteLine("gem " + Label("Gem Bar/Score") + " mon " + Label("Monster Bar/Score") + " tip " + Label("NormalGroup/Gem/Label") + " | " + Label("NormalGroup/Monster/Label") + " dist shown " + Shown("distanceGo"));
		MoveTo(80);
		Pieces();
	}

	
	public void XExploreTut()
	{
		GameState.isTutorialMode = true;
		GameState.isAdventureMode = true;
		GameState.isEndlessInAdventrue = false;
		GameState.iCurrentCharacter = 0;
		Load("EndlessScene");
		EngineLoop.Run(1);
		Pieces();
		MoveTo(50);
		Pieces();
		GameEventManager.TriggerShowTutorial(1);
		EngineLoop.Frame();
		Console.WriteLine("ts " + Time.timeScale);
		EngineLoop.Run(1);
		var w = GameObject.FindObjectsOfType<TutorialTipWidget>();
		Console.WriteLine("widgets " + w.Length + " " + (w.Length > 0 ? w[0].name + " " + w[0].transform.FindChild("Label").GetComponent<UILabel>().text : ""));
		for (int i = 0; i < 10 && GameObject.FindObjectsOfType<TutorialTipWidget>().Length > 0; i++) Click("Tutorial Tip Widget(Clone)");
		Console.WriteLine("ts " + Time.timeScale);
		MoveTo(100);
		Pieces();
	}

	[Fact]
	public void ExploreQte()
	{
		GameState.isTutorialMode = false;
		GameState.isAdventureMode = false;
		GameState.iCurrentCharacter = 0;
		Load("EndlessScene");
		EngineLoop.Run(1);
		MoveTo(30);
		GameEventManager.TriggerEnterQteMode();
		GameEventManager.TriggerReplacePlatform();
		EngineLoop.Frame();
		Pieces();
		Console.WriteLine("jump " + Shown("GameGUI/jumpBtn") + " qte " + Shown("Qte Panel(Clone)"));
		MoveTo(60);
		Pieces();
		EngineLoop.Run(8);
		Console.WriteLine("jump " + Shown("GameGUI/jumpBtn") + " qte " + Shown("Qte Panel(Clone)"));
		MoveTo(120);
		Pieces();
		GameEventManager.TriggerEnterBossMode();
		EngineLoop.Run(4);
		Console.WriteLine("boss " + Shown("Boss Panel(Clone)") + " pause " + Shown("GameGUI/pauseBtn"));
		Call("GameGUI", "ChangeJumpBtnState", true);
		Console.WriteLine(GameObject.Find("GameGUI").GetComponent<GameGUI>().jumpBtn.spriteName + " " + Sprite("Boss Panel(Clone)/Jump Button"));
		MoveTo(160);
		Pieces();
		GameEventManager.TriggerExitBossMode();
		EngineLoop.Run(2);
		Console.WriteLine("boss " + Shown("Boss Panel(Clone)") + " pause " + Shown("GameGUI/pauseBtn") + " shift " + Shown("Shapeshift Button"));
		PlayerConfig.GetCharacter(0).isWulingUnLock = true;
		Call("GameGUI", "OnShapeShiftBtnClick");
		EngineLoop.Run(2.1f);
		Pieces();
		MoveTo(220);
		Pieces();
	}
}
