using UnityEngine;

/// <summary>
/// One entry of the rank list. It is kept in PlayerPrefs by its rank under the user's key prefix,
/// so set rank before SerializeInfo or DeserializeInfo.
/// </summary>
public class Rank_info
{
	public int rank;
	public string nick_name;
	public int week_charactor_id;
	public int week_charactor_lv;
	public int week_score;

	private string Key(string field)
	{
		return GameData.storeKeyPrefix + "rank" + rank + "_" + field;
	}

	public void SerializeInfo()
	{
		PlayerPrefs.SetString(Key("nickname"), nick_name);
		PlayerPrefs.SetInt(Key("charactorid"), week_charactor_id);
		PlayerPrefs.SetInt(Key("charactorlv"), week_charactor_lv);
		PlayerPrefs.SetInt(Key("score"), week_score);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// A rank never saved reads as an empty name and zeros.
	/// </summary>
	public void DeserializeInfo()
	{
		nick_name = PlayerPrefs.GetString(Key("nickname"), string.Empty);
		week_charactor_id = PlayerPrefs.GetInt(Key("charactorid"), 0);
		week_charactor_lv = PlayerPrefs.GetInt(Key("charactorlv"), 0);
		week_score = PlayerPrefs.GetInt(Key("score"), 0);
	}
}
