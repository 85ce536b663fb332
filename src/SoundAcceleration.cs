/*
 * Selects all, positive or negative acceleration as a three-way sign filter.
 */
namespace RENRELOR {
	public enum SoundAcceleration {
		All,
		Positive,
		Negative
	}
}
