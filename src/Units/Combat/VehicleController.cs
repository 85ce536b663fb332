using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A battle vehicle: its owner, its player's data, its weapon and the buffs on it.
	/// </summary>
	public partial class VehicleController : MonoBehaviour, IUnitBehaviour
	{
		#region Inspector properties

		/// <summary>
		/// Network owner id of the vehicle.
		/// </summary>
		[SerializeField]
		private int ownerID;

		[SerializeField]
		private TankData data = new TankData();

		#endregion

		#region Fields

		private readonly List<Buff> activeBuffs = new List<Buff>();
		private readonly List<Buff> activeDebuffs = new List<Buff>();
		private readonly List<Setting> blockedBuffs = new List<Setting>();
		private readonly List<Setting> blockedDebuffs = new List<Setting>();
		private readonly UnitWeapon weapon = new UnitWeapon();

		#endregion

		#region Properties

		public int OwnerID
		{
			get
			{
				return ownerID;
			}
		}

		public TankData Data
		{
			get
			{
				return data;
			}
		}

		public List<Buff> ActiveBuffs
		{
			get
			{
				return activeBuffs;
			}
		}

		public List<Buff> ActiveDebuffs
		{
			get
			{
				return activeDebuffs;
			}
		}

		/// <summary>
		/// Buff types that are not applied while listed here.
		/// </summary>
		public List<Setting> BlockedBuffs
		{
			get
			{
				return blockedBuffs;
			}
		}

		/// <summary>
		/// Debuff types that are not applied while listed here.
		/// </summary>
		public List<Setting> BlockedDebuffs
		{
			get
			{
				return blockedDebuffs;
			}
		}

		public IUnitWeapon Weapon
		{
			get
			{
				return weapon;
			}
		}

		#endregion
	}
}
