using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The input service: each frame it sends the engine's Vertical and Horizontal axes as
	/// Message.Axis (Axis, float).
	/// </summary>
	public class InputManager : SceneService, ISender
	{
		#region Fields

		private readonly List<ISubscriber> subscribers = new List<ISubscriber>();

		#endregion

		public override StaticType StaticType
		{
			get { return StaticType.Input; }
		}

		#region ISender implementation

		public string Description
		{
			get { return "[Input] " + name; }
			set { name = value; }
		}

		public List<ISubscriber> Subscribers
		{
			get { return subscribers; }
		}

		public void AddSubscriber(ISubscriber subscriber)
		{
			if (subscribers.Contains(subscriber) == false)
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

		#region Unity Methods

		private void Update()
		{
			Event(Message.Axis, Axis.Vertical, Input.GetAxis("Vertical"));
			Event(Message.Axis, Axis.Horizontal, Input.GetAxis("Horizontal"));
		}

		#endregion
	}
}
