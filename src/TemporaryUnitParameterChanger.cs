/*
 * Builds a new buff from each template via CreateNew, marks it as timer based and refreshes it
 * with the settings. Use adds each buff to the target vehicle through the buff dispatcher and
 * announces it to other players.
 */
using System.Collections.Generic;

namespace RENRELOR
{
    public class TemporaryUnitParameterChanger : IUseConsumable
	{
		private VehicleController vehicle;
		private List<Buff> buffs = new List<Buff>();

		public TemporaryUnitParameterChanger(VehicleController target, VehicleController performer, Settings _settings, object[] _buffs)
		{
			vehicle = target;

			for (int i = 0; i < _buffs.Length; i++)
			{
				Buff buff = ((Buff) _buffs[i]).CreateNew();
				buff.impactType = ImpactType.Timer;

				buff.performerID = performer.OwnerID;

				buff.Refresh(_settings);

				buffs.Add(buff);
			}
		}

		public void Use()
		{
			Buff buff = null;

			for (int i = 0; i < buffs.Count; i++)
			{
				buff = buffs[i];

			    if (buff != null)
			    {
			        // At use time, the performer id set in the constructor is replaced with the
			        // target vehicle's owner id.
			        buff.performerID = vehicle.OwnerID;
			        buff.forShells = false;
			        buff.ConsumableOwnerID = buff.ConsumableOwnerID;

			        StaticType.BuffDispatcher.Instance<IBuffDispatcher>().AddBuff(vehicle, buff, false);

			        // The payload order is consumable owner id, buff id, consumable id, and the
			        // consumable's Duration maximum. The maximum is cast to int, which truncates,
			        // so 7.9 is sent as 7.
			        Dispatcher.Send(EventId.StartBuff,
			            new EventInfo_U(vehicle.Data.playerId,
			                vehicle.OwnerID, new[]
			                {
			                    buff.ConsumableOwnerID,
			                    buff.ID, // Buff.ID
			                    buff.MyConsumable.ID, // BaseConsumable.ID
			                    (int) buff.MyConsumable.Settings[Setting.Duration, false].Max
			                }),
			            Dispatcher.EventTargetType.ToOthers,
			            vehicle.Data.playerId);
			    }
			}
		}
	}
}
