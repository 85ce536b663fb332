namespace RENRELOR
{
	/// <summary>
	/// How long a buff acts on its unit.
	/// </summary>
	public enum ImpactType
	{
		/// <summary> Stays until it is removed. </summary>
		Permanent,
		/// <summary> Ends after its Duration in seconds. </summary>
		Timer
	}
}
