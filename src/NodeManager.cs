/*
 * Builds and maintains the node graph under this object. generateEdges turns every node link into
 * a child edge, and findNearestRoadMarkerOfEdges then resolves each edge's markers, so it must run
 * after the edges exist. Gizmos show resolved edges in the editor.
 */
using UnityEngine;

public class NodeManager : MonoBehaviour {
	public GameObject nodePrefab;
	public GameObject edgePrefab; 

	public void newNode(Transform connectedNode){
		// Only creates the first node, at the origin with id 1, when none exist yet.
		Node[] childNodes= transform.GetComponentsInChildren<Node>();

		if (childNodes.Length<1) {
			GameObject go = (GameObject)Instantiate (nodePrefab, Vector3.zero, Quaternion.identity);

			Node node = go.GetComponent<Node> ();
			node.id = 1;
	
			go.name = "node_" + 1;
			go.transform.parent = this.transform;
		}

	}

	public int getNodeCount(){
		Node[] childNodes= transform.GetComponentsInChildren<Node>();
		return childNodes.Length;
	}

	public void fixNodeNames(){
		Node[] childNodes= transform.GetComponentsInChildren<Node>();
		int indx=0;
		foreach(Node node in childNodes){
			indx++;
			// Renumbers in GetComponentsInChildren order, starting at 1.
			node.transform.name="Node_"+indx;
			node.id=indx;
		}

	}

	public void generateEdges(){
		Edge[] childEdges= transform.GetComponentsInChildren<Edge>();
		foreach(Edge edge in childEdges){
			// Removed immediately, so edges are rebuilt from scratch rather than added to.
			DestroyImmediate(edge.gameObject);
		}

		Node[] childNodes= transform.GetComponentsInChildren<Node>();
		foreach(Node node in childNodes){
			// One edge per link entry, parented under its source node; a two-way link yields two
			// edges, one each way.
			foreach(Transform t in node.connectedNodes){
				GameObject go = (GameObject)Instantiate (edgePrefab, node.transform.position, Quaternion.identity);
				go.transform.parent = node.transform;

				Edge edge = go.GetComponent<Edge> ();
				edge.nodeA=node;
				edge.nodeB=t.GetComponent<Node>();
			}
		}
	}

	public void findNearestRoadMarkerOfEdges(){
		Edge[] childEdges= transform.GetComponentsInChildren<Edge>();
		foreach(Edge edge in childEdges){
			edge.findNearestRoadMarker();
		}
		Debug.Log ("***** FINISHED *****");
	}

	void OnDrawGizmos(){
		Gizmos.color = Color.magenta;
		Edge[] childEdges= transform.GetComponentsInChildren<Edge>();
		foreach(Edge edge in childEdges){
			if (edge.roadMakerA && edge.roadMakerB) {
				Gizmos.DrawLine(edge.roadMakerA.getPosition(),edge.roadMakerB.getPosition());
			}
		}

	}
}
