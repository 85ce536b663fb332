/*
 * Event kinds for analytics reporting: none, or a purchase.
 */
namespace RENRELOR {
	public enum AnaliticTypeEvent {
		None,
		Purchase
	}
}
