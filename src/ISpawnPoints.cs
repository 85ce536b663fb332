/*
 * Holds spawn points as a list of transform lists, picks a random point by team id, optionally for
 * a given vehicle or as a forced respawn, and corrects a vehicle's spawn position.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RENRELOR {
	public interface ISpawnPoints : IStatic, ISender, ISubscriber {
		List<List<Transform>> Points { get; set; }

		Vector3 GetCorrectPosition(VehicleController vehicle, Transform targetTransform = null);

		Transform GetRandomPoint(int teamId = 0, bool forcedRespawn = false);

		Transform GetRandomPoint(VehicleController vehicle, int teamId = 0, bool forcedRespawn = false);
	}
}
