/*
 * Once used, blocks chosen debuffs on a vehicle for a timed period. When the timer starts, it
 * removes any active debuffs whose type matches a setting name. It adds those names, except
 * Cooldown and Duration, to the vehicle's blocked debuffs and tells the other players. After the
 * Duration clamper counts down, it unblocks the names and sends a second event with false. The
 * isActive flag keeps a second run from overlapping one still in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
    public class BuffDestroyer : IUseConsumable
	{
		private IUnitBehaviour vehicle;
		private Settings settings;

		private bool isActive;

		public BuffDestroyer(IUnitBehaviour _vehicle, Settings _settings)
		{
			vehicle = _vehicle;
            settings = _settings.Clone();
		}

		public void Use()
		{
		    // isActive is set and cleared only inside TimerRoutine, so this return covers the time
		    // while that routine is running.
		    if (isActive)
		        return;

			StaticContainer.RoutineManager.StartStaticRoutine(vehicle, TimerRoutine());
		}

		private void Apply()
		{
			var list = new List<int>();

			Setting name;
			Buff currentDebuff = null;

			for (int i = 0; i < settings.Count; i++)
			{
				name = settings.GetName(i);

				for (int j = 0; j < vehicle.ActiveDebuffs.Count; j++)
				{
					currentDebuff = vehicle.ActiveDebuffs[j];

					if (currentDebuff.Type == name)
					{
						StaticContainer.Get<IBuffDispatcher>(StaticType.BuffDispatcher).RemoveBuff(
							((VehicleController) vehicle),
							currentDebuff.Type, currentDebuff.isNegative);
					}
				}

				// Cooldown and Duration are settings entries, not debuff types, so they are
				// neither blocked nor reported.
				if (name != Setting.Cooldown && name != Setting.Duration)
				{
					vehicle.BlockedDebuffs.Add(settings.GetName(i));
					list.Add((int)settings.GetName(i));
				}
			}

			if (list.Count > 0)
			{
				Dispatcher.Send(EventId.UseBuffBlocker,
					new EventInfo_U(vehicle.Data.playerId, list.ToArray(), true),
					Dispatcher.EventTargetType.ToOthers,
					vehicle.Data.playerId);
			}
		}

		private IEnumerator TimerRoutine()
		{
		    Clamper time = settings[Setting.Duration, false];

			// One WaitForSeconds instance is reused for every one-second tick.
			WaitForSeconds waiter = new WaitForSeconds(1f);

			isActive = true;

			time.Refresh();

			Apply();

		    // The value is checked before each decrement, so a value of 3 with a minimum of 0
		    // takes three decrements and three one-second waits.
		    while (!time.Minimum)
			{
				time -= 1;
				yield return waiter;
			}

			isActive = false;

			var list = new List<int>();

			// Unlike Apply, this loop unblocks and reports every setting name, Cooldown and
			// Duration included.
			for (int i = 0; i < settings.Count; i++)
			{
				vehicle.BlockedDebuffs.Remove(settings.GetName(i));
				list.Add((int)settings.GetName(i));
			}

			Dispatcher.Send(EventId.UseBuffBlocker,
				new EventInfo_U(vehicle.Data.playerId, list.ToArray(), false),
				Dispatcher.EventTargetType.ToOthers,
				vehicle.Data.playerId);
		}
	}
}
