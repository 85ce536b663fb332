using RENRELOR;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Unity player does: a fresh engine, the GameManager object, then frames.
/// </summary>
public static class TestGame
{
	/// <param name="server"> Hears the game server stand-in from its first message on. </param>
	public static GameManager Start(ISubscriber server = null)
	{
		PlayerLoop.Reset();
		StaticContainer.Clear();
		GameData.ServerDataReceived = false;

		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();
		StaticType.DataHandler.AddSubscriber(server);

		for (int i = 0; i < 100 && !(GameData.ServerDataReceived && StaticContainer.Profile.Inited); i++)
		{
			Frames(1);
		}

		Frames(2);

		return game;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
		{
			PlayerLoop.Step();
		}
	}

	public static void Seconds(float seconds)
	{
		for (float t = 0f; t < seconds; t += 0.1f)
		{
			PlayerLoop.Step(0.1f);
		}
	}
}
