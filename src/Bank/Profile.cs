using System;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The player's profile (StaticType.Profile): the balance the server sent.
	/// </summary>
	public class Profile : MonoBehaviour, IStatic, ISender, IProfile
	{
		Currency balance = new Currency();
		List<ISubscriber> subscribers;

		#region IProfile
		/// <summary> True once the server's data is in. </summary>
		public bool Inited { get; set; }

		public Currency Balance
		{
			get
			{
				return balance;
			}
		}
		#endregion

		#region IStatic
		public bool IsEmpty
		{
			get
			{
				return false;
			}
		}

		public StaticType StaticType
		{
			get
			{
				return StaticType.Profile;
			}
		}

		public void SaveInstance()
		{
			StaticContainer.Set(StaticType, this);
		}

		public void DeleteInstance()
		{
			StaticContainer.Set(StaticType, null);
		}
		#endregion

		#region ISender
		public string Description
		{
			get
			{
				return "[Profile] " + name;
			}
			set
			{
				name = value;
			}
		}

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
			if (!Subscribers.Contains(subscriber))
			{
				Subscribers.Add(subscriber);
			}
		}

		public void RemoveSubscriber(ISubscriber subscriber)
		{
			Subscribers.Remove(subscriber);
		}

		public void Event(Message message, params object[] parameters)
		{
			for (int i = 0; i < Subscribers.Count; i++)
			{
				Subscribers[i].Reaction(message, parameters);
			}
		}
		#endregion

		#region MonoBehaviour
		void Awake()
		{
			SaveInstance();
		}

		void OnDestroy()
		{
			DeleteInstance();
		}
		#endregion
	}

	public static class ProfileInfo
	{
		/// <summary> Sends the profile to the game server; callback is for its answer. </summary>
		public static void SaveToServer(Action callback)
		{
			ISubscriber server = StaticType.DataHandler.Instance();

			if (server != null)
			{
				server.Reaction(Message.DataRequest, DataType.Server, DataKey.SaveProfile, StaticContainer.Profile.Balance, callback);
			}
		}
	}
}
