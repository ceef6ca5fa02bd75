// Stand-in for Unity's YieldInstruction: base of what a coroutine may yield.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
