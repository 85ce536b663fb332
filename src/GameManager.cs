using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The start of the game: creates the services that the game looks up, then enters the hangar
	/// as the garage scene does.
	/// </summary>
	public class GameManager : SenderService
	{
		public override StaticType StaticType
		{
			get
			{
				return StaticType.GameManager;
			}
		}

		#region MonoBehaviour Methods
		protected override void Awake()
		{
			base.Awake();

			DontDestroyOnLoad(this);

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
		#endregion

		private static T Create<T>() where T : Component
		{
			return new GameObject(typeof(T).Name).AddComponent<T>();
		}
	}
}
