using System;
using AnyPaySDK;
using UnityEngine;
using Xunit;

// Paying through PayToolkit and the catalogue of each channel.
public class PaymentTests : GameTest, IDisposable
{
	const string Feifei = "UI Root/Main Panel|OnPaySuccess|106";

	public new void Dispose()
	{
		PayToolkit.GetInstance().ChannelID = ChannelID.Midas;
		base.Dispose();
	}

	// Pays for Feifei on the main scene, as the main panel's unlock button does; returns the log.
	static string PayFeifei(string success, string failure)
	{
		Load("MainScene");
		return Log(() =>
		{
			PayToolkit.GetInstance().Pay(ProductName.FeiFei, success, failure);
			EngineLoop.Run(1f);
		});
	}

	[Theory]
	[InlineData(ChannelID.MMStoreOffline)]
	[InlineData(ChannelID.MMStoreOnline)]
	[InlineData(ChannelID.KeepMeOffline)]
	[InlineData(ChannelID.KeepMeOnline)]
	[InlineData(ChannelID.BasePay)]
	[InlineData(ChannelID.BaiduPay)]
	[InlineData(ChannelID.BaiduMMPay)]
	[InlineData(ChannelID.BaseThree)]
	[InlineData(ChannelID.Midas)]
	public void NoChannelPaysHereAndNeitherCallbackComes(ChannelID channel)
	{
		PayToolkit.GetInstance().ChannelID = channel;
		string log = PayFeifei(Feifei, "UI Root/Main Panel|OnPaySuccess|failed 106");
		Assert.Equal(channel == ChannelID.Midas, log.Contains("MidasPay::Pay"));
		Assert.DoesNotContain("pay success", log);
		Assert.False(PlayerConfig.bPlayerOwned[1]);
	}

	// In test mode the success callback "object|method|argument" is sent to that object; parts
	// after the third are dropped; fewer than three parts, or an object not in the scene, do nothing.
	[Theory]
	[InlineData(Feifei, true)]
	[InlineData(Feifei + "|ignored", true)]
	[InlineData("UI Root/Main Panel|OnPaySuccess", false)]
	[InlineData("", false)]
	[InlineData("Nobody|OnPaySuccess|106", false)]
	public void TestModeSendsTheSuccessCallback(string success, bool paid)
	{
		PayToolkit.GetInstance().ChannelID = ChannelID.MMStoreOnline;
		PayToolkit.GetInstance().test_pay = true;
		string log = PayFeifei(success, "UI Root/Main Panel|OnPaySuccess|118");
		Assert.Equal(paid, log.Contains(" pay success id 106\n"));
		Assert.Equal(paid, PlayerConfig.bPlayerOwned[1]);
		Assert.DoesNotContain("id 118", log);
	}

	// pointId is the product's code on that channel; the virtual currency is asked by the game's
	// gold egg ids 101 to 104 (KeepMeOffline: by its own codes).
	[Theory]
	[InlineData(ChannelID.MMStoreOffline, "三网SDK", "103", "268 GoldEggs", ProductName.SuperGoodyBags, 30f, "103", 268f)]
	[InlineData(ChannelID.MMStoreOnline, "三网SDK", "103", "", ProductName.GoldEggs03, 0f, "103", 0f)]
	[InlineData(ChannelID.KeepMeOffline, "点我线下SDK", "QY00031CA002", "56 GoldEggs", ProductName.GoldEggs02, 500f, "QY00031CA002", 56f)]
	[InlineData(ChannelID.KeepMeOnline, "点我线上SDK", "109", "DiscountGoodyBags", ProductName.DiscountGoodyBags, 0.01f, "104", 468f)]
	[InlineData(ChannelID.BasePay, "基地支付", "013", "Feifei", ProductName.XinShouBags, 0.1f, "101", 68f)]
	[InlineData(ChannelID.BaiduPay, "百度SDK", "10277", "WulingWang", ProductName.WulingWang, 28f, "102", 158f)]
	[InlineData(ChannelID.BaiduMMPay, "MMSDK", "30000919441407", "MaxUpgrade", ProductName.MaxUpgrade, 12f, "103", 268f)]
	[InlineData(ChannelID.BaseThree, "基地三网", "017", "ZhuangbBags", ProductName.ZhuangbBags, 18f, "104", 468f)]
	[InlineData(ChannelID.Midas, "", "001", "68枚金蛋", ProductName.GoldEggs01, 6f, "101", 68f)]
	public void CatalogueOfEachChannel(ChannelID channel, string type, string code, string desc, ProductName product, float price, string eggs, float currency)
	{
		PayToolkit pay = PayToolkit.GetInstance();
		pay.ChannelID = channel;
		Assert.Equal(type, pay.GetPaymentType());
		Assert.Equal(desc, pay.GetProductDesc(code));
		Assert.Equal(price, pay.GetProductPrice(product));
		Assert.Equal(currency, pay.GetVirtualCurrency(eggs));
	}

	// A code the channel doesn't have, or a product it doesn't sell: empty text, 0.
	[Theory]
	[InlineData(ChannelID.MMStoreOffline, "001", ProductName.PetsBags)]
	[InlineData(ChannelID.KeepMeOffline, "101", ProductName.XinShouBags)]
	[InlineData(ChannelID.KeepMeOnline, "001", ProductName.WulingWang)]
	[InlineData(ChannelID.BasePay, "13", ProductName.BigGoodyBags)]
	[InlineData(ChannelID.BaiduPay, "001", ProductName.ShouChongBags)]
	[InlineData(ChannelID.BaiduMMPay, "30000919441415", ProductName.WulingSuo)]
	[InlineData(ChannelID.BaseThree, "018 ", ProductName.MysticalGoodyBags)]
	public void UnknownCodeOrProduct(ChannelID channel, string code, ProductName product)
	{
		PayToolkit pay = PayToolkit.GetInstance();
		pay.ChannelID = channel;
		Assert.Equal("", pay.GetProductDesc(code));
		Assert.Equal(0f, pay.GetProductPrice(product));
		Assert.Equal(0f, pay.GetVirtualCurrency(code));
	}
}
