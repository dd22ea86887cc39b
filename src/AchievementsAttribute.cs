using UnityEngine;

/// <summary>
/// One achievement (ids 1 to 18, as AchievementPanelV2 lists them) with three tiers. level is the
/// tier reached (0 to 3; 3 means all claimed) and currentCount the progress toward
/// totalCount[level]; price[level] gold eggs are paid when that tier is claimed. Both are saved
/// under "&lt;prefix&gt;achievement&lt;id&gt;" as "level|count".
/// </summary>
public class AchievementsAttribute
{
	public const int ACH_CONSUME_LOLIPOP = 1;
	public const int ACH_COLLECT_LOLIPOP = 2;
	public const int ACH_CONSUME_GOLDEGG = 3;
	public const int ACH_CONSUM_ENERGY = 4;
	public const int ACH_KILL_BOSS = 5;
	public const int ACH_DO_2JUMP = 6;
	public const int ACH_RATE_STARS = 7;
	public const int ACH_COLLECT_CHARACTER = 8;
	public const int ACH_COLLECT_PETS = 9;
	public const int ACH_BUY_PWOERUP_BEFORE_GAME = 10;
	public const int ACH_REBORN_TIMES = 11;
	public const int ACH_COMPLETE_ACHTASK = 12;
	// the code counts none of these six: their progress is read from the saved state
	public const int ACH_OPEN_GUANKA = 13;
	public const int ACH_USER_LEVEL = 14;
	public const int ACH_OWN_CHARACTER = 15;
	public const int ACH_OWN_PETS = 16;
	public const int ACH_MAX_PET = 17;
	public const int ACH_WULING_UNLOCK = 18;

	/// <summary>
	/// Per achievement, by id-1: the text ({0} is the tier's target) and the three targets. The
	/// stars go up to 32 levels x 3, the guanka to GameData.MaxGuanka, the user level to 60, the
	/// pets to 13.
	/// </summary>
	private static string[] texts = new string[]{"累计消耗{0}个棒棒糖", "累计获得{0}个棒棒糖", "累计消耗{0}个金蛋",
		"累计消耗{0}点体力", "击败{0}个BOSS", "完成{0}次二段跳", "闯关累计获得{0}颗星", "收集{0}个满级角色",
		"获得{0}次宠物", "购买{0}次道具", "复活{0}次", "完成{0}个成就", "开启第{0}关", "达到{0}级",
		"拥有{0}个角色", "拥有{0}只宠物", "将{0}只宠物升到满级", "开启{0}个角色的五灵变身"};
	private static int[,] targets = new int[,]{{10000, 50000, 200000}, {10000, 50000, 200000}, {100, 500, 2000},
		{10, 50, 200}, {5, 20, 50}, {100, 500, 2000}, {10, 40, 96}, {1, 3, 5},
		{3, 6, 13}, {5, 20, 50}, {1, 5, 20}, {5, 15, 40}, {8, 16, 32}, {10, 30, 60},
		{2, 4, 6}, {3, 7, 13}, {1, 5, 13}, {1, 3, 6}};

	public int id;
	public int level;
	public int currentCount;
	public string desp;
	public int[] totalCount = new int[3];
	public int[] price = new int[]{5, 10, 20};

	public AchievementsAttribute(int id)
	{
		this.id = id;
		for(int i=0;i<3;i++)
		{
			totalCount[i] = targets[id-1, i];
		}
		string[] s = PlayerPrefs.GetString(GameData.storeKeyPrefix+"achievement"+id, "0|0").Split('|');
		level = System.Convert.ToInt32(s[0]);
		currentCount = System.Convert.ToInt32(s[1]);
		int state = StateCount();
		if(state >= 0)
			currentCount = state;
		SetDesp();
	}

	/// <summary>
	/// Progress of the six achievements that the state itself tells; -1 for the others.
	/// </summary>
	private int StateCount()
	{
		int n = 0;
		switch(id)
		{
		case ACH_OPEN_GUANKA:
			return GameData.iCurrentMaxGuanka;
		case ACH_USER_LEVEL:
			return PlayerConfig.iUserLevel;
		case ACH_OWN_CHARACTER:
			foreach(bool owned in PlayerConfig.bPlayerOwned)
				n += owned ? 1 : 0;
			return n;
		case ACH_OWN_PETS:
			return PlayerConfig.GetOwnedPetId().Count;
		case ACH_MAX_PET:
			foreach(PetAttribute p in PlayerConfig.pets)
				n += p.level >= p.maxLevel ? 1 : 0;
			return n;
		case ACH_WULING_UNLOCK:
			foreach(CharacterAttribute c in PlayerConfig.players)
				n += c.isWulingUnLock ? 1 : 0;
			return n;
		}
		return -1;
	}

	/// <summary>
	/// The text for the tier in reach (the last one once all are claimed).
	/// </summary>
	public void SetDesp()
	{
		desp = string.Format(texts[id-1], totalCount[System.Math.Min(level, 2)]);
	}

	public bool IsSatisfied()
	{
		return level < 3 && currentCount >= totalCount[level];
	}

	public void SaveAttribute()
	{
		PlayerPrefs.SetString(GameData.storeKeyPrefix+"achievement"+id, level+"|"+currentCount);
		PlayerPrefs.Save();
	}
}
