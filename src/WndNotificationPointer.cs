/*
 * Shows a hint bubble placed just above PanelBot in sibling order, widened for long text. Its
 * arrow widget is positioned beside a target control: the chat button, the rating button or an
 * equipment group. It hides itself four seconds after its open animation ends.
 * UINotificationPointer holds the text and the target type.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace RENRELOR
{
	public class WndNotificationPointer : ARController
	{
		[SerializeField]
		RectTransform widget;
		
		IUINotificationPointer content;
		#region Inherited
		protected override void OnSetup (PSYParams param)
		{
			content = param.Get<IUINotificationPointer>();
		}
		
		protected override void Init ()
		{
			transform.SetSiblingIndex(PSYGUI.GetWindowSiblingIndex(PSYWindow.PanelBot) + 1);
			
			view.SetWidget ("Text", content.Text);
			
			// Text longer than 70 characters gets a 700-wide layout element.
			if (content.Text.Length > 70)
			{
				view.GetWidget ("Text").Transform.GetComponent<LayoutElement> ().minWidth = 700;
				view.GetWidget ("Text").Transform.GetComponent<LayoutElement> ().preferredWidth = 700;
			}
			
			
			Canvas.ForceUpdateCanvases();
				
			// The window width is the text width plus 40, and Open animation key 1 gets that width
			// with height 180.
			Rect.sizeDelta	= new Vector2(view.GetWidget("Text").Rect.sizeDelta.x + 40, Rect.sizeDelta.y);
			
			
			view.SetAnimationValue(PSYAnimationEvent.Open, 1.0f, new Vector4(Rect.sizeDelta.x, 180));
			
			switch (content.Type)
			{
			case NPointerType.Chat:
				// The widget is parented to the target so its anchors and offset apply to that
				// control. SetParent keeps world position by default, so moving it back under this
				// window keeps the spot. Chat puts its right edge 50 left of the button's
				// left-middle and shows the right arrow.
				widget.SetParent (PSYGUI.GetController(PSYItem.ButtonChat, -1).transform);
				widget.anchorMin = new Vector2(0.0f, 0.5f);
				widget.anchorMax = new Vector2(0.0f, 0.5f);
				widget.pivot	 = new Vector2(1.0f, 0.5f);
				widget.anchoredPosition = new Vector2(-50.0f, 0.0f);
				widget.SetParent (transform);
				view.EnableWidget ("ArrowR", true);
				break;
			
			case NPointerType.Rating:
				// Mirror of the chat case: 50 right of the rating button's right-middle, with the
				// left arrow shown.
				widget.SetParent 	 (PSYGUI.GetController(PSYItem.ButtonRating, -1).transform);
				widget.anchorMin 	 = new Vector2(1.0f, 0.5f);
				widget.anchorMax 	 = new Vector2(1.0f, 0.5f);
				widget.pivot	 	 = new Vector2(0.0f, 0.5f);
				widget.anchoredPosition = new Vector2(50.0f, 0.0f);
				widget.SetParent     (transform);
				view.EnableWidget ("ArrowL", true);
				break;
				
			case NPointerType.Decal:
			case NPointerType.Gear:
			case NPointerType.Camouflage:
			case NPointerType.Ammunition:
			case NPointerType.Equipment:
				
				// Group index: Decal and Camouflage use 0, Equipment 1, Ammunition 2 and Gear 3.
				// The widget sits 80 above the group's top centre with the bottom arrow.
				int index = 0;
				
				switch (content.Type)
				{
				case NPointerType.Equipment: index = 1; break;
				case NPointerType.Ammunition: index = 2; break;
				case NPointerType.Gear: index = 3; break;
				}
				widget.SetParent 	 (PSYGUI.GetController(PSYItem.EquipGroup, index).transform);
				widget.anchorMin 	 = new Vector2(0.5f, 1.0f);
				widget.anchorMax 	 = new Vector2(0.5f, 1.0f);
				widget.pivot	 	 = new Vector2(0.5f, 0.0f);
				widget.anchoredPosition = new Vector2(0.0f, 80.0f);
				widget.SetParent     (transform);
				view.EnableWidget ("ArrowB", true);
				break;
			}
		}
		
		protected override void OnViewAnimationCompleted (PSYController cont, PSYAnimationEvent e)
		{
			switch (e)
			{
			case PSYAnimationEvent.Open:
				DelayedFunction(4.0f, () => PSYGUI.Hide(PSYWindow.NotificationPointer));
				break;
			}
		}
		
		#endregion
	}
	
	public class UINotificationPointer : IUINotificationPointer {
		
		public UINotificationPointer(string text, NPointerType type)
		{
			Text = text;
			Type = type;
		}

		public string Text 
		{get; set;}
		
		public Sprite Sprite {
			get;
			set;
		}

		public NPointerType Type {
			get;
			set;
		}
	}
}
