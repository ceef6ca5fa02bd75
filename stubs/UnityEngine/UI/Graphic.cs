// Stand-in for Unity's UI Graphic: the base of Text and Image; draws nothing, keeps its color.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;
	}
}
