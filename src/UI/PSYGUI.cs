using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.Json;
using UnityEngine;

// The tests open the month bonus with the sample month (UIMonthAwards), which is internal.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Game.Tests")]

namespace RENRELOR
{
	/*=================================
	 * The windows: shows and hides them, hands them the UI events
	 *================================*/
	public static class PSYGUI
	{
		static Dictionary<string, string> texts;

		#region Properties
		static UIManager Manager
		{
			get
			{
				return StaticContainer.Get<UIManager>(StaticType.UI);
			}
		}

		/// <summary> True while the game keeps the UI locked (Message.LockUI). </summary>
		public static bool Locked
		{
			get
			{
				UIManager manager = Manager;

				return manager && manager.Locked;
			}
		}

		/// <summary> UI units per screen pixel. </summary>
		public static float ResolutionScale
		{
			get
			{
				return (float) PSYResolutionParameters.ReferenceHeight / Screen.height;
			}
		}

		public static PSYResolutionParameters ResolutionParameters
		{
			get
			{
				return new PSYResolutionParameters();
			}
		}
		#endregion

		#region Windows
		/// <summary>
		/// Opens the window (anew when it is open): its controller from the prefab UI/window, or a
		/// blank one, under the UI manager; Setup, Init, then its view opens. Every window hears
		/// WindowOpened.
		/// </summary>
		public static PSYController Show(PSYWindow window, PSYParams param = null)
		{
			UIManager manager = Manager;

			if (!manager)
			{
				Debug.LogError("PSYGUI: no UI manager to show " + window);
				return null;
			}

			Hide(window);

			GameObject prefab = Resources.Load<GameObject>("UI/" + window);
			GameObject go;

			if (prefab)
			{
				go = (GameObject) UnityEngine.Object.Instantiate(prefab, manager.transform);
				go.name = window.ToString();
			}
			else
			{
				go = new GameObject(window.ToString());
				go.transform.SetParent(manager.transform);
				go.AddComponent<ARController>();
			}

			PSYController controller = go.GetComponent<PSYController>();
			manager.Windows[window] = controller;
			controller.Open(param ?? PSYParams.New());

			Event(PSYEvent.WindowOpened, PSYTools.ToParam(window));

			return controller;
		}

		public static void Hide(PSYWindow window)
		{
			PSYController controller = GetWindow(window);

			if (controller)
			{
				Manager.Windows.Remove(window);
				UnityEngine.Object.Destroy(controller.gameObject);
			}
		}

		/// <summary> The open window's controller, or null. </summary>
		public static PSYController GetWindow(PSYWindow window)
		{
			UIManager manager = Manager;
			PSYController controller;

			return manager && manager.Windows.TryGetValue(window, out controller) && controller ? controller : null;
		}

		/// <summary>
		/// The window's place among the windows (later ones are drawn above), -1 when it is closed.
		/// </summary>
		public static int GetWindowSiblingIndex(PSYWindow window)
		{
			PSYController controller = GetWindow(window);

			return controller ? controller.transform.GetSiblingIndex() : -1;
		}

		/// <summary>
		/// The first controller of the open windows whose view is that item, with that index (any
		/// when index is negative).
		/// </summary>
		public static PSYController GetController(PSYItem item, int index)
		{
			UIManager manager = Manager;

			if (!manager)
			{
				return null;
			}

			foreach (PSYController window in manager.Windows.Values)
			{
				foreach (PSYController controller in window.GetComponentsInChildren<PSYController>(true))
				{
					if (controller.view.item == item && (index < 0 || controller.view.index == index))
					{
						return controller;
					}
				}
			}

			return null;
		}
		#endregion

		#region Events
		/// <summary>
		/// MessageBox opens the message box; each open window, then the UI manager, gets the event.
		/// </summary>
		public static void Event(PSYEvent e, PSYParams param)
		{
			if (e == PSYEvent.MessageBox)
			{
				Show(PSYWindow.MessageBox, param);
			}

			UIManager manager = Manager;

			if (!manager)
			{
				return;
			}

			foreach (PSYController window in new List<PSYController>(manager.Windows.Values))
			{
				if (window)
				{
					window.PSYEventHandler(e, param);
				}
			}

			manager.OnUIEvent(e, param);
		}
		#endregion

		#region Localization
		/// <summary>
		/// The text of a key from Resources/Localization.json; an unknown key shows as itself.
		/// </summary>
		public static string Localize(string key)
		{
			if (texts == null)
			{
				string path = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.json");
				texts = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
			}

			string text;

			return key != null && texts.TryGetValue(key, out text) ? text : key;
		}
		#endregion
	}

	/// <summary>
	/// The UI's size in its own units: 1080 high, as wide as the screen's shape gives.
	/// </summary>
	public class PSYResolutionParameters
	{
		public const int ReferenceHeight = 1080;

		public int ActiveWidth
		{
			get
			{
				return (int) Math.Round(Screen.width * PSYGUI.ResolutionScale);
			}
		}

		public int ActiveHeight
		{
			get
			{
				return ReferenceHeight;
			}
		}
	}

	public static class PSYTools
	{
		static readonly System.Random random = new System.Random();

		public static PSYParams ToParam(object value)
		{
			return PSYParams.New(value);
		}

		/// <summary> 0 to max - 1. </summary>
		public static int GetRandom(int max)
		{
			return random.Next(max);
		}

		/// <summary>
		/// The time as its largest parts units (at most parts of them, zero parts left out), each
		/// with its letter: "1h 5m", "50s". A unit turned off folds into the next smaller one; pad
		/// writes two digits.
		/// </summary>
		public static string GetTimeString(int seconds, int parts, bool hours, bool minutes, bool days, bool secs, bool pad)
		{
			int[] sizes = { 86400, 3600, 60, 1 };
			bool[] shown = { days, hours, minutes, secs };
			string[] letters = { "d", "h", "m", "s" };
			StringBuilder text = new StringBuilder();
			int left = Math.Max(0, seconds);

			for (int i = 0; i < sizes.Length && parts > 0; i++)
			{
				if (!shown[i])
				{
					continue;
				}

				int value = left / sizes[i];
				left -= value * sizes[i];

				if (value > 0 || (i == sizes.Length - 1 && text.Length == 0))
				{
					text.Append(text.Length > 0 ? " " : string.Empty).Append(pad ? value.ToString("00") : value.ToString()).Append(letters[i]);
					parts--;
				}
				else if (text.Length > 0)
				{
					parts--;
				}
			}

			return text.ToString();
		}

		/// <summary>
		/// The position of item index among count items spacing apart, centred on 0.
		/// </summary>
		public static float GetCenteredItemsPosition(int count, int index, float spacing)
		{
			return (index - (count - 1) / 2f) * spacing;
		}
	}
}
