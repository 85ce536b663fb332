using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// What a child view tells its parent controller: the child's item and index.
	/// </summary>
	public class PSYViewEventArgs
	{
		public int index;
		public PSYItem item;

		public PSYViewEventArgs(PSYItem item, int index)
		{
			this.item = item;
			this.index = index;
		}
	}

	/*=================================
	 * Controller: a window or an item of a window, with its view
	 *================================*/
	public class PSYController : MonoBehaviour
	{
		PSYView ownView;
		Coroutine updater;

		#region Properties
		/// <summary>
		/// The view on this object, added when there is none (also before Awake, on an inactive
		/// object).
		/// </summary>
		public PSYView view
		{
			get
			{
				if (!ownView)
				{
					ownView = GetComponent<PSYView>();
				}

				return ownView ? ownView : ownView = gameObject.AddComponent<PSYView>();
			}
		}

		public RectTransform Rect
		{
			get
			{
				return (RectTransform) transform;
			}
		}

		/// <summary> The nearest controller above this one. </summary>
		public PSYController Parent
		{
			get
			{
				return Above(transform);
			}
		}
		#endregion

		#region Setup
		/// <summary>
		/// Takes the params of a new content, then lets the controller read them.
		/// </summary>
		public virtual void Setup(PSYParams param)
		{
			OnSetup(param);
		}

		protected virtual void OnSetup(PSYParams param)
		{
		}

		/// <summary> Builds the content once Setup has given it. </summary>
		protected virtual void Init()
		{
		}

		/// <summary> Opens a window: Setup, then Init, then its view opens. </summary>
		internal void Open(PSYParams param)
		{
			Setup(param);
			Init();
			view.Open(false);
		}
		#endregion

		#region Events
		public virtual void PSYEventHandler(PSYEvent e, PSYParams param)
		{
		}

		/// <summary> A child's click; a controller that does not take it passes it up. </summary>
		protected virtual void OnChildClick(PSYViewEventArgs e)
		{
			PSYController parent = Parent;

			if (parent)
			{
				parent.OnChildClick(e);
			}
		}

		protected virtual void OnChildMouseDown(PSYViewEventArgs e)
		{
			PSYController parent = Parent;

			if (parent)
			{
				parent.OnChildMouseDown(e);
			}
		}

		protected virtual void OnChildSelect(PSYViewEventArgs e, bool selected)
		{
			PSYController parent = Parent;

			if (parent)
			{
				parent.OnChildSelect(e, selected);
			}
		}

		protected virtual void OnViewAnimationCompleted(PSYController cont, PSYAnimationEvent e)
		{
			PSYController parent = Parent;

			if (parent)
			{
				parent.OnViewAnimationCompleted(cont, e);
			}
		}

		protected virtual void UpdateEventHandler(PSYUpdateType type)
		{
		}

		internal void ChildClick(PSYViewEventArgs e)
		{
			OnChildClick(e);
		}

		internal void ChildMouseDown(PSYViewEventArgs e)
		{
			OnChildMouseDown(e);
		}

		internal void ChildSelect(PSYViewEventArgs e, bool selected)
		{
			OnChildSelect(e, selected);
		}

		internal void AnimationCompleted(PSYAnimationEvent e)
		{
			OnViewAnimationCompleted(this, e);
		}
		#endregion

		#region Children
		/// <summary>
		/// A new item of that kind under parent; its view makes its widgets as they are set.
		/// </summary>
		public PSYController AddChild(PSYItem item, Transform parent)
		{
			GameObject go = new GameObject(item.ToString());
			go.transform.SetParent(parent);

			PSYController child = go.AddComponent<ARController>();
			child.view.item = item;

			return child;
		}

		/// <summary> A copy of prefab under this controller. </summary>
		public PSYController AddChild(ARController prefab)
		{
			GameObject go = (GameObject) Instantiate(prefab.gameObject, transform);
			go.SetActive(true);

			return go.GetComponent<PSYController>();
		}

		public void SetPosition(Vector3 position)
		{
			Rect.anchoredPosition = position;
		}
		#endregion

		#region Timers
		/// <summary> Calls UpdateEventHandler(Sec1) once a second while enabled. </summary>
		public void EnableUpdate(bool enable)
		{
			if (updater != null)
			{
				StopCoroutine(updater);
				updater = null;
			}

			if (enable)
			{
				updater = StartCoroutine(EverySecond());
			}
		}

		public void DelayedFunction(float delay, Action action)
		{
			StartCoroutine(Delayed(delay, action));
		}

		IEnumerator EverySecond()
		{
			while (true)
			{
				yield return new WaitForSeconds(1f);
				UpdateEventHandler(PSYUpdateType.Sec1);
			}
		}

		IEnumerator Delayed(float delay, Action action)
		{
			yield return new WaitForSeconds(delay);
			action();
		}
		#endregion

		internal static PSYController Above(Transform child)
		{
			for (Transform t = child.parent; t != null; t = t.parent)
			{
				PSYController controller = t.GetComponent<PSYController>();

				if (controller)
				{
					return controller;
				}
			}

			return null;
		}
	}

	/*=================================
	 * The game's controller: a UI sound and gamepad hot keys
	 *================================*/
	public class ARController : PSYController
	{
		[SoundMixerSelectorAttribute(SoundMixer.UI)]
		public int sound = -1;

		/// <summary> Keys that click this controller's view while a gamepad is in use. </summary>
		public List<ButtonKey> gamePadHotKeys = new List<ButtonKey>();

		readonly List<ButtonKey> held = new List<ButtonKey>();

		void Update()
		{
			if (!ARGUEManager.IsGamepad)
			{
				return;
			}

			for (int i = 0; i < gamePadHotKeys.Count; i++)
			{
				ButtonKey key = gamePadHotKeys[i];
				bool down = Input.GetAxis(key.ToString()) > 0f;

				if (!down)
				{
					held.Remove(key);
				}
				else if (!held.Contains(key))
				{
					held.Add(key);
					view.OnPointerClick();
				}
			}
		}
	}
}
