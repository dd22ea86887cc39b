/// <summary>
/// One power-up item and how many the player holds. The ids start at 10 so that they never equal a
/// RewardItemAttribute.DT_REWARD_* kind: GameData.dailyAwardBonus keeps both in one column.
/// </summary>
public class PowerupItemAttribute
{
	public const int POWERUP_KAIJUCHONGCI = 10;
	public const int POWERUP_SIWANGCHONGCI = 11;
	public const int POWERUP_EXTRABLOOD = 12;
	public const int POWERUP_CLEARENEMY = 13;
	public const int POWERUP_XUEPING = 14;

	private static string[] names = new string[]{"开局冲刺", "死亡冲刺", "额外血量", "清屏", "血瓶"};
	private static string[] imageNames = new string[]{"kaijuchongci", "siwangchongci", "extrablood", "clearenemy", "xueping"};

	public int count;
	public string name;
	public string imageName;

	/// <summary>
	/// The name and image name come from the id, POWERUP_KAIJUCHONGCI to POWERUP_XUEPING.
	/// </summary>
	public PowerupItemAttribute(int id, int count)
	{
		this.count = count;
		name = names[id - POWERUP_KAIJUCHONGCI];
		imageName = imageNames[id - POWERUP_KAIJUCHONGCI];
	}
}
