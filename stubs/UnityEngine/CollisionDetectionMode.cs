// Stand-in for Unity's CollisionDetectionMode: kept, no effect here.
namespace UnityEngine
{
	public enum CollisionDetectionMode { Discrete, Continuous, ContinuousDynamic }
}
