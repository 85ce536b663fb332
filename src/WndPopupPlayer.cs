/*
 * Builds a player popup with one button per configured entry and places it near the mouse, kept
 * inside the screen. Setup stores the player info and the position, Init creates the buttons and
 * reads that info, and clicks are routed by button index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR {
	public class WndPopupPlayer : ARController {
		[SerializeField] private ARController popupButtonPrefab;
		[SerializeField] private Sprite redButton;
		[SerializeField] private List<ChatButton> popupButtons;

		private IUIPlayerInfo info;

		/// <summary>
		/// Init reads info, which only Setup assigns, so info must be set before Init runs.
		/// </summary>
		protected override void Init() {
			ARController item = null;
			for (int i = 0; i < popupButtons.Count; i++) {
				item = (ARController)AddChild(popupButtonPrefab);

				// Passing the reversed index count-i-1 gives the first button the slot the helper
				// returns for the last index.
				item.Rect.anchoredPosition = new Vector2(0, PSYTools.GetCenteredItemsPosition(popupButtons.Count, popupButtons.Count - i - 1, 122f));

				// Indexes start at 100 so OnChildClick can tell these buttons apart; the first
				// button gets 100 and the second 101.
				item.view.index = 100 + i;

				item.view.SetWidget("Text", popupButtons[i].key);
				item.view.SetWidget("Background", popupButtons[i].sprite);
				item.view.Open(false);

				// Only the first button changes with friend state: its text picks add or remove,
				// and a friend gets the red background.
				switch (i) {
					case 0:
						item.view.SetWidget("Text", !info.IsFriend ? "UI_AddFriend" : "UI_RemoveFriend");

						if (info.IsFriend) {
							item.view.SetWidget("Background", redButton);
							break;
						}

						break;
					case 1:
						break;
				}
			}

			Rect.sizeDelta = new Vector2(440f, 264f);
		}

		public override void Setup(PSYParams param) {
			info = param.Get<IUIPlayerInfo>(0, null, true);

			Vector2 pos = Input.mousePosition * PSYGUI.ResolutionScale - new Vector3(PSYGUI.ResolutionParameters.ActiveWidth/2, PSYGUI.ResolutionParameters.ActiveHeight/2, 0);
			pos += new Vector2(320, -100);

			// The limits keep the 440 by 264 popup on screen; with an ActiveWidth of 1920, x stays
			// between -740 and 740, so a scaled mouse x of 1500 becomes 540, then 860, then 740.
			pos = new Vector2(Mathf.Clamp(pos.x, -PSYGUI.ResolutionParameters.ActiveWidth / 2 + Rect.sizeDelta.x / 2, PSYGUI.ResolutionParameters.ActiveWidth / 2 - 220), Mathf.Clamp(pos.y, -PSYGUI.ResolutionParameters.ActiveHeight / 2 + Rect.sizeDelta.y / 2, PSYGUI.ResolutionParameters.ActiveHeight / 2 - 132));

			Rect.anchoredPosition = pos;
		}

		protected override void OnChildClick(PSYViewEventArgs e) {
			// Index 100 sends an add or remove friend request depending on the current friend
			// state, and 101 asks for the player's stats.
			switch (e.index) {
				case 100:
					PSYGUI.Event(PSYEvent.PlayerRequest, PSYParams.New(info.ID, !info.IsFriend ? PlayerActionRequest.AddFriend : PlayerActionRequest.RemoveFriend));

					break;
				case 101:
					ARGUETools.DataRequest(DataType.UI, DataKey.PlayerStat, info.ID);

					break;
			}
		}

		[System.Serializable]
		public class ChatButton {
			public Sprite sprite;
			public string key = string.Empty;
		}
	}
}
