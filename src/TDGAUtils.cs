using System.Collections.Generic;

/// <summary>
/// The game's analytics calls: purchases with the in-game currencies and the adventure levels won
/// or lost, each reported to TalkingDataGA as an event with its values.
/// </summary>
public class TDGAUtils
{
	private static TDGAUtils instance;

	public static TDGAUtils GetInstance()
	{
		if(instance == null)
		{
			instance = new TDGAUtils();
		}
		return instance;
	}

	public void OnPurchase(string item, int number, double price)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("item", item);
		dict.Add("number", number);
		dict.Add("price", price);
		TalkingDataGA.OnEvent("purchase", dict);
	}

	public void OnMissionCompleted(string mission)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("mission", mission);
		TalkingDataGA.OnEvent("mission_completed", dict);
	}

	public void OnMissionFailed(string mission, string cause)
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("mission", mission);
		dict.Add("cause", cause);
		TalkingDataGA.OnEvent("mission_failed", dict);
	}
}
