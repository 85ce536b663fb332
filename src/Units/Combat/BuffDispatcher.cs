using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	public interface IBuffDispatcher
	{
		void AddBuff(VehicleController vehicle, Buff buff, bool stack);

		void RemoveBuff(VehicleController vehicle, Setting type, bool isNegative);
	}

	/// <summary>
	/// Puts buffs on vehicles and takes them off; a Timer buff is taken off after its Duration.
	/// </summary>
	public class BuffDispatcher : StaticService, IBuffDispatcher
	{
		public override StaticType StaticType
		{
			get
			{
				return StaticType.BuffDispatcher;
			}
		}

		#region Fields

		/// <summary>
		/// The running end timer of each active Timer buff.
		/// </summary>
		private readonly Dictionary<Buff, Coroutine> timers = new Dictionary<Buff, Coroutine>();

		#endregion

		#region IBuffDispatcher implementation

		/// <summary>
		/// A buff whose type the vehicle blocks is not applied. Unless stack is set, the new buff
		/// replaces the active ones of its type.
		/// </summary>
		public void AddBuff(VehicleController vehicle, Buff buff, bool stack)
		{
			List<Setting> blocked = buff.isNegative ? vehicle.BlockedDebuffs : vehicle.BlockedBuffs;

			if (blocked.Contains(buff.Type))
			{
				return;
			}

			if (!stack)
			{
				RemoveBuff(vehicle, buff.Type, buff.isNegative);
			}

			ActiveList(vehicle, buff.isNegative).Add(buff);

			if (buff.impactType == ImpactType.Timer)
			{
				timers[buff] = StartCoroutine(TimerRoutine(vehicle, buff));
			}
		}

		/// <summary>
		/// Takes every active buff (or debuff) of that type off the vehicle.
		/// </summary>
		public void RemoveBuff(VehicleController vehicle, Setting type, bool isNegative)
		{
			List<Buff> active = ActiveList(vehicle, isNegative);

			for (int i = active.Count - 1; i >= 0; i--)
			{
				if (active[i].Type != type)
				{
					continue;
				}

				Coroutine timer;

				if (timers.TryGetValue(active[i], out timer))
				{
					StopCoroutine(timer);
					timers.Remove(active[i]);
				}

				active.RemoveAt(i);
			}
		}

		#endregion

		#region Methods

		private static List<Buff> ActiveList(VehicleController vehicle, bool isNegative)
		{
			return isNegative ? vehicle.ActiveDebuffs : vehicle.ActiveBuffs;
		}

		private IEnumerator TimerRoutine(VehicleController vehicle, Buff buff)
		{
			yield return new WaitForSeconds(buff.Duration);

			timers.Remove(buff);
			ActiveList(vehicle, buff.isNegative).Remove(buff);
		}

		#endregion
	}
}
