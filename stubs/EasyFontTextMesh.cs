// Stand-in for the asset-store EasyFontTextMesh: a 3D text that shows nothing; keeps its Text and colors.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text = "";
}
