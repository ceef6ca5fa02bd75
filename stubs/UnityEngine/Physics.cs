// Stand-in for Unity's Physics: raycasts and sphere overlaps against box colliders by layer mask, and the step that moves bodies and reports overlaps.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Every collider is tested as the axis-aligned box from GetBox, and the collider list is
	/// rebuilt only when Engine.version changes. Cast keeps the nearest hit, and OverlapSphere
	/// measures from the box point closest to the centre. Simulate moves bodies, then compares this
	/// step's box overlaps with the last step's to send Enter and Exit messages. Unlike Unity, no
	/// Stay messages are sent and overlapping bodies are not pushed apart.
	/// </summary>
	public static class Physics
	{
		public const int IgnoreRaycastLayer = 1 << 2;
		public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;
		public const int AllLayers = -1;

		static List<Collider> colliders = new List<Collider>();
		static List<Rigidbody> bodies = new List<Rigidbody>();
		static int cachedVersion = -1;
		static Dictionary<long, Collider[]> contacts = new Dictionary<long, Collider[]>();

		static void Gather()
		{
			if (cachedVersion == Engine.version) return;
			colliders.Clear();
			bodies.Clear();
			foreach (GameObject g in Engine.objects)
			{
				if (g.destroyed) continue;
				foreach (Component c in g.components)
				{
					if (c is Collider) colliders.Add((Collider)c);
					else if (c is Rigidbody) bodies.Add((Rigidbody)c);
				}
			}
			cachedVersion = Engine.version;
		}

		internal static void Reset()
		{
			contacts.Clear();
			cachedVersion = -1;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			RaycastHit hit;
			return Cast(origin, direction, out hit, maxDistance, layerMask, true, null);
		}
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
		{
			return Cast(origin, direction, out hitInfo, maxDistance, layerMask, true, null);
		}

		static bool Under(Transform t, Transform root)
		{
			for (; (object)t != null; t = t.parent) if (t == root) return true;
			return false;
		}

		// Nearest hit; a ray starting inside a box misses it, except for wheels (exclude set), which touch at distance 0.
		internal static bool Cast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance, int layerMask, bool triggers, Transform exclude)
		{
			hit = new RaycastHit();
			Vector3 dir = direction.normalized;
			if (dir.sqrMagnitude == 0f) return false;
			Gather();
			bool found = false;
			float best = maxDistance;
			foreach (Collider c in colliders)
			{
				if (!c.usable || (layerMask & (1 << c.gameObject.layer)) == 0 || (c.isTrigger && !triggers)) continue;
				if (exclude != null && Under(c.transform, exclude)) continue;
				float d;
				Vector3 n;
				bool inside;
				if (!c.Cast(origin, dir, best, out d, out n, out inside) || (inside && exclude == null)) continue;
				if (found && d >= best) continue;
				best = d;
				found = true;
				hit = new RaycastHit { point = origin + dir * d, normal = n, distance = d, collider = c };
			}
			return found;
		}

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = AllLayers)
		{
			Gather();
			List<Collider> found = new List<Collider>();
			foreach (Collider c in colliders)
			{
				Vector3 min, max;
				if (!c.usable || (layerMask & (1 << c.gameObject.layer)) == 0 || !c.GetBox(out min, out max)) continue;
				if ((Vector3.Max(min, Vector3.Min(max, position)) - position).sqrMagnitude <= radius * radius) found.Add(c);
			}
			return found.ToArray();
		}

		// One physics step: bodies move by their velocity, then boxes of different bodies that start or stop overlapping are reported.
		internal static void Simulate(float dt)
		{
			Gather();
			foreach (Rigidbody rb in bodies.ToArray()) if (rb.live && !rb.destroyed && !rb.isKinematic) rb.Integrate(dt);
			List<Collider> live = new List<Collider>();
			List<Vector3> mins = new List<Vector3>(), maxs = new List<Vector3>();
			List<Rigidbody> owners = new List<Rigidbody>();
			List<Transform> roots = new List<Transform>();
			foreach (Collider c in colliders)
			{
				Vector3 min, max;
				if (!c.usable || !c.GetBox(out min, out max)) continue;
				live.Add(c);
				mins.Add(min);
				maxs.Add(max);
				owners.Add(c.attachedRigidbody);
				roots.Add(c.transform.root);
			}
			Dictionary<long, Collider[]> now = new Dictionary<long, Collider[]>();
			List<Collider[]> enters = new List<Collider[]>(), exits = new List<Collider[]>();
			for (int i = 0; i < live.Count; i++)
			{
				if (owners[i] == null) continue;
				for (int j = 0; j < live.Count; j++)
				{
					// A pair needs only one body, and that body may be kinematic, so a kinematic
					// body meeting a static collider reports collisions, which Unity does not.
					if (j == i || (owners[j] != null && j < i) || (object)owners[i] == owners[j]) continue;
					if ((object)roots[i] == roots[j]) continue;
					Vector3 a0 = mins[i], a1 = maxs[i], b0 = mins[j], b1 = maxs[j];
					if (a0.x >= b1.x || b0.x >= a1.x || a0.y >= b1.y || b0.y >= a1.y || a0.z >= b1.z || b0.z >= a1.z) continue;
					Collider[] pair = { live[i], live[j] };
					long key = Key(pair[0], pair[1]);
					now[key] = pair;
					if (!contacts.ContainsKey(key)) enters.Add(pair);
				}
			}
			foreach (KeyValuePair<long, Collider[]> kv in contacts)
				if (!now.ContainsKey(kv.Key) && kv.Value[0].usable && kv.Value[1].usable) exits.Add(kv.Value);
			contacts = now;
			foreach (Collider[] p in enters) Report(p[0], p[1], true);
			foreach (Collider[] p in exits) Report(p[0], p[1], false);
		}

		static long Key(Collider a, Collider b)
		{
			long x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? (x << 32) ^ (uint)y : (y << 32) ^ (uint)x;
		}

		static void Report(Collider a, Collider b, bool enter)
		{
			if (a.isTrigger || b.isTrigger)
			{
				string m = enter ? "OnTriggerEnter" : "OnTriggerExit";
				SendBoth(a, m, b);
				SendBoth(b, m, a);
			}
			else
			{
				string m = enter ? "OnCollisionEnter" : "OnCollisionExit";
				SendBoth(a, m, MakeCollision(a, b));
				SendBoth(b, m, MakeCollision(b, a));
			}
		}

		// To the collider's object and, when it differs, to its body's object.
		static void SendBoth(Collider c, string message, object arg)
		{
			if (c.destroyed) return;
			GameObject g = c.gameObject;
			Engine.SendToObject(g, message, arg);
			Rigidbody rb = c.attachedRigidbody;
			if (rb != null && rb.gameObject != g) Engine.SendToObject(rb.gameObject, message, arg);
		}

		// One contact at the middle of the overlap; its normal, along the axis of least overlap, points from other toward self.
		static Collision MakeCollision(Collider self, Collider other)
		{
			Vector3 s0, s1, o0, o1;
			self.GetBox(out s0, out s1);
			other.GetBox(out o0, out o1);
			Vector3 lo = Vector3.Max(s0, o0), hi = Vector3.Min(s1, o1), depth = hi - lo;
			int axis = depth.x <= depth.y && depth.x <= depth.z ? 0 : depth.y <= depth.z ? 1 : 2;
			Vector3 normal = Vector3.zero;
			normal[axis] = (s0[axis] + s1[axis]) >= (o0[axis] + o1[axis]) ? 1f : -1f;
			Rigidbody rs = self.attachedRigidbody, ro = other.attachedRigidbody;
			Vector3 vs = rs != null ? rs.velocity : Vector3.zero, vo = ro != null ? ro.velocity : Vector3.zero;
			return new Collision
			{
				relativeVelocity = vo - vs,
				collider = other,
				rigidbody = ro,
				contacts = new ContactPoint[] { new ContactPoint { point = (lo + hi) * 0.5f, normal = normal, thisCollider = self, otherCollider = other } }
			};
		}
	}
}
