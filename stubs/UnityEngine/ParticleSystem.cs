// Stand-in for Unity's ParticleSystem: shows no particles; keeps its settings.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startLifetime = 5f;
	}
}
