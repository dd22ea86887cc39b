/*
 * Routes purchase requests and product queries from game code to one of several per-channel
 * payment singletons. The channel is chosen by a value that defaults to Midas and can be changed
 * through the ChannelID property. Each query switches on that value and returns the chosen
 * channel's answer, or a neutral default (empty string or 0) when no case matches. A test_pay flag
 * short-circuits Pay so the success callback is delivered locally through Unity's SendMessage
 * without reaching any channel. ProductInfo is the record each channel's table stores.
 */
using UnityEngine;
using System;

namespace AnyPaySDK{
/// <summary>
/// Value type: TryGetValue and foreach hand out copies, so changing a field on a retrieved entry
/// leaves the stored one untouched.
/// </summary>
public struct ProductInfo{  
	public string code;  
	public float price;
	public string description;
	public ProductInfo(string code, float price, string description){
		this.code = code;
		this.price = price;
		this.description = description;
	}
} 

public class PayToolkit : PayFunc{
	/// <summary>
	/// When true, Pay skips every channel and fires the success callback itself, so it must be set
	/// before Pay is called.
	/// </summary>
	public bool test_pay;
	private static PayToolkit instance;
	/// <summary>
	/// Selects the channel for every later Pay and query call on this object. The setter does no
	/// checking, so values without a case simply fall through the switches.
	/// </summary>
	private ChannelID channelID = AnyPaySDK.ChannelID.Midas;
	public PayToolkit(){

	}
	public ChannelID ChannelID{
		set { channelID=value; }
		get { return channelID; }
	}

	public static PayToolkit GetInstance(){
		if(instance == null){
			instance = new PayToolkit();
		}
		return instance;
	}
	
	/// <summary>
	/// Both callback strings reach the chosen channel unchanged; the failure callback defaults to
	/// the empty string.
	/// </summary>
	public void Pay(ProductName name,string successCallback,string failureCallback = ""){
		if(test_pay){
			// Test mode expects "object|method|argument". For example, "Shop|OnPaid|101" finds the
			// GameObject named Shop and sends it OnPaid with "101". Fewer than three parts, or no
			// such object, delivers nothing, and extra parts are ignored.
			string[] names = successCallback.Split(new char[]{'|'});
			if(names.Length < 3){
				return;
			}
			Debug.Log ("names " + names [0]);
			GameObject obj = GameObject.Find (names [0]);
			if (obj != null) {
				obj.SendMessage(names[1],names[2],SendMessageOptions.DontRequireReceiver);
			}
			return;
		}
		// Channel values with no case here, such as MMStoreOnline, make Pay return without calling
		// anything.
		switch(channelID){
		case AnyPaySDK.ChannelID.KeepMeOffline:
			AnyPaySDK.KMPayOffline.GetInstance().Pay(name,successCallback,failureCallback);
			break;
		case AnyPaySDK.ChannelID.MMStoreOffline:
			AnyPaySDK.MMPayOffline.GetInstance().Pay(name,successCallback,failureCallback);
			break;
		case AnyPaySDK.ChannelID.KeepMeOnline:
			AnyPaySDK.MMPayOnline.GetInstance().Pay(name,successCallback,failureCallback);
			break;
		case AnyPaySDK.ChannelID.BasePay:
			AnyPaySDK.BasePay.GetInstance().Pay(name,successCallback,failureCallback);
			break;
		case AnyPaySDK.ChannelID.BaiduPay:
			AnyPaySDK.BaiduPay.GetInstance().Pay(name,successCallback,failureCallback);
			break;
		case AnyPaySDK.ChannelID.BaiduMMPay:
			AnyPaySDK.BaiduMMPay.GetInstance().Pay(name,successCallback,failureCallback);
			break;
		case AnyPaySDK.ChannelID.BaseThree:
			AnyPaySDK.BaseThreePay.GetInstance().Pay(name,successCallback,failureCallback);
			break;
		case AnyPaySDK.ChannelID.Midas:
			AnyPaySDK.MidasPay.GetInstance().Pay(name,successCallback,failureCallback);
			break;
		}
	}
	
	/// <summary>
	/// Returns a display label for the current channel; values with no branch, including Midas,
	/// give the empty string.
	/// </summary>
	public string GetPaymentType(){
		string type = string.Empty;
		if(channelID == AnyPaySDK.ChannelID.MMStoreOffline){
			type = "三网SDK";
		}else if(channelID == AnyPaySDK.ChannelID.MMStoreOnline){
			type = "三网SDK";
		}else if(channelID == AnyPaySDK.ChannelID.KeepMeOffline){
			type = "点我线下SDK";
		}else if(channelID == AnyPaySDK.ChannelID.KeepMeOnline){
			type = "点我线上SDK";
		}else if(channelID == AnyPaySDK.ChannelID.BasePay){
			type = "基地支付";
		}else if(channelID == AnyPaySDK.ChannelID.BaiduPay){
			type = "百度SDK";
		}else if(channelID == AnyPaySDK.ChannelID.BaiduMMPay){
			type = "MMSDK";
		}else if(channelID == AnyPaySDK.ChannelID.BaseThree){
			type = "基地三网";
		}
		return type;
	}

