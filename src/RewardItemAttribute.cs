/// <summary>
/// One reward: its kind and a count. For DT_REWARD_POWERUP and DT_REWARD_PET the count holds the
/// power-up or pet id. The kinds are shared with DailyTaskAttribute and Gacha_Return.gacha_type.
/// </summary>
public class RewardItemAttribute
{
	public const int DT_REWARD_GOLD = 1;
	public const int DT_REWARD_LOLIPOP = 2;
	public const int DT_REWARD_POWERUP = 3;
	public const int DT_REWARD_PET = 4;
	public const int DT_REWARD_HUDIEJIE = 5;
	public const int DT_REWARD_EXP = 6;
	public const int DT_REWARD_ACTIVENESS = 7;
	public const int DT_REWARD_CHARACTER = 8;

	public int rewardType;
	public int rewardCount;

	public RewardItemAttribute(int type, int count)
	{
		rewardType = type;
		rewardCount = count;
	}
}
