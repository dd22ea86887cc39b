/// <summary>
/// What a price is paid in. Prices are compared as plain ints (CharacterAttribute.ownPriceType,
/// upgradePriceType, PetAttribute.upgradePriceType), so these are int constants.
/// </summary>
public class ConsumeType
{
	public const int LOLIPOP = 0;
	public const int GOLDEGG = 1;
	public const int RMB = 2;
}
