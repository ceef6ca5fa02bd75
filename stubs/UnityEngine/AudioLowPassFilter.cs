// Stand-in for Unity's AudioLowPassFilter: filters nothing; keeps its settings.
namespace UnityEngine
{
	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}
}
