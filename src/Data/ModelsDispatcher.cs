using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Keeps which unit the hangar shows: the one last selected in the UI, else the first owned
	/// one.
	/// </summary>
	public class ModelsDispatcher : StaticService, IModelsDispatcher, ISubscriber
	{
		public override StaticType StaticType
		{
			get
			{
				return StaticType.ModelsDispatcher;
			}
		}

		private int selectedUnit = -1;

		/// <summary>
		/// ID of the shown unit; -1 when nothing is selected and no unit is owned.
		/// </summary>
		public int SelectedUnit
		{
			get
			{
				if (selectedUnit < 0)
				{
					IUnitHangar[] units = StaticContainer.MainData.HangarUnits;

					for (int i = 0; i < units.Length; ++i)
					{
						if (units[i].Status == Status.Bought)
						{
							return units[i].ID;
						}
					}
				}

				return selectedUnit;
			}
		}

		public void Reaction(Message message, params object[] parameters)
		{
			// A negative id asks MainData to take this dispatcher's choice, so it is no choice
			// here.
			if (message == Message.UnitHangarSelected && parameters.Get<int>(0) >= 0)
			{
				selectedUnit = parameters.Get<int>(0);
			}
		}

		#region MonoBehaviour Methods

		void Start()
		{
			StaticType.UI.AddSubscriber(this);
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			StaticType.UI.RemoveSubscriber(this);
		}

		#endregion
	}
}
