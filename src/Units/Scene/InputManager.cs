using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The input service: each frame it sends the engine's Vertical and Horizontal axes as
	/// Message.Axis (Axis, float).
	/// </summary>
	public class InputManager : SenderService
	{
		public override StaticType StaticType
		{
			get { return StaticType.Input; }
		}

		#region Unity Methods

		private void Update()
		{
			Event(Message.Axis, Axis.Vertical, Input.GetAxis("Vertical"));
			Event(Message.Axis, Axis.Horizontal, Input.GetAxis("Horizontal"));
		}

		#endregion
	}
}
