/*
 * Displays one unit module: its title, image, a row of level bars coloured by progress, and a buy
 * button whose look follows the module status. It starts with the first entry of
 * ARGUEStatic.UnitModules, switches on ModuleTypeSelected and refreshes after ModuleBought. Once a
 * second it updates the countdown and fill while a delivery is in progress. Pressing the button
 * raises BuyModule with the module type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRELOR
{
	public class WndModule : ARController
	{
		public ARController level;
		public GameObject barPrefab;
		public ARController button;
		public ARController panel;
		List<Image> bars = new List<Image> ();
		/// <summary>
		/// Level count the bars were last built for. It starts at 0, so the first UpdateUI builds
		/// them.
		/// </summary>
		int lastBarsCount;
		int spacing;
		int barWidth;
		IUIModule module;
		public int maxBarSize = 48;
		public int maxBarSpacing = 12;
		public Color colorCurrent = Color.white;
		public Color colorNext = Color.white;
		public Color colorDefault = Color.white;
		
		PSYWidget buttonIcon, buttonValue;
		
		
		
		protected override void Init ()
		{
			// Cached for the ShowPriceInfo calls in UpdateButton.
			buttonIcon = button.view.GetWidget("Icon");
			buttonValue = button.view.GetWidget("Value");
			
			module = ARGUEStatic.UnitModules [0];
			
			UpdateUI ();
			
			// Turns on UpdateEventHandler ticks.
			EnableUpdate (true);
			
		}
		
		public override void PSYEventHandler (PSYEvent e, PSYParams param)
		{
			switch (e)
			{
			case PSYEvent.ModuleBought:
				if (sound != -1) 
					PSYGUI.Event (PSYEvent.SoundRequestUI, PSYTools.ToParam(sound));
				UpdateUI ();
				break;
				
			case PSYEvent.ModuleTypeSelected:
				// param.Int is used as an index into ARGUEStatic.UnitModules.
				module = ARGUEStatic.UnitModules [param.Int];
				UpdateUI ();
				break;
			}
		}
		
		protected override void OnChildMouseDown (PSYViewEventArgs e)
		{
			// Only a mouse-down on a Button child raises BuyModule.
			if (e.item != PSYItem.Button)
				return;
				
			PSYGUI.Event (PSYEvent.BuyModule, PSYParams.New (module.Type));
		}
		
		protected override void UpdateEventHandler (PSYUpdateType type)
		{
			if (type != PSYUpdateType.Sec1)
				return;
			
			// The per-second refresh only touches the button while a delivery runs. The fill is 1
			// minus the progress percent, so it shrinks as delivery advances.
			if (module.Status == Status.InProgress)
			{
				button.view.SetWidget ("Time", PSYTools.GetTimeString((int)module.ProgressTime.Current, 2, true, true, false, true, false));
				button.view.SetWidget ("Background", 1.0f - module.ProgressTime.Percent);
			}
		}
		
		void ReInitBars ()
		{
			// Bars are rebuilt only when the level count changes.
			if (lastBarsCount == module.LevelsAmount)
				return;
				
			for (int i = 0; i < bars.Count; i++)
			{
				Destroy (bars [i].gameObject);
			}
			bars.Clear ();
			
			lastBarsCount = module.LevelsAmount;
			int width = (int)panel.GetComponent<RectTransform> ().sizeDelta.x;
			
			// The panel width is split into 5n+3 units: each bar takes 4 units and a gap 1, with 2
			// units before the first bar. For example, width 640 and 5 levels gives 640/28 = 22 by
			// integer division, capped to spacing 12 and bar width 48. The bars then sit at x 24,
			// 84, 144, 204 and 264.
			spacing = Mathf.Min (maxBarSpacing, width / (5 * module.LevelsAmount + 3));
			barWidth = Mathf.Min (maxBarSize, spacing * 4);
			
			GameObject go = null;
			
			for (int i = 0; i < module.LevelsAmount; i++)
			{
				go = Instantiate (barPrefab);
				go.name = "Bar_" + i;
				go.GetComponent<RectTransform> ().sizeDelta = new Vector2(barWidth, 20.0f);
				go.transform.SetParent (level.transform);
				go.transform.localScale = Vector3.one;
				// Positions are local to the level transform, with y fixed at -20.
				go.transform.localPosition = new Vector3 (spacing * 2 + i * (barWidth + spacing), -20.0f, 0);
				bars.Add (go.GetComponent<Image> ());
			}
		}
		
		void UpdateUI ()
		{
			ReInitBars ();

			panel.view.SetWidget ("Title", "UI_ModuleName_" + module.Name);
			panel.view.SetWidget ("Image", ARGUETools.LoadSprite ("Modules/Q2", "Module_" + module.Name));

			// Bars up to and including the current level get colorCurrent, the next one gets
			// colorNext and the rest get colorDefault. For example, level 1 of 5 gives current 2,
			// so bars 0-1 are current, bar 2 is next and bars 3-4 are default.
			int current = (int)module.CurrentLevel.Current + 1;
			
			for (int i = 0; i < current; i++)
				bars [i].color = colorCurrent;
				
			if (current < bars.Count) 
				bars [current].color = colorNext;
			
			for (int i = current + 1; i < module.LevelsAmount; i++)
				bars [i].color = colorDefault;

			UpdateButton ();
		}
		
		void UpdateButton ()
		{			
			switch (module.Status)
			{
			case Status.InProgress:
				button.view.Enable (false);
				button.view.SetWidget ("Text", "UI_Delivery");
				button.view.SetWidget ("Value", PSYGUI.Localize("UI_Quicken") + " " + ARGUETools.CurrencyFormat (module.CurrentPrice.Amount));
				button.view.SetWidget ("Icon", ARGUETools.GetPriceIcon(module.CurrentPrice.Type));
				break;
				
			case Status.Unlocked:
				button.view.Enable (false);
				button.view.SetWidget ("Time", string.Empty);
				button.view.SetWidget ("Text", "UI_Buy");
				ARGUETools.ShowPriceInfo(buttonIcon, buttonValue, module.CurrentPrice, string.Empty);
				break;
				
			// Installed shows the UI_UpgradedMax label with an empty icon and zeroes Open
			// animation keys 3 to 5.
			case Status.Installed:
				button.view.SetWidget ("Text", string.Empty);
				button.view.SetWidget ("Time", string.Empty);
				ARGUETools.ShowPriceInfo(buttonIcon, buttonValue, ARGUETools.EmptySprite, "UI_UpgradedMax");
				button.view.Disable(false);
				button.view.SetAnimationValue(PSYAnimationEvent.Open, 3, Vector4.zero);
				button.view.SetAnimationValue(PSYAnimationEvent.Open, 4, Vector4.zero);
				button.view.SetAnimationValue(PSYAnimationEvent.Open, 5, Vector4.zero);
				break;
			}
			
			// Runs after the switch and rewrites Time, so the Unlocked case also ends up showing a
			// countdown. Only Installed keeps Time empty, and the background is full unless a
			// delivery is in progress.
			button.view.SetWidget ("Time", module.Status != Status.Installed ? PSYTools.GetTimeString((int)module.ProgressTime.Current, 2, true, true, false, true, false) : string.Empty);
			button.view.SetWidget ("Background", module.Status != Status.InProgress ? 1.0f : 1.0f - module.ProgressTime.Percent);
		}		
	}
}
