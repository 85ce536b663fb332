/*
 * Shows a configurable confirmation dialog. OnSetup reads a MessageBoxType and positional
 * parameters, fills the main view and adds extra layout for some types: title, message, button
 * labels and an optional price. Clicking a button raises a MessageBoxResult event that carries the
 * type and a yes/no flag. For a NotEnoughMoney accept, the currency of the last price shown adds a
 * donation type. The cost field is written during setup and read on click, so setup has to run
 * first. MB_QuitToHangar is a static helper that asks for the dialog through a MessageBox event.
 */
using System;
using UnityEngine;
using UnityEngine.UI;


namespace RENRELOR
{
	/*=================================
	 * Window Message Box Class
	 *================================*/
	public class WndMessageBox: ARController
	{
		/// <summary>
		/// Last CurrencyValue passed to SetPrice. When both silver and gold are shown it ends up
		/// holding gold. OnChildClick reads its Type for NotEnoughMoney.
		/// </summary>
		CurrencyValue cost;
		/// <summary>
		/// Set in OnSetup and echoed back in every MessageBoxResult event.
		/// </summary>
		MessageBoxType type;
		
		[SerializeField]
		public ARController main;
		
		
		[SerializeField]
		ARController buttonAccept, buttonCancel;
		[SoundMixerSelectorAttribute(SoundMixer.UI)]
		public int soundNEM = -1;

		[SerializeField]
		ItemTankTree unitItem;
		[SerializeField]
		ItemUpgrade moduleItem;
		[SerializeField]
		Sprite blueSprite;
		
		
		#region Inherited

		protected override void Init ()
		{
			// Moving the window to the last sibling makes it draw above its siblings.
			// PSYEventHandler repeats this on WindowOpened.
			transform.SetAsLastSibling();
		}
		
		protected override void OnSetup (PSYParams param)
		{
			// Indexes count within each requested type, as MB_QuitToHangar's call shows. There,
			// strings 0 to 3 are the title, text, accept label and cancel label, even though the
			// type comes first.
			type = param.Get<MessageBoxType> (0);
			
			ARController tankItem = unitItem;
			
			switch (type)
			{
			case MessageBoxType.NotEnoughMoney:
			{

				SetCommonInfo (param);

				if (soundNEM != -1)
					PSYGUI.Event (PSYEvent.SoundRequestUI, PSYTools.ToParam(soundNEM));

				break;
			}
			// The unit tree item gets the same parameter list with a true flag appended, and is
			// opened before its Setup runs.
			case MessageBoxType.UnitSell:
			{
				SetCommonInfo (param, "+");

				param.Add (true);
					
				tankItem.view.Open(false);
				tankItem.Setup(param);
					
				// The box is enlarged to 700x550 and its background and message are moved. Open
				// animation keys 7 and 9 are given the same sizes so the opening animation ends on
				// this layout.
				main.Rect.sizeDelta = new Vector2 ( 700.0f, 550.0f);
				main.view.GetWidget("Background").SetSize(new Vector2( .0f, 470.0f));
				main.view.GetWidget("Message").SetPos(new Vector3(30.0f, -300.0f, .0f));
					
				main.view.SetAnimationValue(PSYAnimationEvent.Open, 7.0f, new Vector4(700.0f, 470.0f));
				main.view.SetAnimationValue(PSYAnimationEvent.Open, 9.0f, new Vector4(.0f, -300.0f));
				
				main.view.PlayAnimation(PSYAnimationEvent.Custom1);
				break;
			}
			case MessageBoxType.BuySlot:
			{
				SetCommonInfo(param);
				break;
			}
			case MessageBoxType.Quit:
				SetCommonInfo(param);
				break;
				
			case MessageBoxType.UnitMax:
			{
				SetCommonInfo(param, "+");
				break;
			}
			
			case MessageBoxType.TankBought:
			{
				SetCommonInfo(param);
				break;
			}
			case MessageBoxType.Loyalty:
			{
				SetCommonInfo(param, "+");
				// Loyalty reads the first Sprite parameter into the Image widget.
				main.view.SetWidget("Image", param.Get<Sprite>(0), true);
				main.view.PlayAnimation(PSYAnimationEvent.Custom2);
				break;
			}
			default:
				SetCommonInfo(param);
				break;
			}
			
		}

