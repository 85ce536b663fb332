using System;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A change of one unit parameter (its Type), given by a consumable. A negative buff is a
	/// debuff.
	/// </summary>
	[Serializable]
	public class Buff
	{
		#region Inspector properties

		[SerializeField]
		private int id;

		[SerializeField]
		private Setting type;

		[SerializeField]
		private BaseConsumable consumable;

		public bool isNegative;

		public ImpactType impactType;

		#endregion

		#region Fields

		/// <summary>
		/// Owner id of the unit the buff works for.
		/// </summary>
		public int performerID;

		public bool forShells;

		private float value;

		private float duration;

		#endregion

		public Buff(int id, Setting type, bool isNegative, BaseConsumable consumable)
		{
			this.id = id;
			this.type = type;
			this.isNegative = isNegative;
			this.consumable = consumable;
		}

		#region Properties

		public int ID
		{
			get
			{
				return id;
			}
		}

		public Setting Type
		{
			get
			{
				return type;
			}
		}

		public BaseConsumable MyConsumable
		{
			get
			{
				return consumable;
			}
		}

		public int ConsumableOwnerID
		{
			get;
			set;
		}

		/// <summary>
		/// The amount its Type changes by, from the last Refresh.
		/// </summary>
		public float Value
		{
			get
			{
				return value;
			}
		}

		/// <summary>
		/// Seconds a Timer buff lasts, from the last Refresh (-1 for permanent settings).
		/// </summary>
		public float Duration
		{
			get
			{
				return duration;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// A copy of this buff, so a use can change its own buff and leave the template as it was.
		/// </summary>
		public Buff CreateNew()
		{
			return (Buff) MemberwiseClone();
		}

		/// <summary>
		/// Takes the value of the buff's Type and the Duration's Max from the settings; a missing
		/// one counts as 0.
		/// </summary>
		public void Refresh(Settings settings)
		{
			Clamper amount = settings[type, false];
			Clamper time = settings[Setting.Duration, false];

			value = amount == null ? 0f : amount.Current;
			duration = time == null ? 0f : time.Max;
		}

		#endregion
	}
}
