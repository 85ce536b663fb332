/*
 * Prepares each given buff as permanent, records the performer's owner id and refreshes the buff
 * with the settings. Use does nothing, so the buffs are only held.
 */
using System.Collections.Generic;

namespace RENRELOR
{
	public class PermanentUnitParameterChanger : IUseConsumable
	{
		private List<Buff> buffs = new List<Buff>();

		public PermanentUnitParameterChanger(VehicleController performer, Settings _settings, object[] _buffs)
		{
            Clamper opt = _settings[Setting.Duration, false];
            if (opt == null)
                opt = _settings.Add(Setting.Duration, new Clamper());

		    // The passed settings' Duration is forced to -1 before each buff refreshes from them,
		    // and the entry is added if it is missing.
		    opt.Set(-1, -1, -1);

			for (int i = 0; i < _buffs.Length; i++)
			{
			    var buff = (Buff) _buffs[i];
				buff.impactType = ImpactType.Permanent;

				buff.performerID = performer.OwnerID;

				buff.Refresh(_settings);

				buffs.Add(buff);
			}
		}

		public void Use()
		{
		}
	}
}
