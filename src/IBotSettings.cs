/*
 * Read-only tuning values for bot behaviour: waypoint clearing, stop distances to other vehicles,
 * stuck detection, path update periods, revenge delays and chance, bonus seeking radius, one-shot
 * target checks and target timing delays. Most come as min and max pairs, and the interface also
 * takes on the static, sender and subscriber roles.
 */
namespace RENRELOR {
	public interface IBotSettings : IStatic, ISender, ISubscriber {
		float ClearWaypointDistance { get; }

		float MinStopDistanceToOtherVehicles { get; }

		float MaxStopDistanceToOtherVehicles { get; }

		float MinTimeToStuck { get; }

		float MaxTimeToStuck { get; }

		float MinPathUpdatePeriod { get; }

		float MaxPathUpdatePeriod { get; }

		float StuckSqrMagnitude { get; }

		float StuckMinSqrDistance { get; }

		float MinRevengeDelay { get; }

		float MaxRevengeDelay { get; }

		float BonusSeekingRadius { get; }

		float TargetBotRevengeChance { get; }

		float OneShotTargetCheckDistance { get; }

		float OneShotTargetCheckSqrDistance { get; }

		float BroForgivenessTimeout { get; }

		float SetTargetPreferenceDelay { get; }

		float UpdateClosestsVehiclesDelay { get; }
	}
}
