using System.Collections.Generic;
using UnityEngine.Purchasing;

namespace RENRELOR
{
	/// <summary>
	/// The products the store sells: the cash products of the server's catalog (GameData.products).
	/// </summary>
	public static class ProductDatabase
	{
		/// <summary> The store the game is published on. </summary>
		public const string Store = "GooglePlay";

		/// <summary>
		/// Every cash product of the catalog; with activeOnly, only its active ones.
		/// </summary>
		public static List<TelronoProduct> GetProducts(bool activeOnly)
		{
			List<TelronoProduct> list = new List<TelronoProduct>();

			if (GameData.products == null)
			{
				return list;
			}

			for (int i = 0; i < GameData.products.Count; i++)
			{
				Dictionary<string, object> product = GameData.products[i] as Dictionary<string, object>;

				if (!product.ExtractOrDefault("forCash", false) || (activeOnly && !product.ExtractOrDefault("isActive", false)))
				{
					continue;
				}

				string id = product.ExtractOrDefault<string>("id", null);
				list.Add(new TelronoProduct(id, ProductType.Consumable, new StoreSpecificId(id, Store)));
			}

			return list;
		}
	}

	/// <summary>
	/// A product of the store with its ids on each store.
	/// </summary>
	public class TelronoProduct
	{
		public string Id;
		public ProductType Type;
		public List<StoreSpecificId> IdOverrides = new List<StoreSpecificId>();

		public TelronoProduct(string id, ProductType type, params StoreSpecificId[] idOverrides)
		{
			Id = id;
			Type = type;
			IdOverrides.AddRange(idOverrides);
		}
	}

	/// <summary>
	/// A product's id on one store.
	/// </summary>
	public class StoreSpecificId
	{
		public string Id;
		public string Store;

		public StoreSpecificId(string id, string store)
		{
			Id = id;
			Store = store;
		}
	}
}