		/// <summary>
		/// The prefix is drawn before the price, for example "+" for sales and rewards. With fewer
		/// than four strings the box turns into a single-button dialog: accept gets the blue
		/// background and the Esc gamepad hotkey, and cancel is hidden.
		/// </summary>
		void SetCommonInfo (PSYParams param, string prefix = "")
		{
			// Title
			SetTitle(param.Get<string>(0));
			
			// Message
			SetMessage(param.Get<string>(1));
			
			// Accept / Cancel
			if (param.GetList<string> ().Count < 4)
			{
				buttonAccept.view.PlayAnimation(PSYAnimationEvent.Custom1);
				buttonAccept.view.SetAnimationValue(PSYAnimationEvent.Open, 1, new Vector4(0, 70, 0, 0));
				buttonAccept.view.SetWidget ("Background", blueSprite);
				buttonAccept.gamePadHotKeys.Add (ButtonKey.Esc);
				buttonCancel.gameObject.SetActive (false);
			}
			
			buttonAccept.view.SetWidget("Text", param.Get<string>(2));
			buttonCancel.view.SetWidget("Text", param.Get<string>(3)	);

			Currency cur;
			CurrencyValue val;

			// A Currency parameter takes priority over a CurrencyValue. Silver always goes to
			// price slot 1, and gold goes to slot 2 only when its amount is above zero. For
			// example, 500 silver and 20 gold fill both slots and leave cost as gold.
			if ((cur = param.Get<Currency>(0)) != null)
			{
				SetPrice(cost = cur [CurrencyType.Silver], prefix, 1);
				
				if (cur [CurrencyType.Gold].Amount > 0) 
					SetPrice(cost = cur [CurrencyType.Gold], prefix, 2);
			}
			else if ((val = param.Get<CurrencyValue>(0)) != null)
			{
				PSYDebug.Log(PSYDebug.Source.Temp, "CurrencyValue {0}", val.Amount);
				SetPrice(cost = val, prefix, 1);
			}
		}
		
		void SetPrice (CurrencyValue val, string prefix = "", int priceWidgetIndex = 1)
		{
			// Widget names come from the slot index; slot 2 gives PriceValue_2 and PriceType_2.
			var widgetValueLabel = "PriceValue_" + priceWidgetIndex;
			var widgetSpriteLabel = "PriceType_" + priceWidgetIndex;
			
			// A second price shifts slot 1 left to -80 and updates Open animation key 10 to match.
			if (priceWidgetIndex == 2)
			{
				main.view.GetWidget ("PriceValue_1").SetXPos(-80.0f);
				main.view.SetAnimationValue(PSYAnimationEvent.Open, 10,  new Vector4( -110, 200, 0, 0));
			}
			
			cost = val;
			
			// A zero amount drops the prefix and recentres slot 1 at x 30.
			if (val.Amount == 0)
			{
				prefix = string.Empty;
				main.view.GetWidget("PriceValue_1").SetXPos(30.0f);
				main.view.SetAnimationValue(PSYAnimationEvent.Open, 10,  new Vector4( 0, 200, 0, 0));
			}

			
			main.view.EnableWidget (widgetValueLabel, true);
			ARGUETools.ShowPriceInfo(main.view.GetWidget(widgetSpriteLabel), main.view.GetWidget(widgetValueLabel), val, prefix);

		}
		
		void SetMessage (string val) {
			main.view.SetWidget("Message", val);
		}
		
		void SetTitle (string val) {
			main.view.SetWidget("Title", val);
		}
		
		public override void PSYEventHandler (PSYEvent e, PSYParams param)
		{
			switch (e)
			{
			case PSYEvent.WindowOpened:
				transform.SetAsLastSibling ();
				break;
			}
		}
		
		protected override void OnChildClick (PSYViewEventArgs e)
		{
			switch (e.index)
			{
				// Index 1 sends a negative result. Index 2 is accept and sends a positive one.
				case 1: // No
					PSYGUI.Event (PSYEvent.MessageBoxResult, PSYParams.New (type, false));
					break;
					
				case 2:
					PSYParams retVal;
					if (type == MessageBoxType.NotEnoughMoney)
					{
						retVal = PSYParams.New (type, true);
						// Silver and gold add a matching DonationType. Exp instead calls
						// Set(false) on the result.
						switch (cost.Type)
						{
						case CurrencyType.Silver:
							retVal.Add(DonationType.Silver);
							break;
							
						case CurrencyType.Gold:
							retVal.Add(DonationType.Gold);
							break;
							
						case CurrencyType.Exp:
							retVal.Set(false);
							break;
						}
					}
					else retVal = PSYParams.New (type, true);
					
					
					
					PSYGUI.Event (PSYEvent.MessageBoxResult, retVal);
					break;
			}
		}
		
		#endregion

		/// <summary>
		/// The parameter order matches what SetCommonInfo reads: type, title, text, accept, cancel.
		/// Because four strings are given, both buttons stay visible.
		/// </summary>
		public static void MB_QuitToHangar ()
		{
			PSYGUI.Event (PSYEvent.MessageBox, // Show Confirm Message Box
				PSYParams.New			// Params
		              (
					      MessageBoxType.QuitToHangar,
					      "UI_MB_ToHangar_Title",
					      "UI_MB_ToHangar_Text",
					      "UI_OK",
					      "UI_Cancel"
				      )
			     );
		}
	}
}
