// Stand-in for Unity's Touch: one finger on the screen, as the player or a test sets it.
namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public TouchPhase phase;
	}
}
