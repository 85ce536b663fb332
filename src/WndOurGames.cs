/*
 * Lists games from the GamesContainer as child items, each with an image, a name, and either an
 * installed checker or its reward. Init replaces any games OnSetup received with the container's
 * list. Clicking an item sends a PlayerRequest for OurGame with the item index and switches the
 * layout to Hangar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRELOR
{
	public class WndOurGames : ARController
	{
		public Transform grid;
		public ARController content;
		public ScrollRect scrollRect;
		public ARController scrollBar;
		
		IUIOurGame[] games;
		List<ARController> items = new List<ARController>();
		
		protected override void Init ()
		{
			games = ExtensionMethods.Instance<IGamesContainer>(StaticType.GamesContainer).Games;
			
			for (int i = 0; i < games.Length; i++)
				AddItem(games[i]);
			
			
			// Without a gamepad the joystick frame is hidden by scaling it to zero.
			if (!ARGUEManager.IsGamepad)
			{
				scrollBar.view.GetWidget("JoyFrame").SetScale(Vector2.zero, false);
			}
		}
		
		protected override void OnSetup (PSYParams param)
		{
			games = param.Get<IUIOurGame[]>();
		}
		
		void AddItem (IUIOurGame content)
		{
			ARController item = (ARController) this.content.AddChild(PSYItem.OurGames, grid);
			// The view index is the item's position in the list, which matches its position in
			// games. That is the index OnChildClick sends.
			item.view.index = items.Count;
			
			items.Add(item);
			
			// A null game still takes an item slot, which keeps indexes aligned, but the slot is
			// left blank.
			if (content == null)
				return;
			
			item.view.SetWidget("Image", content.Sprite);
			item.view.SetWidget("Text", content.Name);

			// Installed games show the checker and hide the reward icon and value.
			if (content.Status == Status.Installed)
			{
				item.view.EnableWidget("Checker");
				item.view.EnableWidget("Icon", false);
				item.view.EnableWidget("Value", false);
			}
			else
			{
				item.view.SetWidget("Value", ARGUETools.CurrencyFormat(content.Reward.Amount));
				item.view.SetWidget("Icon", ARGUETools.GetPriceIcon(content.Reward.Type));
			}
			
		}
		
		protected override void OnChildClick (PSYViewEventArgs e)
		{
			PSYGUI.Event(PSYEvent.PlayerRequest, PSYParams.New(PlayerActionRequest.OurGame, e.index)); 
			ARGUEManager.Layout (ARPage.Hangar);
		}
		
		
		
	}
}
