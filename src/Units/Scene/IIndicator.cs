using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// Something shown on the battle map.
	/// </summary>
	public interface IIndicator
	{
		TypeMapIndicator CurrentTypeMapIndicator { get; }

		bool IsHidden { get; }

		bool IsMine { get; }

		Vector3 Position { get; }
	}
}
