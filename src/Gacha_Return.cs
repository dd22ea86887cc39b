/// <summary>
/// One reward as a draw, a task or a box hands it to RewardPanelV2: gacha_type is a
/// RewardItemAttribute.DT_REWARD_* kind and gacha_value its count (a power-up or pet id for those
/// kinds).
/// </summary>
public class Gacha_Return
{
	public int gacha_type;
	public int gacha_value;
}
