using RENRELOR;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the Unity player does: a fresh engine, the GameManager object, then frames.
/// </summary>
public static class TestGame
{
	public static GameManager Start()
	{
		PlayerLoop.Reset();
		StaticContainer.Clear();
		GameData.ServerDataReceived = false;

		GameManager game = new GameObject("GameManager").AddComponent<GameManager>();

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
