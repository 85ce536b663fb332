using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The store (StaticType.Store): tells the player when the money is not enough.
	/// </summary>
	public class Store : SenderService, IStore
	{
		/// <summary> Opens the NotEnoughMoney message box with the missing amount. </summary>
		public void NotEnoughMoney(CurrencyValue missing)
		{
			PSYGUI.Event(PSYEvent.MessageBox, PSYParams.New(MessageBoxType.NotEnoughMoney, "UI_MB_NotEnoughMoney_Title", "UI_MB_NotEnoughMoney_Text", "UI_MB_ToBank", "UI_Cancel", missing));
		}

		public override StaticType StaticType
		{
			get
			{
				return StaticType.Store;
			}
		}
	}
}
