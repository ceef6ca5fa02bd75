// Stand-in for Unity's Collider: base of the box and wheel colliders; physics here only knows boxes.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Rigidbody attachedRigidbody { get { return go.GetComponentInParent<Rigidbody>(); } }
		public Bounds bounds
		{
			get
			{
				Vector3 min, max;
				return GetBox(out min, out max) ? new Bounds((min + max) * 0.5f, max - min) : new Bounds(transform.position, Vector3.zero);
			}
		}

		internal bool usable { get { return live && enabled && !destroyed; } }
		// World axis-aligned box around the collider; false for shapes the physics ignores.
		internal virtual bool GetBox(out Vector3 min, out Vector3 max) { min = max = Vector3.zero; return false; }
		// Ray (unit direction) against the shape: distance and normal of the entry point; inside when the ray starts within it.
		internal virtual bool Cast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal, out bool inside)
		{
			distance = 0f;
			normal = Vector3.zero;
			inside = false;
			return false;
		}
	}
}
