using System;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Takes the crit state of the unit's zones.
	/// </summary>
	public interface IBuffController
	{
		void SetCritState(CritZoneType zone, bool critical);
	}

	/// <summary>
	/// A part of the unit hit through its collider: hits there are multiplied by its koefficient,
	/// and the part is critical once its health is down to 0.
	/// </summary>
	[Serializable]
	public class CritZone
	{
		#region Inspector properties

		[SerializeField]
		private CritZoneType type;

		[SerializeField]
		private Collider collider;

		[SerializeField]
		private float koefficient = 1f;

		[SerializeField]
		private Clamper health = new Clamper(0f, 100f, 100f);

		#endregion

		public CritZone(CritZoneType type, Collider collider, float koefficient, float health)
		{
			this.type = type;
			this.collider = collider;
			this.koefficient = koefficient;
			this.health = new Clamper(0f, health, health);
		}

		#region Properties

		public Collider Collider
		{
			get
			{
				return collider;
			}
		}

		public float Koefficient
		{
			get
			{
				return koefficient;
			}
		}

		#endregion

		#region Methods

		public void CheckBuffs(IBuffController buffController)
		{
			buffController.SetCritState(type, health.Minimum);
		}

		/// <summary>
		/// Delta is taken off, as with hit points, so a negative delta repairs.
		/// </summary>
		public void ChangeHealth(int delta)
		{
			health.Current -= delta;
		}

		#endregion
	}
}
