using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Sends the own vehicle's state over the network and moves its remote copies.
	/// </summary>
	public interface ISync
	{
		void Init(ITurretController turretController, Rigidbody rigidbody);

		void OnSerializeView(PhotonStream stream, PhotonMessageInfo info);

		void MoveClone(float deltaTime, bool isExploded);

		void Respawn(Vector3 position, Quaternion rotation, bool restoreLife, bool firstTime);
	}
}
