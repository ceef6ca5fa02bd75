// Stand-in for Unity's UnityAction: the callbacks a UnityEvent calls (no argument or one).
namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
}
