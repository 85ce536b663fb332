using System.Collections.Generic;

namespace RENRELOR
{
	/// <summary>
	/// Data the game server sends at start. Each list item is a Dictionary&lt;string, object&gt;.
	/// </summary>
	public static class GameData
	{
		public static bool ServerDataReceived;

		public static float levelUpAwardCoefficientSilver;
		public static float levelUpAwardCoefficientGold;

		public static List<object> bankOffersList;
		public static List<object> vipsOffersList;
		public static List<object> products;
		public static List<object> vehicleOffersList;

		public static Dictionary<string, object> socialPrices;
	}
}
