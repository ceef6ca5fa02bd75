// Stand-in for Unity's GL: low-level rendering; does nothing.
namespace UnityEngine
{
	public static class GL
	{
		public static void SetRevertBackfacing(bool revertBackFaces) { }
	}
}
