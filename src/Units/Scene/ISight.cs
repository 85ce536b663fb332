namespace RENRELOR
{
	/// <summary>
	/// A unit's aiming sight, found on the unit's own GameObject (UnitBehaviour.Aimer).
	/// </summary>
	public interface ISight
	{
	}
}
