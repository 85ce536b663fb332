using System.Collections.Generic;

namespace RENRELOR
{
	/// <summary>
	/// A consumable's effect, started by Use.
	/// </summary>
	public interface IUseConsumable
	{
		void Use();
	}

	/// <summary>
	/// What buff consumables reach on a unit.
	/// </summary>
	public interface IUnitBehaviour
	{
		List<Buff> ActiveDebuffs { get; }

		List<Setting> BlockedDebuffs { get; }

		TankData Data { get; }

		IUnitWeapon Weapon { get; }
	}

	/// <summary>
	/// A unit's weapon: its subscribers get WeaponUsed on each shot.
	/// </summary>
	public interface IUnitWeapon
	{
		void AddSubscriber(ISubscriber subscriber);

		void RemoveSubscriber(ISubscriber subscriber);
	}

	public interface IHPSystem
	{
	}

	public interface ICritZoneController
	{
	}

	public interface IAimingBehaviour
	{
	}

	public interface IUnitIndicator
	{
	}
}
