using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The start of the game: creates the services that the game looks up, then enters the hangar as
	/// the garage scene does.
	/// </summary>
	public class GameManager : MonoBehaviour, IStatic, ISender
	{
		#region IStatic Methods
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
				return StaticType.GameManager;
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
		private List<ISubscriber> subscribers;

		public string Description
		{
			get
			{
				return "[GameManager] " + this.name;
			}
			set
			{
				this.name = value;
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

		public void Event(Message message, params object[] _parameters)
		{
			for (int i = 0; i < Subscribers.Count; i++)
			{
				Subscribers[i].Reaction(message, _parameters);
			}
		}
		#endregion

		#region MonoBehaviour Methods
		void Awake()
		{
			DontDestroyOnLoad(this);

			SaveInstance();

			Create<UIManager>();
			Create<DataHandler>();
			Create<Profile>();
			Create<Store>();
			Create<ModelsDispatcher>();
			Create<BuffDispatcher>();
			Create<RoutineManager>();
			Create<BattleTutorial>();
			Create<Sounds>();
			Create<MainCamera>();
			Create<InputManager>();
			Create<GamesContainer>();
			Create<AppsFlyerImpl>();

			Instantiate(Resources.Load<GameObject>("Prefabs/MainData"));

			GameObject bank = new GameObject("Bank");
			bank.AddComponent<IapBillValidator>();
			bank.AddComponent<BankController>();
		}

		void Start()
		{
			StaticContainer.Get<MainData>(StaticType.MainData).BeforeHangarEnter();
		}

		void OnDestroy()
		{
			DeleteInstance();
		}
		#endregion

		private static T Create<T>() where T : Component
		{
			return new GameObject(typeof(T).Name).AddComponent<T>();
		}
	}
}
