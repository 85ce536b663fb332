/*
 * Each test gets a fresh game, because xUnit builds a new instance per test and the constructor
 * calls Begin. Begin starts TestGame, takes the bank and data handler from the static container,
 * and hooks a Probe to both the bank and the UI sender, so every message either one raises is
 * recorded in order. Purchases start with the UI's BankBuyProductId message, and server answers
 * are injected with server.Respond. Answers from the store, the validator or the server's default
 * reply arrive only after TestGame.Frames. Assertions read the probe's LockUI history, the
 * server's request log, the tracked analytics names and the active scene name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RENRELOR;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class BankTests
{
	/// <summary>
	/// Keeps every message with its parameters in arrival order, so one list shows the order of
	/// locks, events and pages across both senders it is hooked to.
	/// </summary>
	class Probe : ISubscriber
	{
		public readonly List<KeyValuePair<Message, object[]>> Got = new List<KeyValuePair<Message, object[]>>();

		public void Reaction(Message message, params object[] parameters)
		{
			Got.Add(new KeyValuePair<Message, object[]>(message, parameters));
		}

		/// <summary>
		/// Gives the parameters of the most recent such message. If it was never sent,
		/// LastOrDefault yields a default pair whose Value is null, which is what the full-screen
		/// sale test checks before asking.
		/// </summary>
		public object[] Last(Message message)
		{
			return Got.LastOrDefault(m => m.Key == message).Value;
		}

		/// <summary>
		/// The first parameter of each LockUI message, oldest first. For example, [true, false]
		/// means the UI was locked and then unlocked, and an empty list means a purchase never got
		/// as far as locking.
		/// </summary>
		public List<bool> Locks
		{
			get
			{
				return Got.Where(m => m.Key == Message.LockUI).Select(m => m.Value.Get<bool>(0)).ToList();
			}
		}
	}

	/// <summary>
	/// When server data arrives, puts an offer that has only a fullScreen flag and no id at the
	/// head of the bank offer list, so the bank has to cope with a malformed first entry.
	/// </summary>
	class OfferWithoutId : ISubscriber
	{
		public void Reaction(Message message, params object[] parameters)
		{
			if (message == Message.ServerDataReceived)
			{
				GameData.bankOffersList.Insert(0, new Dictionary<string, object> { { "fullScreen", true } });
			}
		}
	}

	IBank bank;
	DataHandler server;
	Probe probe;

	public BankTests()
	{
		Begin();
	}

	/// <summary>
	/// Tests that need other start conditions (an extra listener, or a failing store set up
	/// beforehand) call this again. Doing so replaces all three fields, and the new probe sees
	/// nothing from the earlier game.
	/// </summary>
	void Begin(ISubscriber listener = null)
	{
		TestGame.Start(listener);
		bank = StaticContainer.Get<IBank>(StaticType.Bank);
		server = StaticType.DataHandler.Instance<DataHandler>();
		probe = new Probe();
		((ISender) bank).AddSubscriber(probe);
		StaticType.UI.AddSubscriber(probe);
	}

	/// <summary>
	/// Sends the purchase exactly as the UI would, so the whole path runs from the UI message
	/// onward.
	/// </summary>
	static void Buy(string id)
	{
		StaticType.UI.Instance<ISender>().Event(Message.BankBuyProductId, id);
	}

	IUIBankItem Item(string id)
	{
		return bank.Items.First(i => i.StringID == id);
	}

	/// <summary>
	/// Only the event names are kept, so the tests check whether an event was tracked, not its
	/// values.
	/// </summary>
	static List<string> Tracked()
	{
		return StaticType.AppsFlyerImpl.Instance<AppsFlyerImpl>().Tracked.Select(t => t.Key).ToList();
	}

	[Fact]
	public void Catalog_IsBuiltFromTheServerData_AndCashItemsTakeTheStorePrice()
	{
		Assert.True(bank.IsInitialized);
		// The expected order is the catalog order built from the server data: one unit, then
		// silver, gold, VIP and kit items.
		Assert.Equal(new[] { "3", "silver_1000", "gold_100", "gold_500", "vip_30", "vip_3", "vip_1", "kit_1" }, bank.Items.Select(i => i.StringID));
		// Unit "3" keeps its game price of 750, while silver_1000 takes the store's price of 0.99
		// EUR.
		Assert.Equal(750f, Item("3").Price.Amount);
		Assert.Equal("EUR", Item("silver_1000").Price.StringCurrency);
		Assert.Equal(0.99f, Item("silver_1000").Price.Amount);
		Assert.False(Item("gold_500").IsActive);
		Assert.Equal(new[] { "3", "silver_1000", "gold_500", "vip_3" }, bank.SaleItems.Select(i => i.StringID));
		Assert.True(bank.TypeExists(DonationType.Units));
		Assert.True(bank.AvailabilityCheckDonationType(CurrencyType.Gold));
		Assert.False(bank.Empty);
	}

	[Fact]
	public void BankOfferWithoutId_LeavesTheOtherItems_AndTheBankOpens()
	{
		// The malformed offer must not stop the bank: all 8 items remain and the bank page still
		// opens.
		Begin(new OfferWithoutId());

		Assert.True(bank.IsInitialized);
		Assert.Equal(8, bank.Items.Length);
		ARGUETools.DataRequest(DataType.UI, DataKey.GetBankItems);
		Assert.Equal(ARPage.Donation, ARGUEManager.Page);
	}

	[Fact]
	public void ShortBalance_OpensNotEnoughMoneyWithTheMissingPart()
	{
		// vip_1 costs more than the profile holds, so the purchase stops before it locks the UI.
		Buy("vip_1");

		WndMessageBox box = (WndMessageBox) PSYGUI.GetWindow(PSYWindow.MessageBox);
		// The box's first price widget is expected to show 180, the amount the balance lacks.
		Assert.Equal("180", box.main.view.GetWidget("PriceValue_1").Text.text);
		Assert.Empty(probe.Locks);
	}

	[Fact]
	public void BuyingAUnit_LocksTheUIAndSendsBuyUnit()
	{
		Buy("3");

		object[] uiEvent = probe.Last(Message.UIEvent);
		Assert.Equal(new[] { true }, probe.Locks);
		Assert.Equal(PSYEvent.BuyUnit, uiEvent.Get<PSYEvent>(0));
		Assert.Equal(3, uiEvent.Get<PSYParams>(0).Int);
	}

	[Fact]
	public void BuyingVip_AsksTheServer_WhoseAnswerUnlocks_AndWhenTrueTracksAndLoads()
	{
		// A VIP purchase goes to the server as a BuyVip request whose parameters carry productCode
		// "vip_3".
		Buy("vip_3");
		Assert.Equal(new object[] { DataType.Server, DataKey.BuyVip, "productCode", "vip_3" }, server.Requests.Last());

		// Setting Garage first lets the later scene checks show whether a reload to
		// Loading.SceneName happened.
		SceneManager.LoadScene("Garage");
		// A false answer only unlocks: nothing is tracked, and the scene stays Garage.
		server.Respond(DataType.Server, DataKey.BuyVip, false);
		Assert.Equal(new[] { true, false }, probe.Locks);
		Assert.DoesNotContain("af_purchase_vip", Tracked());
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);

		// A true answer tracks af_purchase_vip and switches to the loading scene.
		server.Respond(DataType.Server, DataKey.BuyVip, true, new Dictionary<string, string> { { "productCode", "vip_3" } });
		Assert.Contains("af_purchase_vip", Tracked());
		Assert.Equal(Loading.SceneName, SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void BuyingVip_TheServerStandIn_ChargesAndGrants_OrRefusesWhatItDoesNotSell()
	{
		SceneManager.LoadScene("Garage");
		Buy("vip_3");
		// No Respond call here: one frame lets the data handler's own reply run, which charges the
		// profile and grants the VIP.
		TestGame.Frames(1);

		Assert.Equal(new[] { true, false }, probe.Locks);
		Assert.Contains("af_purchase_vip", Tracked());
		// The gold balance is expected to end at 300 after the charge.
		Assert.Equal(300f, StaticContainer.Profile.Balance[CurrencyType.Gold].Amount);
		Assert.Equal(Loading.SceneName, SceneManager.GetActiveScene().name);

		SceneManager.LoadScene("Garage");
		((BankController) bank).BuyVip("vip_99");
		// Calling BuyVip directly skips the UI lock, so an unsold product adds only one more
		// unlock, and the scene stays Garage.
		TestGame.Frames(1);

		Assert.Equal(new[] { true, false, false }, probe.Locks);
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void UnitBoughtOrSold_TurnsItsItemInactiveOrActive()
	{
		// A BuyUnit answer names the unit by unitId, and the bank item with that id becomes
		// inactive; a SellUnit answer makes it active again.
		server.Respond(DataType.Server, DataKey.BuyUnit, new Dictionary<string, int> { { "unitId", 3 } });
		Assert.False(Item("3").IsActive);

		server.Respond(DataType.Server, DataKey.SellUnit, new Dictionary<string, int> { { "unitId", 3 } });
		Assert.True(Item("3").IsActive);
	}

	[Fact]
	public void CashPurchase_Unpaid_FailsAndUnlocks()
	{
		// With no MarkPaid the store fails at once, so no frame is needed before the unlock and
		// the purchase_failed event.
		Buy("gold_100");

		Assert.Equal(new[] { true, false }, probe.Locks);
		Assert.Contains("purchase_failed", Tracked());
	}

	[Fact]
	public void CashPurchase_PaidButDeclined_IsConfirmedAndUnlocks()
	{
		// Paid purchases stay pending in the store until the validator answers on the next frame.
		FakeStore.Current.MarkPaid("gold_100");
		Buy("gold_100");
		Assert.Single(FakeStore.Current.Pending);

		// A declined payment is still confirmed to the store, which empties Pending, and it is
		// tracked as purchase_not_validated.
		TestGame.Frames(1);
		Assert.Empty(FakeStore.Current.Pending);
		Assert.Equal(new[] { true, false }, probe.Locks);
		Assert.Contains("purchase_not_validated", Tracked());
	}

	[Fact]
	public void CashPurchase_Validated_IsConfirmedSavedAndTracked()
	{
		IapPayment paid = null;
		bank.OnPurchasedEvent += p => paid = p;
		// Validate runs before Buy, so the validator accepts gold_100 on the frame after the
		// purchase.
		FakeStore.Current.MarkPaid("gold_100");
		((Component) bank).GetComponent<IapBillValidator>().Validate("gold_100");

		Buy("gold_100");
		TestGame.Frames(1);

		Assert.Empty(FakeStore.Current.Pending);
		Assert.Equal("gold_100", paid.product.definition.id);
		Assert.Equal(DataKey.SaveProfile, server.Requests.Last().Get<DataKey>(0));
		Assert.Contains("af_purchase", Tracked());
		Assert.Equal("gold_100", GoogleAnalyticsWrapper.Items.Last().SKU);
	}

	[Fact]
	public void BankPage_OpensDonationWithTheAskedType_NotForATypeWithNoActiveItem()
	{
		// Actions has no active item, so the request leaves the page at Hangar; Gold opens
		// Donation and passes the type along in the Page message.
		ARGUETools.DataRequest(DataType.UI, DataKey.GetBankItems, true, DonationType.Actions);
		Assert.Equal(ARPage.Hangar, ARGUEManager.Page);

		ARGUETools.DataRequest(DataType.UI, DataKey.GetBankItems, true, DonationType.Gold);
		Assert.Equal(ARPage.Donation, ARGUEManager.Page);
		Assert.Equal(DonationType.Gold, probe.Last(Message.Page).Get<PSYParams>(0).Get<DonationType>());
	}

	[Fact]
	public void FullScreenSale_SendsTheOffersWithAnItem_WhenAsked()
	{
		Assert.Null(probe.Last(Message.FullScreenSale));

		// Nothing is sent until asked, which is why Last gave null above.
		bank.SendEventuiFullScreenSaleBankOffers(true);

		List<IUIFullScreenSale> offers = probe.Last(Message.FullScreenSale).Get<PSYParams>(0).Get<List<IUIFullScreenSale>>();
		Assert.Equal(new[] { "silver_1000", "vip_3", "3" }, offers.Select(o => o.StringID));
		VipOffer vip = (VipOffer) offers[1];
		Assert.Equal(new[] { "3 days" }, vip.Description);
		// Time is expected to be the seconds left until endTime, with one second allowed for the
		// clock moving between the two reads.
		Assert.InRange(vip.Time, vip.endTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 1, vip.endTime - DateTimeOffset.UtcNow.ToUnixTimeSeconds());
	}

	[Fact]
	public void UnknownProductOrUnit_ChangesNothing()
	{
		// An unknown product neither locks nor sends a request, and an unknown unit id leaves item
		// "3" as it was.
		Buy("gold_9999");
		server.Respond(DataType.Server, DataKey.BuyUnit, new Dictionary<string, int> { { "unitId", 99 } });

		Assert.Empty(probe.Locks);
		Assert.Empty(server.Requests);
		Assert.True(Item("3").IsActive);
	}

	[Fact]
	public void InitFailure_DisablesAllButGameCurrencyPremium_AndTheBankPageStaysClosed()
	{
		// The flag is set before Begin so the store fails while the new game starts. Only vip_3
		// and vip_1 stay active, and the bank page stays closed.
		FakeStore.FailNextInitialization = true;
		Begin();

		Assert.False(bank.IsInitialized);
		Assert.Equal(new[] { "vip_3", "vip_1" }, bank.Items.Where(i => i.IsActive).Select(i => i.StringID));
		ARGUETools.DataRequest(DataType.UI, DataKey.GetBankItems);
		Assert.Equal(ARPage.Hangar, ARGUEManager.Page);
	}
}
