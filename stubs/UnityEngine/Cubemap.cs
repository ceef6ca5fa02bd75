// Stand-in for Unity's Cubemap: a blank placeholder for a baked reflection cube.
namespace UnityEngine
{
	public class Cubemap : Object
	{
	}
}
