using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace RENRELOR
{
	/*=================================
	 * Pages: which windows the screen shows
	 *================================*/
	public static class ARGUEManager
	{
		static readonly Dictionary<ARPage, PSYWindow[]> pages = new Dictionary<ARPage, PSYWindow[]>
		{
			{ ARPage.Hangar, new[] { PSYWindow.Hangar, PSYWindow.PanelBot } },
			{ ARPage.Upgrades, new[] { PSYWindow.Hangar, PSYWindow.PanelBot, PSYWindow.Module } },
			{ ARPage.Shop, new[] { PSYWindow.PanelBot, PSYWindow.Shop } },
			{ ARPage.Donation, new[] { PSYWindow.PanelBot, PSYWindow.Donation } },
			{ ARPage.OurGames, new[] { PSYWindow.PanelBot, PSYWindow.OurGames } }
		};

		#region Properties
		public static ARPage Page { get; private set; }

		/// <summary>
		/// True while the player uses a gamepad: hot keys work and gamepad frames show.
		/// </summary>
		public static bool IsGamepad { get; set; }
		#endregion

		/// <summary>
		/// Shows the page: hides the windows of other pages, opens its own that are closed (with
		/// param), keeps the page and tells the UI manager's subscribers with Message.Page.
		/// </summary>
		public static void Layout(ARPage page, PSYParams param = null)
		{
			List<PSYWindow> windows = new List<PSYWindow>(pages[page]);

			foreach (PSYWindow[] other in pages.Values)
			{
				foreach (PSYWindow window in other)
				{
					if (!windows.Contains(window))
					{
						PSYGUI.Hide(window);
					}
				}
			}

			foreach (PSYWindow window in windows)
			{
				if (!PSYGUI.GetWindow(window))
				{
					PSYGUI.Show(window, param);
				}
			}

			Page = page;

			UIManager manager = StaticContainer.Get<UIManager>(StaticType.UI);

			if (manager)
			{
				manager.Event(Message.Page, page, param);
			}
		}
	}

	/// <summary> Data the windows share. </summary>
	public static class ARGUEStatic
	{
		static IUIModule[] unitModules;

		/// <summary>
		/// The selected unit's modules; the shipped set (Resources/UI/Modules) until the game sets
		/// them.
		/// </summary>
		public static IUIModule[] UnitModules
		{
			get
			{
				if (unitModules == null)
				{
					unitModules = Resources.Load<ModuleSet>("UI/Modules").modules;
				}

				return unitModules;
			}
			set
			{
				unitModules = value;
			}
		}
	}

	/*=================================
	 * Helpers of the game's windows
	 *================================*/
	public static class ARGUETools
	{
		#region Sprites
		public static Sprite EmptySprite
		{
			get
			{
				return LoadSprite("Empty");
			}
		}

		public static Sprite LoadSprite(string name)
		{
			return Resources.Load<Sprite>("Sprites/" + name);
		}

		public static Sprite LoadSprite(string atlas, string name)
		{
			return LoadSprite(atlas + "/" + name);
		}

		public static Sprite GetPriceIcon(CurrencyType type)
		{
			return LoadSprite("Icons", "Price_" + type);
		}
		#endregion

		#region Prices
		/// <summary> A whole amount, its thousands apart when grouped: "12 500". </summary>
		public static string CurrencyFormat(float amount, bool grouped = true)
		{
			return Mathf.Round(amount).ToString(grouped ? "#,0" : "0", CultureInfo.InvariantCulture).Replace(',', ' ');
		}

		/// <summary> The currency's icon, and the amount after prefix. </summary>
		public static void ShowPriceInfo(PSYWidget icon, PSYWidget value, CurrencyValue price, string prefix)
		{
			icon.Image.sprite = GetPriceIcon(price.Type);
			value.Text.text = prefix + CurrencyFormat(price.Amount);
		}

		public static void ShowPriceInfo(PSYWidget icon, PSYWidget value, Sprite sprite, string text)
		{
			icon.Image.sprite = sprite;
			value.Text.text = PSYGUI.Localize(text);
		}
		#endregion

		/// <summary>
		/// Asks the game for data: Message.DataRequest(type, key, args...) from the UI manager.
		/// </summary>
		public static void DataRequest(DataType type, DataKey key, params object[] args)
		{
			UIManager manager = StaticContainer.Get<UIManager>(StaticType.UI);
			List<object> parameters = new List<object> { type, key };
			parameters.AddRange(args);

			if (manager)
			{
				manager.Event(Message.DataRequest, parameters.ToArray());
			}
		}
	}
}
