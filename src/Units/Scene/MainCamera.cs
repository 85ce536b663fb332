using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// The scene's camera service: holds the Camera and keeps it on the unit it follows.
	/// </summary>
	public class MainCamera : StaticService, IMainCamera
	{
		#region Fields

		[SerializeField]
		private Camera camera;

		private Transform target;

		#endregion

		#region Properties

		public override StaticType StaticType
		{
			get { return StaticType.MainCamera; }
		}

		public Camera Camera
		{
			get { return camera; }
		}

		#endregion

		#region IMainCamera implementation

		/// <summary>
		/// Units are components, so the camera follows the unit's transform.
		/// </summary>
		public void SetTarget(IUnitBehaviour target)
		{
			this.target = ((Component)target).transform;
		}

		#endregion

		#region Unity Methods

		private void LateUpdate()
		{
			// After the units have moved, the camera takes the target's position.
			if (target != null)
			{
				camera.transform.position = target.position;
			}
		}

		#endregion
	}
}
