namespace RENRELOR
{
	/// <summary> A unit as the hangar and the bank see it. </summary>
	public interface IUnitHangar
	{
		int ID { get; }

		string Name { get; }

		Status Status { get; }

		int VehicleGroup { get; }

		bool IsDestroyed { set; }

		float SalePercent { get; }

		CurrencyValue CurrentPrice { get; }

		bool HasConsumable(int id);

		void CrewLevelUp();

		void CrewBoost();
	}

	/// <summary> A unit as a battle takes it. </summary>
	public interface IUnitBattle
	{
	}

	/// <summary> A unit as the UI lists it. </summary>
	public interface IUIUnit
	{
		Status Status { get; }

		int Bloc { get; }

		CurrencyValue SalePrice { get; set; }

		CurrencyValue CurrentPrice { get; }

		float SalePercent { get; }
	}

	/// <summary> A unit's result of a battle. </summary>
	public class UnitBattleResult
	{
	}
}
