/*
 * Keeps a ProductName table of codes, prices and descriptions, and on Android sends a purchase to
 * a Java method named "BaiduPay" on the current Unity activity. The class is used as a single
 * lazily built instance, whose table is read by Pay and by two lookups: one by code for the
 * description, one by product name for the price. GetVirtualCurrency ignores the table and answers
 * from a fixed set of point ids.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AnyPaySDK
{
	public class BaiduPay : PayFunc
	{
		/// <summary>
		/// Holds eighteen entries added in the constructor. No later method adds or removes any.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict;
		private static BaiduPay instance;
		private BaiduPay()
		{
			// Add throws if a ProductName repeats, so each product must appear only once below.
			this.dict = new Dictionary<ProductName, ProductInfo>();
			this.dict.Add(ProductName.GoldEggs01, new ProductInfo("8148", 6f, "68 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs02, new ProductInfo("8147", 12f, "158 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs03, new ProductInfo("8146", 18f, "268 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs04, new ProductInfo("8145", 28f, "468 GoldEggs"));
			this.dict.Add(ProductName.Reborn, new ProductInfo("8144", 2f, "Reborn"));
			this.dict.Add(ProductName.FeiFei, new ProductInfo("8136", 6f, "Feifei"));
			this.dict.Add(ProductName.CRQ, new ProductInfo("8135", 10f, "CRQ"));
			this.dict.Add(ProductName.XinShouBags, new ProductInfo("8137", 0.1f, "XinShouBags"));
			this.dict.Add(ProductName.PetsBags, new ProductInfo("8140", 16f, "PetsBags"));
			this.dict.Add(ProductName.SuperUnlockBags, new ProductInfo("8141", 30f, "SuperUnlockBags"));
			this.dict.Add(ProductName.ResourceBags, new ProductInfo("8139", 18f, "ResourceBags"));
			this.dict.Add(ProductName.PowerBags, new ProductInfo("8138", 5f, "PowerBags"));
			this.dict.Add(ProductName.MaxUpgrade, new ProductInfo("8142", 12f, "MaxUpgrade"));
			this.dict.Add(ProductName.LinquAll, new ProductInfo("8143", 2f, "LinquAll"));
			this.dict.Add(ProductName.WulingSuo, new ProductInfo("8134", 6f, "WulingSuo"));
			this.dict.Add(ProductName.DaimengBags, new ProductInfo("8133", 16f, "DaimengBags"));
			this.dict.Add(ProductName.ZhuangbBags, new ProductInfo("8132", 18f, "ZhuangbBags"));
			this.dict.Add(ProductName.WulingWang, new ProductInfo("10277", 28f, "WulingWang"));
		}
		/// <summary>
		/// Builds the instance on first use. Later calls get the same object and therefore the same
		/// table.
		/// </summary>
		public static BaiduPay GetInstance()
		{
			if (BaiduPay.instance == null)
			{
				BaiduPay.instance = new BaiduPay();
			}
			return BaiduPay.instance;
		}
		/// <summary>
		/// Nothing happens, and no callback name is used, when key has no entry or when the game is
		/// not running on Android.
		/// </summary>
		public void Pay(ProductName key, string success, string failed)
		{
			ProductInfo productInfo;
			if (this.dict.TryGetValue(key, out productInfo))
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					// Disposing these objects at the end of each using block frees the JNI
					// references taken for this one call.
					using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							Debug.Log("BaiduPay cs " + productInfo.code + " price " + productInfo.price + " success" + success + " failed " + failed);
							// Unlike a four-argument call, this one also sends the description, so
							// the Java BaiduPay method must take a string, a string, a float and
							// two strings, in this order, for Unity to find it.
							androidJavaObject.Call("BaiduPay", new object[]
							{
								productInfo.code,
								productInfo.description,
								productInfo.price,
								success,
								failed
							});
						}
					}
				}
				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
				}
			}
		}
		/// <summary>
		/// Scans the table for an entry whose code equals pointId and returns its description. It
		/// returns an empty string if no code matches or pointId is null.
		/// </summary>
		public string GetProductDesc(string pointId)
		{
			using (Dictionary<ProductName, ProductInfo>.Enumerator enumerator = this.dict.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<ProductName, ProductInfo> current = enumerator.Current;
					if (string.Compare(current.Value.code, pointId) == 0)
					{
						return current.Value.description;
					}
				}
			}
			return string.Empty;
		}
		/// <summary>
		/// Walks every entry and compares enum names as strings. For ProductName.PowerBags this
		/// returns 5; for a name with no entry it returns 0.
		/// </summary>
		public float GetProductPrice(ProductName name)
		{
			using (Dictionary<ProductName, ProductInfo>.Enumerator enumerator = this.dict.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<ProductName, ProductInfo> current = enumerator.Current;
					if (string.Compare(current.Key.ToString(), name.ToString()) == 0)
					{
						return current.Value.price;
					}
				}
			}
			return 0f;
		}
		/// <summary>
		/// Maps "101", "102", "103" and "104" to 68, 158, 268 and 468. Every other value, including
		/// null, falls through to 0.
		/// </summary>
		public float GetVirtualCurrency(string pointId)
		{
			float result = 0f;
			if (string.Compare("101", pointId) == 0)
			{
				result = 68f;
			}
			else if (string.Compare("102", pointId) == 0)
			{
				result = 158f;
			}
			else if (string.Compare("103", pointId) == 0)
			{
				result = 268f;
			}
			else if (string.Compare("104", pointId) == 0)
			{
				result = 468f;
			}
			return result;
		}
	}
}
