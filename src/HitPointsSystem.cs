/*
 * Tracks one unit's hit points in the HP entry of a SettingsContainer on the same GameObject and
 * reports losses to subscribers. Armor reads and writes that entry and clamps each write between 0
 * and its Max. SetArmor and ChangeHitPoints both go through Armor and raise HPChanged only when
 * the value drops, while Death raises Death. Subscribers sit in a lazily created list with no
 * duplicates and receive events in the order they were added.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Hit points system.
	/// </summary>
	public class HitPointsSystem : MonoBehaviour, IHPSystem, ISender
	{
		#region Interface properties

		public string Description
		{
			get
			{
				return "[HitPointsSystem] " + this.name;
			}
			set
			{
				this.name = value;
			}
		}

		#endregion

		#region Inspector properties

		[SerializeField] 
		private SettingsContainer settingsContainer;

		/// <summary>
		/// Current is cast to int, so a fractional value is truncated.
		/// </summary>
		public virtual int Armor
		{
			get
			{
				return (int)Settings[Setting.HP].Current;
			}
			set
			{
				Settings[Setting.HP].Current = Mathf.Clamp(value, 0, Settings[Setting.HP].Max);
			}
		}

		/// <summary>
		/// Finds or adds the SettingsContainer on first use, so callers need no setup before
		/// reading settings.
		/// </summary>
		public virtual Settings Settings
		{
			get
			{
				InitSettingsContainer();

				return settingsContainer.Settings;
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// The change is measured after clamping: with HP 20, SetArmor(-5) stores 0 and reports a
		/// loss of 20. A gain or no change raises no event.
		/// </summary>
		public virtual void SetArmor(int armor, int attacker = -1, bool crit = false)
		{
			int oldArmor = Armor;

			Armor = armor;

			int delta = oldArmor - Armor;

			if (delta > 0)
			{
				Event(Message.HPChanged, 
					this, 
					delta, 
					attacker, 
					Settings[Setting.HP],
					crit,
					0.25f);
			}
		}

		/// <summary>
		/// A positive delta is damage: HP 100 with delta 30 becomes 70 and reports 30, while a
		/// negative delta heals without an event.
		/// </summary>
		public virtual void ChangeHitPoints(int delta, int attacker = -1, bool crit = false)
		{
			SetArmor(Armor - delta, attacker, crit);
		}

		public virtual void Death(int attackerId = -1)
		{
			Event(Message.Death, attackerId);
		}

		public virtual void ChangeHitPoints(int attackerID, int delta, Vector3 hitPoint, GunShellInfo.ShellType shellType, bool crit = false)
		{
			
		}

		#endregion

		#region ISender implementation

		/// <summary>
		/// Subscribers list.
		/// </summary>
		private List<ISubscriber> subscribers;

		public List<ISubscriber> Subscribers
		{
			get
			{
				if (subscribers == null)
				{
					subscribers = new List<ISubscriber>();
				}

				return subscribers;
			}
		}

		public void AddSubscriber(ISubscriber subscriber)
		{
			if (Subscribers.Contains(subscriber))
			{
				return;
			}

			Subscribers.Add(subscriber);
		}

		public void RemoveSubscriber(ISubscriber subscriber)
		{
			Subscribers.Remove(subscriber);
		}

		/// <summary>
		/// Count is re-read on each pass, so a subscriber added during dispatch is also called in
		/// that pass.
		/// </summary>
		public void Event(Message message, params object[] parameters)
		{
			for (int i = 0; i < Subscribers.Count; i++)
			{
				Subscribers[i].Reaction(message, parameters);
			}
		}
		#endregion

		#region Inspector methods (for edit mode)

		/// <summary>
		/// Find the settings container on the object or add one.
		/// </summary>
		private void InitSettingsContainer()
		{
			if (this.settingsContainer != null)
			{
				return;
			}

			this.settingsContainer = GetComponent<SettingsContainer>();

			if (this.settingsContainer == null)
			{
				settingsContainer = gameObject.AddComponent<SettingsContainer>();
			}
		}
		#endregion
	}
}
