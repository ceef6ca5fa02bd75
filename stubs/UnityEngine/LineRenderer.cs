// Stand-in for Unity's LineRenderer: draws nothing; keeps its points (positions).
using System.Collections.Generic;

namespace UnityEngine
{
	public class LineRenderer : Renderer
	{
		public List<Vector3> positions = new List<Vector3>();

		public void SetVertexCount(int count)
		{
			while (positions.Count > count) positions.RemoveAt(positions.Count - 1);
			while (positions.Count < count) positions.Add(Vector3.zero);
		}
		public void SetPosition(int index, Vector3 position) { positions[index] = position; }
	}
}
