using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene's small road network, joined at load by the game's own tools: seven roads between
/// six junction nodes (a ladder of two long roads and three rungs), a marker about every 20 m,
/// ground and road boxes under them, and one route per spawn point. Node 1 to node 6 can go up the
/// left road or round by the right one, so a route is a real choice.
///
///   N5 (0,800) ----- N6 (300,850)
///   |                 |
///   N2 (0,400) ----- N3 (300,350)
///   |                 |
///   N1 (0,0) ------- N4 (300,0)
/// </summary>
public static class RoadNetwork
{
	static Vector3[] nodePositions = {
		new Vector3(0f, 0f, 0f), new Vector3(0f, 0f, 400f), new Vector3(300f, 0f, 350f),
		new Vector3(300f, 0f, 0f), new Vector3(0f, 0f, 800f), new Vector3(300f, 0f, 850f)
	};
	// Each road runs from its first node to its second.
	static int[,] roads = { { 0, 1 }, { 1, 4 }, { 3, 2 }, { 2, 5 }, { 0, 3 }, { 1, 2 }, { 4, 5 } };
	// Start and end node of the route of each spawn point (0-6).
	static int[,] routes = { { 0, 5 }, { 3, 4 }, { 0, 5 }, { 4, 3 }, { 5, 0 }, { 3, 4 }, { 0, 5 } };

	/// <summary>
	/// Markers start this far from a node, so the roads meeting there have distinct end markers.
	/// </summary>
	const float NODE_GAP = 8f;
	const float SPACING = 20f;

	/// <summary>
	/// Builds the network, the object that runs the game's tools on it at load, and then the route
	/// manager (name and tag "routeManager") with the routes.
	/// </summary>
	public static RouteManager Create()
	{
		Build.Box("Ground", null, new Vector3(150f, -0.55f, 425f), new Vector3(800f, 1f, 1200f), "ground", false);

		GameObject markerRoot = Build.Obj("RoadMarkers", null);
		RoadMarkerManager markerManager = markerRoot.AddComponent<RoadMarkerManager>();
		GameObject nodeRoot = Build.Obj("NodeManager", null);
		NodeManager nodeManager = nodeRoot.AddComponent<NodeManager>();
		nodeManager.nodePrefab = Prefabs.node;
		nodeManager.edgePrefab = Prefabs.edge;

		Node[] nodes = new Node[nodePositions.Length];
		for (int i = 0; i < nodes.Length; i++) {
			GameObject go = (GameObject)Object.Instantiate(Prefabs.node, nodePositions[i], Quaternion.identity);
			go.name = "Node_" + (i + 1);
			go.transform.parent = nodeRoot.transform;
			nodes[i] = go.GetComponent<Node>();
			nodes[i].id = i + 1;
		}

		// Markers of each road, and the end markers that meet at each node.
		int layer = LayerMask.NameToLayer("roadMarker");
		List<RoadMarker>[] atNode = new List<RoadMarker>[nodes.Length];
		for (int i = 0; i < nodes.Length; i++) {
			atNode[i] = new List<RoadMarker>();
		}
		for (int r = 0; r < roads.GetLength(0); r++) {
			int a = roads[r, 0], b = roads[r, 1];
			Vector3 from = nodePositions[a], to = nodePositions[b];
			Vector3 dir = (to - from).normalized;
			Quaternion rot = Quaternion.LookRotation(dir);
			Vector3 first = from + dir * NODE_GAP, last = to - dir * NODE_GAP;
			int count = Mathf.RoundToInt(Vector3.Distance(first, last) / SPACING) + 1;

			GameObject group = Build.Obj("Road" + (r + 1), markerRoot.transform);
			group.AddComponent<RoadMarkerGroup>();
			for (int k = 0; k < count; k++) {
				// Markers of one road share a name: Edge matches the two ends of a road by it.
				GameObject m = Build.Obj("R" + (r + 1), group.transform, Vector3.Lerp(first, last, k / (float)(count - 1)));
				m.transform.rotation = rot;
				m.layer = layer;
				BoxCollider box = m.AddComponent<BoxCollider>();
				box.size = Vector3.one;
				box.center = new Vector3(0f, -0.6f, 0f);
				box.isTrigger = true;
				RoadMarker marker = m.AddComponent<RoadMarker>();
				marker.connectedMarkers = new Transform[0];
				if (k == 0) {
					atNode[a].Add(marker);
				} else if (k == count - 1) {
					atNode[b].Add(marker);
				}
			}
			// The road's surface: a box whose top is the ground plane, a little past both nodes.
			Vector3 mid = (from + to) * 0.5f;
			Build.Box("RoadSurface" + (r + 1), group.transform, mid + Vector3.down * 0.5f,
				new Vector3(Mathf.Abs(to.x - from.x) + 12f, 1f, Mathf.Abs(to.z - from.z) + 12f), "road", false);
		}

		// At each node the end markers of the roads lead on to each other, and the node to its
		// neighbours.
		for (int i = 0; i < nodes.Length; i++) {
			foreach (RoadMarker marker in atNode[i]) {
				List<Transform> others = new List<Transform>();
				foreach (RoadMarker other in atNode[i]) {
					if (other != marker) {
						others.Add(other.transform);
					}
				}
				marker.connectedMarkers = others.ToArray();
			}
		}
		for (int r = 0; r < roads.GetLength(0); r++) {
			nodes[roads[r, 0]].connectNodes(nodes[roads[r, 0]], nodes[roads[r, 1]]);
		}

		RoadTools tools = new GameObject("RoadTools").AddComponent<RoadTools>();
		tools.markerManager = markerManager;
		tools.nodeManager = nodeManager;

		GameObject rm = new GameObject("routeManager");
		rm.tag = "routeManager";
		rm.AddComponent<LineRenderer>();
		RouteManager routeManager = rm.AddComponent<RouteManager>();
		routeManager.nodeManager = nodeRoot.transform;
		routeManager.startPoints = new Node[routes.GetLength(0)];
		routeManager.endPoints = new Node[routes.GetLength(0)];
		for (int i = 0; i < routes.GetLength(0); i++) {
			routeManager.startPoints[i] = nodes[routes[i, 0]];
			routeManager.endPoints[i] = nodes[routes[i, 1]];
		}
		return routeManager;
	}
}
