using UnityEngine;

/// <summary>
/// The stats log of purchases and adventure stages, on an object named "StatsForCompany" (the
/// result scene finds it by that name). The code names no stats server, so each entry is
/// written to the log.
/// </summary>
public class LogClientConnect : MonoBehaviour
{
	private static LogClientConnect instance;

	/// <summary>
	/// The scene's "StatsForCompany", made and kept across scenes when there is none.
	/// </summary>
	public static LogClientConnect GetInstance()
	{
		if(instance == null)
		{
			GameObject go = new GameObject("StatsForCompany");
			DontDestroyOnLoad(go);
			instance = go.AddComponent<LogClientConnect>();
		}
		return instance;
	}

	void Awake()
	{
		instance = this;
	}

	/// <summary>
	/// kind: 2 a character upgrade (value: the character), 6 a draw (value: eggs spent), 8 lolipops
	/// or energy bought (value: the amount).
	/// </summary>
	public void LogBuy(int kind, int value)
	{
		Debug.Log("stats buy kind=" + kind + " value=" + value + " user=" + GameData.userId);
	}

	/// <summary>
	/// A stage played: its level, three score fields (zeros for a failed run), the money paid so
	/// far, the character and the pet.
	/// </summary>
	public void LogStage(int level, int score1, int score2, int score3, float rmbPayed, int character, int pet)
	{
		Debug.Log("stats stage level=" + level + " scores=" + score1 + "/" + score2 + "/" + score3 + " rmb=" + rmbPayed
			+ " character=" + character + " pet=" + pet + " user=" + GameData.userId);
	}
}
