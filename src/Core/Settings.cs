using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Named Clampers in the order they were added.
	/// </summary>
	[Serializable]
	public class Settings
	{
		[SerializeField] List<Setting> names = new List<Setting>();
		[SerializeField] List<Clamper> values = new List<Clamper>();

		public int Count
		{
			get
			{
				return names.Count;
			}
		}

		/// <summary> The setting, added empty when missing. </summary>
		public Clamper this[Setting name]
		{
			get
			{
				return this[name, true];
			}
		}

		/// <summary> The setting; when missing it is added empty if create, else null. </summary>
		public Clamper this[Setting name, bool create]
		{
			get
			{
				int index = names.IndexOf(name);

				if (index >= 0)
				{
					return values[index];
				}

				return create ? Add(name, new Clamper()) : null;
			}
		}

		public Setting GetName(int index)
		{
			return names[index];
		}

		public Clamper Add(Setting name, Clamper value)
		{
			int index = names.IndexOf(name);

			if (index >= 0)
			{
				values[index] = value;
			}
			else
			{
				names.Add(name);
				values.Add(value);
			}

			return value;
		}

		public Settings Clone()
		{
			Settings clone = new Settings();

			for (int i = 0; i < names.Count; i++)
			{
				clone.Add(names[i], values[i].Clone());
			}

			return clone;
		}
	}

	/// <summary>
	/// Holds an object's Settings.
	/// </summary>
	public class SettingsContainer : MonoBehaviour
	{
		[SerializeField] Settings settings = new Settings();

		public Settings Settings
		{
			get
			{
				return settings;
			}
		}
	}
}
