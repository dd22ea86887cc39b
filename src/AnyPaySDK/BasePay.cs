/*
 * Stores a table from ProductName to a short numeric code, a price and a description, and on
 * Android asks the current Unity activity to run its "BasePay" Java method on the Android UI
 * thread. A single lazily created instance owns the table, which Pay, GetProductDesc and
 * GetProductPrice read. GetVirtualCurrency answers from fixed point ids instead. Unlike a direct
 * JNI call, the purchase call here happens after Pay has already returned.
 */
using System.Collections.Generic;
using UnityEngine;
namespace AnyPaySDK
{
	public class BasePay : PayFunc
	{
		/// <summary>
		/// Eighteen entries, set once by the constructor, with codes running from "001" to "018".
		/// </summary>
		private Dictionary<ProductName, ProductInfo> dict;
		private static BasePay instance;
		private BasePay()
		{
			// A repeated ProductName would make Add throw, so the constructor relies on each
			// product appearing only once.
			this.dict = new Dictionary<ProductName, ProductInfo>();
			this.dict.Add(ProductName.GoldEggs01, new ProductInfo("001", 6f, "68 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs02, new ProductInfo("002", 12f, "158 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs03, new ProductInfo("003", 18f, "268 GoldEggs"));
			this.dict.Add(ProductName.GoldEggs04, new ProductInfo("004", 28f, "468 GoldEggs"));
			this.dict.Add(ProductName.Reborn, new ProductInfo("005", 2f, "Reborn"));
			this.dict.Add(ProductName.LinquAll, new ProductInfo("006", 2f, "LinquAll"));
			this.dict.Add(ProductName.MaxUpgrade, new ProductInfo("007", 12f, "MaxUpgrade"));
			this.dict.Add(ProductName.SuperUnlockBags, new ProductInfo("008", 30f, "SuperUnlockBags"));
			this.dict.Add(ProductName.PetsBags, new ProductInfo("009", 16f, "PetsBags"));
			this.dict.Add(ProductName.ResourceBags, new ProductInfo("010", 18f, "ResourceBags"));
			this.dict.Add(ProductName.PowerBags, new ProductInfo("011", 5f, "PowerBags"));
			this.dict.Add(ProductName.XinShouBags, new ProductInfo("012", 0.1f, "XinShouBags"));
			this.dict.Add(ProductName.FeiFei, new ProductInfo("013", 6f, "Feifei"));
			this.dict.Add(ProductName.CRQ, new ProductInfo("014", 10f, "CRQ"));
			this.dict.Add(ProductName.WulingSuo, new ProductInfo("015", 6f, "WulingSuo"));
			this.dict.Add(ProductName.DaimengBags, new ProductInfo("016", 16f, "DaimengBags"));
			this.dict.Add(ProductName.ZhuangbBags, new ProductInfo("017", 18f, "ZhuangbBags"));
			this.dict.Add(ProductName.WulingWang, new ProductInfo("018", 28f, "WulingWang"));
		}
		/// <summary>
		/// The first call creates the instance and stores it. Every later call returns that stored
		/// object.
		/// </summary>
		public static BasePay GetInstance()
		{
			if (BasePay.instance == null)
			{
				BasePay.instance = new BasePay();
			}
			return BasePay.instance;
		}
		/// <summary>
		/// If key has no entry, or the platform is not Android, the method returns without doing
		/// anything.
		/// </summary>
		public void Pay(ProductName key, string success, string failed)
		{
			ProductInfo productInfo;
			if (this.dict.TryGetValue(key, out productInfo))
			{
				if (Application.platform == RuntimePlatform.Android)
				{
					// These are plain locals rather than using blocks because the runnable
					// captures curActivity and runs later. Disposing the activity when Pay returns
					// would leave the runnable calling a released reference.
					AndroidJavaClass androidJavaClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
					AndroidJavaObject curActivity = androidJavaClass.GetStatic<AndroidJavaObject>("currentActivity");
					// runOnUiThread queues the runnable on the Android main thread, so the BasePay
					// Java method runs there and not on Unity's thread.
					curActivity.Call("runOnUiThread", new object[]
					{
						new AndroidJavaRunnable(delegate
						{
							// The Java method is matched by name and argument types: a string, a
							// float and two strings.
							curActivity.Call("BasePay", new object[]
							{
								productInfo.code,
								productInfo.price,
								success,
								failed
							});
						})
					});
				}
				else if (Application.platform == RuntimePlatform.IPhonePlayer)
				{
				}
			}
		}
		/// <summary>
		/// Returns the description of the first entry whose code equals pointId. It returns an
		/// empty string if none does, or if pointId is null.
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
		/// Compares each key's name with name.ToString(). For example, ProductName.CRQ returns 10,
		/// and a name with no entry returns 0.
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
		/// Gives 68, 158, 268 or 468 for the point ids "101" to "104", and 0 for anything else.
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
