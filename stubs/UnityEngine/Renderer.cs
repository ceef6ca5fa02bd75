// Stand-in for Unity's Renderer: draws nothing; keeps enabled, its material and its world bounds (set by the player).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		public Bounds bounds;

		// Reading material gives this renderer its own copy of the shared material once, as Unity does.
		public Material material
		{
			get
			{
				if (sharedMaterial == null || (object)sharedMaterial.owner != this)
				{
					sharedMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					sharedMaterial.owner = this;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; }
		}
	}
}
