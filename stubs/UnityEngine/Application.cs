// Stand-in for Unity's Application: scene loading (at the start of the next Engine.Step), the loaded scene and Quit.
namespace UnityEngine
{
	public static class Application
	{
		public static int loadedLevel { get { return Engine.loadedLevel; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		public static void LoadLevel(int index) { Engine.RequestLoad(index, index.ToString()); }
		public static void LoadLevel(string name) { Engine.RequestLoad(Engine.SceneIndex(name), name); }
		public static void Quit()
		{
			Debug.Log("[application] Quit");
			Engine.quitRequested = true;
		}
	}
}
