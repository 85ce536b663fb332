namespace RENRELOR
{
	/// <summary> What a Message.StoreCallBack is about. </summary>
	public enum StoreItemType
	{
		None,
		Vehicle
	}

	/// <summary> What happened in a Message.StoreCallBack. </summary>
	public enum StoreActionType
	{
		None,
		SuccessBuy
	}
}
