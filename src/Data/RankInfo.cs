/*
 * Carries rank data to the UI: one interface describes a rank and another describes the list of
 * ranks. RankInfo and RanksInfo hold these values, which only their constructors set.
 */
using UnityEngine;

namespace RENRELOR
{
	public interface IUIRankInfo
	{
		int ID { get; }

		/// <summary> Localization key of the rank's name. </summary>
		string Name { get; }

		Sprite Sprite { get; }

		CurrencyValue[] Reward { get; }

		CurrencyValue[] AdditionalReward { get; }
	}

	public interface IUIRanksInfo
	{
		IUIRankInfo[] Ranks { get; }
	}
}

namespace RENRELOR.UI
{
	public class RankInfo : IUIRankInfo
	{
		public RankInfo(int id, string name, Sprite sprite, CurrencyValue[] reward, CurrencyValue[] additionalReward)
		{
			ID = id;
			Name = name;
			Sprite = sprite;
			// The reward arrays are stored as passed, not copied, so a caller that later changes
			// an array changes this rank's rewards too.
			Reward = reward;
			AdditionalReward = additionalReward;
		}

		public int ID { get; private set; }

		public string Name { get; private set; }

		public Sprite Sprite { get; private set; }

		public CurrencyValue[] Reward { get; private set; }

		public CurrencyValue[] AdditionalReward { get; private set; }
	}

	public class RanksInfo : IUIRanksInfo
	{
		public RanksInfo(IUIRankInfo[] ranks)
		{
			Ranks = ranks;
		}

		public IUIRankInfo[] Ranks { get; private set; }
	}
}
