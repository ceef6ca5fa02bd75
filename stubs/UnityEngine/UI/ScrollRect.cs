// Stand-in for Unity's UI ScrollRect: scrolls nothing; keeps its normalized scroll position.
namespace UnityEngine.UI
{
	public class ScrollRect : MonoBehaviour
	{
		public Vector2 normalizedPosition;

		public float horizontalNormalizedPosition { get { return normalizedPosition.x; } set { normalizedPosition.x = value; } }
		public float verticalNormalizedPosition { get { return normalizedPosition.y; } set { normalizedPosition.y = value; } }
	}
}
