using System;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
	static GameObject Runner() { return GameObject.FindWithTag(TagManager.Runner); }
	static void MoveTo(float x) { var r = Runner(); for (float p = r.transform.position.x; p < x; ) { p = Mathf.Min(p + 2, x); r.transform.position = new Vector3(p, 0, 1); EngineLoop.Frame(); } }
	static void Die() { Runner().GetComponent<Runner>().lifeHP = 0; EngineLoop.Run(1); }

	[Fact]
	public void ExploreTrail()
	{
		GameData.iShowFreeReborn = 1; GameData.iShowFreeWuling = 0;
		GameState.isTutorialMode = false;
		GameState.isAdventureMode = false;
		GameState.iCurrentCharacter = 2;
		Load("EndlessScene");
		EngineLoop.Run(1);
		MoveTo(30);
		Die();
		Console.WriteLine("trail " + Shown("rebornPanel/TrailContent") + " free " + Shown("rebornPanel/FreeRebornContent") + " normal " + Shown("rebornPanel/RebornContent"));
		Call("GameLogic", "OnTrailRebornBtnClick");
		EngineLoop.Run(3);
		var r = Runner();
		Console.WriteLine("runner " + r.name + " id " + global::Runner.id + " char " + GameState.iCurrentCharacter + " before " + GameState.iCharacterBeforeSwitch + " life " + r.GetComponent<Runner>().lifeHP + " x " + r.transform.position.x + " y " + r.transform.position.y);
		MoveTo(80);
		Die();
		EngineLoop.Run(1);
		Console.WriteLine("scene " + EngineLoop.SceneName + " char " + GameState.iCurrentCharacter);
	}

	[Fact]
	public void ExplorePaid()
	{
		GameState.isTutorialMode = false;
		GameState.isAdventureMode = false;
		GameState.iCurrentCharacter = 0;
		GameData.iShowFreeReborn = 1; GameData.iShowFreeWuling = 1;
		Load("EndlessScene");
		EngineLoop.Run(1);
		Die();
		Call("GameLogic", "OnRebornBtnClick");
		EngineLoop.Run(2);
		Console.WriteLine("unpaid scene " + EngineLoop.SceneName + " shown " + Shown("rebornPanel/RebornContent"));
		AnyPaySDK.PayToolkit.GetInstance().test_pay = true;
		for (int i = 0; i < 4; i++)
		{
			Call("GameLogic", "OnRebornBtnClick");
			EngineLoop.Run(2);
			Console.WriteLine(i + " scene " + EngineLoop.SceneName + " life " + (Runner() != null ? Runner().GetComponent<Runner>().lifeHP : -1) + " ts " + Time.timeScale + " bought " + GameData.rebornPurchasePerGame);
			if (EngineLoop.SceneName != "EndlessScene") break;
			Die();
		}
	}
}
