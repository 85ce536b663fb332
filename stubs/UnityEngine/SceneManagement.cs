// Stand-in for Unity's scene loading (UnityEngine.SceneManagement): keeps the scene asked for; there are no scenes to load.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		private static Scene activeScene;

		public static void LoadScene(string sceneName)
		{
			activeScene.name = sceneName;
		}

		public static Scene GetActiveScene()
		{
			return activeScene;
		}
	}
}
