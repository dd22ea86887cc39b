using UnityEngine;

/// <summary>
/// One daily task: its progress (currentCount toward totalCount) and whether its reward
/// (activeness and experience) was collected (iCollect 1). Saved under
/// "&lt;prefix&gt;dailytask&lt;id&gt;" as "count|collect".
/// </summary>
public class DailyTaskAttribute
{
	public const int DT_CONSUME_1000_LOLIPOP = 1;
	public const int DT_UPGRADE_CHA = 2;
	public const int DT_UPGRADE_PET = 3;
	public const int DT_PLAY_ADVENTURE = 4;
	public const int DT_KILL_6_BOSS = 5;
	public const int DT_USEPET2_PLAY = 6;
	public const int DT_COLLECT_400_GEM = 7;
	public const int DT_COLLECT_6_POWER = 8;
	public const int DT_BUY_LOLIPOP_ONCE = 9;
	public const int TASK_NUM = 9;

	public const int DT_REWARD_GOLD = RewardItemAttribute.DT_REWARD_GOLD;
	public const int DT_REWARD_EXP = RewardItemAttribute.DT_REWARD_EXP;

	/// <summary>
	/// Per task, by id-1: the text ({0} is the target), the target (the one the task's name
	/// gives), and the activeness and experience it pays. Five tasks a day at 16 fill the 80 of
	/// the activeness bar.
	/// </summary>
	private static string[] texts = new string[]{"消耗{0}个棒棒糖", "升级{0}次角色", "升级{0}次宠物", "进行{0}次闯关",
		"击败{0}个BOSS", "带2级以上宠物完成{0}局闯关", "吃到{0}颗钻石", "吃到{0}个符文", "购买{0}次棒棒糖"};
	private static int[] targets = new int[]{1000, 1, 1, 3, 6, 1, 400, 6, 1};
	private static int[] exps = new int[]{100, 50, 50, 100, 150, 50, 100, 100, 50};
	private const int ACTIVENESS = 16;

	public int id;
	public int currentCount;
	public int iCollect;
	public string desp;

	public DailyTaskAttribute(int id)
	{
		this.id = id;
		string[] s = PlayerPrefs.GetString(GameData.storeKeyPrefix+"dailytask"+id, "0|0").Split('|');
		currentCount = System.Convert.ToInt32(s[0]);
		iCollect = System.Convert.ToInt32(s[1]);
		SetDesp();
	}

	public int totalCount
	{
		get { return targets[id-1]; }
	}

	public int activeness
	{
		get { return ACTIVENESS; }
	}

	public int exp
	{
		get { return exps[id-1]; }
	}

	public void SetDesp()
	{
		desp = string.Format(texts[id-1], totalCount);
	}

	public bool IsSatisfied()
	{
		return currentCount >= totalCount;
	}

	public bool IsCollected()
	{
		return iCollect != 0;
	}

	public void SaveAttribute()
	{
		PlayerPrefs.SetString(GameData.storeKeyPrefix+"dailytask"+id, currentCount+"|"+iCollect);
		PlayerPrefs.Save();
	}
}
