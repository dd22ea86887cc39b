namespace AnyPaySDK{
/// <summary>
/// The billing channels PayToolkit can route to.
/// </summary>
public enum ChannelID{
	MMStoreOffline,
	MMStoreOnline,
	KeepMeOffline,
	KeepMeOnline,
	BasePay,
	BaiduPay,
	BaiduMMPay,
	BaseThree,
	Midas
}
}
