// Stand-in for Unity's Animator: animates nothing; keeps its parameters (a copy made by Instantiate starts without them, as in Unity) and the last state played.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public float speed = 1f;
		public string playedState;
		Parameters parameters;

		class Parameters
		{
			public Animator owner;
			public Dictionary<string, object> values = new Dictionary<string, object>();
		}

		// Parameter values by name: bools, floats, ints, and set triggers (as true).
		public Dictionary<string, object> values
		{
			get
			{
				if (parameters == null || (object)parameters.owner != this) parameters = new Parameters { owner = this };
				return parameters.values;
			}
		}

		public void SetBool(string name, bool value) { values[name] = value; }
		public bool GetBool(string name) { object v; return values.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { object v; return values.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public void Play(string stateName) { playedState = stateName; }
	}
}
