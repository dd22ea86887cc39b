namespace AnyPaySDK{
/// <summary>
/// The products sold through the channels. Each channel's table lists the ones it sells; nothing
/// stores these as numbers.
/// </summary>
public enum ProductName{
	GoldEggs01,
	GoldEggs02,
	GoldEggs03,
	GoldEggs04,
	Reborn,
	LinquAll,
	MaxUpgrade,
	SuperUnlockBags,
	PetsBags,
	ResourceBags,
	PowerBags,
	XinShouBags,
	FeiFei,
	CRQ,
	WulingSuo,
	DaimengBags,
	ZhuangbBags,
	WulingWang,
	MysticalGoodyBags,
	DiscountGoodyBags,
	SuperGoodyBags,
	BigGoodyBags,
	ShouChongBags
}
}
