/// <summary>
/// One of the thirteen pets (PetGalleryPanelV2 shows thirteen). Its level and lock are kept by
/// PlayerConfig; a locked pet is at level 0 and a granted one starts at 1. The code names four
/// pets, in the loading tips: the penguin whose top level gives up to 20 gold eggs a day, Captain
/// Shark and Miemie for stamina, and the rare Lili of the first-purchase pack; the others are
/// named by number. Image names are "pet" and the id.
/// </summary>
public class PetAttribute
{
	public const int BUF_SCORE = 0;
	public const int BUF_LOLIPOP = 1;
	public const int BUF_STAMINA = 2;
	public const int BUF_GOLDEGG = 3;

	private static string[] bufDesps = new string[]{"跑酷得分加成", "棒棒糖收益加成", "体力消耗减少", "每日登录领取金蛋"};

	/// <summary>
	/// Per pet: name, class (0-4, also its row of GameData.daojuPrice), buff kind and buff at the
	/// top level (a fraction, or a count of eggs).
	/// </summary>
	private static string[] names = new string[]{"企鹅", "鲨鱼队长", "咩咩", "狸狸", "宠物5", "宠物6", "宠物7", "宠物8", "宠物9", "宠物10", "宠物11", "宠物12", "宠物13"};
	private static int[] classes = new int[]{0, 1, 2, 4, 0, 0, 1, 1, 2, 2, 3, 3, 4};
	private static int[] bufTypes = new int[]{BUF_GOLDEGG, BUF_STAMINA, BUF_STAMINA, BUF_SCORE, BUF_SCORE, BUF_LOLIPOP, BUF_SCORE, BUF_LOLIPOP, BUF_SCORE, BUF_LOLIPOP, BUF_SCORE, BUF_LOLIPOP, BUF_LOLIPOP};
	private static float[] maxbufs = new float[]{20f, 0.3f, 0.5f, 0.5f, 0.1f, 0.1f, 0.2f, 0.2f, 0.3f, 0.3f, 0.4f, 0.4f, 0.5f};

	public int id;
	public int level;
	public bool isLocked = true;

	public PetAttribute(int id, int level)
	{
		this.id = id;
		this.level = level;
	}

	public string displayName
	{
		get { return names[id]; }
	}

	public string imagename
	{
		get { return "pet" + id; }
	}

	public int bufType
	{
		get { return bufTypes[id]; }
	}

	public string bufDesp
	{
		get { return bufDesps[bufTypes[id]]; }
	}

	public float maxbuf
	{
		get { return maxbufs[id]; }
	}

	/// <summary>
	/// One level a column of GameData.daojuPrice, plus the first.
	/// </summary>
	public int maxLevel
	{
		get { return GameData.daojuPrice.GetLength(1) + 1; }
	}

	/// <summary>
	/// The price of the step from level to the next, from the pet's row of GameData.daojuPrice:
	/// the last step in gold eggs, the others in lolipops. 0 when there is no step.
	/// </summary>
	public int upgradPrice
	{
		get { return level >= 1 && level < maxLevel ? GameData.daojuPrice[classes[id], level-1] : 0; }
	}

	public int upgradePriceType
	{
		get { return level == GameData.daojuPrice.GetLength(1) ? ConsumeType.GOLDEGG : ConsumeType.LOLIPOP; }
	}

	/// <summary>
	/// The pet's buff of that kind at its level, rising evenly to maxbuf; 0 for another kind.
	/// </summary>
	public float getcurBufValue(int type)
	{
		return type == bufType ? maxbuf * level / maxLevel : 0f;
	}

	public string GetClassStr()
	{
		return "chongwu_class_" + classes[id];
	}
}
