// Stand-in for Unity's Network: only its clock (seconds since start).
namespace UnityEngine
{
	public static class Network
	{
		public static double time { get { return Time.realtimeSinceStartup; } }
	}
}
