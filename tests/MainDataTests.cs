/*
 * Exercises MainData after a full TestGame startup. The tests cover hangar units and consumables
 * built from the unit and consumable assets, slot table lookups, answers to UI data requests, crew
 * results from DataHandler, unit selection, reward data, repair after battle, the hangar page wait
 * and the fallbacks for unknown ids. StartGame stores the MainData instance in a static field that
 * every test reads. FromUI sends messages as the UI service would, so MainData and the other
 * subscribers of that sender hear them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RENRELOR;
using Xunit;

public class MainDataTests
{
	class Listener : ISubscriber
	{
		public List<object[]> Received = new List<object[]>();

		public void Reaction(Message message, params object[] parameters)
		{
			// Stores the message first and then its parameters, so Got can match on leading
			// entries.
			Received.Add(new object[] { message }.Concat(parameters).ToArray());
		}

		public bool Got(params object[] message)
		{
			// True when any recorded entry starts with the given values, ignoring trailing ones.
			// For example, (DataResponse, UI, Crew, list) matches Got(DataResponse, UI, Crew).
			return Received.Any(r => r.Take(message.Length).SequenceEqual(message));
		}
	}

	static MainData data;

	static void StartGame()
	{
		TestGame.Start();
		data = (MainData) StaticContainer.MainData;
	}

	static void FromUI(Message message, params object[] parameters)
	{
		StaticType.UI.Instance<ISender>().Event(message, parameters);
	}

	static int[] IDs<T>(IEnumerable<T> items)
	{
		// Items must be IUnitHangar or IConsumableEntity, since anything else fails the cast. The
		// ids are sorted so the assertions don't depend on list order.
		return items.Select(i => i is IUnitHangar ? ((IUnitHangar) i).ID : ((IConsumableEntity) i).ID).OrderBy(i => i).ToArray();
	}

	[Fact]
	public void HangarData_ComesFromTheUnitAndConsumableAssets()
	{
		StartGame();

		Assert.Equal(new[] { 1, 2, 3 }, IDs(data.HangarUnits));
		Assert.Equal(new[] { 1, 2 }, IDs(data.MyUnits));
		Assert.Equal(2, data.Group);
		Assert.Equal(new List<int> { 2 }, data.MaxLevelUnitID);
		Assert.Equal(new[] { 1, 3 }, IDs(data.GetUnitsByCountry(0)));
		// The selected hangar unit starts as the unit the models dispatcher has selected.
		Assert.Equal(StaticType.ModelsDispatcher.Instance<IModelsDispatcher>().SelectedUnit, data.SelectedHangarUnit.ID);
		Assert.Equal(750f, ((IUIUnit) data.GetUnitHangar(3)).SalePrice.Amount);
		Assert.NotNull(data.Rewards);

		// The hidden repair kit is listed only while a unit that has it is selected.
		FromUI(Message.UnitHangarSelected, 1);
		Assert.Contains(302, IDs(data.UIConsumables));
		FromUI(Message.UnitHangarSelected, 2);
		Assert.DoesNotContain(302, IDs(data.UIConsumables));

		Assert.Equal(new[] { 501, 502 }, IDs(data.GetConsumablesByUnit(3, ConsumableSlotType.Ammunition)));
		Assert.DoesNotContain(502, IDs(data.GetConsumablesByUnit(1)));
		Assert.Equal(new[] { 301, 302 }, IDs(data.GetConsumablesBySlotType(ConsumableSlotType.Consumables)));
		Assert.NotNull(data.GetDecalByID(201));
		Assert.Null(data.GetDecalByID(101));
		Assert.NotNull(data.GetCamouflageByID(101));
		Assert.Equal(new List<int> { 3 }, data.GetConsumableByID(502).Units);

		IUIRankInfo[] ranks = data.RanksInfo.Ranks;
		Assert.Equal(35, ranks.Length);
		// Precision 3 allows for float rounding. Rank 34's second reward is 34 times the gold
		// coefficient, and rank 2's first additional reward is 2 times the silver coefficient
		// times 0.12.
		Assert.Equal(34 * GameData.levelUpAwardCoefficientGold, ranks[34].Reward[1].Amount, 3);
		Assert.Equal(2 * GameData.levelUpAwardCoefficientSilver * 0.12f, ranks[2].AdditionalReward[0].Amount, 3);

		// Every id in the shell holder must resolve to an Ammunition consumable.
		Assert.All(data.LoadShellItemHolder().ShellIDs, id => Assert.Equal(ConsumableSlotType.Ammunition, data.GetConsumableByID(id).SlotType));
	}

	[Fact]
	public void ConsumableSlots_FollowThePrefabsSlotTable()
	{
		StartGame();

		// Lookups go both ways. By type and per-type number, Consumables 2 gives 32 and Decals 1
		// gives 21. By common number, 1 gives 20. From an id back, 31 gives per-type number 1.
		Assert.Equal(32, data.GetSlotByType(ConsumableSlotType.Consumables, 2));
		Assert.Equal(21, data.GetSlotIDByNumber(ConsumableSlotType.Decals, 1));
		Assert.Equal(20, data.GetSlotIDByCommonNumber(1));
		Assert.Equal(ConsumableSlotType.Consumables, data.GetSlotTypeByNumber(3));
		Assert.Equal(ConsumableSlotType.Ammunition, data.GetSlotTypeById(51));
		Assert.Equal(ConsumableSlotType.Equipment, data.GetConsumableSlotTypeByID(60));
		Assert.Equal(1, data.GetNumberBySloId(31));
		Assert.Equal(new Dictionary<int, int> { { 0, 20 }, { 1, 21 } }, data.GetSlotsByID(ConsumableSlotType.Decals));
		Assert.Equal(3, data.GetSlotsCount(ConsumableSlotType.Consumables));
		// The table has no Provisions slot, so the counts skip it.
		Assert.Equal(new List<int> { 1, 2, 3, 2, 1 }, data.ConsumableSlotsCount);
	}

	[Fact]
	public void CrewAndConsumableRequests_AreAnswered()
	{
		StartGame();
		Listener listener = new Listener();
		data.AddSubscriber(listener);

		FromUI(Message.DataRequest, DataType.UI, DataKey.Crew);
		FromUI(Message.DataRequest, DataType.UI, DataKey.Consumables);

		Assert.True(listener.Got(Message.DataResponse, DataType.UI, DataKey.Crew));
		// The consumables answer is the last message received. Get picks the first
		// List<IUIConsumable> among its entries, which must hold the same ids as UIConsumables.
		List<IUIConsumable> consumables = listener.Received.Last().Get<List<IUIConsumable>>(0);
		Assert.Equal(IDs(data.UIConsumables), IDs(consumables));
	}

	[Fact]
	public void CrewTrainAndBoost_RaiseTheDispatchersUnit_OnlyOnSuccess()
	{
		StartGame();
		Listener listener = new Listener();
		data.AddSubscriber(listener);
		FromUI(Message.UnitHangarSelected, 3);
		// The unit is found through the dispatcher's selection, which the FromUI call above set to
		// 3.
		VehicleHangar unit = (VehicleHangar) data.GetUnitHangar(StaticType.ModelsDispatcher.Instance<IModelsDispatcher>().SelectedUnit);
		int level = unit.CrewLevel;
		int boost = unit.CrewBoostLevel;
		DataHandler server = StaticContainer.Get<DataHandler>(StaticType.DataHandler);

		// A false result from the server changes no level and sends no message.
		server.Respond(DataType.UI, DataKey.CrewTrain, false);
		server.Respond(DataType.UI, DataKey.CrewBoost, false);
		Assert.Empty(listener.Received);

		server.Respond(DataType.UI, DataKey.CrewTrain, true);
		server.Respond(DataType.UI, DataKey.CrewBoost, true);

		Assert.Equal(3, unit.ID);
		Assert.Equal(level + 1, unit.CrewLevel);
		Assert.Equal(boost + 1, unit.CrewBoostLevel);
		// SequenceEqual demands exactly these three entries. So each success sends a Crew response
		// with no extra parameters: one for training and one for boost.
		Assert.Equal(2, listener.Received.Count(r => r.SequenceEqual(new object[] { Message.DataResponse, DataType.UI, DataKey.Crew })));
	}

	[Fact]
	public void UnitHangarSelected_TakesTheIdOrTheDispatchersChoice()
	{
		StartGame();

		FromUI(Message.UnitHangarSelected, 3);
		Assert.Equal(3, data.SelectedHangarUnit.ID);

		// Only MainData hears this one, so the models dispatcher still shows unit 3.
		data.Reaction(Message.UnitHangarSelected, 2);
		Assert.Equal(2, data.SelectedHangarUnit.ID);

		// An id of -1 falls back to the dispatcher's selected unit. That is still 3, because the
		// direct Reaction above reached only MainData.
		FromUI(Message.UnitHangarSelected, -1);
		Assert.Equal(3, data.SelectedHangarUnit.ID);
	}

	[Fact]
	public void ServerData_SetsTheSocialNetworkReward()
	{
		StartGame();
		CurrencyValue reward = new CurrencyValue(CurrencyType.Gold, 10);

		// The reward object is stored by reference, hence Same, and the clan reward stays unset.
		StaticContainer.Get<DataHandler>(StaticType.DataHandler).Event(Message.ServerDataReceived, ServerDataType.RewardsData, reward);

		Assert.Same(reward, data.RewardConnectSocialNet);
		Assert.Null(data.RewardJoinToClan);
	}

	[Fact]
	public void EndOfBattle_RepairsEveryOwnedUnit()
	{
		StartGame();
		Message[] ends = { Message.ToHangar, Message.QuitToHangar };

		foreach (Message end in ends)
		{
			// Units are fetched and all marked destroyed again for each message, so both ToHangar
			// and QuitToHangar start from the same state.
			VehicleHangar[] units = data.HangarUnits.Cast<VehicleHangar>().ToArray();
			Array.ForEach(units, u => u.IsDestroyed = true);

			FromUI(end);

			// Ordered by ID, units 1 and 2, the owned ones in MyUnits, come back repaired, while
			// unit 3 stays destroyed.
			Assert.Equal(new[] { false, false, true }, units.OrderBy(u => u.ID).Select(u => u.IsDestroyed));
		}
	}

	[Fact]
	public void BeforeHangarEnter_OpensTheHangarPageOnceTheProfileIsInited()
	{
		StartGame();
		Profile profile = StaticContainer.Get<Profile>(StaticType.Profile);
		ARGUEManager.Layout(ARPage.Shop);
		profile.Inited = false;

		data.BeforeHangarEnter();
		// Three frames pass with the profile not inited and the Shop page stays, so the hangar
		// switch waits rather than happening at once.
		TestGame.Frames(3);
		Assert.Equal(ARPage.Shop, ARGUEManager.Page);

		profile.Inited = true;
		// One frame after Inited turns true is enough for the page to change.
		TestGame.Frames(1);
		Assert.Equal(ARPage.Hangar, ARGUEManager.Page);
	}

	[Fact]
	public void UnknownIds_AndSlotTypesWithoutConsumables_LogAndGiveNothing()
	{
		StartGame();
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		// Console output is captured to check the log text. It is restored in finally so a failing
		// assertion doesn't leave it redirected for later tests.
		Console.SetOut(log);

		try
		{
			Assert.Null(data.GetUnitHangar(99));
			Assert.Null(data.GetConsumablesBySlotType(ConsumableSlotType.Provisions));
		}
		finally
		{
			Console.SetOut(console);
		}

		// The log names the unknown id 99 and the slot type with no consumables.
		Assert.Contains("99", log.ToString());
		Assert.Contains("Provisions", log.ToString());
		// Slot lookups answer an unknown id, or a type missing from the table, with None, -1 or
		// null.
		Assert.Equal(ConsumableSlotType.None, data.GetSlotTypeById(99));
		Assert.Equal(ConsumableSlotType.None, data.GetConsumableSlotTypeByID(99));
		Assert.Equal(-1, data.GetNumberBySloId(99));
		Assert.Null(data.GetSlotsByID(ConsumableSlotType.Provisions));
		Assert.Equal(-1, data.GetSlotIDByNumber(ConsumableSlotType.Provisions, 0));
	}
}
