// Stands in for Photon PUN classic (global namespace): PhotonStream, an ordered write/read stream of one view's values; PhotonMessageInfo; PhotonNetwork.GetPing, a setting the host sets.
using System.Collections.Generic;

/// <summary>
/// One view's values in order: a writing stream collects what SendNext gives, a reading stream
/// hands them back in the same order.
/// </summary>
public class PhotonStream
{
	private readonly List<object> data;

	public int currentItem;

	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		data = incomingData == null ? new List<object>() : new List<object>(incomingData);
	}

	public bool isWriting { get; private set; }

	public int Count
	{
		get { return data.Count; }
	}

	public void SendNext(object obj)
	{
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		return data[currentItem++];
	}

	/// <summary>
	/// What was written, as the message other players receive.
	/// </summary>
	public object[] ToArray()
	{
		return data.ToArray();
	}
}

public struct PhotonMessageInfo
{
}

public static class PhotonNetwork
{
	/// <summary>
	/// Round trip in milliseconds that GetPing reports.
	/// </summary>
	public static int Ping;

	public static int GetPing()
	{
		return Ping;
	}
}
