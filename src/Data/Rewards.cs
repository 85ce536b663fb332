using UnityEngine;

namespace RENRELOR
{
	public interface IRewards
	{
		IUIDailyAwards DailyRewards { get; }
	}

	/// <summary> The awards for playing day after day. </summary>
	public interface IUIDailyAwards
	{
		/// <summary> The award of each day, the first day first. </summary>
		CurrencyValue[] Days { get; }
	}

	/// <summary>
	/// The player's rewards, on MainData's object; the daily awards are in its prefab.
	/// </summary>
	public class Rewards : MonoBehaviour, IRewards, IUIDailyAwards
	{
		[SerializeField] CurrencyValue[] days = new CurrencyValue[0];

		public IUIDailyAwards DailyRewards
		{
			get
			{
				return this;
			}
		}

		public CurrencyValue[] Days
		{
			get
			{
				return days;
			}
		}
	}
}
