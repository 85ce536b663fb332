// Stands in for the analytics services: AppsFlyer (the AppsFlyerImpl service behind the game's IAppsFlyerImpl) and Google Analytics (GoogleAnalyticsWrapper, ItemHitBuilder); they keep what is tracked or logged and send nothing.
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary> The AppsFlyer service (StaticType.AppsFlyerImpl). </summary>
	public class AppsFlyerImpl : StaticService, IAppsFlyerImpl
	{
		/// <summary> Each tracked event: its name and values. </summary>
		public readonly List<KeyValuePair<string, Dictionary<string, string>>> Tracked = new List<KeyValuePair<string, Dictionary<string, string>>>();

		public void TrackRichEvent(string eventName, Dictionary<string, string> eventValues)
		{
			Tracked.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
		}

		public override StaticType StaticType
		{
			get
			{
				return StaticType.AppsFlyerImpl;
			}
		}
	}
}

public static class GoogleAnalyticsWrapper
{
	/// <summary> Each item logged. </summary>
	public static readonly List<ItemHitBuilder> Items = new List<ItemHitBuilder>();

	public static void LogItem(ItemHitBuilder builder)
	{
		Items.Add(builder);
	}
}

/// <summary> An item hit of Google Analytics. </summary>
public class ItemHitBuilder
{
	public string TransactionID { get; private set; }
	public string Name { get; private set; }
	public string SKU { get; private set; }
	public double Price { get; private set; }
	public long Quantity { get; private set; }
	public string CurrencyCode { get; private set; }

	public ItemHitBuilder SetTransactionID(string transactionID)
	{
		TransactionID = transactionID;
		return this;
	}

	public ItemHitBuilder SetName(string name)
	{
		Name = name;
		return this;
	}

	public ItemHitBuilder SetSKU(string sku)
	{
		SKU = sku;
		return this;
	}

	public ItemHitBuilder SetPrice(double price)
	{
		Price = price;
		return this;
	}

	public ItemHitBuilder SetQuantity(long quantity)
	{
		Quantity = quantity;
		return this;
	}

	public ItemHitBuilder SetCurrencyCode(string currencyCode)
	{
		CurrencyCode = currencyCode;
		return this;
	}
}
