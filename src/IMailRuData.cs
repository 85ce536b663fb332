/*
 * Exposes read-only app ID, user name, user ID and token strings, plus the static, sender and
 * subscriber roles.
 */
namespace RENRELOR {
	public interface IMailRuData : IStatic, ISender, ISubscriber {
		string AppID { get; }

		string UserName { get; }

		string UserID { get; }

		string Token { get; }
	}
}
