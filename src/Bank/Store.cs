using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The store (StaticType.Store): tells the player when the money is not enough.
	/// </summary>
	public class Store : MonoBehaviour, IStatic, ISender, IStore
	{
		List<ISubscriber> subscribers;

		/// <summary> Opens the NotEnoughMoney message box with the missing amount. </summary>
		public void NotEnoughMoney(CurrencyValue missing)
		{
			PSYGUI.Event(PSYEvent.MessageBox, PSYParams.New(MessageBoxType.NotEnoughMoney, "UI_MB_NotEnoughMoney_Title", "UI_MB_NotEnoughMoney_Text", "UI_MB_ToBank", "UI_Cancel", missing));
		}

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
				return StaticType.Store;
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
				return "[Store] " + name;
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
}
