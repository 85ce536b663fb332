using System.Collections.Generic;

namespace RENRELOR
{
	public enum ConsumableSlotType
	{
		None,
		Camouflages,
		Decals,
		Consumables,
		Provisions,
		Ammunition,
		Equipment
	}

	public interface IConsumableEntity
	{
		int ID { get; }

		ConsumableSlotType SlotType { get; }

		bool IsHidden { get; }

		/// <summary> IDs of the units it fits; empty fits every unit. </summary>
		List<int> Units { get; }

		void Load(int id);
	}

	/// <summary> A consumable as the UI lists it. </summary>
	public interface IUIConsumable
	{
	}

	/// <summary> A consumable of the Decals slot. </summary>
	public interface IDecal
	{
	}

	/// <summary> A consumable of the Camouflages slot. </summary>
	public interface ICamouflage
	{
	}

	public interface IShellItemHolder
	{
		List<int> ShellIDs { get; }
	}
}