	/// <summary>
	/// pointId has to use the code format of the active channel, since each channel compares it
	/// against its own table's codes.
	/// </summary>
	public string GetProductDesc(string pointId){
		string desc = string.Empty;
		switch(channelID){
		case AnyPaySDK.ChannelID.KeepMeOffline:
			desc = AnyPaySDK.KMPayOffline.GetInstance().GetProductDesc(pointId);
			break;
		case AnyPaySDK.ChannelID.MMStoreOffline:
			desc = AnyPaySDK.MMPayOffline.GetInstance().GetProductDesc(pointId);
			break;
		case AnyPaySDK.ChannelID.KeepMeOnline:
			desc = AnyPaySDK.MMPayOnline.GetInstance().GetProductDesc(pointId);
			break;
		case AnyPaySDK.ChannelID.BasePay:
			desc = AnyPaySDK.BasePay.GetInstance().GetProductDesc(pointId);
			break;
		case AnyPaySDK.ChannelID.BaiduPay:
			desc = AnyPaySDK.BaiduPay.GetInstance().GetProductDesc(pointId);
			break;
		case AnyPaySDK.ChannelID.BaiduMMPay:
			desc = AnyPaySDK.BaiduMMPay.GetInstance().GetProductDesc(pointId);
			break;
		case AnyPaySDK.ChannelID.BaseThree:
			desc = AnyPaySDK.BaseThreePay.GetInstance().GetProductDesc(pointId);
			break;
		case AnyPaySDK.ChannelID.Midas:
			desc = AnyPaySDK.MidasPay.GetInstance().GetProductDesc(pointId);
			break;
		}
		return desc;
	}
	/// <summary>
	/// Returns 0 both for a channel without a case and for a product that the chosen channel's
	/// table lacks.
	/// </summary>
	public float GetProductPrice(ProductName pname){
		float price = 0.0f;
		switch(channelID){
		case AnyPaySDK.ChannelID.KeepMeOffline:
			price = AnyPaySDK.KMPayOffline.GetInstance().GetProductPrice(pname);
			break;
		case AnyPaySDK.ChannelID.MMStoreOffline:
			price = AnyPaySDK.MMPayOffline.GetInstance().GetProductPrice(pname);
			break;
		case AnyPaySDK.ChannelID.KeepMeOnline:
			price = AnyPaySDK.MMPayOnline.GetInstance().GetProductPrice(pname);
			break;
		case AnyPaySDK.ChannelID.BasePay:
			price = AnyPaySDK.BasePay.GetInstance().GetProductPrice(pname);
			break;
		case AnyPaySDK.ChannelID.BaiduPay:
			price = AnyPaySDK.BaiduPay.GetInstance().GetProductPrice(pname);
			break;
		case AnyPaySDK.ChannelID.BaiduMMPay:
			price = AnyPaySDK.BaiduMMPay.GetInstance().GetProductPrice(pname);
			break;
		case AnyPaySDK.ChannelID.BaseThree:
			price = AnyPaySDK.BaseThreePay.GetInstance().GetProductPrice(pname);
			break;
		case AnyPaySDK.ChannelID.Midas:
			price = AnyPaySDK.MidasPay.GetInstance().GetProductPrice(pname);
			break;
		}
		return price;
	}

	/// <summary>
	/// KeepMeOnline and Midas both map the literal ids "101" to "104". Any channel without a case
	/// here yields 0.
	/// </summary>
	public float GetVirtualCurrency(string pointId){
		float total = 0.0f;
		switch(channelID){
		case AnyPaySDK.ChannelID.KeepMeOffline:
			total = AnyPaySDK.KMPayOffline.GetInstance().GetVirtualCurrency(pointId);
			break;
		case AnyPaySDK.ChannelID.MMStoreOffline:
			total = AnyPaySDK.MMPayOffline.GetInstance().GetVirtualCurrency(pointId);
			break;
		case AnyPaySDK.ChannelID.KeepMeOnline:
			total = AnyPaySDK.MMPayOnline.GetInstance().GetVirtualCurrency(pointId);
			break;
		case AnyPaySDK.ChannelID.BasePay:
			total = AnyPaySDK.BasePay.GetInstance().GetVirtualCurrency(pointId);
			break;
		case AnyPaySDK.ChannelID.BaiduPay:
			total = AnyPaySDK.BaiduPay.GetInstance().GetVirtualCurrency(pointId);
			break;
		case AnyPaySDK.ChannelID.BaiduMMPay:
			total = AnyPaySDK.BaiduMMPay.GetInstance().GetVirtualCurrency(pointId);
			break;
		case AnyPaySDK.ChannelID.BaseThree:
			total = AnyPaySDK.BaseThreePay.GetInstance().GetVirtualCurrency(pointId);
			break;
		case AnyPaySDK.ChannelID.Midas:
			total = AnyPaySDK.MidasPay.GetInstance().GetVirtualCurrency(pointId);
			break;
		}
		return total;
	}
}
}
