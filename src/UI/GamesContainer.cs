/*
 * Loads the maker's other games as OurGame assets from Resources/UI/OurGames, sorts them by their
 * order field, and serves them through GamesContainer as IUIOurGame.
 */
using System.Linq;
using UnityEngine;

namespace RENRELOR
{
	/// <summary> Another game of the maker, with the reward for installing it. </summary>
	public class OurGame : ScriptableObject, IUIOurGame
	{
		public int order;
		public Sprite sprite;
		public Status status;
		public CurrencyValue reward;

		#region IUIOurGame implementation
		/// <summary>
		/// This is the asset's own object name, not a serialized field, so renaming the asset
		/// renames the game.
		/// </summary>
		public string Name
		{
			get
			{
				return name;
			}
		}

		public Sprite Sprite
		{
			get
			{
				return sprite;
			}
		}

		public Status Status
		{
			get
			{
				return status;
			}
		}

		public CurrencyValue Reward
		{
			get
			{
				return reward;
			}
		}
		#endregion
	}

	/*=================================
	 * Games container (StaticType.GamesContainer): the games of Resources/UI/OurGames in their order
	 *================================*/
	public class GamesContainer : StaticService, IGamesContainer
	{
		public IUIOurGame[] Games { get; private set; }

		#region IStatic implementation
		public override bool IsEmpty
		{
			get
			{
				// Reads Games, which stays null until Awake loads it.
				return Games.Length == 0;
			}
		}

		public override StaticType StaticType
		{
			get
			{
				return StaticType.GamesContainer;
			}
		}
		#endregion

		#region MonoBehaviour
		protected override void Awake()
		{
			// OrderBy keeps the load order for games with equal order values. Games is filled
			// before base.Awake runs.
			Games = Resources.LoadAll<OurGame>("UI/OurGames").OrderBy(game => game.order).ToArray<IUIOurGame>();
			base.Awake();
		}
		#endregion
	}
}
