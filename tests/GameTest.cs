using System;
using System.IO;
using UnityEngine;
using Xunit;

// The game keeps static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty engine, its own PlayerPrefs file and its own user key prefix
/// (GameData.userId), with the saved player loaded as the game loads it.
/// </summary>
public abstract class GameTest : IDisposable
{
	readonly string prefsFile = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		EngineLoop.Reset();
		PlayerPrefs.FilePath = prefsFile;
		GameData.userId = "u" + Guid.NewGuid().ToString("N").Substring(0, 8);
		AnyPaySDK.PayToolkit.GetInstance().test_pay = false;
		MainSceneUIV2.iEnterMainCount = 0;
		GameData.LoadPlayerInfo();
	}

	public void Dispose()
	{
		AnyPaySDK.PayToolkit.GetInstance().test_pay = false;
		EngineLoop.Reset();
		File.Delete(prefsFile);
	}

	/// <summary>Loads a scene as the game does and runs its first frames (Awake, Start).</summary>
	protected static void Load(string scene)
	{
		Application.LoadLevel(scene);
		EngineLoop.Frame();
		EngineLoop.Frame();
	}

	/// <summary>An active object by its path or the end of its path; fails the test when there is none.</summary>
	protected static GameObject Obj(string path)
	{
		GameObject go = EngineLoop.Lookup(path);
		Assert.True(go != null, "no active object " + path);
		return go;
	}

	protected static bool Shown(string path) { return EngineLoop.Lookup(path) != null; }

	/// <summary>The UI kit's click, as the host delivers it, then one frame.</summary>
	protected static void Click(string path)
	{
		Obj(path).SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		EngineLoop.Frame();
	}

	/// <summary>A message sent as a button wired in the engine's inspector sends it, then one frame.</summary>
	protected static void Call(string path, string method, object arg = null)
	{
		Obj(path).SendMessage(method, arg, SendMessageOptions.RequireReceiver);
		EngineLoop.Frame();
	}

	protected static string Label(string path) { return Obj(path).GetComponent<UILabel>().text; }

	/// <summary>What the game printed (its log, the sounds it played) while the action ran.</summary>
	protected static string Log(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		try { action(); }
		finally { Console.SetOut(console); }
		return log.ToString();
	}

	protected static string Sprite(string path) { return Obj(path).GetComponent<UISprite>().spriteName; }
}
