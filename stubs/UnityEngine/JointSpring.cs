// Stand-in for Unity's JointSpring: a wheel's suspension settings, kept, not simulated.
namespace UnityEngine
{
	public struct JointSpring
	{
		public float spring;
		public float damper;
	}
}
