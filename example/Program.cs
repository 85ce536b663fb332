using System;
using RENRELOR;
using UnityEngine;

/// <summary>
/// The Unity player's part: makes the GameManager object, runs frames, clicks as a player would and
/// prints what the game did.
/// </summary>
public static class Program
{
	public static void Main()
	{
		new GameObject("GameManager").AddComponent<GameManager>();

		int frames = Run(() => ARGUEManager.Page == ARPage.Hangar && PSYGUI.GetWindow(PSYWindow.Hangar));

		IProfile profile = StaticContainer.Profile;
		IBank bank = StaticContainer.Get<IBank>(StaticType.Bank);
		IMainData mainData = StaticContainer.MainData;
		MainData hangar = StaticContainer.Get<MainData>(StaticType.MainData);

		Console.WriteLine("Server data received: {0}; balance {1} silver, {2} gold",
			GameData.ServerDataReceived, profile.Balance[CurrencyType.Silver].Amount, profile.Balance[CurrencyType.Gold].Amount);
		Console.WriteLine("Bank: {0} items, {1} on sale, store initialized: {2}",
			bank.Items.Length, bank.SaleItems.Length, bank.IsInitialized);
		Console.WriteLine("MainData: {0} hangar units, {1} owned, {2} consumables, {3} start hangar slots",
			mainData.HangarUnits.Length, hangar.MyUnits.Count, mainData.Consumables.Length, hangar.StartHangarSlots);
		Console.WriteLine("Page after {0} frames: {1}", frames, ARGUEManager.Page);

		// The player presses the bank button: the window asks the game for the bank items.
		ARGUETools.DataRequest(DataType.UI, DataKey.GetBankItems);
		Run(() => true);
		Console.WriteLine("Bank button pressed, page: {0}", ARGUEManager.Page);
	}

	private static int Run(Func<bool> done)
	{
		int frames = 0;

		do
		{
			PlayerLoop.Step();
			frames++;
		}
		while (!done() && frames < 600);

		return frames;
	}
}
