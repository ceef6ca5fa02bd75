// Stand-in for Unity's Texture: a blank image placeholder with a size.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}
}
