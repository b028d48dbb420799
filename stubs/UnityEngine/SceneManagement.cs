// Stand-in for the Unity engine's scene management: LoadScene asks for a switch at the end of the
// frame (StubHost builds the scene), GetActiveScene gives the build index shown.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int _buildIndex;

		public int buildIndex { get { return _buildIndex; } }
	}

	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex)
		{
			StubHost.RequestScene(sceneBuildIndex, 0);
		}

		public static Scene GetActiveScene()
		{
			return new Scene { _buildIndex = StubHost.ActiveScene };
		}
	}
}
