// Stand-in for Unity's UnityEngine.SceneManagement namespace: the game only imports it, so it holds just the SceneManager class.
namespace UnityEngine.SceneManagement
{
	public static class SceneManager { }
}
