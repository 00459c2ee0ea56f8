// Stand-in for the engine's UI and scene loading (UnityEngine.UI, UnityEngine.SceneManagement):
// nothing is drawn; the text-mode player prints what these hold.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = string.Empty;
	}

	public class Image : Behaviour
	{
		public Sprite sprite;
	}

	public class Button : Behaviour
	{
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>
		/// After this frame the scene's objects go and the named scene is built.
		/// </summary>
		public static void LoadScene(string sceneName)
		{
			Engine.pendingScene = sceneName;
		}
	}
}
