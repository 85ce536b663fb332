/*
 * Shows an IUINotification with a title, image, a message split over two text widgets, and one or
 * two buttons. Any button click raises NotificationResult with the button index and the
 * notification, then hides the window. Init does nothing if OnSetup gave no content.
 */
using UnityEngine;
using UnityEngine.UI;


namespace RENRELOR
{
	/*=================================
	 * Window Notification Class
	 *================================*/
	public class WndNotification: ARController
	{
		[SerializeField]
		public ARController main;
		
		[SerializeField]
		ARController buttonAccept, buttonCancel;
		
		[SerializeField]
		RectTransform contentRect;
		
	
		IUINotification content;
		
		#region Inherited
		protected override void OnSetup (PSYParams param)
		{
			content = param.Get<IUINotification>();
		}
		protected override void Init ()
		{
			if (content == null)
				return;

			string message = content.Message;
			
			// Title
			main.view.SetWidget("Title", content.Title);
			
			// Sprite
			main.view.SetWidget ("Image", content.Sprite);
			
			// Message
			main.view.SetWidget("Message1", message);
			// Forces a layout so the cached text generator reports how many characters fit in
			// Message1.
			Canvas.ForceUpdateCanvases();
			
			int length = main.view.GetWidget ("Message1").Text.cachedTextGenerator.characterCountVisible;
			if (length < message.Length)
			{
				// Overflow moves to Message2, and the character at the split point is dropped. For
				// example, 120 characters with 80 visible put 0-79 in Message1 and the text from
				// 81 onward in Message2.
				main.view.SetWidget("Message1", message.Substring(0, length));
				main.view.SetWidget("Message2", message.Substring(length + 1));
			}
			
			// A second layout pass gives Message2's height, and the content height becomes 320
			// plus that height.
			Canvas.ForceUpdateCanvases();

			contentRect.sizeDelta = new Vector2(contentRect.sizeDelta.x, 320 + main.view.GetWidget("Message2").Rect.sizeDelta.y);
			
			// Buttons
			if (content.Buttons.Length > 0)
				buttonAccept.view.SetWidget("Text", content.Buttons[0]);

			if (content.Buttons.Length > 1)
				buttonCancel.view.SetWidget("Text", content.Buttons[1]);
			else {
				// With a single label the cancel button is scaled to zero and accept is moved into
				// its place.
				buttonCancel.Rect.localScale = Vector3.zero;
				buttonAccept.Rect.anchoredPosition = new Vector2(- 30, 80);
			}
			
		}
		
		protected override void OnChildClick (PSYViewEventArgs e)
		{
			if (e.item != PSYItem.Button)
				return;
			
			PSYGUI.Event (PSYEvent.NotificationResult, PSYParams.New(e.index, content));
			PSYGUI.Hide (PSYWindow.Notification);
		}
		#endregion
		
		
	}
}
