/*
 * Keeps the eighteen products sold through the Midas channel, each with a three-digit code, a
 * price and a Chinese description, and hands purchases to the Android activity's ThreePay method.
 * A single lazily built instance serves every call. PayToolkit routes here when its channel is
 * Midas, which is its default. Pay, GetProductDesc and GetProductPrice read the same table, while
 * GetVirtualCurrency compares against its own literal ids.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AnyPaySDK{
public class MidasPay: PayFunc{
	/// <summary>
	/// Built once in the constructor. Add throws on a repeated product, so each product maps to
	/// exactly one entry.
	/// </summary>
	private Dictionary<ProductName,ProductInfo> dict;
	private static MidasPay instance;
	private MidasPay(){
		//金蛋
		dict = new Dictionary<ProductName, ProductInfo>();
		dict.Add(ProductName.GoldEggs01, new ProductInfo("001",6.00f,"68枚金蛋"));
		dict.Add(ProductName.GoldEggs02, new ProductInfo("002",12.00f,"158枚金蛋"));
		dict.Add(ProductName.GoldEggs03, new ProductInfo("003",18.00f,"268枚金蛋"));
		dict.Add(ProductName.GoldEggs04, new ProductInfo("004",28.00f,"468枚金蛋"));
		dict.Add(ProductName.Reborn, new ProductInfo("005",2.00f,"复活"));
		dict.Add(ProductName.LinquAll, new ProductInfo("006",2.00f,"全部领取"));
		dict.Add(ProductName.MaxUpgrade, new ProductInfo("007",12.00f,"满级"));
		dict.Add(ProductName.SuperUnlockBags, new ProductInfo("008",30.00f,"超级解锁礼包"));
		dict.Add(ProductName.PetsBags, new ProductInfo("009",16.00f,"宠物礼包"));
		dict.Add(ProductName.ResourceBags, new ProductInfo("010",18.00f,"资源礼包"));
		dict.Add(ProductName.PowerBags, new ProductInfo("011",5.00f,"道具礼包"));
		dict.Add(ProductName.XinShouBags, new ProductInfo("012",0.10f,"新手礼包"));
		dict.Add(ProductName.FeiFei, new ProductInfo("013",6.00f,"角色_菲菲"));
		dict.Add(ProductName.CRQ, new ProductInfo("014",10.00f,"超人强"));
		dict.Add(ProductName.WulingSuo, new ProductInfo("015",6.00f,"五灵兽"));
		dict.Add(ProductName.DaimengBags, new ProductInfo("016",16.00f,"呆萌礼包"));
		dict.Add(ProductName.ZhuangbBags, new ProductInfo("017",18.00f,"装B礼包"));
		dict.Add(ProductName.WulingWang, new ProductInfo("018",28.00f,"五灵王"));
	}
	public static MidasPay GetInstance(){
		if(instance == null){
			instance = new MidasPay();
		}
		return instance;
	}
	
	/// <summary>
	/// Logs the call, then does nothing for an unknown key or when not on Android. The Java call
	/// here passes five arguments: code, description, price, success and failed. For example, CRQ
	/// sends "014", its description and 10.0.
	/// </summary>
	public void Pay(ProductName key,string success,string failed){
		Debug.Log("MidasPay::Pay");
		ProductInfo mmInfo;
		if(dict.TryGetValue(key , out mmInfo)){
			if(Application.platform == RuntimePlatform.Android){
				using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
					using(AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")){
						Debug.Log("ThreePay cs " + mmInfo.code + " price "+ mmInfo.price + " success" + success + " failed " + failed);
						jo.Call("ThreePay",new object[]{mmInfo.code, mmInfo.description,mmInfo.price, success, failed});
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Returns the first entry whose code equals pointId, e.g. "010" gives the resource bag
	/// description. If no code matches, it returns the empty string.
	/// </summary>
	public string GetProductDesc(string pointId){
		foreach(KeyValuePair<ProductName,ProductInfo> item in dict){
			ProductInfo mmInfo = item.Value;
			if(string.Compare(mmInfo.code,pointId) == 0){
				return mmInfo.description;
			}
		}
		return string.Empty;
	}
	/// <summary>
	/// Matches keys by their enum names, so the result equals a direct key lookup. A product absent
	/// from the table gives 0.
	/// </summary>
	public float GetProductPrice(ProductName name){
		foreach(KeyValuePair<ProductName,ProductInfo> item in dict){
			if(string.Compare(item.Key.ToString(),name.ToString()) == 0){
				ProductInfo mmInfo = item.Value;
				return mmInfo.price;
			}
		}
		return 0.00f;
	}
	
	/// <summary>
	/// Compares the id against literal strings instead of consulting the table: "101" to "104" give
	/// 68, 158, 268 and 468, and anything else gives 0.
	/// </summary>
	public float GetVirtualCurrency(string pointId){
		float total = 0.0f;
		if(string.Compare("101",pointId) == 0){
			total = 68.0f;
		}else if(string.Compare("102",pointId) == 0){
			total = 158.0f;
		}else if(string.Compare("103",pointId) == 0){
			total = 268.0f;
		}else if(string.Compare("104",pointId) == 0){
			total = 468.0f;
		}
		return total;
	}
}
}
