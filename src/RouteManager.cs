/*
 * Plans a race route over the node graph. Awake loads every node and edge under nodeManager into a
 * DijkstrasAlgorithm instance, and generateRoutePath turns its shortest node path into an ordered
 * road-marker list. That list drives both the LineRenderer preview and the placement of checkpoint
 * and finish objects. startPoints and endPoints are paired by index, and the nodes of the last
 * path are kept so a player is rerouted only after leaving it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class RouteManager : MonoBehaviour {
	public GameObject checkPointPrefab;
	public GameObject finishPointPrefab;

	public Transform nodeManager;  

	public Node[] startPoints;
	public Node[] endPoints;

	public int routeCount;

	private Node currentEndNode;

	private LineRenderer lineRenderer;

	public List<RoadMarker> currentRouteList=new List<RoadMarker>();

	public DijkstrasAlgorithm dj;

	public static Vector3 finishLinePosition;

	private List<int> retrievedNodeIds=new List<int>();


	void Awake(){
		lineRenderer= GetComponent<LineRenderer> ();
		routeCount= startPoints.Length;

		Node[] listOfnode= nodeManager.GetComponentsInChildren<Node>();
		Edge[] listOfedge= nodeManager.GetComponentsInChildren<Edge>();


		dj = new DijkstrasAlgorithm();
		dj.listOfNodes.Clear();
		foreach (Node node in listOfnode) {
			dj.listOfNodes.Add(node);
		}

		dj.listOfEdges.Clear();
		foreach (Edge edge in listOfedge) {
			dj.listOfEdges.Add(edge);
		}
	}


	public void generateCurrentRoute(int routeIndex){
		// Clamps into 0..routeCount-1: with 3 routes, 5 becomes 2 and -1 becomes 0.
		int routeCode= Mathf.Min(routeCount-1,Mathf.Max(0,routeIndex));
		currentEndNode = endPoints [routeCode];
		currentRouteList = generateRoutePath (startPoints [routeCode],currentEndNode);
		drawRoutePath (currentRouteList);
		generateRacePoints (currentRouteList, true);
	}


	public void updateRouteForPlayer(Node newStartNode){	
		if (isRouteUpdateRequired(newStartNode.id)) {
			List<RoadMarker> newRouteList = generateRoutePath (newStartNode, currentEndNode);
			drawRoutePath (newRouteList);
			// The finish line stays; only checkpoints are rebuilt, along the new path.
			generateRacePoints (newRouteList, false);
		}
	}

	/// <summary>
	/// Returns true only when nodeId is not among the nodes of the last successfully computed path.
	/// </summary>
	private bool isRouteUpdateRequired(int nodeId){
		foreach(int existing in retrievedNodeIds ){
			if (existing == nodeId) {
				return false;
			}
		}
		return true;
	}

	public List<RoadMarker> generateRoutePath(Node startNode, Node endNode){
		dj.Reset ();
		dj.SourceVertex = startNode;

		List <RoadMarker> resultList = new List<RoadMarker> ();
		if (dj.CalculateShortestPath ()) {
		
			Node prevNode=null;
			List<Node> nodeList=dj.RetrieveShortestPath (endNode);
			// Cleared only when a path is found, so a failed search keeps the previous path's ids.
			retrievedNodeIds.Clear();
			foreach (Node node in nodeList) {
				retrievedNodeIds.Add(node.id);
				if(prevNode == null){
					prevNode = node;
				}else{
					// The marker run comes from the edge under prevNode whose nodeB is the next
					// node, so edge direction matters.
					Edge[] edgeList =prevNode.GetComponentsInChildren<Edge>();
					foreach(Edge edge in edgeList){
						if(edge.nodeB.Equals(node)){
							foreach(RoadMarker roadMarker in edge.roadMarkers){
								resultList.Add (roadMarker);
							}	
							break;
						}
					}
					prevNode = node;
				}
			}
		}
		return resultList;
	}

	public void drawRoutePath(List <RoadMarker> roadMarkers){
		lineRenderer.SetVertexCount (roadMarkers.Count);
		int indx = 0;
		foreach (RoadMarker roadMarker in roadMarkers) {
			// Drawn 20 units below each marker.
			lineRenderer.SetPosition (indx, roadMarker.getPosition()+ Vector3.down*20);
			indx++;
		}
	}
		

	private void generateRacePoints(List<RoadMarker> routeList, bool withFinish){	
		GameObject[] childPoints= GameObject.FindGameObjectsWithTag("checkPoint");
		foreach(GameObject cp in childPoints){
			UnityEngine.Object.Destroy(cp);
		}

		if (withFinish) {
			GameObject[] fps = GameObject.FindGameObjectsWithTag ("finishPoint");
			foreach (GameObject fp in fps) {
				UnityEngine.Object.Destroy (fp);
			}
		}

		int sizeOfRoute = routeList.Count;

		for (int i = 0; i <sizeOfRoute; i++) {

			if(i < (sizeOfRoute-1)){ 
				// Checkpoint at every 20th marker, skipping the first and the last two: 45 markers
				// give checkpoints at 20 and 40, while 42 markers give one only at 20.
				if(i > 0 && i%20 == 0 && i<(sizeOfRoute-2)){	
					UnityEngine.Object.Instantiate (checkPointPrefab, 
						routeList[i].getPosition(), routeList[i].getRotation());
				}
			}else if (withFinish) {
				UnityEngine.Object.Instantiate (finishPointPrefab, 
					routeList[i].getPosition(), routeList[i].getRotation());
				// Static field shared by all instances, overwritten by each finish placement.
				finishLinePosition = routeList [i].getPosition ();
			}
		}
	}
}
