/*
 * Keeps a list of subscribers and, on each Shoot, sends Message.WeaponUsed with the weapon itself
 * as the parameter to each subscriber, in the order they were added.
 */
using System.Collections.Generic;

namespace RENRELOR
{
	/// <summary>
	/// A unit's gun: each shot tells the subscribers WeaponUsed.
	/// </summary>
	public class UnitWeapon : IUnitWeapon, ISender
	{
		#region ISender implementation

		private readonly List<ISubscriber> subscribers = new List<ISubscriber>();

		public string Description { get; set; }

		public List<ISubscriber> Subscribers
		{
			get
			{
				return subscribers;
			}
		}

		public void AddSubscriber(ISubscriber subscriber)
		{
			// A subscriber added twice stays listed once, so it gets each shot only once.
			if (!subscribers.Contains(subscriber))
			{
				subscribers.Add(subscriber);
			}
		}

		public void RemoveSubscriber(ISubscriber subscriber)
		{
			subscribers.Remove(subscriber);
		}

		public void Event(Message message, params object[] parameters)
		{
			for (int i = 0; i < subscribers.Count; i++)
			{
				subscribers[i].Reaction(message, parameters);
			}
		}

		#endregion

		public void Shoot()
		{
			// The weapon passes itself as the only parameter.
			Event(Message.WeaponUsed, this);
		}
	}
}
