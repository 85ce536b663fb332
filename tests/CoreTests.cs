/*
 * Checks core pieces of the game with xUnit. A full startup through TestGame.Start should fill the
 * profile, bank and main data and open the hangar page. Smaller tests cover the typed parameter
 * lookup, Clamper, Settings, Currency and subscribing to StaticType services. The startup tests
 * share static StaticContainer state, which TestGame.Start clears first and the assembly attribute
 * in TestGame keeps serial.
 */
using System.Collections.Generic;
using RENRELOR;
using UnityEngine;
using Xunit;

public class CoreTests
{
	/// <summary>
	/// Records only the message of each Reaction, so the subscribing test can compare the exact
	/// sequence received.
	/// </summary>
	class Listener : ISubscriber
	{
		public List<Message> Received = new List<Message>();

		public void Reaction(Message message, params object[] parameters)
		{
			Received.Add(message);
		}
	}

	[Fact]
	public void Start_TheServerDataReachesBankAndMainData_AndTheHangarPageOpens()
	{
		TestGame.Start();

		Assert.True(StaticContainer.Profile.Inited);
		Assert.NotEmpty(StaticContainer.Get<IBank>(StaticType.Bank).Items);
		Assert.Equal(100f, StaticContainer.Get<MainData>(StaticType.MainData).HangarSlotPrices[0].Amount);
		Assert.Equal(ARPage.Hangar, ARGUEManager.Page);
		Assert.True(PSYGUI.GetWindow(PSYWindow.Hangar));
	}

	[Fact]
	public void Get_PicksTheIndexthParameterOfThatType_AndDefaultWhenMissing()
	{
		// Get<T>(i) counts only entries of type T. The strings are "a" and "b", so index 1 gives
		// "b". The 5 is an int, so Get<float>(0) finds no float and yields 0. There is no third
		// string and no CurrencyValue, so those give null.
		object[] parameters = { DataType.UI, "a", 5, DataKey.Crew, "b", true };

		Assert.Equal("b", parameters.Get<string>(1));
		Assert.Equal(DataKey.Crew, parameters.Get<DataKey>(0));
		Assert.Equal(0f, parameters.Get<float>(0));
		Assert.Null(parameters.Get<string>(2));
		Assert.Null(parameters.Get<CurrencyValue>(0));
	}

	[Fact]
	public void Clamper_KeepsCurrentWithinItsRange_MinimumAndRefresh()
	{
		Clamper clamper = new Clamper(0f, 5f, 10f);

		// Setting 12 clamps Current to 10. Subtracting 25 from 10 stops at 0 and raises Minimum.
		// Refresh restores 10 and clears Minimum.
		clamper.Current = 12f;
		Assert.Equal(10f, clamper.Current);

		clamper -= 25f;
		Assert.Equal(0f, clamper.Current);
		Assert.True(clamper.Minimum);

		clamper.Refresh();
		Assert.Equal(10f, clamper.Current);
		Assert.False(clamper.Minimum);
	}

	[Fact]
	public void Settings_TwoArgumentIndexerGivesNullForAMissingSetting()
	{
		Settings settings = new Settings();

		// Passing false looks up without creating, so the missing Duration gives null and Count
		// stays 0. The one-argument indexer below creates HP and keeps it at index 0.
		Assert.Null(settings[Setting.Duration, false]);
		Assert.Equal(0, settings.Count);

		Clamper hp = settings[Setting.HP];
		Assert.NotNull(hp);
		Assert.Same(hp, settings[Setting.HP, false]);
		Assert.Equal(Setting.HP, settings.GetName(0));
	}

	[Fact]
	public void Currency_EnoughComparesTheBalanceOfThatCurrency()
	{
		Currency balance = new Currency();
		balance.Add(new CurrencyValue(CurrencyType.Silver, 320));

		Assert.True(balance.Enough(new CurrencyValue(CurrencyType.Silver, 320)));
		Assert.False(balance.Enough(new CurrencyValue(CurrencyType.Silver, 500)));
		Assert.False(balance.Enough(new CurrencyValue(CurrencyType.Gold, 1)));
	}

	[Fact]
	public void Subscribing_ReachesAPresentService_AndDoesNothingForAnAbsentOne()
	{
		TestGame.Start();
		Listener listener = new Listener();
		GameManager game = StaticType.GameManager.Instance<GameManager>();

		StaticType.GameManager.AddSubscriber(listener);
		// Statistics has no instance after startup, so this registration has no effect, and the
		// listener still gets WeaponUsed exactly once.
		StaticType.Statistics.AddSubscriber(listener);
		game.Event(Message.WeaponUsed);

		// After removal, Death no longer reaches the listener.
		StaticType.GameManager.RemoveSubscriber(listener);
		game.Event(Message.Death);

		Assert.Equal(new[] { Message.WeaponUsed }, listener.Received);
		Assert.Null(StaticType.Statistics.Instance());
	}
}
