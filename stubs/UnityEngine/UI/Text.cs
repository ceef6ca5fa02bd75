// Stand-in for Unity's UI Text: shows nothing; keeps its text and style.
namespace UnityEngine.UI
{
	public class Text : Graphic
	{
		public string text = "";
	}
}
