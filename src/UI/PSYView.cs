using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace RENRELOR
{
	/*=================================
	 * View: the look of a controller, made of named widgets
	 *================================*/
	public class PSYView : MonoBehaviour
	{
		public int index;
		public PSYItem item;
		public bool clickOnStart;

		readonly Dictionary<PSYAnimationEvent, Dictionary<float, Vector4>> animationValues = new Dictionary<PSYAnimationEvent, Dictionary<float, Vector4>>();

		#region Properties
		public bool isOpened { get; private set; }

		/// <summary> False after Disable: the view takes no pointer. </summary>
		public bool Interactable { get; private set; } = true;

		PSYController Controller
		{
			get
			{
				return GetComponent<PSYController>();
			}
		}

		PSYViewEventArgs Args
		{
			get
			{
				return new PSYViewEventArgs(item, index);
			}
		}

		/// <summary>
		/// Where a pointer goes: the controller above this view's own, while the UI takes input.
		/// </summary>
		PSYController Receiver
		{
			get
			{
				return Interactable && gameObject.activeInHierarchy && !PSYGUI.Locked ? PSYController.Above(transform) : null;
			}
		}
		#endregion

		#region Widgets
		/// <summary> The child widget of that name, made on first use. </summary>
		public PSYWidget GetWidget(string name)
		{
			Transform child = transform.Find(name);

			if (child == null)
			{
				GameObject go = new GameObject(name);
				go.transform.SetParent(transform);

				return go.AddComponent<PSYWidget>();
			}

			PSYWidget widget = child.GetComponent<PSYWidget>();

			return widget ? widget : child.gameObject.AddComponent<PSYWidget>();
		}

		/// <summary> Sets a widget's text; a localization key shows its text. </summary>
		public void SetWidget(string name, string text)
		{
			GetWidget(name).Text.text = PSYGUI.Localize(text);
		}

		/// <summary> Sets a widget's image; show also turns the widget on. </summary>
		public void SetWidget(string name, Sprite sprite, bool show = false)
		{
			PSYWidget widget = GetWidget(name);
			widget.Image.sprite = sprite;

			if (show)
			{
				widget.gameObject.SetActive(true);
			}
		}

		/// <summary> Sets how much of a widget's image is filled, 0 to 1. </summary>
		public void SetWidget(string name, float value)
		{
			GetWidget(name).Fill = Mathf.Clamp01(value);
		}

		public void SetWidget(string name, Color color)
		{
			GetWidget(name).Image.color = color;
		}

		public void EnableWidget(string name, bool enable = true)
		{
			GetWidget(name).gameObject.SetActive(enable);
		}
		#endregion

		#region States and animations
		public void Open(bool instant)
		{
			gameObject.SetActive(true);
			isOpened = true;
			Play(PSYAnimationEvent.Open, instant);
		}

		public void Enable(bool instant)
		{
			Interactable = true;
			Play(PSYAnimationEvent.Enable, instant);
		}

		public void Disable(bool instant)
		{
			Interactable = false;
			Play(PSYAnimationEvent.Disable, instant);
		}

		public void PlayAnimation(PSYAnimationEvent e)
		{
			Play(e, false);
		}

		/// <summary>
		/// Sets the value of an animation's key; the animation plays to it next time.
		/// </summary>
		public void SetAnimationValue(PSYAnimationEvent e, float key, Vector4 value)
		{
			if (!animationValues.ContainsKey(e))
			{
				animationValues[e] = new Dictionary<float, Vector4>();
			}

			animationValues[e][key] = value;
		}

		/// <summary>
		/// An animation runs for a frame and then tells the controller it completed.
		/// </summary>
		void Play(PSYAnimationEvent e, bool instant)
		{
			if (instant || !gameObject.activeInHierarchy)
			{
				Completed(e);
				return;
			}

			StartCoroutine(Playing(e));
		}

		IEnumerator Playing(PSYAnimationEvent e)
		{
			yield return null;
			Completed(e);
		}

		void Completed(PSYAnimationEvent e)
		{
			PSYController controller = Controller;

			if (controller)
			{
				controller.AnimationCompleted(e);
			}
		}
		#endregion

		#region Pointer (as the event system delivers it)
		public void OnPointerClick()
		{
			PSYController receiver = Receiver;

			if (receiver)
			{
				receiver.ChildClick(Args);
			}
		}

		public void OnPointerDown()
		{
			PSYController receiver = Receiver;

			if (receiver)
			{
				receiver.ChildMouseDown(Args);
			}
		}

		public void OnSelect()
		{
			PSYController receiver = Receiver;

			if (receiver)
			{
				receiver.ChildSelect(Args, true);
			}
		}

		public void OnDeselect()
		{
			PSYController receiver = Receiver;

			if (receiver)
			{
				receiver.ChildSelect(Args, false);
			}
		}
		#endregion

		void Start()
		{
			if (clickOnStart)
			{
				OnSelect();
			}
		}
	}

	/*=================================
	 * Widget: a child of a view with its text, image and rect
	 *================================*/
	public class PSYWidget : MonoBehaviour
	{
		#region Properties
		public Text Text
		{
			get
			{
				Text text = GetComponent<Text>();

				return text ? text : gameObject.AddComponent<Text>();
			}
		}

		public Image Image
		{
			get
			{
				Image image = GetComponent<Image>();

				return image ? image : gameObject.AddComponent<Image>();
			}
		}

		public RectTransform Rect
		{
			get
			{
				return (RectTransform) transform;
			}
		}

		public Transform Transform
		{
			get
			{
				return transform;
			}
		}

		/// <summary> How much of the image is filled, 0 to 1. </summary>
		public float Fill { get; set; } = 1f;
		#endregion

		public void SetSize(Vector2 size)
		{
			Rect.sizeDelta = size;
		}

		public void SetPos(Vector3 pos)
		{
			Rect.anchoredPosition = pos;
		}

		public void SetXPos(float x)
		{
			Rect.anchoredPosition = new Vector2(x, Rect.anchoredPosition.y);
		}

		/// <summary>
		/// Scales the widget; there is no tween, so animated or not it takes the scale at once.
		/// </summary>
		public void SetScale(Vector2 scale, bool animated)
		{
			transform.localScale = new Vector3(scale.x, scale.y, 1f);
		}
	}
}
