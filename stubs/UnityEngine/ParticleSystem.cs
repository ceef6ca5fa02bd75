// Stand-in for Unity's ParticleSystem: shows no particles; keeps its settings, isPlaying and the count of emitted particles.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startLifetime = 5f;
		public Color startColor = Color.white;
		public bool loop = true;
		public bool playOnAwake = true;
		public int emitted;
		bool playing = true;

		public bool isPlaying { get { return playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { }
	}
}
