// Stand-in for Unity's Collision: what OnCollisionEnter receives about the other body.
namespace UnityEngine
{
	public class Collision
	{
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts;
		public Collider collider;
		public Rigidbody rigidbody;

		public Transform transform { get { return rigidbody != null ? rigidbody.transform : collider.transform; } }
		public GameObject gameObject { get { return transform.gameObject; } }
	}
}
