/*
 * Holds eleven products with codes "101" to "111", prices and descriptions, and on Android passes
 * a purchase to a Java method named "ThreeConnPay" on the current Unity activity. A single lazily
 * built instance owns the table, which Pay and the two lookups only read. The point ids
 * GetVirtualCurrency accepts are the codes of the four GoldEggs entries.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AnyPaySDK
{
	public class MMPayOffline : PayFunc
	{
		/// <summary>
		/// Filled once by the constructor. Two of the prices are below one unit: 0.1 and 0.01.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict;
		private static MMPayOffline instance;
		private MMPayOffline()
		{
			// Dictionary.Add throws on a repeated ProductName, so each product is listed once.
			this.dict = new Dictionary<ProductName, ProductInfo>();
			this.dict.Add(ProductName.GoldEggs01, new ProductInfo("101", 6f, "68 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs02, new ProductInfo("102", 12f, "158 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs03, new ProductInfo("103", 18f, "268 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs04, new ProductInfo("104", 28f, "468 GoldEggs"));
			this.dict.Add(ProductName.Reborn, new ProductInfo("105", 2f, "Reborn"));
			this.dict.Add(ProductName.FeiFei, new ProductInfo("106", 6f, "Feifei"));
			this.dict.Add(ProductName.CRQ, new ProductInfo("107", 10f, "CRQ"));
			this.dict.Add(ProductName.MysticalGoodyBags, new ProductInfo("108", 0.1f, "MysticalGoodyBags"));
			this.dict.Add(ProductName.DiscountGoodyBags, new ProductInfo("109", 0.01f, "DiscountGoodyBags"));
			this.dict.Add(ProductName.SuperGoodyBags, new ProductInfo("110", 30f, "SuperGoodyBags"));
			this.dict.Add(ProductName.BigGoodyBags, new ProductInfo("111", 18f, "BigGoodyBags"));
		}
		/// <summary>
		/// The first call creates the instance, and every later call returns the same object.
		/// </summary>
		public static MMPayOffline GetInstance()
		{
			if (MMPayOffline.instance == null)
			{
				MMPayOffline.instance = new MMPayOffline();
			}
			return MMPayOffline.instance;
		}
		/// <summary>
		/// Does nothing when key has no entry or when the platform is not Android.
		/// </summary>
		public void Pay(ProductName key, string success, string failed)
		{
			ProductInfo productInfo;
			if (this.dict.TryGetValue(key, out productInfo))
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							// The float price is sent unchanged, for example 0.01f for
							// DiscountGoodyBags, so the Java ThreeConnPay method must take a
							// string, a float and two strings.
							androidJavaObject.Call("ThreeConnPay", new object[]
							{
								productInfo.code,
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
		/// Compares pointId with each code and returns the first matching description, so "101"
		/// yields "68 GoldEggs". An unknown id yields an empty string.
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
		/// Compares enum names, so the result is the stored price for name, or 0 when name has no
		/// entry.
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
		/// "101" to "104" give 68, 158, 268 and 468, the amounts in the matching GoldEggs
		/// descriptions. Any other id gives 0.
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
