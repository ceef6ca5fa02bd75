// Stand-in for Unity's ContactPoint: one point of a collision; the normal points toward thisCollider.
namespace UnityEngine
{
	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}
}
