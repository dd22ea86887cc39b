// Stand-in for the TalkingData game analytics SDK: nothing is sent; each event is logged with Debug.Log.
using System.Collections.Generic;
using UnityEngine;

public static class TalkingDataGA
{
	public static void OnEvent(string actionId, Dictionary<string, object> parameters)
	{
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, object> kv in parameters)
			pairs.Add(kv.Key + "=" + kv.Value);
		Debug.Log("TalkingDataGA: " + actionId + " {" + string.Join(", ", pairs) + "}");
	}
}
