// Stand-in for Unity's BoxCollider: a box (center, size) in its transform's space; overlaps use its world axis-aligned bounds.
namespace UnityEngine
{
	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		internal override bool GetBox(out Vector3 min, out Vector3 max)
		{
			Transform t = transform;
			Vector3 c = t.TransformPoint(center), s = t.lossyScale;
			Quaternion q = t.rotation;
			Vector3 h = new Vector3(Mathf.Abs(size.x * s.x), Mathf.Abs(size.y * s.y), Mathf.Abs(size.z * s.z)) * 0.5f;
			Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
			Vector3 e = new Vector3(
				Mathf.Abs(ax.x) * h.x + Mathf.Abs(ay.x) * h.y + Mathf.Abs(az.x) * h.z,
				Mathf.Abs(ax.y) * h.x + Mathf.Abs(ay.y) * h.y + Mathf.Abs(az.y) * h.z,
				Mathf.Abs(ax.z) * h.x + Mathf.Abs(ay.z) * h.y + Mathf.Abs(az.z) * h.z);
			min = c - e;
			max = c + e;
			return true;
		}

		// Slab test in the box's own space; the ray parameter stays in world units.
		internal override bool Cast(Vector3 origin, Vector3 dir, float maxDistance, out float distance, out Vector3 normal, out bool inside)
		{
			Transform t = transform;
			Vector3 o = t.InverseTransformPoint(origin), d = t.InverseTransformPoint(origin + dir) - o;
			distance = 0f;
			normal = t.up;
			inside = false;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity, sign = 0f;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				float lo = center[i] - Mathf.Abs(size[i]) * 0.5f, hi = center[i] + Mathf.Abs(size[i]) * 0.5f;
				if (Mathf.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo || o[i] > hi) return false;
					continue;
				}
				float t1 = (lo - o[i]) / d[i], t2 = (hi - o[i]) / d[i], s = -1f;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1f; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
				if (tmin > tmax) return false;
			}
			if (tmax < 0f || tmin > maxDistance) return false;
			if (tmin < 0f) { inside = true; return true; }
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			distance = tmin;
			normal = t.TransformDirection(n);
			return true;
		}
	}
}
