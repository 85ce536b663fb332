using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Turns a vehicle's turret (local yaw) and cannon (local pitch).
	/// </summary>
	public interface ITurretController
	{
		Transform Turret { get; }

		Transform Cannon { get; }

		void SetTurretAngle(float angle);

		void SetTurretAngle(float deltaTime, float correction, float angle);

		void SetCannonAngle(float angle);

		void SetCannonAngle(float deltaTime, float correction, float angle);

		void ResetTurret();
	}
}
