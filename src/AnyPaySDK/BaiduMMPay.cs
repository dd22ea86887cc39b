/*
 * Maps each ProductName to a billing code, a price and a description, and on Android hands a
 * purchase to a Java method named "BaiduMMPay" on the current Unity activity. One lazily created
 * instance holds the table. Pay and the two lookup methods only read that table. GetProductDesc
 * searches it by code and GetProductPrice by product name, while GetVirtualCurrency works from its
 * own fixed list of point ids.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AnyPaySDK
{
	public class BaiduMMPay : PayFunc
	{
		/// <summary>
		/// Filled once in the constructor with fourteen entries and never changed afterwards.
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict;
		private static BaiduMMPay instance;
		private BaiduMMPay()
		{
			// Dictionary.Add throws on a repeated key, so each ProductName may be added only once
			// in this list.
			this.dict = new Dictionary<ProductName, ProductInfo>();
			this.dict.Add(ProductName.GoldEggs01, new ProductInfo("30000919441401", 6f, "68 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs02, new ProductInfo("30000919441402", 12f, "158 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs03, new ProductInfo("30000919441403", 18f, "268 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs04, new ProductInfo("30000919441404", 28f, "468 GoldEggs"));
			this.dict.Add(ProductName.Reborn, new ProductInfo("30000919441405", 2f, "Reborn"));
			this.dict.Add(ProductName.FeiFei, new ProductInfo("30000919441413", 6f, "Feifei"));
			this.dict.Add(ProductName.CRQ, new ProductInfo("30000919441414", 10f, "CRQ"));
			this.dict.Add(ProductName.XinShouBags, new ProductInfo("30000919441412", 0.1f, "XinShouBags"));
			this.dict.Add(ProductName.PetsBags, new ProductInfo("30000919441409", 16f, "PetsBags"));
			this.dict.Add(ProductName.SuperUnlockBags, new ProductInfo("30000919441408", 30f, "SuperUnlockBags"));
			this.dict.Add(ProductName.ResourceBags, new ProductInfo("30000919441410", 18f, "ResourceBags"));
			this.dict.Add(ProductName.PowerBags, new ProductInfo("30000919441411", 5f, "PowerBags"));
			this.dict.Add(ProductName.MaxUpgrade, new ProductInfo("30000919441407", 12f, "MaxUpgrade"));
			this.dict.Add(ProductName.LinquAll, new ProductInfo("30000919441406", 2f, "LinquAll"));
		}
		/// <summary>
		/// With a private constructor, this is the only way to get an instance; the first call
		/// creates it and every later call returns that same object.
		/// </summary>
		public static BaiduMMPay GetInstance()
		{
			if (BaiduMMPay.instance == null)
			{
				BaiduMMPay.instance = new BaiduMMPay();
			}
			return BaiduMMPay.instance;
		}
		/// <summary>
		/// success and failed are passed to the Java side unchanged. A key with no entry, or any
		/// platform other than Android, makes the call do nothing and report nothing back.
		/// </summary>
		public void Pay(ProductName key, string success, string failed)
		{
			ProductInfo productInfo;
			if (this.dict.TryGetValue(key, out productInfo))
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					// The using blocks release the JNI references to the Java class and to the
					// activity once the call returns.
					using (AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
					{
						using (AndroidJavaObject androidJavaObject = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity"))
						{
							Debug.Log("BaiduMMPay cs " + productInfo.code + " price " + productInfo.price + " success" + success + " failed " + failed);
							// Unity matches the Java method by its name and argument types, so the
							// activity needs a BaiduMMPay method taking a string, a float and two
							// strings in this order.
							androidJavaObject.Call("BaiduMMPay", new object[]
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
		/// Scans the table, comparing pointId with each code, and returns the first matching
		/// description. It returns an empty string when nothing matches, including when pointId is
		/// null.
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
		public float GetProductPrice(ProductName name)
		{
			using (Dictionary<ProductName, ProductInfo>.Enumerator enumerator = this.dict.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					KeyValuePair<ProductName, ProductInfo> current = enumerator.Current;
					// Comparing enum names finds the same entry a direct key lookup would, so the
					// result is the price stored for name, or 0 when name has no entry.
					if (string.Compare(current.Key.ToString(), name.ToString()) == 0)
					{
						return current.Value.price;
					}
				}
			}
			return 0f;
		}
		/// <summary>
		/// Returns a fixed currency amount for the point ids "101" to "104" (for example, "103"
		/// gives 268) and 0 for any other id, null included.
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
