/*
 * Holds shared client data for vehicles, consumables and consumable slots, and answers UI and
 * data-handler messages about them. On Awake it survives scene loads, registers itself in
 * StaticContainer as MainData and builds the slot maps from the serialized slot-type table. On
 * Start it subscribes to the Profile, DataHandler, UI, Store, Statistics, SceneManager and
 * DataContainer senders, and adds UI and DataHandler as its own subscribers so its Event calls
 * reach them. Vehicles and consumables load from Resources on first access and stay cached.
 * Reaction routes incoming messages to crew upgrades, selection changes, store purchases, server
 * slot data and post-battle resets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using RENRELOR.UI;
using System;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;

namespace RENRELOR
{
	/// <summary>
	/// Variable data for server and client
	/// </summary>
	public class MainData : MonoBehaviour, IMainData, IStatic, ISender, ISubscriber
	{
		#region IStatic Methods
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
				return StaticType.MainData;
			}
		}

		public void SaveInstance()
		{
			StaticContainer.Set(StaticType, this);
		}

		public void DeleteInstance()
		{
			StaticContainer.Set(StaticType, null);
		}

		#endregion

		#region ISender implementation

		/// <summary>
		/// Subscribers list.
		/// </summary>
		private List<ISubscriber> subscribers;

		public string Description
		{
			get
			{
				return "[MainData] " + this.name;
			}
			set
			{
				this.name = value;
			}
		}
		public List<ISubscriber> Subscribers
		{
			get
			{
				if (subscribers == null)
				{
					subscribers = new List<ISubscriber>();
				}

				return subscribers;
			}
		}

		public void AddSubscriber(ISubscriber subscriber)
		{
			if (Subscribers.Contains(subscriber))
			{
				return;
			}
			
			Subscribers.Add(subscriber);
		}

		public void RemoveSubscriber(ISubscriber subscriber)
		{
			Subscribers.Remove(subscriber);
		}

		public void Event(Message message, params object[] _parameters)
		{
			for (int i = 0; i < Subscribers.Count; i++)
			{
				Subscribers[i].Reaction(message, _parameters);
			}
		}
		#endregion

		#region Subscriber implementation
		/// <summary>
		/// Each message kind is handled on its own, and any message, data type or key not listed
		/// here falls through with no effect.
		/// </summary>
		public void Reaction(Message message, params object[] parameters)
		{
			DataKey dataKey;
			DataType dataType;
			bool success;
			int selectedModel;
			IUnitHangar unitHangar;

			switch (message)
			{
				case Message.DataResponse:
					
					dataType = parameters.Get<DataType>(0);
					
					switch (dataType)
					{
						case DataType.UI:
							
							dataKey = parameters.Get<DataKey>(0);
							
							switch (dataKey)
							{
								case DataKey.CrewTrain:
								
								case DataKey.CrewBoost:
									// CrewTrain and CrewBoost share this branch, and the key is
									// switched on again below to pick the action. Only a
									// successful response changes the unit.
									success = parameters.Get<bool>(0);
									
									if (success)
									{
										selectedModel = StaticContainer.Get<IModelsDispatcher>(StaticType.ModelsDispatcher).SelectedUnit;
										unitHangar = GetUnitHangar(selectedModel);
										
										switch (dataKey)
										{
											case DataKey.CrewTrain:
												unitHangar.CrewLevelUp();

												break;
											
											case DataKey.CrewBoost:
												unitHangar.CrewBoost();

												break;
										}
										
										// Announces a Crew response with no payload, so
										// subscribers reread crew data after the change.
										Event(Message.DataResponse, 
										      DataType.UI, 
										      DataKey.Crew);
									}
									
									break;
							}
							break;
					}
					break;
				
				case Message.DataRequest:
					
					switch (parameters.Get<DataType>(0))
					{
						case DataType.UI:
							
							switch (parameters.Get<DataKey>(0))
							{
								case DataKey.Crew:
									
									// Crew is answered without data, while Consumables carries the
									// UIConsumables list filtered for the current selection.
									Event(Message.DataResponse, 
									      DataType.UI, 
									      DataKey.Crew);
									break;
								
								case DataKey.Consumables:
									
									Event(Message.DataResponse, 
									      DataType.UI, 
									      DataKey.Consumables,
									      UIConsumables);
									break;
							}
							
							break;
					}
					break;
				
				case Message.UnitHangarSelected:
					
					selectedModel = parameters.Get<int>(0);
					
					// A negative ID means no unit was given, so the models dispatcher's selection
					// is used instead.
					if (selectedModel < 0)
					{
						selectedModel = StaticContainer.Get<IModelsDispatcher>(StaticType.ModelsDispatcher).SelectedUnit;
					}
					// Setting this field overrides the first-bought-unit default in
					// SelectedHangarUnit.
					currentUnitSelected = StaticContainer.MainData.GetUnitHangar(selectedModel);
					
					break;
				
				case Message.Page:

					ARPage page = parameters.Get<ARPage>(0);

					switch (page)
					{
						case ARPage.Shop:
						case ARPage.Upgrades:
							break;

						default:
							break;
					}
					
					break;
				
				case Message.StatisticsCalculated:
				
				case Message.QuitToHangar:

					// These messages, like the battle and scene messages handled further down,
					// clear the destroyed flag of each bought unit.
					OnReturnFromBattle();

					break;
				
				case Message.StoreCallBack:
					
					StoreItemType itemType = parameters.Get<StoreItemType>(0);

					switch (itemType)
					{
						case StoreItemType.Vehicle:
							
							StoreActionType storeEvent = parameters.Get<StoreActionType>(0);
							
							if (storeEvent == StoreActionType.SuccessBuy)
							{
								MyUnits.Add(GetUnitHangar(parameters.Get<int>(0)));
							}
							
							break;
					}

					break;

				case Message.ServerDataReceived:

					switch (parameters.Get<ServerDataType>(0))
					{
						case ServerDataType.Slots:

							// Server values replace the inspector defaults for the starting slot
							// count and the slot prices.
							StartHangarSlots = parameters.Get<int>(0);
							HangarSlotPrices = parameters.Get<CurrencyValue[]>(0);

							break;
							
						case ServerDataType.RewardsData:
							
							RewardConnectSocialNet = parameters.Get<CurrencyValue>(0);
							// The clan reward is cleared whenever rewards data arrives, and only
							// the social network reward comes from the message.
							RewardJoinToClan = null;
							
							break;
					}

					break;
				case Message.LoadMapComplete:
				
				case Message.ToHangar:
				case Message.BattleResult:
				case Message.PrepareToEndBattle:

					OnReturnFromBattle();
					break;
			}
		}
		#endregion

		private IShellItemHolder shellItems;

		[Space]
		private IConsumableEntity[] consumables;
		/// <summary> Consumables by SlotType. </summary>
		Dictionary<int, List<IConsumableEntity>> ConsumablesBySlotType
		{
			get
			{
				// Built once on first read and cached. It groups consumables by the int value of
				// their SlotType, keeping load order within each group.
				if (consumablesBySlotType == null)
				{
					consumablesBySlotType = new Dictionary<int, List<IConsumableEntity>>();

					for (int i = 0; i < Consumables.Length; ++i)
					{
						IConsumableEntity consumableEntity = Consumables[i];

						List<IConsumableEntity> list = null;

						if (!consumablesBySlotType.TryGetValue((int) consumableEntity.SlotType, out list))
						{
							list = new List<IConsumableEntity>();
							consumablesBySlotType[(int) consumableEntity.SlotType] = list;
						}

						list.Add(consumableEntity);
					}
				}

				return consumablesBySlotType;
			}
		}

		/// <summary>
		/// Reverse of consumableSlotsByID: maps a slot ID to its position within its slot type's ID
		/// list.
		/// </summary>
		Dictionary<int, int> consumableSlotIDNumber = new Dictionary<int, int>();
		/// <summary>
		/// For each slot type, maps positions 0, 1, 2 and so on to the slot ID at that position in
		/// the serialized table. FormationSlotById builds it.
		/// </summary>
		Dictionary<ConsumableSlotType, Dictionary<int, int>> consumableSlotsByID;
		Dictionary<int, List<IConsumableEntity>> consumablesBySlotType;
		
		[Header("Какие параметры отображать в UI")]
		[SerializeField] List<Setting> displayingParameters = new List<Setting>();
		
		[Header("Какие параметры отображать в UI Экипажа")]
		[SerializeField] List<Setting> crewDisplayingParameters = new List<Setting>();
		
		[Header("Соотношение типа слота расходки с ID")]
		[SerializeField] ConsumableSlotTypeIDs[] consumableIDsBySlotTypes = new ConsumableSlotTypeIDs[0];
		
		/// <summary>
		/// ObscuredInt from the anti-cheat library converts implicitly to int. The default of 3
		/// holds until server slot data arrives.
		/// </summary>
		[SerializeField] ObscuredInt startHangarSlots = 3;
		
		[Header("Цены на ангарные места")]
		[SerializeField] CurrencyValue[] hangarSlotPrices = new CurrencyValue[0];
		
		private VehicleHangar[] units = new VehicleHangar[0];
		
		private Dictionary<int, UnitBattleResult> usingUnitsResults = new Dictionary<int, UnitBattleResult>();

		/// <summary>
		/// Null until a UnitHangarSelected message or the first read of SelectedHangarUnit sets it.
		/// </summary>
		private IUnitHangar currentUnitSelected = null;

		List<int> consumableSlotsCount;
		List<ConsumableSlotType> consumableTypes;

		#region PublicProperties
		/// <summary>
		/// Returns the IDs of bought units in the highest VehicleGroup. With bought units in groups
		/// 1, 3 and 3 it returns the two IDs from group 3, and with none bought it returns an empty
		/// list.
		/// </summary>
		public List<int> MaxLevelUnitID
		{
			get
			{
				List<int> ids = new List<int>();
				
				int group = Group;

				for (int i = 0; i < MyUnits.Count; ++i)
				{
					if ((int) MyUnits[i].VehicleGroup == group)
					{
						ids.Add(MyUnits[i].ID);
					}
				}
				
				return ids;
			}
		}
		
		/// <summary>
		/// Highest VehicleGroup among bought units as an int, or 0 when none are bought.
		/// </summary>
		public int Group
		{
			get
			{
				int group = 0;
				
				for (int i = 0; i < MyUnits.Count; ++i)
				{
					IUnitHangar u = MyUnits[i];
					
					if ((int) u.VehicleGroup > group)
					{
						group = (int) u.VehicleGroup;
					}
				}
				
				return group;
			}
		}
		
		public CurrencyValue RewardConnectSocialNet { get; set; }
		
		public CurrencyValue RewardJoinToClan { get; set; }
		
		/// <summary>
		/// Builds 35 ranks on every read. Rank i gets i times the silver and gold coefficients as
		/// its first reward pair, and 0.12 and 0.18 of those amounts as its second. So rank 0 gets
		/// nothing, and rank 10 gets 1.2 times the silver coefficient in its second pair. Chevron
		/// sprite names run one ahead of the rank index.
		/// </summary>
		public IUIRanksInfo RanksInfo
		{
			get
			{
				IUIRankInfo[] ranks = new IUIRankInfo[35];
				
				
				for (int i = 0; i < ranks.Length; ++i)
				{
					CurrencyValue r1 = new CurrencyValue(CurrencyType.Silver, i * GameData.levelUpAwardCoefficientSilver);
					CurrencyValue r2 = new CurrencyValue(CurrencyType.Gold, i * GameData.levelUpAwardCoefficientGold);
					CurrencyValue r3 = new CurrencyValue(CurrencyType.Silver, i * GameData.levelUpAwardCoefficientSilver * 0.12f);
					CurrencyValue r4 = new CurrencyValue(CurrencyType.Gold, i * GameData.levelUpAwardCoefficientGold * 0.18f);
					ranks[i] = new RankInfo(i, "UI_NameRank_" + i, ARGUETools.LoadSprite("Chevron_" + (i+1)), new CurrencyValue[] {r1, r2}, new CurrencyValue[] {r3, r4});
				}
				
				return new RanksInfo(ranks);
			}
		}
		
		public IUIDailyAwards Rewards
		{
			get
			{
				// Reads the IRewards component on the same GameObject on each access.
				return GetComponent<IRewards>().DailyRewards;
			}
		}
		
		public IUnitHangar SelectedHangarUnit
		{
			get
			{
				// Defaults to the first bought unit in load order and keeps it. With nothing
				// bought it stays null and is tried again on the next read.
				if (currentUnitSelected == null)
				{
					currentUnitSelected = MyUnits.Count > 0 ? MyUnits [0] : null;
				}

				return currentUnitSelected;
			}
		}
		
		#region ISlotItemHolder implementation
		public int StartHangarSlots
		{
			get
			{
				return startHangarSlots;
			}
			private set
			{
				startHangarSlots = value;
			}
		}

		public CurrencyValue[] HangarSlotPrices
		{
			get
			{
				return hangarSlotPrices;
			}
			private set
			{
				hangarSlotPrices = value;
			}
		}
		#endregion

		public IUnitHangar[] HangarUnits
		{
			get
			{
				// HangarUnits and BattleUnits return the same cached array, loading it first if it
				// is empty.
				LoadUnits();
				return units;
			}
		}

		public IUnitBattle[] BattleUnits
		{
			get 
			{
				LoadUnits();
				return units;
			}
		}

		public List<IUIUnit> VehicleItems
		{
			get
			{
				LoadUnits();
				// A new list on every read, so callers may change it without touching the cached
				// array.
				return new List<IUIUnit>(units);
			}
		}
		
		public List<IUnitHangar> MyUnits
		{
			get
			{
				// Rebuilt on every read from the units whose Status is Bought.
				LoadUnits();
				
				List<IUnitHangar> myUnits = new List<IUnitHangar>();
				
				for (int i = 0; i < units.Length; ++i)
				{
					if (units[i].Status == Status.Bought)
					{
						myUnits.Add(units[i]);
					}
				}
				
				return myUnits;
			}
		}
		
		public IConsumableEntity[] Consumables
		{
			get
			{
				LoadConsumables();
				return consumables;
			}
		}

		
		
		public List<IUIConsumable> UIConsumables
		{
			get
			{
				List<IUIConsumable> consumableItems = new List<IUIConsumable>();

				IConsumableEntity ce = null;
				
				for (int i = 0; i < Consumables.Length; ++i)
				{
					ce = Consumables[i];
					
					// A hidden consumable is listed only when a unit is selected and that unit has
					// it, while visible ones are always listed.
					if (ce.IsHidden && (SelectedHangarUnit == null || !SelectedHangarUnit.HasConsumable(ce.ID)))
					{
						continue;
					}
					
					consumableItems.Add((IUIConsumable)ce);
				}

				return consumableItems;
			}
		}

		public List<Setting> DisplayingParameters
		{
			get
			{
				return displayingParameters;
			}
		}
		
		public List<Setting> CrewDisplayingParameters
		{
			get
			{
				return crewDisplayingParameters;
			}
		}
		
		public List<ConsumableSlotType> ConsumableTypes
		{
			get
			{
				// Five types, fixed on first read, with no Provisions entry.
				if (consumableTypes == null)
				{
					consumableTypes = new List<ConsumableSlotType>()
					{
						ConsumableSlotType.Camouflages,
						ConsumableSlotType.Decals,
						ConsumableSlotType.Consumables,
						ConsumableSlotType.Ammunition,
						ConsumableSlotType.Equipment
					};
				}

				return consumableTypes;
			}
		}
		
		public List<int> ConsumableSlotsCount
		{
			get
			{
				// Cached on first read, so it reflects the slot maps built in Awake. Counts follow
				// the order Camouflages, Decals, Consumables, Provisions, Ammunition, Equipment,
				// and Provisions is left out when it has no slots. Only then does the list line up
				// index by index with ConsumableTypes.
				if (consumableSlotsCount == null)
				{
					consumableSlotsCount = new List<int>();
					
					consumableSlotsCount.Add(GetSlotsCount(ConsumableSlotType.Camouflages));
					consumableSlotsCount.Add(GetSlotsCount(ConsumableSlotType.Decals));
					consumableSlotsCount.Add(GetSlotsCount(ConsumableSlotType.Consumables));
					
					if (GetSlotsCount(ConsumableSlotType.Provisions) > 0)
					{
						consumableSlotsCount.Add(GetSlotsCount(ConsumableSlotType.Provisions));
					}

					consumableSlotsCount.Add(GetSlotsCount(ConsumableSlotType.Ammunition));
					consumableSlotsCount.Add(GetSlotsCount(ConsumableSlotType.Equipment));
				}
				
				return consumableSlotsCount;
			}
		}
		
		public ConsumableSlotType GetConsumableSlotTypeByID(int slotID)
		{
			// The first table entry whose IDs contain slotID decides the type, and None comes back
			// when no entry has it.
			for (int i = 0; i < consumableIDsBySlotTypes.Length; i++)
			{
				if (consumableIDsBySlotTypes[i].IDs.Contains(slotID))
				{
					return consumableIDsBySlotTypes[i].type;
				}
			}
			
			return ConsumableSlotType.None;
		}
		
		public int GetSlotByType(ConsumableSlotType type, int ndx = 0)
		{
			for (int i = 0; i < consumableIDsBySlotTypes.Length; i++)
			{
				if (consumableIDsBySlotTypes[i].type == type)
				{
					// ndx indexes the IDs of the first entry of that type and must be below its
					// count, or the list indexer throws. -1 means the type has no entry.
					return consumableIDsBySlotTypes[i].IDs[ndx];
				}
			}
			
			return -1;
		}
		
		public void FormationSlotById()
		{
			// Replaces the type map on each call, but consumableSlotIDNumber is only ever added
			// to, so this must run once per instance, as Awake does. A slot type listed twice, or
			// one slot ID under two types, makes Dictionary.Add throw.
			consumableSlotsByID = new Dictionary<ConsumableSlotType, Dictionary<int, int>>();

			Dictionary<int, int> idList = new Dictionary<int, int>();

			for (int i = 0; i < consumableIDsBySlotTypes.Length; i++)
			{
				// One scratch dictionary is reused for every type, which works because
				// AddSlotDataDict copies its entries.
				idList.Clear();
				
				for (int j = 0; j < consumableIDsBySlotTypes [i].IDs.Count; j++)
				{
					idList.Add(j, consumableIDsBySlotTypes [i].IDs [j]);
				}
				
				AddSlotDataDict(consumableIDsBySlotTypes [i].type, idList);
			}
		}

		public IShellItemHolder LoadShellItemHolder()
		{
			// Resources.Load returns null when no ShellItemHolder exists at this path.
			var activeShellItemsDatabase = Resources.Load<ShellItemHolder>("Consumables/ActiveShellItemsDatabase");
			
			Debug.Log("shell items load from MainData");
			
			return activeShellItemsDatabase;
		}

		/// <summary> Load all units. </summary>
		private void LoadUnits()
		{
			// If units loaded
			if ( this.units != null && this.units.Length > 0 )
			{
				// Return
				return;
			}

			// Load all tanks in hangar
			VehicleHangar[] units = Resources.LoadAll<VehicleHangar>("Entities/HangarVehicles/Tanks");
			
			List<VehicleHangar> newUnit = new List<VehicleHangar>();
			
			// Load unit data
			VehicleHangar unit = null;
			
			for (int i = 0; i < units.Length; ++i)
			{
				unit = units[i];

				// Each loaded vehicle is initialised and marked not destroyed before it enters the
				// cache. An empty folder leaves the cache empty, so loading is tried again on the
				// next access.
				unit.Init();
				unit.IsDestroyed = false;

				newUnit.Add(unit);
			}
			
			this.units = newUnit.ToArray();
		}
		
		private void LoadConsumables()
		{
			// Only null triggers loading, so an empty result is kept and not retried, unlike in
			// LoadUnits.
			if (consumables != null)
			{
				return;
			}
			
			consumables = Resources.LoadAll<ConsumableEntity>("Entities/Consumables");
			
			for (int i = 0; i < consumables.Length; ++i)
			{
				consumables[i].Load(-1);
			}
		}
		
		public ConsumableSlotType GetSlotTypeById(int id)
		{
			// Needs FormationSlotById to have run, because the map is null before that. It scans
			// every type's slots and returns the first type that holds the ID.
			foreach (var slots in consumableSlotsByID)
			{
				foreach (var slot in slots.Value)
				{
					if (slot.Value == id)
					{
						return slots.Key;
					}
				}
			}
			
			return ConsumableSlotType.None;
		}
		
		public int GetSlotsCount(ConsumableSlotType type)
		{
			// Number of slots listed for the type in the serialized table, or 0 when the type has
			// no entry.
			foreach (var slots in consumableSlotsByID)
			{
				if (slots.Key == type)
				{
					return slots.Value.Count;
				}
			}
			
			return 0;
		}
		
		public void AddSlotDataDict(ConsumableSlotType typeSlot, Dictionary<int, int> dic)
		{
			// Copies dic so the caller can reuse it, then records the reverse ID-to-position
			// entries.
			Dictionary<int, int> tempSlots = new Dictionary<int, int>();

			foreach (var slot in dic)
			{
				tempSlots.Add(slot.Key, slot.Value);
			}
			
			consumableSlotsByID.Add(typeSlot, tempSlots);

			foreach (var slot in tempSlots)
			{
				consumableSlotIDNumber.Add(slot.Value, slot.Key);
			}
		}

		public Dictionary<int, int> GetSlotsByID(ConsumableSlotType typeSlot)
		{
			Dictionary<int, int> slots = new Dictionary<int, int>();

			// TryGetValue overwrites slots, so an unknown type yields null rather than the empty
			// dictionary made above.
			consumableSlotsByID.TryGetValue(typeSlot, out slots);

			return slots;
		}
		
		public IDecal GetDecalByID(int id)
		{
			// Matches on both slot type and ID, so a camouflage with the same ID is not returned.
			// Null comes back when no decal matches.
			for (int i = 0; i < Consumables.Length; ++i)
			{
				if (Consumables[i].SlotType == ConsumableSlotType.Decals && Consumables[i].ID == id)
				{
					return (IDecal)(Consumables[i]);
				}
			}
			
			return null;
		}
		
		public ICamouflage GetCamouflageByID(int id)
		{
			for (int i = 0; i < Consumables.Length; i++)
			{
				if (Consumables[i].SlotType == ConsumableSlotType.Camouflages && Consumables[i].ID == id)
				{
					return (ICamouflage)(Consumables[i]);
				}
			}
			
			return null;
		}
		
		public IConsumableEntity GetConsumableByID(int id)
		{
			// Searches the MainData instance registered in StaticContainer and returns the first
			// match by ID, or null if none matches.
			for (int i = 0; i < StaticContainer.MainData.Consumables.Length; i++)
			{
				if (StaticContainer.MainData.Consumables[i].ID == id)
				{
					return StaticContainer.MainData.Consumables[i];
				}
			}
				
			return null;
		}
		
		public List<IConsumableEntity> GetConsumablesByUnit(int id, ConsumableSlotType slotType = ConsumableSlotType.None)
		{
			List<IConsumableEntity> unitConsumables = new List<IConsumableEntity>();
			
			for (int i = 0; i < StaticContainer.MainData.Consumables.Length; i++)
			{
				IConsumableEntity consumable = StaticContainer.MainData.Consumables[i];
				
				// A consumable with an empty Units list fits every vehicle, and slotType None
				// accepts every slot type. An empty result is logged but still returned.
				if (consumable.Units.Contains(id) || consumable.Units.Count == 0)
				{
					if (consumable.SlotType == slotType || slotType == ConsumableSlotType.None)
					{
						unitConsumables.Add(consumable);
					}
				}
			}
			
			if (unitConsumables.Count == 0)
			{
				Debug.LogError("Для техники с ID " + id + " нет доступных расходок! О_о (Скоро допилю)");
			}

			return unitConsumables;
		}

		public List<IConsumableEntity> GetConsumablesBySlotType(ConsumableSlotType type, bool withHidden = false)
		{
			List<IConsumableEntity> list = null;
			
			// TryGetValue leaves list null when no consumable has this slot type, so callers
			// receive null after the error is logged.
			if (!ConsumablesBySlotType.TryGetValue((int) type, out list))
			{
				Debug.LogErrorFormat("Consumables for slot '{0}' is not found!", type);
			}
			
			return list;
		}

		public int GetNumberBySloId(int slotID)
		{
			// Gives the slot's position within its type: if the Decals entry lists IDs 40 and 41,
			// slot 41 gives 1.
			int numberSlot = -1;

			// An unknown slot ID gives -1.
			if (!consumableSlotIDNumber.TryGetValue(slotID,out numberSlot))
			{
				numberSlot = -1;
			}

			return numberSlot;
		}

		public int GetSlotIDByNumber(ConsumableSlotType typeSlot, int numberSlot)
		{
			// The inverse of GetNumberBySloId: Decals with number 1 gives 41 in that example. An
			// unknown type leaves consumablesSlot null and the result -1.
			int slotID = -1;

			Dictionary<int, int> consumablesSlot = new Dictionary<int, int>();

			consumableSlotsByID.TryGetValue(typeSlot, out consumablesSlot);

			if (consumablesSlot != null)
			{
				// A missing number gives -1.
				if (!consumablesSlot.TryGetValue(numberSlot, out slotID))
				{
					slotID = -1;
				}
			}

			return slotID;
		}

		public int GetSlotIDByCommonNumber(int numberSlot)
		{
			// Numbers slots across all types in the map's enumeration order. If Camouflages holds
			// 10 and 11 and comes before Decals holding 40 and 41, number 2 gives 40. Value[j] is
			// a key lookup, which matches position only because FormationSlotById keys each type's
			// slots 0, 1, 2 and so on. Numbers past the total give -1.
			int commonSlotsCount = 0;

			foreach (var slots in consumableSlotsByID)
			{
				for (int j = 0; j < slots.Value.Count; j++)
				{
					if (commonSlotsCount == numberSlot)
					{
						return slots.Value [j];
					}

					commonSlotsCount++;
				}
			}

			return -1;
		}

		public ConsumableSlotType GetSlotTypeByNumber(int numberSlot)
		{
			// Uses the same running count as GetSlotIDByCommonNumber but returns the type, or None
			// past the total.
			int commonSlotsCount = 0;

			foreach (var slots in consumableSlotsByID)
			{
				for (int j = 0; j < slots.Value.Count; j++)
				{
					if (commonSlotsCount == numberSlot)
					{
						return slots.Key;
					}

					commonSlotsCount++;
				}
			}

			return ConsumableSlotType.None;
		}
		#endregion

		#region Public Methods
		public void OnReturnFromBattle()
		{
			// Clears the destroyed flag of each bought unit, while unbought units keep theirs.
			for (int i = 0; i < MyUnits.Count; i++)
			{
				MyUnits[i].IsDestroyed = false;
			}
		}

		/// <summary>
		/// From GarageScene - prepare sender queue and send first reaction
		/// </summary>
		public void BeforeHangarEnter()
		{
			ColoredDebug.Log(name + " BeforeHangarEnter!", this, Color.green);

			StartCoroutine(HangarRequest());
		}
		
		private IEnumerator HangarRequest()
		{
			// Polls once per frame until the profile is initialised, then asks subscribers for the
			// Hangar page layout.
			while (StaticContainer.Profile.Inited == false)
			{
				yield return null;
			}
			
			Event(Message.LayoutRequest, ARPage.Hangar);
		}

		public IUnitHangar GetUnitHangar(int id)
		{
			// Goes through HangarUnits, so units load if needed. An unknown ID is logged and gives
			// null.
			for (int i = 0; i < HangarUnits.Length; ++i)
			{
				if (HangarUnits[i].ID == id)
				{
					return HangarUnits[i];
				}
			}
			
			Debug.LogError("Техника с ID " + id + " не найдена в MainData!");
			return null;
		}

		public IUnitBattle GetUnitBattle(int id)
		{
			// Reads units directly without LoadUnits, so before any load it finds nothing, logs
			// and returns null.
			for (int i = 0; i < units.Length; ++i)
			{
				if (units[i].ID == id)
				{
					return units[i];
				}
			}
			
			Debug.LogError("Техника с ID " + id + " не найдена в MainData!");
			return null;
		}
		
		public List<IUIUnit> GetUnitsByCountry(int country)
		{
			List<IUIUnit> items = new List<IUIUnit>();
			
			for (int i = 0; i < VehicleItems.Count; ++i)
			{
				IUIUnit unit = VehicleItems[i];
				
				// Bloc is compared with country as its int value.
				if ((int)unit.Bloc == country)
				{
					items.Add(unit);
				}
			}
			
			return items;
		}
		#endregion

		#region MonoBehaviour Methods
		void Awake()
		{
			// DontDestroyOnLoad keeps this object across scene loads, and the slot maps are built
			// here so every slot lookup after Awake has them.
			DontDestroyOnLoad(this);

			SaveInstance();

			FormationSlotById();
		}

		void Start()
		{
			// Runs in Start, after the Awake of objects present at scene load. It subscribes to
			// seven senders for incoming messages, then makes UI and DataHandler receivers of this
			// object's own events.
			ExtensionMethods.AddSubscriber(StaticType.Profile, this);
			ExtensionMethods.AddSubscriber(StaticType.DataHandler, this);
			ExtensionMethods.AddSubscriber(StaticType.UI, this);
			ExtensionMethods.AddSubscriber(StaticType.Store, this);
			ExtensionMethods.AddSubscriber(StaticType.Statistics, this);
			ExtensionMethods.AddSubscriber(StaticType.SceneManager, this);
			ExtensionMethods.AddSubscriber(StaticType.DataContainer, this);

			AddSubscriber(ExtensionMethods.Instance(StaticType.UI));
			AddSubscriber(ExtensionMethods.Instance(StaticType.DataHandler));
		}

		void OnDestroy()
		{
			// Unregisters from StaticContainer and from the same seven senders.
			DeleteInstance();
			ExtensionMethods.RemoveSubscriber(StaticType.Profile, this);
			ExtensionMethods.RemoveSubscriber(StaticType.DataHandler, this);
			ExtensionMethods.RemoveSubscriber(StaticType.UI, this);
			ExtensionMethods.RemoveSubscriber(StaticType.Store, this);
			ExtensionMethods.RemoveSubscriber(StaticType.SceneManager, this);
			ExtensionMethods.RemoveSubscriber(StaticType.DataContainer, this);
			ExtensionMethods.RemoveSubscriber(StaticType.Statistics, this);
		}
		#endregion
	}

	/// <summary>
	/// Inspector row pairing a slot type with its slot IDs, where an ID's index in the list is its
	/// slot number within that type.
	/// </summary>
	[Serializable]
	public class ConsumableSlotTypeIDs
	{
		public ConsumableSlotType type;
		public List<int> IDs= new List<int>();
	}
}
