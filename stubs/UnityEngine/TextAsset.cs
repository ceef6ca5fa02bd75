// Stand-in for Unity's TextAsset: the text of a file in the game's Resources folder.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}
}
