// Stand-in for Unity's WheelHit: where a wheel touches the ground (no slip here).
namespace UnityEngine
{
	public struct WheelHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float force;
		public Collider collider;
	}
}
