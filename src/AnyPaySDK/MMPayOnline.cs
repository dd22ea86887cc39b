/*
 * Holds a fixed table of eleven products, each with a point code, a price and a description, and
 * sends purchases to the Android activity through Unity's Java bridge. One lazily created instance
 * is shared. PayToolkit reaches it through GetInstance when its channel is KeepMeOnline. Pay and
 * the lookup methods all read the same table.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AnyPaySDK{
public class MMPayOnline: PayFunc{
	/// <summary>
	/// Filled once in the constructor. Add throws on a repeated key, so each product has at most
	/// one entry.
	/// </summary>
	private Dictionary<ProductName,ProductInfo> dict;
	private static MMPayOnline instance;
	private MMPayOnline(){
		//金蛋
		dict = new Dictionary<ProductName, ProductInfo>();
		dict.Add(ProductName.GoldEggs01, new ProductInfo("101",6.00f,"68 GoldEggs"));
		dict.Add(ProductName.GoldEggs02, new ProductInfo("102",12.00f,"158 GoldEggs"));
		dict.Add(ProductName.GoldEggs03, new ProductInfo("103",18.00f,"268 GoldEggs"));
		dict.Add(ProductName.GoldEggs04, new ProductInfo("104",28.00f,"468 GoldEggs"));
		dict.Add(ProductName.Reborn, new ProductInfo("105",2.00f,"Reborn"));
		dict.Add(ProductName.FeiFei, new ProductInfo("106",6.00f,"Feifei"));
		dict.Add(ProductName.CRQ, new ProductInfo("107",10.00f,"CRQ"));
		dict.Add(ProductName.MysticalGoodyBags, new ProductInfo("108",0.10f,"MysticalGoodyBags"));
		dict.Add(ProductName.DiscountGoodyBags, new ProductInfo("109",0.01f,"DiscountGoodyBags"));
		dict.Add(ProductName.SuperGoodyBags, new ProductInfo("110",30.0f,"SuperGoodyBags"));
		dict.Add(ProductName.BigGoodyBags, new ProductInfo("111",18.0f,"BigGoodyBags"));
	}
	public static MMPayOnline GetInstance(){
		if(instance == null){
			instance = new MMPayOnline();
		}
		return instance;
	}
	
	/// <summary>
	/// An unknown key, or any platform other than Android, returns without invoking either
	/// callback. On Android the current activity's ThreeConnPay gets code, price and both callback
	/// strings; for example, Reborn sends "105" and 2.0. The using blocks release the Java
	/// references afterwards.
	/// </summary>
	public void Pay(ProductName key,string success,string failed){
		ProductInfo mmInfo;
		if(dict.TryGetValue(key , out mmInfo)){
			if(Application.platform == RuntimePlatform.Android){
				using(AndroidJavaClass jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
					using(AndroidJavaObject jo=jc.GetStatic<AndroidJavaObject>("currentActivity")){
						jo.Call("ThreeConnPay",new object[]{mmInfo.code, mmInfo.price, success, failed});
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Scans linearly by code and returns the first matching description, e.g. "103" gives "268
	/// GoldEggs". If nothing matches it returns the empty string.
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
	/// Uses fixed ids rather than the table: "101" to "104" give 68, 158, 268 and 468, and any
	/// other id gives 0.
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
