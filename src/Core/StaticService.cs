using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A service kept in the StaticContainer under its StaticType from Awake until OnDestroy.
	/// </summary>
	public abstract class StaticService : MonoBehaviour, IStatic
	{
		#region IStatic implementation

		public virtual bool IsEmpty
		{
			get { return false; }
		}

		public abstract StaticType StaticType { get; }

		public void SaveInstance()
		{
			StaticContainer.Set(StaticType, this);
		}

		public void DeleteInstance()
		{
			StaticContainer.Set(StaticType, null);
		}

		#endregion

		#region Unity Methods

		protected virtual void Awake()
		{
			SaveInstance();
		}

		protected virtual void OnDestroy()
		{
			DeleteInstance();
		}

		#endregion
	}

	/// <summary>
	/// A static service that also sends messages to its subscribers.
	/// </summary>
	public abstract class SenderService : StaticService, ISender
	{
		#region Fields

		private List<ISubscriber> subscribers;

		#endregion

		#region ISender implementation

		public string Description
		{
			get { return "[" + GetType().Name + "] " + name; }
			set { name = value; }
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

		/// <summary> Adds the subscriber once; null is ignored. </summary>
		public void AddSubscriber(ISubscriber subscriber)
		{
			if (subscriber != null && !Subscribers.Contains(subscriber))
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
	}
}
