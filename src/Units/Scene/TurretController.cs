using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Turns the turret about its local y and the cannon about its local x. A vehicle without one
	/// of them leaves that field empty.
	/// </summary>
	public class TurretController : MonoBehaviour, ITurretController
	{
		#region Fields

		[SerializeField]
		private Transform turret;

		[SerializeField]
		private Transform cannon;

		#endregion

		#region ITurretController implementation

		public Transform Turret
		{
			get { return turret; }
		}

		public Transform Cannon
		{
			get { return cannon; }
		}

		public void SetTurretAngle(float angle)
		{
			SetTurretAngle(0f, 1f, angle);
		}

		/// <summary>
		/// Blends from the current angle by the correction fraction (1 sets it at once).
		/// </summary>
		public void SetTurretAngle(float deltaTime, float correction, float angle)
		{
			Turn(turret, Quaternion.Euler(0f, angle, 0f), correction);
		}

		public void SetCannonAngle(float angle)
		{
			SetCannonAngle(0f, 1f, angle);
		}

		public void SetCannonAngle(float deltaTime, float correction, float angle)
		{
			Turn(cannon, Quaternion.Euler(angle, 0f, 0f), correction);
		}

		public void ResetTurret()
		{
			Turn(turret, Quaternion.identity, 1f);
			Turn(cannon, Quaternion.identity, 1f);
		}

		#endregion

		#region Private methods

		private static void Turn(Transform part, Quaternion rotation, float correction)
		{
			if (part != null)
			{
				part.localRotation = Quaternion.Lerp(part.localRotation, rotation, correction);
			}
		}

		#endregion
	}
}
