namespace RENRELOR
{
	/// <summary>
	/// Network events of a battle.
	/// </summary>
	public enum EventId : byte
	{
		/// <summary> Debuff types blocked (flag true) or released (flag false). </summary>
		UseBuffBlocker = 1,
		/// <summary> A buff started: consumable owner, buff id, consumable id, duration. </summary>
		StartBuff = 2
	}

	/// <summary>
	/// What a network event carries: the sending player, the unit owner and the values.
	/// </summary>
	public class EventInfo_U
	{
		public EventInfo_U(int playerId, int[] values, bool flag)
		{
			PlayerId = playerId;
			OwnerId = -1;
			Values = values;
			Flag = flag;
		}

		public EventInfo_U(int playerId, int ownerId, int[] values)
		{
			PlayerId = playerId;
			OwnerId = ownerId;
			Values = values;
		}

		#region Properties

		public int PlayerId { get; private set; }

		/// <summary>
		/// Owner id of the unit the event is about; -1 when it is not about one unit.
		/// </summary>
		public int OwnerId { get; private set; }

		public int[] Values { get; private set; }

		public bool Flag { get; private set; }

		#endregion
	}

	/// <summary>
	/// Sends battle events to the other players over the network.
	/// </summary>
	public static class Dispatcher
	{
		public enum EventTargetType
		{
			ToOthers = (int) ReceiverGroup.Others
		}

		/// <summary>
		/// Raises the event with its id as the event code; playerId is the sender.
		/// </summary>
		public static void Send(EventId id, EventInfo_U info, EventTargetType target, int playerId)
		{
			PhotonEvents.RaiseEvent((byte) id, info, (ReceiverGroup) target, playerId);
		}
	}
}
