/// <summary>
/// One character, by the main panel's index (GameState.iCurrentCharacter): 0 zzx, 1 feifei,
/// 2 bobi, 3 xdd, 4 crq, 5 wlw. Its level, ownership and transformation unlock are kept by
/// PlayerConfig; everything that depends on the level is read from the tables at the current level.
/// </summary>
public class CharacterAttribute
{
	/// <summary>
	/// The character's row in GameData's per-character tables. GameData keeps them in the order
	/// zzx, feifei, crq, xdd, bobi (as its jueseDesp and bianshenDesp show: the deer is xdd's, as
	/// DeerPill's runner is); wlw has no row there.
	/// </summary>
	private static int[] gameDataRow = new int[]{0, 1, 4, 3, 2};
	private static int[][] hpTable = new int[][]{GameData.zzxHP, GameData.feifeiHP, GameData.crqHP, GameData.xddHP, GameData.bobiHP};
	private static int[][] lolipopTable = new int[][]{GameData.zzxLolipopBonus, GameData.feifeiLolipopBonus, GameData.crqLolipopBonus, GameData.xddLolipopBonus, GameData.bobiLolipopBonus};
	private static int[][] scoreTable = new int[][]{GameData.zzxScoreBonus, GameData.feifeiScoreBonus, GameData.crqScoreBonus, GameData.xddScoreBonus, GameData.bobiScoreBonus};

	/// <summary>
	/// Unlock price and kind per character. The RMB prices are the products' (FeiFei 6, CRQ 10,
	/// WulingWang 28); bobi costs in gold eggs what the Zhuangb pack charges for it over CRQ
	/// (18 - 10 yuan, at the shop's 68 eggs for 6 yuan); xdd is the one unlock in lollipops that
	/// MainPanel.OnUnlockBtnClick handles, at the price of a top upgrade step. zzx is owned from the start.
	/// </summary>
	private static int[] ownPrices = new int[]{0, 6, 90, 30000, 10, 28};
	private static int[] ownPriceTypes = new int[]{ConsumeType.GOLDEGG, ConsumeType.RMB, ConsumeType.GOLDEGG, ConsumeType.LOLIPOP, ConsumeType.RMB, ConsumeType.RMB};

	/// <summary>
	/// wlw has one level: the best hp, lolipop and score bonus of the five tables, and the skill
	/// named like GameData.bianshenDesp's.
	/// </summary>
	private static int[] wlwStats = new int[]{5, 120, 100};
	private const string wlwSkill = "五灵变身分数加成";

	public int id;
	public int curLevel = 1;
	public bool isWulingUnLock;

	public CharacterAttribute(int id, int level)
	{
		this.id = id;
		curLevel = level;
	}

	/// <summary>
	/// The character's lock is PlayerConfig.bPlayerOwned's flag, read and set under either name.
	/// </summary>
	public bool isLocked
	{
		get { return !PlayerConfig.bPlayerOwned[id]; }
		set { PlayerConfig.bPlayerOwned[id] = !value; }
	}

	public int maxLevel
	{
		get { return id == 5 ? 1 : hpTable[gameDataRow[id]].Length; }
	}

	public int ownPrice
	{
		get { return ownPrices[id]; }
	}

	public int ownPriceType
	{
		get { return ownPriceTypes[id]; }
	}

	/// <summary>
	/// The price of the step from curLevel to the next: GameData.upgradePrice's row, one column a
	/// step, the last step in gold eggs and the others in lolipops. 0 at the top level.
	/// </summary>
	public int upgradPrice
	{
		get { return curLevel < maxLevel ? GameData.upgradePrice[gameDataRow[id], curLevel-1] : 0; }
	}

	public int upgradePriceType
	{
		get { return curLevel == GameData.upgradePrice.GetLength(1) ? ConsumeType.GOLDEGG : ConsumeType.LOLIPOP; }
	}

	public int curHP
	{
		get { return Stat(hpTable, 0, curLevel); }
	}

	public int maxHP
	{
		get { return Stat(hpTable, 0, maxLevel); }
	}

	/// <summary>
	/// Bonuses are fractions: the tables' 30 is 0.3.
	/// </summary>
	public float curLolipopBuf
	{
		get { return Stat(lolipopTable, 1, curLevel) / 100f; }
	}

	public float maxLolipopoBuf
	{
		get { return Stat(lolipopTable, 1, maxLevel) / 100f; }
	}

	public float curScoreBuf
	{
		get { return Stat(scoreTable, 2, curLevel) / 100f; }
	}

	public float maxScoreBuf
	{
		get { return Stat(scoreTable, 2, maxLevel) / 100f; }
	}

	public string skillDesp
	{
		get { return id == 5 ? wlwSkill : GameData.bianshenDesp[gameDataRow[id]]; }
	}

	private int Stat(int[][] table, int wlwIndex, int level)
	{
		return id == 5 ? wlwStats[wlwIndex] : table[gameDataRow[id]][level-1];
	}
}
