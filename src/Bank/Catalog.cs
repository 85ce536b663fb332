namespace RENRELOR
{
	public enum DonationType
	{
		Units,
		Silver,
		Gold,
		Premium,
		Actions
	}

	/// <summary>
	/// A product of the server's catalog (GameData.products).
	/// </summary>
	public class ProductDonateCatalog
	{
		public string stringID = string.Empty;
		public bool forCash;
		public DonationType donationType;
		public string image;
		public bool isActive;
		public int vipSeconds;
		/// <summary> The price in game currency, or what a cash product gives. </summary>
		public CurrencyValue price = new CurrencyValue();
		public bool showBonusPrice;
		public CurrencyValue bonusPrice = new CurrencyValue();
		public bool stock;
		/// <summary> The catalog's price in real money, in currency. </summary>
		public float costForPlayer;
		public string currency;
	}

	/// <summary>
	/// A full-screen sale: what the sale screen shows of an offer.
	/// </summary>
	public abstract class FullScreenSale : IUIFullScreenSale
	{
		public string stringID = string.Empty;
		public int endTime;
		public bool fullScreen;

		CurrencyValue priceReal = new CurrencyValue();
		CurrencyValue oldPrice;

		#region IUIFullScreenSale
		public string StringID
		{
			get
			{
				return stringID;
			}
		}

		public string Description { get; private set; }

		/// <summary> What the offer costs. </summary>
		public CurrencyValue Price
		{
			get
			{
				return priceReal;
			}
		}

		public CurrencyValue OldPrice
		{
			get
			{
				return oldPrice;
			}
		}

		public void SetDescription(string description)
		{
			Description = description;
		}

		public void SetPrice(CurrencyValue price)
		{
			priceReal = price.Clone();
		}

		public void SetOldPrice(CurrencyValue price)
		{
			oldPrice = price.Clone();
		}

		public void SetPriceValueString(string type, float amount)
		{
			priceReal.StringCurrency = type;
			priceReal.Amount = amount;
		}
		#endregion
	}

	/// <summary>
	/// An offer of more content for a product (GameData.bankOffersList).
	/// </summary>
	public class BankOffers : FullScreenSale
	{
		/// <summary> What the offer gives. </summary>
		public CurrencyValue price = new CurrencyValue();
	}

	/// <summary>
	/// A discount on a hangar unit (GameData.vehicleOffersList).
	/// </summary>
	public class TankOffer : FullScreenSale
	{
		/// <summary> The unit's id. </summary>
		public int ID { get; set; }

		public int Discount { get; set; }
	}
}
