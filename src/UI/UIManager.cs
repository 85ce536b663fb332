using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR
{
	/*=================================
	 * UI manager (StaticType.UI): between the windows and the game
	 *================================*/
	public class UIManager : SenderService, ISubscriber
	{
		/// <summary> The open windows; they are this object's children. </summary>
		internal readonly Dictionary<PSYWindow, PSYController> Windows = new Dictionary<PSYWindow, PSYController>();

		/// <summary> While locked, the windows take no pointer. </summary>
		public bool Locked { get; private set; }

		public override StaticType StaticType
		{
			get
			{
				return StaticType.UI;
			}
		}

		#region ISubscriber implementation
		/// <summary>
		/// The game asks for a page (LayoutRequest) or locks and unlocks the UI (LockUI).
		/// </summary>
		public void Reaction(Message message, params object[] parameters)
		{
			switch (message)
			{
				case Message.LayoutRequest:
					ARGUEManager.Layout(parameters.Get<ARPage>(0), parameters.Get<PSYParams>(0));
					break;

				case Message.LockUI:
					Locked = parameters.Get<bool>(0);
					break;
			}
		}
		#endregion

		/// <summary>
		/// A window's event goes to the game as Message.UIEvent(e, param); a UI sound request plays
		/// the sound.
		/// </summary>
		internal void OnUIEvent(PSYEvent e, PSYParams param)
		{
			if (e == PSYEvent.SoundRequestUI)
			{
				ISounds sounds = StaticType.Sounds.Instance<ISounds>();

				if (sounds != null)
				{
					sounds.Play(param.Int, Vector3.zero, null, false);
				}
			}

			Event(Message.UIEvent, e, param);
		}

		#region MonoBehaviour
		protected override void Awake()
		{
			base.Awake();
			DontDestroyOnLoad(this);
		}
		#endregion
	}
}
