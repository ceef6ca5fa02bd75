// Stand-in for Unity's Sprite: a blank image placeholder, known by its name.
namespace UnityEngine
{
	public class Sprite : Object
	{
		public Sprite() { }
		public Sprite(string name) { this.name = name; }
	}
}
