using System;

namespace RENRELOR
{
	/// <summary>
	/// The player behind a unit.
	/// </summary>
	[Serializable]
	public class TankData
	{
		public int playerId;
	}

	public class GunShellInfo
	{
		public enum ShellType
		{
		}
	}

	public struct AimPointInfo
	{
	}

	public class Consumables
	{
	}

	public class PlayerStat
	{
	}
}
