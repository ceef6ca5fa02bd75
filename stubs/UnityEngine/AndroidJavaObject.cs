// Stand-in for Unity's AndroidJavaObject: no Java here; logs each call as "[android] method(args)" and answers 0, "" or default unless answers holds one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject
	{
		// Answers by method (or field) name, set by a test.
		public static Dictionary<string, object> answers = new Dictionary<string, object>();

		public AndroidJavaObject(string className, params object[] args) { }

		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }

		static T Answer<T>(string name, object[] args)
		{
			Debug.Log("[android] " + name + "(" + string.Join(", ", args) + ")");
			object answer;
			if (answers.TryGetValue(name, out answer))
				return answer is T ? (T)answer : (T)Convert.ChangeType(answer, typeof(T));
			if (typeof(T) == typeof(string)) return (T)(object)"";
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T))) return (T)(object)new AndroidJavaObject(name);
			return default(T);
		}
	}
}
