// Stand-in for Unity's LayerMask: a bit mask of layers; the layer names are the game's project settings in one table.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = new string[32];
		int mask;

		static LayerMask()
		{
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			string[] user = { "lowDistanceObj", "player", "roadMarker", "sideBarrier", "vehicle" };
			for (int i = 0; i < user.Length; i++) names[8 + i] = user[i];
		}

		public int value { get { return mask; } set { mask = value; } }
		public static implicit operator int(LayerMask m) { return m.mask; }
		public static implicit operator LayerMask(int m) { return new LayerMask { mask = m }; }

		public static int NameToLayer(string layerName) { return System.Array.IndexOf(names, layerName); }
	}
}
