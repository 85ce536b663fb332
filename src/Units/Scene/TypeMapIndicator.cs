namespace RENRELOR
{
	/// <summary>
	/// How an indicator is drawn on the battle map.
	/// </summary>
	public enum TypeMapIndicator
	{
		Common
	}
}
