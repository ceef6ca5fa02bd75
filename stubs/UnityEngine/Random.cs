// Stand-in for Unity's Random: a seedable generator; int Range excludes max, float Range includes it.
namespace UnityEngine
{
	/// <summary>
	/// The generator is System.Random, so a seed gives a different sequence than Unity's.
	/// </summary>
	public static class Random
	{
		static System.Random rng = new System.Random();

		public static void InitState(int newSeed) { rng = new System.Random(newSeed); }

		public static float value { get { return (float)(rng.Next(0, 16777217) / 16777216.0); } }
		public static int Range(int min, int max) { return max > min ? rng.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int RandomRange(int min, int max) { return Range(min, max); }
		public static float RandomRange(float min, float max) { return Range(min, max); }

		public static Vector3 insideUnitSphere
		{
			get
			{
				Vector3 v;
				do v = new Vector3(Range(-1f, 1f), Range(-1f, 1f), Range(-1f, 1f)); while (v.sqrMagnitude > 1f);
				return v;
			}
		}
	}
}
