using UnityEngine;

namespace RENRELOR
{
	/// <summary>
	/// A scene object the battle tutorial points the player to.
	/// </summary>
	public interface ITutorialTarget
	{
		Transform Root { get; }

		void Complete();
	}
}
