// Stand-in for Unity's Debug: log lines go to Engine.Log.
namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Log("Error: " + message); }
	}
}
