/*
 * Keeps a node's list of linked node transforms and grows it: newConnectedNode clones this node
 * and links the copy both ways, and connectNodes adds a two-way link between existing nodes.
 */
using UnityEngine;


public class Node : MonoBehaviour {

	public const  int INFINITY = -1;

	/// <summary>
	/// -1 leaves it unset; Edge then takes the link count from connectedNodes.
	/// </summary>
	public int crossCount = -1;

	public Transform[] connectedNodes;
	public Edge[] listOfEdges = new Edge[0];

	public int id;
	public int AggregateCost;
	public Edge EdgeWithLowestCost;
	public bool Deadend;
	public bool Visited;

	public void newConnectedNode(Transform baseNode){
		NodeManager nodeManager=transform.parent.GetComponent<NodeManager>();
		GameObject newGameObject= (GameObject)Instantiate (this.gameObject,  baseNode.position+(Vector3.right*50), Quaternion.identity);
		newGameObject.name = "node_" + (nodeManager.getNodeCount()+1);
		newGameObject.transform.parent=this.transform.parent;


		Node newNode=(Node)newGameObject.transform.GetComponent<Node>();
		// Counted after reparenting, so it includes the clone: with 3 nodes the clone is named
		// node_4 and given id 4.
		newNode.id = nodeManager.getNodeCount();
	
		// The clone copied this node's links, so they are replaced with a single link back.
		newNode.connectedNodes = new Transform[]{this.transform};



		Transform[] tempList= new Transform[connectedNodes.Length+1];
		int index=0;
		foreach(Transform tempNode in connectedNodes){
			tempList[index]=tempNode;
			index++;
		}
		tempList[index]=newGameObject.transform;
		connectedNodes=tempList;
		return;
	}

	/// <summary>
	/// Neither array is checked for an existing entry, so repeating a call lists the link twice.
	/// </summary>
	public void connectNodes(Node node1, Node node2){
		Transform[] tempList1= new Transform[node1.connectedNodes.Length+1];
		int index=0;
		foreach(Transform tempNode in node1.connectedNodes){
			tempList1[index]=tempNode;
			index++;
		}
		tempList1[index]=node2.transform;

		Transform[] tempList2= new Transform[node2.connectedNodes.Length+1];
		index=0;
		foreach(Transform tempNode in node2.connectedNodes){
			tempList2[index]=tempNode;
			index++;
		}
		tempList2[index]=node1.transform;

		node1.connectedNodes=tempList1;
		node2.connectedNodes=tempList2;
		return;
	}
}
