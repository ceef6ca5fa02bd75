// Stand-in for Unity's UI Selectable: the base of the controls; keeps interactable.
namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}
}
