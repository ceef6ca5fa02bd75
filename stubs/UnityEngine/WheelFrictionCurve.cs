// Stand-in for Unity's WheelFrictionCurve: kept, not simulated.
namespace UnityEngine
{
	public struct WheelFrictionCurve
	{
		public float extremumSlip;
		public float extremumValue;
		public float asymptoteSlip;
		public float asymptoteValue;
		public float stiffness;
	}
}
