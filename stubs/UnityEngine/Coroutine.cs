// Stand-in for Unity's Coroutine: the handle StartCoroutine returns; yielding it waits for its end.
namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal bool done;
	}
}
