using UnityEngine;

namespace RENRELOR
{
	/// <summary> The side panel of the month bonus: the picked day. </summary>
	public class ItemDailyBonus : ARController
	{
		protected override void OnSetup(PSYParams param)
		{
			IUIDailyBonus day = param.Get<IUIDailyBonus>();

			view.SetWidget("Title", PSYGUI.Localize("UI_Day") + " " + day.ID);
			view.SetWidget("Image", day.Sprite);
		}
	}

	/// <summary> A unit of the tech tree: its name and price, "+" when it is being sold. </summary>
	public class ItemTankTree : ARController
	{
		protected override void OnSetup(PSYParams param)
		{
			IUnitHangar unit = param.Get<IUnitHangar>();
			CurrencyValue price = param.Get<CurrencyValue>();

			if (unit != null)
			{
				view.SetWidget("Name", unit.Name);
			}

			if (price != null)
			{
				ARGUETools.ShowPriceInfo(view.GetWidget("PriceType"), view.GetWidget("PriceValue"), price, param.Get<bool>() ? "+" : string.Empty);
			}
		}
	}

	/// <summary> A module's upgrade item. </summary>
	public class ItemUpgrade : ARController
	{
	}
}
