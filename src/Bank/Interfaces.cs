using System;
using System.Collections.Generic;

namespace RENRELOR
{
	/// <summary>
	/// The bank: its items, once the store is initialized, and its full-screen offers.
	/// </summary>
	public interface IBank
	{
		event Action<IapPayment> OnPurchasedEvent;

		bool IsInitialized { get; }

		IUIBankItem[] Items { get; }

		IUIBankItem[] SaleItems { get; }

		bool Empty { get; }

		bool TypeExists(DonationType type);

		bool AvailabilityCheckDonationType(CurrencyType currencyType);

		void SendEventuiFullScreenSaleBankOffers(bool send);
	}

	/// <summary>
	/// An item as the bank page shows it.
	/// </summary>
	public interface IUIBankItem
	{
		string StringID { get; }

		DonationType Type { get; }

		bool IsActive { get; }

		bool Sale { get; }

		bool ForCash { get; }

		CurrencyValue Price { get; }

		int UnitID { get; }
	}

	/// <summary>
	/// An offer shown on the full-screen sale.
	/// </summary>
	public interface IUIFullScreenSale
	{
		string StringID { get; }

		void SetDescription(string description);

		void SetPrice(CurrencyValue price);

		void SetOldPrice(CurrencyValue price);

		void SetPriceValueString(string type, float amount);
	}

	public interface IProfile
	{
		bool Inited { get; }

		Currency Balance { get; }
	}

	public interface IStore
	{
		/// <summary> Tells the player how much is missing. </summary>
		void NotEnoughMoney(CurrencyValue missing);
	}

	/// <summary>
	/// The AppsFlyer service (StaticType.AppsFlyerImpl).
	/// </summary>
	public interface IAppsFlyerImpl
	{
		void TrackRichEvent(string eventName, Dictionary<string, string> eventValues);
	}
}
