using UnityEngine;

/// <summary>
/// Runs the game's road-graph tools when the game scene loads, after the markers and nodes are in
/// the scene and before RouteManager reads the graph: marker indexes and distances, the edges, and
/// each edge's markers.
/// </summary>
public class RoadTools : MonoBehaviour
{
	public RoadMarkerManager markerManager;
	public NodeManager nodeManager;

	void Awake()
	{
		markerManager.calculateIndexesAndDistances();
		nodeManager.generateEdges();
		nodeManager.findNearestRoadMarkerOfEdges();
	}
}
