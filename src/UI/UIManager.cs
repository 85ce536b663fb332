using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/*=================================
	 * UI manager (StaticType.UI): between the windows and the game
	 *================================*/
	public class UIManager : MonoBehaviour, IStatic, ISender, ISubscriber
	{
		List<ISubscriber> subscribers;

		/// <summary> The open windows; they are this object's children. </summary>
		internal readonly Dictionary<PSYWindow, PSYController> Windows = new Dictionary<PSYWindow, PSYController>();

		/// <summary> While locked, the windows take no pointer. </summary>
		public bool Locked { get; private set; }

		#region IStatic implementation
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
				return StaticType.UI;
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

		#region ISender implementation
		public string Description
		{
			get
			{
				return "[UIManager] " + name;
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

		#region ISubscriber implementation
		/// <summary> The game asks for a page (LayoutRequest) or locks and unlocks the UI (LockUI). </summary>
		public void Reaction(Message message, params object[] parameters)
		{
			switch (message)
			{
				case Message.LayoutRequest:
					ARGUEManager.Layout(parameters.Get<ARPage>(0), parameters.Get<PSYParams>(0));
					break;

				case Message.LockUI:
					Locked = parameters.Get<bool>(0);
					break;
			}
		}
		#endregion

		/// <summary> A window's event goes to the game as Message.UIEvent(e, param); a UI sound request plays the sound. </summary>
		internal void OnUIEvent(PSYEvent e, PSYParams param)
		{
			if (e == PSYEvent.SoundRequestUI)
			{
				ISounds sounds = StaticType.Sounds.Instance<ISounds>();

				if (sounds != null)
				{
					sounds.Play(param.Int, Vector3.zero, null, false);
				}
			}

			Event(Message.UIEvent, e, param);
		}

		#region MonoBehaviour
		void Awake()
		{
			DontDestroyOnLoad(this);
			SaveInstance();
		}

		void OnDestroy()
		{
			DeleteInstance();
		}
		#endregion
	}
}
