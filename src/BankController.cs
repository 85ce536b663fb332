/*
 * Builds the in-game bank catalog from server data and connects it to Unity IAP purchasing. On a
 * ProfileUpdated message, UpdateProducstData rebuilds itemsList from the GameData offer lists, the
 * discounted hangar units and the catalog products. InitializePurchasing then registers the store
 * products, and OnInitialized copies store prices and availability back onto the matching items
 * and trims the full-screen sale list. Purchase requests arrive as BankBuyProductId messages.
 * Soft-currency items go to the server, while cash items go to the store controller, and
 * validation results return through IapBillValidator events. The class receives messages from UI,
 * DataHandler and SceneManager and forwards its own events to its subscribers.
 */
namespace RENRELOR
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using UnityEngine;
	using UnityEngine.Purchasing;
	using UnityEngine.Purchasing.Extension;

	public class BankController : MonoBehaviour, IBank, IStoreListener, IStatic, ISender, ISubscriber
	{
		/// <summary>
		/// When set, enables the extra diagnostic logs; several logs below are written whether or
		/// not it is set.
		/// </summary>
		[SerializeField]
		private bool debug;

		/// <summary>
		/// Assigned only in OnInitialized, together with extensionProvider; IsInitialized is true
		/// only when both are non-null.
		/// </summary>
		private IStoreController storeController;

		private IExtensionProvider extensionProvider;

		/// <summary>
		/// Taken from the same GameObject in InitializePurchasing; its validated and declined
		/// events drive OnPurchased and OnDeclined.
		/// </summary>
		private IapBillValidator iapValidator;

		[SerializeField]
		private List<PurchasableItem> itemsList = new List<PurchasableItem>();

		private IProfile profile;

		/// <summary>
		/// When true, the next LoadMapComplete requests the hangar layout and clears it again.
		/// </summary>
		private bool vipBought;

		private bool isInitializedWebGl = false;

		/// <summary>
		/// Once set true it stays true, so a single request to show full-screen sales is remembered
		/// until the store is ready.
		/// </summary>
		private bool isNeedSendMessageUiFullScreenSaleBankOffers = false;

		/// <summary>
		/// Keyed by unit ID and holding the same objects that itemsList holds for units; it blocks
		/// duplicates and lets buy/sell responses find the item.
		/// </summary>
		private Dictionary<int, PurchasableItem> unitItems;

		/// <summary>
		/// Keyed by the unit ID as a string. It must be assigned before AddUnitItem runs, because
		/// AddUnitItem reads it without a null check.
		/// </summary>
		private Dictionary<string, TankOffer> tankOffersDict;

		/// <summary>
		/// Offers the parsers flag as fullScreen. Entries are refreshed or removed as items are
		/// priced, and the list is sent whole with Message.FullScreenSale.
		/// </summary>
		private List<IUIFullScreenSale> uiFullScreenSaleBankOffers = new List<IUIFullScreenSale>();
		private List<ISubscriber> subscribers;

		/// <summary>
		/// The empty default delegate lets OnPurchased invoke the event without a null check.
		/// </summary>
		public event Action<IapPayment> OnPurchasedEvent = delegate
		{
		};

		private Dictionary<int, PurchasableItem> UnitItems
		{
			get
			{
				if (this.unitItems == null)
				{
					this.unitItems = new Dictionary<int, PurchasableItem>();
				}

				return this.unitItems;
			}
		}

		/// <summary>
		/// For Units this checks SaleItems instead of Items, and SaleItems also includes stock
		/// items of any type. For example, a single active stock gold offer makes
		/// TypeExists(DonationType.Units) true.
		/// </summary>
		public bool TypeExists(DonationType type)
		{
			return type != DonationType.Units ? Enumerable.Count(from x in this.Items
																 where x != null && x.Type == type && x.IsActive
																 select x) > 0 : Enumerable.Count(from x in this.SaleItems
																								  where x != null && x.IsActive
																								  select x) > 0;
		}

		/// <summary>
		/// Checks active items of every type; units and stock items both count.
		/// </summary>
		public bool Empty
		{
			get
			{
				return Enumerable.Count(from x in this.Items
										where x != null && x.IsActive
										select x) == 0;
			}
		}

		/// <summary>
		/// Copies the list on each call, so callers cannot change itemsList through the returned
		/// array.
		/// </summary>
		public IUIBankItem[] Items
		{
			get
			{
				return this.itemsList.ToArray();
			}
		}

		/// <summary>
		/// Registering in Awake makes the instance available through StaticContainer before other
		/// objects run Start; DontDestroyOnLoad keeps it across scene loads.
		/// </summary>
		private void Awake()
		{
			this.SaveInstance();
			UnityEngine.Object.DontDestroyOnLoad(this);
		}

		private void Start()
		{
			// Subscribes to the three statics for incoming messages, then adds DataHandler and UI
			// to this object's own list so that Event reaches them.
			ExtensionMethods.AddSubscriber(StaticType.UI, this);
			ExtensionMethods.AddSubscriber(StaticType.DataHandler, this);
			ExtensionMethods.AddSubscriber(StaticType.SceneManager, this);
			this.AddSubscriber(StaticType.DataHandler.Instance());
			this.AddSubscriber(StaticType.UI.Instance());
			// The coroutine only polls every 0.2 seconds until GameData.ServerDataReceived is true
			// and then ends.
			this.StartCoroutine(this.Init());
		}

		IEnumerator Init()
		{
			while (!GameData.ServerDataReceived)
			{
				yield return new WaitForSeconds(0.2f);
			}

			yield break;
		}

		/// <summary>
		/// Turns a discounted hangar unit into a soft-currency sale item. Units with no discount,
		/// and IDs already present in UnitItems, are skipped.
		/// </summary>
		private void AddUnitItem(IUnitHangar unit)
		{
			if (unit.SalePercent <= 0f)
			{
				return;
			}

			if (this.UnitItems.ContainsKey(unit.ID))
			{
				return;
			}

			PurchasableItem purchasableItem = new PurchasableItem();
			purchasableItem.SetName(unit.Name);
			purchasableItem.SetSpriteName("prem_tank_" + unit.ID);
			purchasableItem.SetType(DonationType.Units);
			// The discounted price is truncated to int. For example, amount 1000 with SalePercent
			// 0.25 gives 1000 - 250 = 750, while the bonus content keeps the full 1000 as the old
			// price.
			purchasableItem.SetPriceValue(unit.CurrentPrice.Type, (int)(unit.CurrentPrice.Amount - unit.CurrentPrice.Amount * unit.SalePercent));
			purchasableItem.SetCurrencyBonusContent(unit.CurrentPrice.Type, unit.CurrentPrice.Amount);
			purchasableItem.SetUnitID(unit.ID);
			purchasableItem.SetStringID(unit.ID.ToString());
			purchasableItem.IsActive = true;
			purchasableItem.ForCash = false;
			purchasableItem.SetSale(true);
			if (purchasableItem.Type == DonationType.Units)
			{
				// An already installed unit stays listed but inactive; its SalePrice is cloned
				// from the undiscounted price and then reduced without truncation.
				IUIUnit unitHangar = StaticContainer.MainData.GetUnitHangar(purchasableItem.UnitID) as IUIUnit;
				if (unitHangar != null)
				{
					if (unitHangar.Status == Status.Installed)
					{
						purchasableItem.IsActive = false;
					}

					unitHangar.SalePrice = purchasableItem.CurrencyBonusContent.Clone();
					unitHangar.SalePrice.Amount = unitHangar.SalePrice.Amount - unitHangar.CurrentPrice.Amount * unitHangar.SalePercent;
				}

				// Copies the offer end time. For full-screen offers it fills the matching entry
				// and drops it when the unit is already bought; break stops the scan after the
				// RemoveAt.
				if (this.tankOffersDict.ContainsKey(purchasableItem.UnitID.ToString()))
				{
					purchasableItem.SetStockEndTime(this.tankOffersDict[purchasableItem.UnitID.ToString()].endTime);
					if (this.tankOffersDict[purchasableItem.UnitID.ToString()].fullScreen)
					{
						for (int i = 0; i < this.uiFullScreenSaleBankOffers.Count; i++)
						{
							if (this.uiFullScreenSaleBankOffers[i].StringID == purchasableItem.UnitID.ToString())
							{
								this.uiFullScreenSaleBankOffers[i].SetDescription(purchasableItem.Name);
								this.uiFullScreenSaleBankOffers[i].SetPrice(purchasableItem.Price);
								this.uiFullScreenSaleBankOffers[i].SetOldPrice(unit.CurrentPrice);
								if (unit.Status == Status.Bought)
								{
									this.uiFullScreenSaleBankOffers.RemoveAt(i);
									break;
								}
							}
						}
					}
				}
			}

			// The item is added to both collections before the Bought check, so a bought unit
			// still exists, inactive, and later sell responses can reactivate it.
			this.itemsList.Add(purchasableItem);
			this.UnitItems.Add(unit.ID, purchasableItem);
			if (unit.Status == Status.Bought)
			{
				purchasableItem.IsActive = false;
			}
		}

		/// <summary>
		/// Parses the bank offer list. A missing key leaves that field at its default, and a
		/// currency other than "gold" ends as Silver. As a side effect, fullScreen entries are
		/// appended to uiFullScreenSaleBankOffers. A repeated id makes Dictionary.Add throw.
		/// </summary>
		private Dictionary<string, BankOffers> GetBankOffersDict(List<object> bankOffersList)
		{
			Dictionary<string, BankOffers> dictionary = new Dictionary<string, BankOffers>();
			if (bankOffersList == null)
			{
				return dictionary;
			}

			for (int i = 0; i < bankOffersList.Count; i++)
			{
				BankOffers bankOffers = new BankOffers();
				Dictionary<string, object> data = bankOffersList[i] as Dictionary<string, object>;
				if (data.ContainsKey("id"))
				{
					bankOffers.stringID = (data["id"] as string);
				}

				if (data.ContainsKey("price"))
				{
					Dictionary<string, object> price = data["price"] as Dictionary<string, object>;
					if (price.ContainsKey("currency") && price.ContainsKey("value"))
					{
						CurrencyType type = CurrencyType.Silver;
						if (price["currency"] as string == "gold")
						{
							type = CurrencyType.Gold;
						}

						if (price["currency"] as string == "silver")
						{
							type = CurrencyType.Silver;
						}

						// The value is stringified before parsing, so boxed numbers and numeric
						// strings both work; a non-numeric value throws FormatException.
						float amount = float.Parse(price["value"].ToString());
						bankOffers.price = new CurrencyValue(type, amount);
					}
				}

				if (data.ContainsKey("endTime"))
				{
					bankOffers.endTime = int.Parse(data["endTime"].ToString());
				}

				if (data.ContainsKey("fullScreen"))
				{
					bankOffers.fullScreen = (bool)data["fullScreen"];
					if (bankOffers.fullScreen)
					{
						this.uiFullScreenSaleBankOffers.Add(bankOffers);
					}
				}

				dictionary.Add(bankOffers.stringID, bankOffers);
			}

			return dictionary;
		}

		/// <summary>
		/// Entries lacking either "id" or "durationDiff" are skipped whole, so the inner checks for
		/// those two keys always pass.
		/// </summary>
		private Dictionary<string, VipOffer> GetBankVipsOffersDict(List<object> vipsOffersList)
		{
			Dictionary<string, VipOffer> dictionary = new Dictionary<string, VipOffer>();
			if (vipsOffersList == null)
			{
				return dictionary;
			}

			for (int i = 0; i < vipsOffersList.Count; i++)
			{
				Dictionary<string, object> data = vipsOffersList[i] as Dictionary<string, object>;
				if (data.ContainsKey("id") && data.ContainsKey("durationDiff"))
				{
					VipOffer vipOffer = new VipOffer();
					if (data.ContainsKey("id"))
					{
						vipOffer.stringID = (data["id"] as string);
					}

					if (data.ContainsKey("durationDiff"))
					{
						vipOffer.durationInSeconds = int.Parse(data["durationDiff"].ToString());
					}

					if (data.ContainsKey("endTime"))
					{
						vipOffer.endTime = int.Parse(data["endTime"].ToString());
					}

					if (data.ContainsKey("fullScreen"))
					{
						vipOffer.fullScreen = (bool)data["fullScreen"];
						if (vipOffer.fullScreen)
						{
							this.uiFullScreenSaleBankOffers.Add(vipOffer);
						}
					}

					dictionary.Add(vipOffer.stringID, vipOffer);
				}
			}

			return dictionary;
		}

		/// <summary>
		/// Parses the product catalog. The "type" string is mapped through ParseDonationType, and
		/// bonusPrice is read only when showBonusPrice is true and the key exists. The currency
		/// code falls back to "USD" when it is absent or empty.
		/// </summary>
		private Dictionary<string, ProductDonateCatalog> GetBankProduct(List<object> products)
		{
			Dictionary<string, ProductDonateCatalog> dictionary = new Dictionary<string, ProductDonateCatalog>();
			if (products == null)
			{
				return dictionary;
			}

			for (int i = 0; i < products.Count; i++)
			{
				ProductDonateCatalog productDonateCatalog = new ProductDonateCatalog();
				Dictionary<string, object> data = products[i] as Dictionary<string, object>;
				if (data.ContainsKey("id"))
				{
					productDonateCatalog.stringID = (data["id"] as string);
				}

				if (data.ContainsKey("forCash"))
				{
					productDonateCatalog.forCash = (bool)data["forCash"];
				}

				if (data.ContainsKey("type"))
				{
					productDonateCatalog.donationType = this.ParseDonationType(data["type"].ToString());
				}

				if (data.ContainsKey("image"))
				{
					productDonateCatalog.image = data["image"].ToString();
				}

				if (data.ContainsKey("isActive"))
				{
					productDonateCatalog.isActive = (bool)data["isActive"];
				}

				if (data.ContainsKey("vipSeconds"))
				{
					productDonateCatalog.vipSeconds = int.Parse(data["vipSeconds"].ToString());
				}

				if (data.ContainsKey("price"))
				{
					Dictionary<string, object> price = data["price"] as Dictionary<string, object>;
					if (price.ContainsKey("currency") && price.ContainsKey("value"))
					{
						CurrencyType type = CurrencyType.Silver;
						if (price["currency"] as string == "gold")
						{
							type = CurrencyType.Gold;
						}

						if (price["currency"] as string == "silver")
						{
							type = CurrencyType.Silver;
						}

						float amount = float.Parse(price["value"].ToString());
						productDonateCatalog.price = new CurrencyValue(type, amount);
					}
				}

				if (data.ContainsKey("showBonusPrice"))
				{
					productDonateCatalog.showBonusPrice = (bool)data["showBonusPrice"];
					if (productDonateCatalog.showBonusPrice && data.ContainsKey("bonusPrice"))
					{
						Dictionary<string, object> bonusPrice = data["bonusPrice"] as Dictionary<string, object>;
						if (bonusPrice.ContainsKey("currency") && bonusPrice.ContainsKey("value"))
						{
							CurrencyType type = CurrencyType.Silver;
							if (bonusPrice["currency"] as string == "gold")
							{
								type = CurrencyType.Gold;
							}
							else if (bonusPrice["currency"] as string == "silver")
							{
								type = CurrencyType.Silver;
							}

							float amount = float.Parse(bonusPrice["value"].ToString());
							productDonateCatalog.bonusPrice = new CurrencyValue(type, amount);
						}
					}
				}

				if (data.ContainsKey("stock"))
				{
					productDonateCatalog.stock = (bool)data["stock"];
				}

				if (data.ContainsKey("costForPlayer"))
				{
					productDonateCatalog.costForPlayer = data.ExtractOrDefault<float>("costForPlayer", 0f);
				}

				if (data.ContainsKey("currency"))
				{
					productDonateCatalog.currency = data.ExtractOrDefault<string>("currency", null);
				}

				if (productDonateCatalog.currency.IsNullOrEmpty())
				{
					productDonateCatalog.currency = "USD";
				}

				dictionary.Add(productDonateCatalog.stringID, productDonateCatalog);
			}

			return dictionary;
		}

		/// <summary>
		/// The id is parsed to int and then stringified again, so "007" becomes the key "7". This
		/// matches unit.ID.ToString() in AddUnitItem. Entries without "id" are skipped.
		/// </summary>
		public Dictionary<string, TankOffer> GetBankTankOffersDict(List<object> tankOffersList)
		{
			Dictionary<string, TankOffer> dictionary = new Dictionary<string, TankOffer>();
			if (tankOffersList == null)
			{
				return dictionary;
			}

			for (int i = 0; i < tankOffersList.Count; i++)
			{
				Dictionary<string, object> data = tankOffersList[i] as Dictionary<string, object>;
				if (data.ContainsKey("id"))
				{
					TankOffer tankOffer = new TankOffer();
					if (data.ContainsKey("id"))
					{
						tankOffer.ID = int.Parse(data["id"].ToString());
					}

					if (data.ContainsKey("discount"))
					{
						tankOffer.Discount = int.Parse(data["discount"].ToString());
					}

					if (data.ContainsKey("endTime"))
					{
						tankOffer.endTime = int.Parse(data["endTime"].ToString());
					}

					if (data.ContainsKey("fullScreen"))
					{
						tankOffer.fullScreen = (bool)data["fullScreen"];
						if (tankOffer.fullScreen)
						{
							this.uiFullScreenSaleBankOffers.Add(tankOffer);
						}
					}

					tankOffer.stringID = tankOffer.ID.ToString();
					dictionary.Add(tankOffer.stringID, tankOffer);
				}
			}

			return dictionary;
		}

		/// <summary>
		/// Rebuilds only while the store is not initialized. After OnInitialized every call returns
		/// at once, so store prices written onto items are kept.
		/// </summary>
		public void UpdateProducstData()
		{
			if (this.IsInitialized)
			{
				return;
			}

			// All three collections are cleared first because the parsers below append to
			// uiFullScreenSaleBankOffers and AddUnitItem refuses IDs already in UnitItems.
			this.itemsList.Clear();
			this.UnitItems.Clear();
			this.uiFullScreenSaleBankOffers.Clear();
			Dictionary<string, BankOffers> bankOffersDict = this.GetBankOffersDict(GameData.bankOffersList);
			Dictionary<string, VipOffer> bankVipsOffersDict = this.GetBankVipsOffersDict(GameData.vipsOffersList);
			Dictionary<string, ProductDonateCatalog> bankProduct = this.GetBankProduct(GameData.products);
			// Assigned before the unit loop, which reads tankOffersDict through AddUnitItem.
			this.tankOffersDict = this.GetBankTankOffersDict(GameData.vehicleOffersList);
			for (int i = 0; i < StaticContainer.MainData.HangarUnits.Length; i++)
			{
				this.AddUnitItem(StaticContainer.MainData.HangarUnits[i]);
			}

			Dictionary<string, object> socialPrices = GameData.socialPrices;
			foreach (KeyValuePair<string, ProductDonateCatalog> keyValuePair in bankProduct)
			{
				PurchasableItem purchasableItem = new PurchasableItem();
				ProductDonateCatalog product = keyValuePair.Value;
				purchasableItem.SetStringID(product.stringID);
				purchasableItem.vipSeconds = product.vipSeconds;
				purchasableItem.SetName(product.stringID);
				purchasableItem.SetSpriteName(product.image);
				purchasableItem.ForCash = product.forCash;
				purchasableItem.IsActive = product.isActive;
				purchasableItem.SetType(product.donationType);
				// Soft-currency products take the catalog price and sync their full-screen entry
				// now. Cash products store the catalog price as content (what the player receives)
				// and show costForPlayer in the catalog currency until OnInitialized replaces it
				// with the store price.
				if (!product.forCash)
				{
					purchasableItem.SetPriceValue(product.price.Type, product.price.Amount);
					this.UpdateDataUiFullScreenSaleBankOffers(purchasableItem);
				}
				else
				{
					purchasableItem.SetCurrencyContent(product.price.Type, product.price.Amount);
					Debug.LogErrorFormat("{2} => Set price: {0}:{1}", product.currency, product.costForPlayer, purchasableItem.Name);
					purchasableItem.SetPriceValueString(product.currency, product.costForPlayer);
				}

				purchasableItem.ForCash = product.forCash;
				purchasableItem.IsActive = product.isActive;
				purchasableItem.SetSale(product.showBonusPrice);
				purchasableItem.SetCurrencyBonusContent(product.bonusPrice.Type, product.bonusPrice.Amount);
				// A bank offer turns the item into a stock item, with the offer amount as stock
				// price and the relative gain as bonus. For example, an offer of 1200 over content
				// 1000 gives (1200 - 1000) / 1000 = 0.2.
				if (bankOffersDict.ContainsKey(purchasableItem.StringID))
				{
					purchasableItem.SetSale(false);
					purchasableItem.SetStock(true);
					purchasableItem.SetCurrencyStockPrice(bankOffersDict[purchasableItem.StringID].price.Type, bankOffersDict[purchasableItem.StringID].price.Amount);
					float bonus = (bankOffersDict[purchasableItem.StringID].price.Amount - purchasableItem.CurrencyContent.Amount) / purchasableItem.CurrencyContent.Amount;
					purchasableItem.SetCurrencyBonusContent(bankOffersDict[purchasableItem.StringID].price.Type, bonus);
					purchasableItem.SetStockEndTime(bankOffersDict[purchasableItem.StringID].endTime);
				}

				// A VIP offer adds its Duration to the base VIP days. VipSeconds / 86400 is
				// integer division into whole days, so 604800 seconds gives 7; CurrencyType.Exp
				// carries that day total as the stock price.
				if (bankVipsOffersDict.ContainsKey(purchasableItem.StringID))
				{
					purchasableItem.SetStock(true);
					purchasableItem.SetDurationDiff(bankVipsOffersDict[purchasableItem.StringID].Duration + purchasableItem.VipSeconds / 86400);
					purchasableItem.SetCurrencyStockPrice(CurrencyType.Exp, bankVipsOffersDict[purchasableItem.StringID].Duration + purchasableItem.VipSeconds / 86400);
					float bonus = bankVipsOffersDict[purchasableItem.StringID].Duration / (purchasableItem.vipSeconds / 86400);
					purchasableItem.SetCurrencyBonusContent(CurrencyType.Exp, bonus);
					purchasableItem.SetStockEndTime(bankVipsOffersDict[purchasableItem.StringID].endTime);
				}

				this.itemsList.Add(purchasableItem);
			}
		}

		/// <summary>
		/// Collects stock items and every unit item, active or not, in itemsList order.
		/// </summary>
		public IUIBankItem[] SaleItems
		{
			get
			{
				List<IUIBankItem> list = new List<IUIBankItem>();
				for (int i = 0; i < this.itemsList.Count; i++)
				{
					if (this.itemsList[i].Stock || this.itemsList[i].Type == DonationType.Units)
					{
						list.Add(this.itemsList[i]);
					}
				}

				IUIBankItem[] array = new IUIBankItem[list.Count];
				for (int j = 0; j < array.Length; j++)
				{
					array[j] = list[j];
				}

				return array;
			}
		}

		/// <summary>
		/// Always false, whatever the item list holds.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		public StaticType StaticType
		{
			get
			{
				return StaticType.Bank;
			}
		}

		public void SaveInstance()
		{
			StaticContainer.Set(this.StaticType, this);
		}

		/// <summary>
		/// Removes only the DataHandler links and clears the StaticContainer slot; OnDestroy
		/// removes the remaining subscriptions after calling this.
		/// </summary>
		public void DeleteInstance()
		{
			ExtensionMethods.RemoveSubscriber(StaticType.DataHandler, this);
			this.RemoveSubscriber(StaticType.DataHandler.Instance());
			StaticContainer.Set(this.StaticType, null);
		}

		/// <summary>
		/// The getter adds the "[Bank] " prefix, but the setter writes the raw value, so reading
		/// back a set value returns it with the prefix.
		/// </summary>
		public string Description
		{
			get
			{
				return "[Bank] " + base.name;
			}

			set
			{
				base.name = value;
			}
		}

		public List<ISubscriber> Subscribers
		{
			get
			{
				if (this.subscribers == null)
				{
					this.subscribers = new List<ISubscriber>();
				}

				return this.subscribers;
			}
		}

		/// <summary>
		/// Duplicates are ignored, so a subscriber receives each event once.
		/// </summary>
		public void AddSubscriber(ISubscriber subscriber)
		{
			if (this.Subscribers.Contains(subscriber))
			{
				return;
			}

			this.Subscribers.Add(subscriber);
		}

		public void RemoveSubscriber(ISubscriber subscriber)
		{
			this.Subscribers.Remove(subscriber);
		}

		/// <summary>
		/// Delivers synchronously in list order; the index-based loop sees subscribers added or
		/// removed during delivery.
		/// </summary>
		public void Event(Message message, params object[] _parameters)
		{
			for (int i = 0; i < this.Subscribers.Count; i++)
			{
				this.Subscribers[i].Reaction(message, _parameters);
			}
		}

		/// <summary>
		/// Handles the messages this bank subscribed to: scene loads, buy requests, profile
		/// updates, server responses and UI data requests.
		/// </summary>
		public void Reaction(Message message, params object[] parameters)
		{
			IProfile playerProfile = null;
			switch (message)
			{
				case Message.LoadMapComplete:
					// Acts only after a VIP purchase set vipBought; otherwise the scene load is
					// ignored.
					if (!this.vipBought)
					{
						return;
					}

					this.Event(Message.LayoutRequest, ARPage.Hangar);
					this.vipBought = false;
					break;
				case Message.BankBuyProductId:
					{
						string stringID = parameters.Get<string>(0);
						Debug.LogError("TF: Buy, sale: " + stringID);
						IUIBankItem purchasableItemByStringID = this.GetPurchasableItemByStringID(stringID);
						// An unknown id, or an item without a StringID, ends the request without
						// locking the UI.
						if (purchasableItemByStringID == null || purchasableItemByStringID.StringID == null)
						{
							if (this.debug)
							{
								Debug.LogWarning("TF: Message.BankBuyProductId, productID: NULL");
							}

							break;
						}

						if (this.debug)
						{
							Debug.LogError("TF: Buy, sale: " + purchasableItemByStringID.Sale + ", forCash: " + purchasableItemByStringID.ForCash);
						}

						playerProfile = StaticContainer.Get<IProfile>(StaticType.Profile);
						CurrencyValue currencyValue = purchasableItemByStringID.Price.Clone();
						if (!purchasableItemByStringID.ForCash)
						{
							// On a shortfall, reports only the missing part. For example, a price
							// of 500 gold with a balance of 320 reports 180 to the store, and the
							// UI stays unlocked.
							if (!playerProfile.Balance.Enough(currencyValue))
							{
								currencyValue.SetAmount(currencyValue.Amount - playerProfile.Balance[currencyValue.Type].Amount);
								StaticType.Store.Instance<IStore>().NotEnoughMoney(currencyValue);
								return;
							}

							// The UI is locked before the server request. VIP requests unlock on
							// the DataKey.BuyVip response, and units go through PSYEvent.BuyUnit.
							this.Event(Message.LockUI, true);
							if (purchasableItemByStringID.Type == DonationType.Units)
							{
								PSYGUI.Event(PSYEvent.BuyUnit, PSYTools.ToParam(purchasableItemByStringID.UnitID));
								return;
							}

							// Every soft-currency item that is not a unit takes the VIP server
							// path, whatever its donation type.
							this.BuyVip(purchasableItemByStringID.StringID);
							return;
						}

						// Cash purchases lock the UI until OnPurchased, OnDeclined or
						// OnPurchaseFailed unlocks it.
						this.Event(Message.LockUI, true);
						this.BuyProductId(purchasableItemByStringID.StringID);
						break;
					}

				case Message.ProfileUpdated:
					Debug.Log("TF: BankController: case Message.ProfileInited: -> UpdateProducstData()");
					// The rebuild runs before store setup, so InitializePurchasing and
					// OnInitialized see the fresh itemsList.
					this.UpdateProducstData();
					if (this.storeController == null)
					{
						if (this.debug)
						{
							Debug.LogError("TF: if (storeController == null); Run: InitializePurchasing()");
						}

						this.InitializePurchasing();
					}

					break;
				case Message.DataResponse:
					{
						DataKey dataKey = parameters.Get<DataKey>(0);
						switch (dataKey)
						{
							// Unit buy and sell responses fall through to the unit handling after
							// the switch; every other key returns inside it.
							case DataKey.BuyUnit:
							case DataKey.SellUnit:
								break;
							case DataKey.BuyVip:
								{
									this.Event(Message.LockUI, false);
									// A refused purchase only unlocks the UI; no analytics or
									// scene change follows.
									if (!parameters.Get<bool>(0))
									{
										if (this.debug)
										{
											Debug.LogError("TF: Сервак не позволил купить!");
										}

										return;
									}

									Dictionary<string, string> response = parameters.Get<Dictionary<string, string>>(0);
									if (response != null && response.ContainsKey("productCode"))
									{
										// The VIP purchase event is tracked only when the response
										// carries a productCode.
										StaticType.AppsFlyerImpl.Instance<IAppsFlyerImpl>().TrackRichEvent("af_purchase_vip", new Dictionary<string, string>
										{
											{
												"af_content_type",
												"VIP"
											},
											{
												"af_content_id",
												response["productCode"]
											}
										});
									}

									Loading.GoToLoadingScene();
									if (this.debug)
									{
										Debug.LogError("TF: BuyVipByResponse: " + parameters.Get<bool>(0));
									}

									return;
								}

							case DataKey.BuyProductForCashSteam:
								this.Event(Message.LockUI, false);
								return;
							case DataKey.BuyProductForCashSteamFinalize:
								ProfileInfo.SaveToServer(null);
								this.Event(Message.LockUI, false);
								return;
							case DataKey.BuyProductForCashSteamCancel:
								this.Event(Message.LockUI, false);
								return;
							default:
								return;
						}

						// Only discounted units are tracked in UnitItems, so responses for other
						// units change nothing. A buy deactivates the matching item, a sell
						// reactivates it, and then a rebuild is attempted.
						int unitId = -1;
						Dictionary<string, int> dictionary = parameters.Get<Dictionary<string, int>>(0);
						if (dictionary == null || !dictionary.ContainsKey("unitId"))
						{
							return;
						}

						dictionary.TryGetValue("unitId", out unitId);
						if (StaticContainer.MainData.GetUnitHangar(unitId) == null)
						{
							return;
						}

						IUnitHangar unitHangar = StaticContainer.MainData.GetUnitHangar(unitId);
						if (unitHangar.SalePercent > 0f)
						{
							foreach (KeyValuePair<int, PurchasableItem> keyValuePair in this.UnitItems)
							{
								if (keyValuePair.Value.unitID == unitId)
								{
									switch (dataKey)
									{
										case DataKey.BuyUnit:
											keyValuePair.Value.IsActive = false;
											break;
										case DataKey.SellUnit:
											keyValuePair.Value.IsActive = true;
											break;
									}
								}
							}

							this.UpdateProducstData();
						}

						break;
					}

				case Message.DataRequest:
					// Answers a UI request for bank items only after store setup. With the bool
					// flag set, the Donation page opens filtered by type, and only if that type
					// exists; without the flag it opens unfiltered.
					if (parameters.Get<DataType>(0) == DataType.UI)
					{
						if (parameters.Get<DataKey>(0) != DataKey.GetBankItems)
						{
							break;
						}

						if (!this.IsInitialized)
						{
							break;
						}

						if (parameters.Get<bool>(0) && !this.TypeExists(parameters.Get<DonationType>(0)))
						{
							break;
						}

						DonationType donationType = parameters.Get<DonationType>(0);
						if (parameters.Get<bool>(0))
						{
							ARGUEManager.Layout(ARPage.Donation, PSYParams.New(donationType));
						}
						else
						{
							ARGUEManager.Layout(ARPage.Donation, null);
						}
					}

					break;
			}
		}

		/// <summary>
		/// The server reply arrives as a DataResponse with DataKey.BuyVip and is handled in
		/// Reaction.
		/// </summary>
		public void BuyVip(string productID)
		{
			if (this.debug)
			{
				Debug.Log("TF: Buy Vip: " + productID);
			}

			this.Event(Message.DataRequest, DataType.Server, DataKey.BuyVip, "productCode", productID);
		}

		/// <summary>
		/// Starts a store purchase for a cash item. The result comes back through ProcessPurchase
		/// or OnPurchaseFailed. A missing or unavailable product, or a store that is not ready,
		/// only logs.
		/// </summary>
		public void BuyProductId(string productId)
		{
			if (this.debug)
			{
				Debug.Log("TF: BuyProductID, productId: " + productId);
			}

			if (this.IsInitialized)
			{
				Product product = this.storeController.products.WithID(productId);
				if (product != null && product.availableToPurchase)
				{
					if (this.debug)
					{
						Debug.Log(string.Format("TF: Purchasing product asychronously: '{0}'", product.definition.id));
					}

					this.storeController.InitiatePurchase(product);
					return;
				}

				Debug.Log("TF: BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
				return;
			}

			if (this.debug)
			{
				Debug.Log("TF: BuyProductID FAIL. Not initialized.");
			}
		}

		/// <summary>
		/// Needs an IapBillValidator on the same GameObject. Each product from ProductDatabase is
		/// registered with its store-specific id overrides, and Unity IAP later calls OnInitialized
		/// or OnInitializeFailed.
		/// </summary>
		private void InitializePurchasing()
		{
			if (this.IsInitialized)
			{
				return;
			}

			if (this.debug)
			{
				Debug.Log("TF: InitializePurchasing()");
			}

			this.iapValidator = base.gameObject.GetComponent<IapBillValidator>();
			this.iapValidator.onPurchaseValidatedEvent += this.OnPurchased;
			this.iapValidator.onPurchaseDeclinedEvent += this.OnDeclined;
			ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
			List<TelronoProduct> products = ProductDatabase.GetProducts(false);
			foreach (TelronoProduct product in products)
			{
				IDs ids = new IDs();
				foreach (StoreSpecificId storeSpecificId in product.IdOverrides)
				{
					ids.Add(storeSpecificId.Id, storeSpecificId.Store.ToString());
				}

				configurationBuilder.AddProduct(product.Id, product.Type, ids);
			}

			UnityPurchasing.Initialize(this, configurationBuilder);
		}

		public bool IsInitialized
		{
			get
			{
				return this.storeController != null && this.extensionProvider != null;
			}
		}

		/// <summary>
		/// For each store product, only the first itemsList entry with the same id is updated, and
		/// soft-currency Premium items are left unchanged. An unavailable, disabled or already
		/// inactive product becomes inactive and leaves the full-screen list; otherwise the store's
		/// localized price replaces the catalog price.
		/// </summary>
		public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
		{
			Debug.Log("TF: BankController.UnityPurchasing.Initialize(this, builder);.OnInitialized: PASS");
			this.storeController = controller;
			this.extensionProvider = extensions;
			PurchasableItem purchasableItem = null;
			foreach (Product product in this.storeController.products.all)
			{
				for (int i = 0; i < this.itemsList.Count; i++)
				{
					purchasableItem = this.itemsList[i];
					if (purchasableItem.StringID == product.definition.id)
					{
						if (this.debug)
						{
							Debug.Log("TF: StringID: " + purchasableItem.StringID + " / " + product.definition.id + "; item.Type: " + purchasableItem.Type + "; item.ForCash: " + purchasableItem.ForCash + "; IsActive: " + purchasableItem.IsActive);
						}

						if (purchasableItem.Type != DonationType.Premium || purchasableItem.ForCash)
						{
							if (this.debug)
							{
								Debug.LogError("TF: UnityIAP product.availableToPurchase:" + product.availableToPurchase + "; product.definition.enabled: " + product.definition.enabled + "; product.definition.storeSpecificId:" + product.definition.storeSpecificId);
							}

							if (!product.availableToPurchase || !product.definition.enabled || !purchasableItem.IsActive)
							{
								purchasableItem.IsActive = false;
								this.UpdateDataUiFullScreenSaleBankOffers(purchasableItem);
								break;
							}

							purchasableItem.IsActive = true;
							purchasableItem.SetPriceValueString(product.metadata.isoCurrencyCode, (float)product.metadata.localizedPrice);
							purchasableItem.PriceString = product.metadata.localizedPriceString;
							this.UpdateDataUiFullScreenSaleBankOffers(purchasableItem);
						}
						break;
					}
				}
			}

			// After pricing, full-screen entries with no matching item are dropped, listeners are
			// told the store is ready, and any earlier request to show sales is served.
			this.ActualizeUiFullScreenSaleBankOffers();
			this.Event(Message.OnBankIAPInitialized);
			this.SendEventuiFullScreenSaleBankOffers(false);
		}

		/// <summary>
		/// Updates the first full-screen entry with the item's id. An active item refreshes the
		/// price and description: the stock amount and a translated currency name for cash items,
		/// or whole VIP days otherwise. An inactive item removes the entry.
		/// </summary>
		private void UpdateDataUiFullScreenSaleBankOffers(PurchasableItem item)
		{
			for (int i = 0; i < this.uiFullScreenSaleBankOffers.Count; i++)
			{
				if (this.uiFullScreenSaleBankOffers[i].StringID == item.StringID)
				{
					if (item.IsActive)
					{
						this.uiFullScreenSaleBankOffers[i].SetPriceValueString(item.Price.StringCurrency, item.Price.Amount);
						if (item.ForCash)
						{
							this.uiFullScreenSaleBankOffers[i].SetDescription(ARGUETools.CurrencyFormat(item.CurrencyStockPrice.Amount, false) + " " + ("UI_FSS_" + item.CurrencyStockPrice.Type).Translate());
						}
						else
						{
							this.uiFullScreenSaleBankOffers[i].SetDescription(item.VipSeconds / 86400 + " " + "UI_Day_3".Translate());
						}
						break;
					}

					this.uiFullScreenSaleBankOffers.RemoveAt(i);
					break;
				}
			}
		}

		/// <summary>
		/// The index is stepped back after each removal so the element shifted into the freed slot
		/// is still checked.
		/// </summary>
		private void ActualizeUiFullScreenSaleBankOffers()
		{
			for (int i = 0; i < this.uiFullScreenSaleBankOffers.Count; i++)
			{
				if (!this.ContainsProductById(this.uiFullScreenSaleBankOffers[i].StringID))
				{
					this.uiFullScreenSaleBankOffers.RemoveAt(i);
					i--;
				}
			}
		}

		private bool ContainsProductById(string stringID)
		{
			for (int i = 0; i < this.itemsList.Count; i++)
			{
				if (this.itemsList[i].StringID == stringID)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Maps "vip" to Premium, "gold" to Gold, "silver" to Silver and "kit" to Actions. Null and
		/// any other string, including "Gold" with a capital letter, become Units.
		/// </summary>
		private DonationType ParseDonationType(string fromServer)
		{
			if (fromServer != null)
			{
				if (!(fromServer == "vip"))
				{
					if (!(fromServer == "gold"))
					{
						if (!(fromServer == "silver"))
						{
							if (fromServer == "kit")
							{
								return DonationType.Actions;
							}
						}
						else
						{
							return DonationType.Silver;
						}
					}
					else
					{
						return DonationType.Gold;
					}
				}
				else
				{
					return DonationType.Premium;
				}
			}

			return DonationType.Units;
		}

		/// <summary>
		/// On store failure, every item is disabled except soft-currency Premium items, including
		/// discounted units.
		/// </summary>
		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.LogError("TF: BankController.OnInitializeFailed InitializationFailureReason:" + error);
			for (int i = 0; i < this.itemsList.Count; i++)
			{
				if (this.itemsList[i].Type != DonationType.Premium || this.itemsList[i].ForCash)
				{
					Debug.LogError("TF: BankController DISABLED: productID:" + this.itemsList[i].StringID);
					this.itemsList[i].IsActive = false;
				}
			}
		}

		/// <summary>
		/// Always returns Pending, so Unity IAP keeps the transaction open until
		/// ConfirmPendingPurchase is called in OnPurchased or OnDeclined. Before server data
		/// arrives, the purchase is left pending without validation.
		/// </summary>
		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
		{
			Debug.Log(string.Format("TF: ProcessPurchase: Product: '{0}'", args.purchasedProduct.definition.storeSpecificId));
			if (GameData.ServerDataReceived)
			{
				Debug.Log("TF: ProcessPurchase; GameData.ServerDataReceived: TRUE ");
				this.iapValidator.onPurchasedCallback(args.purchasedProduct);
			}
			else
			{
				Debug.Log("TF: ProcessPurchase; GameData.ServerDataReceived: FALSE ");
			}

			return PurchaseProcessingResult.Pending;
		}

		/// <summary>
		/// Unlocks the UI and reports the failure reason with the product's price and currency.
		/// </summary>
		public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
		{
			this.Event(Message.LockUI, false);
			Debug.Log(string.Format("TF: OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
			StaticType.AppsFlyerImpl.Instance<IAppsFlyerImpl>().TrackRichEvent("purchase_failed", new Dictionary<string, string>
			{
				{
					"af_price",
					product.metadata.localizedPrice.ToString()
				},
				{
					"af_currency",
					product.metadata.isoCurrencyCode
				},
				{
					"af_content_id",
					product.definition.id
				},
				{
					"reason",
					failureReason.ToString()
				}
			});
		}

		/// <summary>
		/// Runs after the validator accepts a receipt. It unlocks the UI, confirms the transaction,
		/// saves the profile, raises OnPurchasedEvent and then logs revenue.
		/// </summary>
		private void OnPurchased(IapPayment iapPayment)
		{
			this.Event(Message.LockUI, false);
			this.storeController.ConfirmPendingPurchase(iapPayment.product);
			string id = iapPayment.product.definition.id;
			decimal localizedPrice = iapPayment.product.metadata.localizedPrice;
			string isoCurrencyCode = iapPayment.product.metadata.isoCurrencyCode;
			Debug.Log("TF: Purchase OK: " + id);
			Debug.Log("TF: Receipt: " + iapPayment.receipt);
			Debug.Log(string.Format("{0} has been purchased.", iapPayment.product.metadata.localizedTitle));
			ProfileInfo.SaveToServer(null);
			this.OnPurchasedEvent(iapPayment);
			StaticType.AppsFlyerImpl.Instance<IAppsFlyerImpl>().TrackRichEvent("af_purchase", new Dictionary<string, string>
			{
				{
					"af_revenue",
					localizedPrice.ToString()
				},
				{
					"af_currency",
					isoCurrencyCode
				},
				{
					"af_content_id",
					id
				}
			});
			GoogleAnalyticsWrapper.LogItem(new ItemHitBuilder().SetTransactionID(iapPayment.receipt).SetSKU(id).SetName(iapPayment.product.metadata.localizedTitle).SetQuantity(1L).SetPrice(Convert.ToDouble(localizedPrice)).SetCurrencyCode(isoCurrencyCode));
		}

		/// <summary>
		/// A declined receipt is still confirmed, which closes the pending transaction without
		/// granting anything.
		/// </summary>
		private void OnDeclined(IapPayment iapPayment)
		{
			this.Event(Message.LockUI, false);
			this.storeController.ConfirmPendingPurchase(iapPayment.product);
			Debug.Log("TF: Purchase failed: " + iapPayment.product.definition.id);
			StaticType.AppsFlyerImpl.Instance<IAppsFlyerImpl>().TrackRichEvent("purchase_not_validated", new Dictionary<string, string>
			{
				{
					"af_price",
					iapPayment.product.metadata.localizedPrice.ToString()
				},
				{
					"af_currency",
					iapPayment.product.metadata.isoCurrencyCode
				},
				{
					"af_content_id",
					iapPayment.product.definition.id
				}
			});
		}

		/// <summary>
		/// Gold and Silver map to their donation types, and any other currency checks Actions
		/// items. The result is always false before store setup.
		/// </summary>
		public bool AvailabilityCheckDonationType(CurrencyType currencyType)
		{
			if (!this.IsInitialized)
			{
				return false;
			}

			DonationType donationType = DonationType.Actions;
			if (currencyType == CurrencyType.Gold)
			{
				donationType = DonationType.Gold;
			}
			else if (currencyType == CurrencyType.Silver)
			{
				donationType = DonationType.Silver;
			}

			for (int i = 0; i < this.itemsList.Count; i++)
			{
				if (this.itemsList[i].Type == donationType && this.itemsList[i].IsActive)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Returns the first item whose StringID matches, or null when none does.
		/// </summary>
		private PurchasableItem GetPurchasableItemByStringID(string stringId)
		{
			for (int i = 0; i < this.itemsList.Count; i++)
			{
				if (this.itemsList[i].StringID == stringId)
				{
					return this.itemsList[i];
				}
			}

			return null;
		}

		/// <summary>
		/// The flag only latches from false to true. For example, a UI call with true before the
		/// store is ready sets it; OnInitialized later calls with false, and the sale list is still
		/// sent if it is non-empty.
		/// </summary>
		public void SendEventuiFullScreenSaleBankOffers(bool _isNeedSendMessageUiFullScreenSaleBankOffers = false)
		{
			if (!this.isNeedSendMessageUiFullScreenSaleBankOffers)
			{
				this.isNeedSendMessageUiFullScreenSaleBankOffers = _isNeedSendMessageUiFullScreenSaleBankOffers;
			}

			if (this.isNeedSendMessageUiFullScreenSaleBankOffers && this.IsInitialized && this.uiFullScreenSaleBankOffers.Count > 0)
			{
				this.Event(Message.FullScreenSale, PSYTools.ToParam(this.uiFullScreenSaleBankOffers));
			}
		}

		/// <summary>
		/// Removes this object from the StaticContainer slot and from both subscription directions,
		/// matching the setup in Awake and Start.
		/// </summary>
		private void OnDestroy()
		{
			this.DeleteInstance();
			ExtensionMethods.RemoveSubscriber(StaticType.UI, this);
			ExtensionMethods.RemoveSubscriber(StaticType.DataHandler, this);
			ExtensionMethods.RemoveSubscriber(StaticType.SceneManager, this);
			this.RemoveSubscriber(StaticType.UI.Instance());
			this.RemoveSubscriber(StaticType.DataHandler.Instance());
		}
	}
}
