/*
 * Holds nine products with string codes, prices and descriptions, and on Android forwards a
 * purchase to a Java method named "KMPay" on the current Unity activity, with the price sent as an
 * integer. One lazily created instance owns the table. Pay and the two lookups read it.
 * GetVirtualCurrency recognises only the codes of the four GoldEggs entries.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AnyPaySDK
{
	public class KMPayOffline : PayFunc
	{
		/// <summary>
		/// Nine entries, set once in the constructor. All the prices are whole numbers.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict;
		private static KMPayOffline instance;
		private KMPayOffline()
		{
			// Each ProductName can be added only once, since a repeated key makes Add throw.
			this.dict = new Dictionary<ProductName, ProductInfo>();
			this.dict.Add(ProductName.GoldEggs01, new ProductInfo("QY00031CA001", 200f, "20 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs02, new ProductInfo("QY00031CA002", 500f, "56 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs03, new ProductInfo("QY00031CA003", 800f, "108 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs04, new ProductInfo("QY00031CA004", 1000f, "168 GoldEggs"));
			this.dict.Add(ProductName.Reborn, new ProductInfo("QY00031CA005", 200f, "Reborn"));
			this.dict.Add(ProductName.FeiFei, new ProductInfo("QY00031CA006", 600f, "Feifei"));
			this.dict.Add(ProductName.CRQ, new ProductInfo("QY00031CA007", 1000f, "CRQ"));
			this.dict.Add(ProductName.MysticalGoodyBags, new ProductInfo("QY00031CA008", 100f, "MysticalGoodyBag"));
			this.dict.Add(ProductName.BigGoodyBags, new ProductInfo("QY00031CA009", 800f, "BigGoodyBag"));
		}
		/// <summary>
		/// Returns the single instance, creating it on the first call.
		/// </summary>
		public static KMPayOffline GetInstance()
		{
			if (KMPayOffline.instance == null)
			{
				KMPayOffline.instance = new KMPayOffline();
			}
			return KMPayOffline.instance;
		}
		/// <summary>
		/// A key with no entry, or a platform other than Android, makes this a no-op.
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
							// The float price is cast to int before the call, so the Java KMPay
							// method takes a string, an int and two strings. The cast truncates
							// toward zero, so 200f becomes 200, and a fractional price such as
							// 0.5f would become 0.
							androidJavaObject.Call("KMPay", new object[]
							{
								productInfo.code,
								(int)productInfo.price,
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
		/// Returns the description of the first entry whose code equals pointId. It returns an
		/// empty string when none matches.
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
		/// Matches by enum name. ProductName.BigGoodyBags gives 800, and a product not in the table
		/// gives 0.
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
		/// Maps the codes "QY00031CA001" to "QY00031CA004" to 20, 56, 108 and 168, the same numbers
		/// that appear in those entries' descriptions. Any other id returns 0.
		/// </summary>
		public float GetVirtualCurrency(string pointId)
		{
			float result = 0f;
			if (string.Compare("QY00031CA001", pointId) == 0)
			{
				result = 20f;
			}
			else if (string.Compare("QY00031CA002", pointId) == 0)
			{
				result = 56f;
			}
			else if (string.Compare("QY00031CA003", pointId) == 0)
			{
				result = 108f;
			}
			else if (string.Compare("QY00031CA004", pointId) == 0)
			{
				result = 168f;
			}
			return result;
		}
	}
}
