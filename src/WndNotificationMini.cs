/*
 * Shows a small toast with two text lines and an image, placed just above the Hangar window in
 * sibling order. It is sized to its wider line and hides itself four seconds after its open
 * animation ends. UINotificationMini is a plain holder for that content.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace RENRELOR
{
	public class WndNotificationMini : ARController
	{
		
		IUINotificationMini content;

		#region Inherited
		protected override void OnSetup (PSYParams param)
		{
			content = param.Get<IUINotificationMini>();
		}
		
		
		protected override void Init ()
		{
			transform.SetSiblingIndex(PSYGUI.GetWindowSiblingIndex(PSYWindow.Hangar) + 1);

			view.SetWidget ("Text1", content.Text1);
			view.SetWidget ("Text2", content.Text2);
			view.SetWidget ("Image", content.Sprite);
			
			// Layout is forced so the text rects hold their new sizes. The width becomes the wider
			// line plus 140, so lines of 200 and 260 give 400.
			Canvas.ForceUpdateCanvases();
			
			float w;
			Vector2 p = view.GetWidget ("Text1").Rect.sizeDelta;
			
			w = Mathf.Max (p.x, view.GetWidget ("Text2").Rect.sizeDelta.x);
			
			Rect.sizeDelta = new Vector2 (w + 140, 120);
		}
		
		protected override void OnViewAnimationCompleted (PSYController cont, PSYAnimationEvent e)
		{
			switch (e)
			{
			case PSYAnimationEvent.Open:
				// Starts the four-second hide timer once the Open animation finishes.
				DelayedFunction(4.0f, () => PSYGUI.Hide(PSYWindow.NotificationMini));
				break;
			}
		}
		
		#endregion
	}
	
	public class UINotificationMini : IUINotificationMini {
		
		public UINotificationMini(string text1, string text2)
		{
			Text1 = text1;
			Text2 = text2;
		}
		
		

		public string Text1 
		{get; set;}
		
		public string Text2 
		{get; set;}

		public Sprite Sprite {
			get;
			set;
		}
	}
}
