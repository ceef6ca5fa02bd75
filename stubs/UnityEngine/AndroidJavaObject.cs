// Stand-in for Unity's AndroidJavaObject: no Java here; logs each call as "[android] method(args)" and answers 0, "" or default unless answers holds one.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		// Answers by method (or field) name, set by a test.
		public static Dictionary<string, object> answers = new Dictionary<string, object>();
		public string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args) { Answer<object>(methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public void CallStatic(string methodName, params object[] args) { Answer<object>(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(methodName, args); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, new object[0]); }
		public void Dispose() { }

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
