using System;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The player's profile (StaticType.Profile): the balance the server sent.
	/// </summary>
	public class Profile : SenderService, IProfile
	{
		Currency balance = new Currency();

		#region IProfile
		/// <summary> True once the server's data is in. </summary>
		public bool Inited { get; set; }

		public Currency Balance
		{
			get
			{
				return balance;
			}
		}
		#endregion

		public override StaticType StaticType
		{
			get
			{
				return StaticType.Profile;
			}
		}
	}

	public static class ProfileInfo
	{
		/// <summary> Sends the profile to the game server; callback is for its answer. </summary>
		public static void SaveToServer(Action callback)
		{
			ISubscriber server = StaticType.DataHandler.Instance();

			if (server != null)
			{
				server.Reaction(Message.DataRequest, DataType.Server, DataKey.SaveProfile, StaticContainer.Profile.Balance, callback);
			}
		}
	}
}
