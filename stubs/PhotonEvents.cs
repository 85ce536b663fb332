// Stands in for Photon PUN's event channel (PhotonNetwork.RaiseEvent, ReceiverGroup): nothing leaves the process; each raised event is kept in PhotonEvents.Raised, where tests read what went to the other players.
using System.Collections.Generic;

public enum ReceiverGroup
{
	Others
}

public static class PhotonEvents
{
	public class RaisedEvent
	{
		public byte Code;
		public object Content;
		public ReceiverGroup Receivers;
		public int SenderId;
	}

	public static readonly List<RaisedEvent> Raised = new List<RaisedEvent>();

	public static void RaiseEvent(byte eventCode, object eventContent, ReceiverGroup receivers, int senderId)
	{
		Raised.Add(new RaisedEvent { Code = eventCode, Content = eventContent, Receivers = receivers, SenderId = senderId });
	}
}
