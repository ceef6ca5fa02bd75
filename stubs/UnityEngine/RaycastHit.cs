// Stand-in for Unity's RaycastHit: what a ray met; transform is the hit body's (or else the collider's).
namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		public Collider collider;

		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform
		{
			get
			{
				Rigidbody rb = rigidbody;
				return rb != null ? rb.transform : collider != null ? collider.transform : null;
			}
		}
	}
}
