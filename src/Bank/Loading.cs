using UnityEngine.SceneManagement;

namespace RENRELOR
{
	/// <summary>
	/// The way to the loading scene, which loads the game's data anew.
	/// </summary>
	public static class Loading
	{
		public const string SceneName = "Loading";

		public static void GoToLoadingScene()
		{
			SceneManager.LoadScene(SceneName);
		}
	}
}
