/*
 * Declares the read-only contracts that UI windows read their contents from: notifications, player
 * info, other games, the month bonus and modules.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	#region Window contents
	public interface IUINotification
	{
		string Title { get; }

		string Message { get; }

		Sprite Sprite { get; }

		string[] Buttons { get; }
	}

	public interface IUINotificationMini
	{
		string Text1 { get; }

		string Text2 { get; }

		Sprite Sprite { get; }
	}

	public interface IUINotificationPointer
	{
		string Text { get; }

		NPointerType Type { get; }
	}

	public interface IUIPlayerInfo
	{
		int ID { get; }

		bool IsFriend { get; }
	}

	public interface IUIOurGame
	{
		string Name { get; }

		Sprite Sprite { get; }

		Status Status { get; }

		CurrencyValue Reward { get; }
	}
	#endregion

	#region Month bonus
	public interface IUIMonthAwards
	{
		List<IUIDailyBonus> Days { get; }
	}

	public interface IUIDailyBonus
	{
		/// <summary>
		/// ItemDailyBonus titles its panel with the localized UI_Day text followed by this ID.
		/// </summary>
		int ID { get; }

		Sprite Sprite { get; }

		bool Completed { get; }

		bool Current { get; }
	}

	/// <summary> One parameter of a daily bonus. </summary>
	public interface IUIParameter
	{
	}

	public class UIParameter : IUIParameter
	{
	}
	#endregion

	#region Modules
	public interface IUIModule
	{
		/// <summary>
		/// The type is object; UnitModule returns its ModuleType boxed, so readers cast it back.
		/// </summary>
		object Type { get; }

		string Name { get; }

		Status Status { get; }

		int LevelsAmount { get; }

		Clamper CurrentLevel { get; }

		/// <summary>
		/// UnitModule gives the seconds left of a delivery, out of its delivery time, and the full
		/// time when it is not in progress.
		/// </summary>
		Clamper ProgressTime { get; }

		CurrencyValue CurrentPrice { get; }
	}
	#endregion
}
