// Stand-in for Unity's WheelCollider: keeps its settings; grounded when a ray straight down of suspensionDistance + radius meets a solid collider of another body.
namespace UnityEngine
{
	public class WheelCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float suspensionDistance = 0.3f;
		public float mass = 20f;
		public JointSpring suspensionSpring = new JointSpring { spring = 35000f, damper = 4500f };
		public WheelFrictionCurve forwardFriction = new WheelFrictionCurve { extremumSlip = 0.4f, extremumValue = 1f, asymptoteSlip = 0.8f, asymptoteValue = 0.5f, stiffness = 1f };
		public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { extremumSlip = 0.2f, extremumValue = 1f, asymptoteSlip = 0.5f, asymptoteValue = 0.75f, stiffness = 1f };

		public bool isGrounded { get { WheelHit hit; return GetGroundHit(out hit); } }

		// Turns per minute from the body's speed at the contact along the wheel's forward axis; 0 in the air.
		public float rpm
		{
			get
			{
				WheelHit hit;
				Rigidbody rb = attachedRigidbody;
				if (rb == null || !GetGroundHit(out hit)) return 0f;
				return Vector3.Dot(rb.GetPointVelocity(hit.point), transform.forward) / (2f * Mathf.PI * radius) * 60f;
			}
		}

		public bool GetGroundHit(out WheelHit hit)
		{
			hit = new WheelHit();
			if (!usable) return false;
			Rigidbody rb = attachedRigidbody;
			RaycastHit rayHit;
			if (!Physics.Cast(transform.TransformPoint(center), Vector3.down, out rayHit, suspensionDistance + radius, Physics.DefaultRaycastLayers, false, rb != null ? rb.transform : transform.root))
				return false;
			hit.point = rayHit.point;
			hit.normal = rayHit.normal;
			hit.collider = rayHit.collider;
			return true;
		}
	}
}
