// Stand-in for Unity's AudioClip: a silent placeholder known by its name, one second long.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length = 1f;

		public AudioClip() { }
		public AudioClip(string name) { this.name = name; }
	}
}
