/*
 * Drives the UI windows of a started game and checks their layout, text and the events they send
 * back. Start subscribes a Listener to the UI service after TestGame.Start, so it records only
 * what each test triggers. Sent pulls the parameter values of the latest UIEvent of a given kind.
 * Windows open through PSYGUI.Show or PSYGUI.Event with PSYParams, and clicks are simulated by
 * calling the view handlers directly.
 */
using System.Collections.Generic;
using System.Linq;
using RENRELOR;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UITests
{
	class Listener : ISubscriber
	{
		public List<object[]> Got = new List<object[]>();

		/// <summary>
		/// Prepends the message, so index 0 holds the Message and index 1 the first parameter.
		/// </summary>
		public void Reaction(Message message, params object[] parameters) => Got.Add(parameters.Prepend(message).ToArray());

		/// <summary>
		/// Keeps only UIEvent messages whose first parameter is the given PSYEvent.
		/// </summary>
		public IEnumerable<object[]> Of(PSYEvent e) => Got.Where(p => Message.UIEvent.Equals(p[0]) && e.Equals(p[1]));

		/// <summary>
		/// Takes the newest matching event and returns the values of the first PSYParams among its
		/// entries. Last throws if no such event was sent.
		/// </summary>
		public object[] Sent(PSYEvent e) => Of(e).Last().Get<PSYParams>(0).Values;
	}

	/// <summary>
	/// One object implements both notification and player info, so the same type feeds
	/// WndNotification and WndPopupPlayer.
	/// </summary>
	class Content : IUINotification, IUIPlayerInfo
	{
		public string Title { get; set; }
		public string Message { get; set; }
		public Sprite Sprite { get; set; }
		public string[] Buttons { get; set; }
		public int ID { get; set; }
		public bool IsFriend { get; set; }
	}

	static PSYView[] GameItems() => ((WndOurGames) PSYGUI.GetWindow(PSYWindow.OurGames)).grid.GetComponentsInChildren<PSYView>();

	static Listener Start()
	{
		TestGame.Start();
		Listener ui = new Listener();
		StaticType.UI.AddSubscriber(ui);
		return ui;
	}

	static T Open<T>(PSYWindow window, params object[] args) where T : PSYController => (T) PSYGUI.Show(window, PSYParams.New(args));

	static ARController Box(string child = "")
	{
		Transform main = ((WndMessageBox) PSYGUI.GetWindow(PSYWindow.MessageBox)).main.transform;
		// An empty name returns the controller on the box's main object; otherwise it returns the
		// controller of the named child.
		return (child == "" ? main : main.Find(child)).GetComponent<ARController>();
	}

	static string Text(PSYView view, string widget) => view.GetWidget(widget).Text.text;

	static string BoxText(string widget) => Text(Box().view, widget);

	[Fact]
	public void MessageBox_QuitToHangarTexts_EachButtonSendsItsResult()
	{
		Listener ui = Start();
		WndMessageBox.MB_QuitToHangar();

		Assert.Equal("To the hangar", BoxText("Title"));
		Assert.Equal(new[] { "OK", "Cancel" }, new[] { Text(Box("ButtonAccept").view, "Text"), Text(Box("ButtonCancel").view, "Text") });
		Box("ButtonCancel").view.OnPointerClick();
		// Cancel reports false and accept reports true, each after the box type.
		Assert.Equal(new object[] { MessageBoxType.QuitToHangar, false }, ui.Sent(PSYEvent.MessageBoxResult));
		Box("ButtonAccept").view.OnPointerClick();
		Assert.Equal(new object[] { MessageBoxType.QuitToHangar, true }, ui.Sent(PSYEvent.MessageBoxResult));
	}

	[Fact]
	public void MessageBox_UnitSellAndLoyaltyLayouts_SilverAndGold()
	{
		Start();
		Currency price = new Currency();
		price.Add(new CurrencyValue(CurrencyType.Silver, 1500));
		price.Add(new CurrencyValue(CurrencyType.Gold, 5));
		// Opened by event rather than by Show. The Currency carries two values, which fill two
		// price widgets.
		PSYGUI.Event(PSYEvent.MessageBox, PSYParams.New(MessageBoxType.UnitSell, "T", "M", "OK", "No", price));

		Assert.Equal(new Vector2(700, 550), Box().Rect.sizeDelta);
		Assert.True(Box("UnitItem").view.isOpened);
		// Sale prices get a plus sign and a space as the thousands separator, so 1500 shows as "+1
		// 500".
		Assert.Equal(new[] { "+1 500", "+5" }, new[] { BoxText("PriceValue_1"), BoxText("PriceValue_2") });

		Sprite medal = ARGUETools.LoadSprite("Medal");
		// A Loyalty box takes a sprite before its price and shows it in the Image widget.
		PSYGUI.Event(PSYEvent.MessageBox, PSYParams.New(MessageBoxType.Loyalty, "T", "M", "OK", "No", medal, new CurrencyValue(CurrencyType.Gold, 10)));
		Assert.Same(medal, Box().view.GetWidget("Image").Image.sprite);
		Assert.Equal("+10", BoxText("PriceValue_1"));
	}

	[Fact]
	public void MessageBox_ThreeStringsAcceptAlone_ZeroPriceNoPrefix()
	{
		Start();
		// With three strings the next item is the price, so there is no cancel text.
		PSYGUI.Show(PSYWindow.MessageBox, PSYParams.New(MessageBoxType.UnitMax, "T", "M", "OK", new CurrencyValue(CurrencyType.Silver, 0)));

		Assert.False(Box("ButtonCancel").gameObject.activeSelf);
		// The lone accept button also answers Esc.
		Assert.Contains(ButtonKey.Esc, Box("ButtonAccept").gamePadHotKeys);
		// A zero price shows "0" without the plus sign, and the price widget sits at x 30.
		Assert.Equal("0", BoxText("PriceValue_1"));
		Assert.Equal(30f, Box().view.GetWidget("PriceValue_1").Rect.anchoredPosition.x);
	}

	[Theory]
	[InlineData(CurrencyType.Silver, DonationType.Silver)]
	[InlineData(CurrencyType.Gold, DonationType.Gold)]
	public void MessageBox_NotEnoughMoneyAcceptNamesTheCurrency(CurrencyType type, DonationType donation)
	{
		Listener ui = Start();
		// The store opens the box itself. Accepting adds the DonationType that matches the missing
		// currency to the result.
		StaticType.Store.Instance<IStore>().NotEnoughMoney(new CurrencyValue(type, 180));

		Assert.Equal("180", BoxText("PriceValue_1"));
		Box("ButtonAccept").view.OnPointerClick();
		Assert.Equal(new object[] { MessageBoxType.NotEnoughMoney, true, donation }, ui.Sent(PSYEvent.MessageBoxResult));
	}

	[Fact]
	public void Notification_SplitsLongMessage_OneButton_ClickSendsAndHides()
	{
		Listener ui = Start();
		// The message is 175 'a's, then " camouflage ", then 60 'b's. The split falls at the space
		// after the first run, so Message1 holds the 'a's and Message2 starts at "camouflage" with
		// the space dropped.
		Content note = new Content { Message = new string('a', 175) + " camouflage " + new string('b', 60), Buttons = new[] { "OK" } };
		WndNotification wnd = Open<WndNotification>(PSYWindow.Notification, note);

		Assert.Equal(new[] { new string('a', 175), "camouflage " + new string('b', 60) }, new[] { Text(wnd.main.view, "Message1"), Text(wnd.main.view, "Message2") });
		// The second line adds 40 to the base height of 320.
		Assert.Equal(320 + 40f, wnd.main.Rect.sizeDelta.y);
		// With a single button, the cancel button is hidden by zero scale rather than deactivated.
		Assert.Equal(Vector3.zero, wnd.main.transform.Find("ButtonCancel").localScale);
		wnd.main.transform.Find("ButtonAccept").GetComponent<PSYView>().OnPointerClick();
		// The result carries the clicked button's index, 0, and the same content object, and then
		// the window closes.
		Assert.Equal(new object[] { 0, note }, ui.Sent(PSYEvent.NotificationResult));
		Assert.Null(PSYGUI.GetWindow(PSYWindow.Notification));
	}

	[Fact]
	public void Notification_AMessageThatFits()
	{
		Start();
		WndNotification wnd = Open<WndNotification>(PSYWindow.Notification, new Content { Message = "Short", Buttons = new[] { "OK", "No" } });

		Assert.Equal("Short", Text(wnd.main.view, "Message1"));
		Assert.Equal(320f, wnd.main.Rect.sizeDelta.y);
	}

	[Fact]
	public void NotificationMini_AboveHangar_FitsWiderText_HidesAfter4s()
	{
		Start();
		WndNotificationMini mini = Open<WndNotificationMini>(PSYWindow.NotificationMini, new UINotificationMini("Reward", "You got 500 silver"));

		// The mini notification is placed right above the Hangar window among its siblings.
		Assert.Equal(PSYGUI.GetWindowSiblingIndex(PSYWindow.Hangar) + 1, mini.transform.GetSiblingIndex());
		// Its width grows by 140 beyond 180 to fit the longer text.
		Assert.Equal(new Vector2(180 + 140, 120), mini.Rect.sizeDelta);
		// It is still shown at about 3.8 seconds and gone by 4.2.
		TestGame.Seconds(3.8f);
		Assert.NotNull(PSYGUI.GetWindow(PSYWindow.NotificationMini));
		TestGame.Seconds(0.4f);
		Assert.Null(PSYGUI.GetWindow(PSYWindow.NotificationMini));
	}

	[Fact]
	public void NotificationPointer_Wraps_PointsAtTarget_HidesAfter4s()
	{
		Start();
		WndNotificationPointer pointer = Open<WndNotificationPointer>(PSYWindow.NotificationPointer, new UINotificationPointer(new string('x', 80), NPointerType.Chat));

		// Eighty characters make the pointer 740 wide; the short "Gear" text below gives 80.
		Assert.Equal(740f, pointer.Rect.sizeDelta.x);
		Assert.True(pointer.view.GetWidget("ArrowR").gameObject.activeSelf);
		// For Chat the right arrow shows, with the widget 50 units left of the chat button. For
		// Gear the bottom arrow shows, 80 units above equip group 3.
		Assert.Equal(PSYGUI.GetController(PSYItem.ButtonChat, -1).transform.position + new Vector3(-50, 0), pointer.transform.Find("Widget").position);
		TestGame.Seconds(4.2f);
		Assert.Null(PSYGUI.GetWindow(PSYWindow.NotificationPointer));

		pointer = Open<WndNotificationPointer>(PSYWindow.NotificationPointer, new UINotificationPointer("Gear", NPointerType.Gear));
		Assert.Equal(80f, pointer.Rect.sizeDelta.x);
		Assert.True(pointer.view.GetWidget("ArrowB").gameObject.activeSelf);
		Assert.Equal(PSYGUI.GetController(PSYItem.EquipGroup, 3).transform.position + new Vector3(0, 80), pointer.transform.Find("Widget").position);
	}

	[Fact]
	public void MonthBonus_DaysToTheLastRow_Locks_CurrentThenSelectedDay()
	{
		Start();
		WndMonthBonus wnd = Open<WndMonthBonus>(PSYWindow.MonthBonus, new UIMonthAwards());
		PSYView[] days = wnd.grid.GetComponentsInChildren<PSYView>();

		Assert.Equal(30, days.Length);
		// Day index 5 lands at (310, -140) and index 29, on the last row, at (310, -560).
		Assert.Equal(new Vector3(310, -140), days[5].transform.localPosition);
		Assert.Equal(new Vector3(310, -560), days[29].transform.localPosition);
		// Day index 8 carries the window's lock sprite, while index 2 has no icon.
		Assert.Same(wnd.iconLock, days[8].GetWidget("Icon").Image.sprite);
		Assert.Null(days[2].GetWidget("Icon").Image.sprite);
		// The panel first shows Day 7. After two frames, selecting index 2 switches it to Day 3.
		Assert.Equal("Day 7", Text(wnd.panel.view, "Title"));
		TestGame.Frames(2);
		days[2].OnSelect();
		Assert.Equal("Day 3", Text(wnd.panel.view, "Title"));
	}

	[Fact]
	public void Module_Bars_ButtonByStatus_Buy_DeliveryCountdown()
	{
		Listener ui = Start();
		UnitModule gun = new UnitModule(ModuleType.Gun, 10, 3, Status.Unlocked, new CurrencyValue(CurrencyType.Silver, 500), 60);
		// ARGUEStatic.UnitModules feeds the Module window when the Upgrades page is laid out.
		// Index 0 is the gun at status Unlocked, 1 an installed engine, and 2 a turret in progress
		// whose last argument is 60.5.
		ARGUEStatic.UnitModules = new IUIModule[] { gun, new UnitModule(ModuleType.Engine, 5, 4, Status.Installed, gun.price, 60), new UnitModule(ModuleType.Turret, 10, 3, Status.InProgress, gun.price, 60.5f) };
		ARGUEManager.Layout(ARPage.Upgrades);
		WndModule wnd = (WndModule) PSYGUI.GetWindow(PSYWindow.Module);
		Image[] bars = wnd.level.GetComponentsInChildren<Image>();
		PSYView button = wnd.button.view;

		// There is one bar per level up to 10, each 44 by 20.
		Assert.Equal(10, bars.Length);
		Assert.Equal(new Vector2(44, 20), bars[0].rectTransform.sizeDelta);
		// With the gun at level 3, bar index 3 has the current colour, index 4 the next colour and
		// index 5 the default.
		Assert.Equal(new[] { wnd.colorCurrent, wnd.colorNext, wnd.colorDefault }, new[] { bars[3].color, bars[4].color, bars[5].color });
		Assert.Equal(new[] { "Buy", "500" }, new[] { Text(button, "Text"), Text(button, "Value") });
		button.OnPointerDown();
		// Pressing Buy sends the selected module's type.
		Assert.Equal(new object[] { ModuleType.Gun }, ui.Sent(PSYEvent.BuyModule));

		gun.level = 4;
		// After the level rises to 4, ModuleBought repaints the bars, so index 4 takes the current
		// colour.
		PSYGUI.Event(PSYEvent.ModuleBought, null);
		Assert.Equal(wnd.colorCurrent, bars[4].color);

		PSYGUI.Event(PSYEvent.ModuleTypeSelected, PSYTools.ToParam(2));
		Assert.Equal("Delivery", Text(button, "Text"));
		TestGame.Seconds(10f);
		// With 10 of 60.5 seconds gone, 50.5 remain, shown as "50s". The fill is 10 / 60.5, about
		// 0.165.
		Assert.Equal("50s", Text(button, "Time"));
		Assert.Equal(10 / 60.5f, button.GetWidget("Background").Fill, 2);
		PSYGUI.Event(PSYEvent.ModuleTypeSelected, PSYTools.ToParam(0));
		// The gun's 60 shows as "1m".
		Assert.Equal("1m", Text(button, "Time"));

		PSYGUI.Event(PSYEvent.ModuleTypeSelected, PSYTools.ToParam(1));
		Assert.Equal("Fully upgraded", Text(button, "Value"));
		button.OnPointerDown();
		// On the engine, which shows Fully upgraded, pressing sends nothing, so only the first
		// BuyModule exists.
		Assert.Single(ui.Of(PSYEvent.BuyModule));
	}

	[Fact]
	public void OurGames_ItemPerGame_ClickRequestsAndGoesToHangar()
	{
		Listener ui = Start();
		ARGUEManager.Layout(ARPage.OurGames);
		PSYView[] items = GameItems();

		Assert.Equal(3, items.Length);
		// The first game shows a checker instead of a value; the third shows 5 000 with a space
		// separator.
		Assert.True(items[0].GetWidget("Checker").gameObject.activeSelf);
		Assert.False(items[0].GetWidget("Value").gameObject.activeSelf);
		Assert.Equal("5 000", Text(items[2], "Value"));
		items[1].OnPointerClick();
		// A click sends the game's index, returns to the Hangar page and closes the list.
		Assert.Equal(new object[] { PlayerActionRequest.OurGame, 1 }, ui.Sent(PSYEvent.PlayerRequest));
		Assert.Equal(ARPage.Hangar, ARGUEManager.Page);
		Assert.Null(PSYGUI.GetWindow(PSYWindow.OurGames));
	}

	[Fact]
	public void OurGames_ANullGameKeepsItsSlot()
	{
		Listener ui = Start();
		// Nulling the middle game still leaves three items, and clicking the third reports index
		// 2, so indices follow positions in Games.
		StaticType.GamesContainer.Instance<IGamesContainer>().Games[1] = null;
		ARGUEManager.Layout(ARPage.OurGames);
		PSYView[] items = GameItems();

		Assert.Equal(3, items.Length);
		items[2].OnPointerClick();
		Assert.Equal(new object[] { PlayerActionRequest.OurGame, 2 }, ui.Sent(PSYEvent.PlayerRequest));
	}

	[Fact]
	public void PopupPlayer_TwoButtonsByMouse_FriendAndStatsRequests()
	{
		Listener ui = Start();
		Screen.width = 1280;
		Screen.height = 720;
		// Screen size and mouse position are set only while the popup opens, and the popup's
		// position is derived from them. They are set back to 1920 by 1080 afterwards.
		Input.mousePosition = new Vector3(100, 100);
		WndPopupPlayer popup = Open<WndPopupPlayer>(PSYWindow.PopupPlayer, new Content { ID = 42, IsFriend = true });
		// Only views with index 100 or more are the action buttons.
		PSYView[] buttons = popup.GetComponentsInChildren<PSYView>().Where(v => v.index >= 100).ToArray();
		Screen.width = 1920;
		Screen.height = 1080;

		Assert.Equal(new Vector2(-490, -408), popup.Rect.anchoredPosition);
		// The two buttons sit symmetrically at y 61 and -61.
		Assert.Equal(new[] { 61f, -61f }, buttons.Select(b => b.transform.localPosition.y));
		// For a friend, the first button offers removal on the red background.
		Assert.Equal("Remove friend", Text(buttons[0], "Text"));
		Assert.Equal("Sprites/ButtonRed", buttons[0].GetWidget("Background").Image.sprite.name);
		buttons[0].OnPointerClick();
		Assert.Equal(new object[] { 42, PlayerActionRequest.RemoveFriend }, ui.Sent(PSYEvent.PlayerRequest));
		buttons[1].OnPointerClick();
		// The stats button sends a DataRequest straight through, not wrapped in a UIEvent, so it
		// is read with Got.Last.
		Assert.Equal(new object[] { Message.DataRequest, DataType.UI, DataKey.PlayerStat, 42 }, ui.Got.Last());
	}
}
