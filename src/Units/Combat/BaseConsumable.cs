using System;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A consumable as its buffs see it: its id and its settings.
	/// </summary>
	[Serializable]
	public class BaseConsumable
	{
		#region Inspector properties

		[SerializeField]
		private int id;

		[SerializeField]
		private Settings settings = new Settings();

		#endregion

		public BaseConsumable(int id, Settings settings)
		{
			this.id = id;
			this.settings = settings;
		}

		#region Properties

		public int ID
		{
			get
			{
				return id;
			}
		}

		public Settings Settings
		{
			get
			{
				return settings;
			}
		}

		#endregion
	}
}
