// Stand-in for Unity's Light: lights nothing; keeps its settings.
namespace UnityEngine
{
	public class Light : Behaviour
	{
		public float range = 10f;
		public Color color = Color.white;
	}
}
