/*
 * Holds one bank entry behind the IUIBankItem view. Reads go through getter properties over
 * private fields, and each field is filled by its own Set method, while unitID and vipSeconds stay
 * public fields. Prices and contents are CurrencyValue objects, and some setters swap the object
 * while one writes into it, which matters to anyone holding an earlier reference.
 */
using System;

namespace RENRELOR
{
	/// <summary>
	/// An item of the bank: a catalog product or a discounted hangar unit.
	/// </summary>
	[Serializable]
	public class PurchasableItem : IUIBankItem
	{
		/// <summary>
		/// Both this public field and SetUnitID write the value that UnitID returns.
		/// </summary>
		public int unitID;
		public int vipSeconds;

		string name;
		string stringID;
		string spriteName;
		DonationType type;
		bool sale;
		bool stock;
		int stockEndTime;
		int durationDiff;
		/// <summary>
		/// Price starts as an empty CurrencyValue, so SetPriceValueString can write into it even
		/// when SetPriceValue has never been called.
		/// </summary>
		CurrencyValue price = new CurrencyValue();
		CurrencyValue currencyContent = new CurrencyValue();
		CurrencyValue currencyBonusContent = new CurrencyValue();
		CurrencyValue currencyStockPrice = new CurrencyValue();

		#region Properties
		public string Name
		{
			get
			{
				return name;
			}
		}

		public string StringID
		{
			get
			{
				return stringID;
			}
		}

		public DonationType Type
		{
			get
			{
				return type;
			}
		}

		public bool IsActive { get; set; }

		public bool ForCash { get; set; }

		public bool Sale
		{
			get
			{
				return sale;
			}
		}

		/// <summary> A time-limited offer; stock items are the bank's sale items. </summary>
		public bool Stock
		{
			get
			{
				return stock;
			}
		}

		public int UnitID
		{
			get
			{
				return unitID;
			}
		}

		public int VipSeconds
		{
			get
			{
				return vipSeconds;
			}
		}

		/// <summary> The store's price text of a cash item. </summary>
		public string PriceString { get; set; }

		public CurrencyValue Price
		{
			get
			{
				return price;
			}
		}

		/// <summary> What a cash item gives. </summary>
		public CurrencyValue CurrencyContent
		{
			get
			{
				return currencyContent;
			}
		}

		public CurrencyValue CurrencyBonusContent
		{
			get
			{
				return currencyBonusContent;
			}
		}

		public CurrencyValue CurrencyStockPrice
		{
			get
			{
				return currencyStockPrice;
			}
		}
		#endregion

		#region Setters
		public void SetName(string name)
		{
			this.name = name;
		}

		public void SetSpriteName(string spriteName)
		{
			this.spriteName = spriteName;
		}

		public void SetType(DonationType type)
		{
			this.type = type;
		}

		public void SetStringID(string id)
		{
			stringID = id;
		}

		public void SetUnitID(int id)
		{
			unitID = id;
		}

		public void SetSale(bool sale)
		{
			this.sale = sale;
		}

		public void SetStock(bool stock)
		{
			this.stock = stock;
		}

		public void SetStockEndTime(int endTime)
		{
			stockEndTime = endTime;
		}

		public void SetDurationDiff(int days)
		{
			durationDiff = days;
		}

		public void SetPriceValue(CurrencyType type, float amount)
		{
			// Replaces the object, so a CurrencyValue taken from Price earlier keeps the old
			// amount, and StringCurrency is dropped; e.g. SetPriceValueString("USD", 0.99f) and
			// then SetPriceValue(Gold, 50) leaves StringCurrency null.
			price = new CurrencyValue(type, amount);
		}

		/// <summary> A price in real money: the currency code and the amount. </summary>
		public void SetPriceValueString(string currency, float amount)
		{
			// Writes into the existing price, keeping its Type, so every holder of the Price
			// reference sees the new code and amount.
			price.StringCurrency = currency;
			price.Amount = amount;
		}

		public void SetCurrencyContent(CurrencyType type, float amount)
		{
			currencyContent = new CurrencyValue(type, amount);
		}

		public void SetCurrencyBonusContent(CurrencyType type, float amount)
		{
			currencyBonusContent = new CurrencyValue(type, amount);
		}

		public void SetCurrencyStockPrice(CurrencyType type, float amount)
		{
			currencyStockPrice = new CurrencyValue(type, amount);
		}
		#endregion
	}
}
