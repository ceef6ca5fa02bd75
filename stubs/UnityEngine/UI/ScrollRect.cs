// Stand-in for Unity's UI ScrollRect: scrolls nothing; keeps its normalized scroll position.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public Vector2 normalizedPosition;

	}
}
