// Stand-in for Unity's Material: keeps the colors and floats set on it by property name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Dictionary<string, float> floats = new Dictionary<string, float>();
		internal Renderer owner;

		/// <summary>
		/// Unity's Material has no parameterless constructor; here one makes a material whose
		/// _Color is white.
		/// </summary>
		public Material() { name = "Material"; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			name = source.name.EndsWith(" (Instance)") ? source.name : source.name + " (Instance)";
			colors = new Dictionary<string, Color>(source.colors);
			floats = new Dictionary<string, float>(source.floats);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public void SetColor(string propertyName, Color color) { colors[propertyName] = color; }
		public Color GetColor(string propertyName) { Color c; return colors.TryGetValue(propertyName, out c) ? c : Color.clear; }
		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float f; return floats.TryGetValue(propertyName, out f) ? f : 0f; }
	}
}
