/*
 * Critical zone ids: four chassis zones, tower, reloader and engine, with None at -1 so real zones
 * start at 0.
 */
namespace RENRELOR {
	public enum CritZoneType {
		None = -1,
		ChassisFL,
		ChassisFR,
		ChassisRL,
		ChassisRR,
		Tower,
		Reloader,
		Engine
	}
}
