// Stand-in for Unity's AndroidJavaClass: a Java class handle whose static calls log and answer like AndroidJavaObject's.
namespace UnityEngine
{
	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
