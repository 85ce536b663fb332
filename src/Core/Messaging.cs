using System.Collections.Generic;

namespace RENRELOR
{
	/// <summary>
	/// Receives the messages of the senders it is subscribed to.
	/// </summary>
	public interface ISubscriber
	{
		void Reaction(Message message, params object[] parameters);
	}

	/// <summary>
	/// Sends messages to its subscribers.
	/// </summary>
	public interface ISender
	{
		string Description { get; set; }

		List<ISubscriber> Subscribers { get; }

		void AddSubscriber(ISubscriber subscriber);

		void RemoveSubscriber(ISubscriber subscriber);

		void Event(Message message, params object[] parameters);
	}

	/// <summary>
	/// A service kept in the StaticContainer under its StaticType.
	/// </summary>
	public interface IStatic
	{
		bool IsEmpty { get; }

		StaticType StaticType { get; }

		void SaveInstance();

		void DeleteInstance();
	}

	public enum Message
	{
		Axis,
		BankBuyProductId,
		BattleResult,
		DataRequest,
		DataResponse,
		Death,
		FullScreenSale,
		HPChanged,
		LayoutRequest,
		LoadMapComplete,
		LockUI,
		OnBankIAPInitialized,
		Page,
		PrepareToEndBattle,
		ProfileUpdated,
		QuitToHangar,
		ServerDataReceived,
		StatisticsCalculated,
		StoreCallBack,
		ToHangar,
		UIEvent,
		UnitBattleCreated,
		UnitHangarSelected,
		WeaponUsed
	}

	public enum StaticType
	{
		GameManager,
		MainData,
		Bank,
		Profile,
		Store,
		UI,
		DataHandler,
		ModelsDispatcher,
		BuffDispatcher,
		RoutineManager,
		BattleTutorial,
		Sounds,
		MainCamera,
		Input,
		GamesContainer,
		AppsFlyerImpl,
		Statistics,
		SceneManager,
		DataContainer
	}
}
