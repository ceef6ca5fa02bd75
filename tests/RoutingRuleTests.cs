using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules under the road-graph tools (RoadMarkerManager, NodeManager, Node,
/// Edge), DijkstrasAlgorithm and RouteManager.
/// </summary>
public class RoutingRuleTests : GameTest
{
	static Node NewNode(string name)
	{
		Node node = new GameObject(name).AddComponent<Node>();
		node.connectedNodes = new Transform[0];
		return node;
	}

	static Edge NewEdge(Node a, Node b, int cost)
	{
		Edge edge = new GameObject("edge").AddComponent<Edge>();
		edge.nodeA = a;
		edge.nodeB = b;
		edge.cost = cost;
		return edge;
	}

	static List<string> Names(List<Node> nodes)
	{
		return nodes.ConvertAll(n => n.name);
	}

	// Shortest path over directed, weighted edges: the cheaper way round wins, a node with no
	// way on is a dead end, an unreached target gives no path, and no source no search.
	[Fact]
	public void DijkstraFindsCheapestDirectedPaths()
	{
		Node a = NewNode("A"), b = NewNode("B"), c = NewNode("C"), d = NewNode("D");
		DijkstrasAlgorithm dj = new DijkstrasAlgorithm();
		dj.listOfNodes.AddRange(new Node[] { a, b, c, d });
		dj.listOfEdges.AddRange(new Edge[] { NewEdge(a, c, 20), NewEdge(a, b, 5), NewEdge(b, c, 5), NewEdge(d, a, 1) });

		dj.Reset();
		Assert.False(dj.CalculateShortestPath());
		dj.SourceVertex = a;
		Assert.True(dj.CalculateShortestPath());
		Assert.Equal(new List<string> { "A", "B", "C" }, Names(dj.RetrieveShortestPath(c)));
		Assert.Equal(10, c.AggregateCost);
		Assert.True(c.Deadend);
		Assert.False(b.Deadend);
		Assert.Empty(dj.RetrieveShortestPath(d));

		dj.Reset();
		dj.SourceVertex = b;
		dj.CalculateShortestPath();
		Assert.Empty(dj.RetrieveShortestPath(a));
		Assert.Equal(new List<string> { "B", "C" }, Names(dj.RetrieveShortestPath(c)));
	}

	// RouteManager: the route index is clamped, a new route replaces the old gates, a node on the
	// path keeps the route, and a node off it draws a new one and moves the gates onto it while
	// the finish stays.
	[Fact]
	public void RouteManagerClampsRebuildsAndReroutesOnlyOffThePath()
	{
		Load(GameScenes.GAME);
		RouteManager routeManager = Find<RouteManager>("routeManager");
		LineRenderer line = routeManager.GetComponent<LineRenderer>();
		routeManager.generateCurrentRoute(9);
		Assert.Same(Find<RoadMarkerGroup>("Road7").roadMarkers[14], routeManager.currentRouteList[54]);

		// Route 4, node 6 to node 1: across the top and down the left road.
		routeManager.generateCurrentRoute(4);
		Run("frames 1");
		List<RoadMarker> route = routeManager.currentRouteList;
		Assert.Equal(55, route.Count);
		Assert.Equal(new Vector3(0f, 0f, 8f), RouteManager.finishLinePosition);
		Assert.Single(GameObject.FindGameObjectsWithTag("finishPoint"));
		GameObject[] gates = GameObject.FindGameObjectsWithTag("checkPoint");
		Assert.Equal(2, gates.Length);
		Assert.Equal(route[20].getPosition(), gates[0].transform.position);
		Assert.Equal(route[40].getPosition(), gates[1].transform.position);

		routeManager.updateRouteForPlayer(Find<Node>("Node_2"));
		Assert.Equal(route[0].getPosition() + Vector3.down * 20f, line.positions[0]);

		routeManager.updateRouteForPlayer(Find<Node>("Node_3"));
		Run("frames 1");
		// Node 3 to node 1: down the right road and across the bottom (18 + 15 markers), with its
		// one gate at the new path's 20th marker; the rivals keep the route they follow.
		Assert.Equal(33, line.positions.Count);
		Assert.Same(route, routeManager.currentRouteList);
		gates = GameObject.FindGameObjectsWithTag("checkPoint");
		Assert.Single(gates);
		Assert.Equal(line.positions[20] - Vector3.down * 20f, gates[0].transform.position);
		Assert.Equal(new Vector3(0f, 0f, 8f), GameObject.FindGameObjectWithTag("finishPoint").transform.position);

		routeManager.updateRouteForPlayer(Find<Node>("Node_4"));
		Assert.Equal(33, line.positions.Count);
	}

	// Edge markers: taken from the road between the nodes, ordered from nodeA to nodeB, costing
	// the sum of the truncated gaps; and the search gives up past radius 200 when too few markers
	// are near (no hang).
	[Fact]
	public void EdgeTakesItsRoadsMarkersAndGivesUpFarOut()
	{
		Load(GameScenes.GAME);
		RoadMarker[] road1 = Find<RoadMarkerGroup>("Road1").roadMarkers;
		Node node1 = Find<Node>("Node_1"), node2 = Find<Node>("Node_2");
		Edge up = null, down = null;
		foreach (Edge edge in Object.FindObjectsOfType<Edge>()) {
			if (edge.nodeA == node1 && edge.nodeB == node2) {
				up = edge;
			} else if (edge.nodeA == node2 && edge.nodeB == node1) {
				down = edge;
			}
		}
		Assert.Equal(road1, up.roadMarkers);
		Assert.Same(road1[19], down.roadMarkers[0]);
		Assert.Same(road1[0], down.roadMarkers[19]);
		// 19 gaps of 20.2 m each.
		Assert.Equal(380, down.cost);
		Assert.Same(node1, down.GetTheOtherVertex(node2));
		Assert.Null(down.GetTheOtherVertex(Find<Node>("Node_3")));

		// Node 2 wants more markers than lie within 200: its edges give up on both ends, log, and
		// the tool goes on to the other edges. On its own thread with a time bound; a search that
		// never gives up ends when the test's clean-up pulls the scene from under it.
		node2.crossCount = 1000;
		Thread search = new Thread(() => {
			try {
				Find<NodeManager>("NodeManager").findNearestRoadMarkerOfEdges();
			} catch (System.Exception) {
			}
		});
		search.IsBackground = true;
		search.Start();
		Assert.True(search.Join(20000), "the marker search did not give up");
		Assert.Null(up.roadMakerA);
		Assert.Null(up.roadMakerB);
		Assert.Null(down.roadMakerA);
		Assert.Equal(2, LogCount("***** FINISHED *****"));
	}

	// Marker indexes and straight-line distances from a road's first marker; new nodes from the
	// first one (each counted once), links both ways, renumbering and edge rebuilding.
	[Fact]
	public void NodeToolsNumberLinkAndRebuildTheGraph()
	{
		RoadMarkerManager markerManager = new GameObject("Markers").AddComponent<RoadMarkerManager>();
		GameObject road = new GameObject("Road");
		road.transform.parent = markerManager.transform;
		RoadMarkerGroup group = road.AddComponent<RoadMarkerGroup>();
		Vector3[] points = { Vector3.zero, new Vector3(30f, 0f, 0f), new Vector3(30f, 0f, 40f) };
		foreach (Vector3 p in points) {
			GameObject m = new GameObject("M");
			m.transform.parent = road.transform;
			m.transform.position = p;
			m.AddComponent<RoadMarker>().connectedMarkers = new Transform[p == Vector3.zero ? 1 : 0];
		}
		markerManager.calculateIndexesAndDistances();
		Assert.Equal(3, group.markerCount);
		Assert.Equal(2, group.roadMarkers[2].index);
		Assert.Equal(30f, group.roadMarkers[1].distance);
		Assert.Equal(50f, group.roadMarkers[2].distance);
		Assert.Equal(50f, group.distance);
		Assert.True(group.roadMarkers[0].isNode);
		Assert.False(group.roadMarkers[1].isNode);

		NodeManager manager = new GameObject("NodeManager").AddComponent<NodeManager>();
		manager.nodePrefab = Prefabs.node;
		manager.edgePrefab = Prefabs.edge;
		manager.newNode(null);
		manager.newNode(null);
		Assert.Equal(1, manager.getNodeCount());
		Node first = manager.GetComponentInChildren<Node>();
		Assert.Equal("node_1", first.name);
		Node last = first;
		for (int i = 0; i < 3; i++) {
			first.newConnectedNode(last.transform);
			last = first.connectedNodes[first.connectedNodes.Length - 1].GetComponent<Node>();
		}
		Assert.Equal("node_4", last.name);
		Assert.Equal(4, last.id);
		Assert.Equal(new Vector3(150f, 0f, 0f), last.transform.position);
		Assert.Equal(new Transform[] { first.transform }, last.connectedNodes);
		Assert.Equal(3, first.connectedNodes.Length);

		Node second = first.connectedNodes[0].GetComponent<Node>();
		first.connectNodes(second, last);
		Assert.Same(last.transform, second.connectedNodes[1]);
		Assert.Same(second.transform, last.connectedNodes[1]);

		last.id = 9;
		manager.fixNodeNames();
		Assert.Equal("Node_4", last.name);
		Assert.Equal(4, last.id);

		manager.generateEdges();
		manager.generateEdges();
		Run("frames 1");
		Edge[] edges = manager.GetComponentsInChildren<Edge>();
		Assert.Equal(3 + 1 + 1 + 1 + 2, edges.Length);
		foreach (Edge edge in edges) {
			Assert.Same(edge.nodeA.transform, edge.transform.parent);
		}
	}
}
