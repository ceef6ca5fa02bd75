/*
 * Links an edge between two graph nodes to the road markers it runs along. It finds a marker near
 * each end node by growing a physics sphere search. It then copies the run of markers between them
 * from their group and sums the gaps into an integer cost. GetTheOtherVertex lets path code step
 * from one endpoint to the other.
 */
using UnityEngine;

public class Edge : MonoBehaviour {
	public Node nodeA;
	public Node nodeB;

	public RoadMarker roadMakerA;
	public RoadMarker roadMakerB;

	public RoadMarker[] roadMarkers;

	/// <summary>
	/// Set only when both end markers are found; each gap is truncated before adding, so gaps of
	/// 2.7 and 3.6 give 5.
	/// </summary>
	public int cost; 

	public void findNearestRoadMarker(){
		LayerMask layerMask = 1 << LayerMask.NameToLayer("roadMarker");
		float newRad = 0.0f;
		Transform closestTransform = null;
		float smallestDistance = 100000000;
		int n = 0;
		// A pass needs at least as many markers as nodeB has links, or crossCount when it is set
		// above -1.
		int connectedNodes = nodeB.connectedNodes.Length;

		if(nodeB.crossCount>-1){
			connectedNodes = nodeB.crossCount;
		}

		// Radius grows 0.1 per pass, up to 200; the loop ends on the first pass with enough
		// colliders, keeping the one nearest nodeA.
		while (n < connectedNodes && newRad <= 200) {  // increase radius until one target is found
			newRad += 0.1f;
			n = 0;
			Collider[] colliders = Physics.OverlapSphere (nodeB.transform.position, newRad, layerMask);
			n = colliders.Length; // number of colliders hit
			if(n < connectedNodes) {
				continue; // increase radius and try again
			}
			foreach(Collider c in colliders) {
				Vector3 prevSearchPos = c.transform.position;
				float distance = Vector3.Distance(nodeA.transform.position, prevSearchPos);
				if(distance < smallestDistance) {
					closestTransform = c.transform;
					smallestDistance = distance;
				}
			}
			if(newRad > 200){
				break;
			}
		}
		if (closestTransform != null) {
			roadMakerB = closestTransform.GetComponent<RoadMarker>();
		}
		else{
			roadMakerB = null;
			Debug.Log ("Found ERROR :"+transform.parent.name);
		}

		newRad = 0.0f;
		closestTransform = null;
		smallestDistance = 100000000;
		n = 0;
		connectedNodes = nodeA.connectedNodes.Length;


		if(nodeA.crossCount>-1){
			connectedNodes = nodeA.crossCount;
		}

		while (roadMakerB != null && n < connectedNodes && newRad <= 200) {  // increase radius until one target is found
			newRad += 0.1f;
			n = 0;
			Collider[] colliders = Physics.OverlapSphere (nodeA.transform.position, newRad, layerMask);
			n = colliders.Length; // number of colliders hit
			if(n < connectedNodes) {
				continue; // increase radius and try again
			}
			foreach(Collider c in colliders) {
				Vector3 prevSearchPos = c.transform.position;
				float distance = Vector3.Distance(nodeB.transform.position, prevSearchPos);
				// Only markers named like roadMakerB qualify, and the one nearest nodeB wins.
				if(distance < smallestDistance && c.transform.name.Equals(roadMakerB.transform.name)) {
					closestTransform = c.transform;
					smallestDistance = distance;
				}
			}
			if(closestTransform==null){
				// Raising the required count keeps the radius growing until a same-named marker
				// appears.
				connectedNodes++;
			}

			if(newRad > 200){
				break;
			}
		}
		if (closestTransform != null) {
			roadMakerA = closestTransform.GetComponent<RoadMarker>();
		}
		else{
			roadMakerA = null;
			Debug.Log ("Found ERROR :"+transform.parent.name);
		}

		if (roadMakerA != null && roadMakerB != null) {
			RoadMarkerGroup roadMarkerGroup= roadMakerA.getTransform ().parent.GetComponent<RoadMarkerGroup> ();
			// Filled from A to B: with A at index 7 and B at 4 there are 4 slots, with slot 0
			// holding marker 7 and slot 3 marker 4.
			roadMarkers = new RoadMarker[Mathf.Abs (roadMakerB.index - roadMakerA.index) + 1];
			int counter = 0;
			int min = roadMakerA.index;
			int max = roadMakerB.index;
			if (roadMakerA.index > roadMakerB.index) {
				min = roadMakerB.index;
				max = roadMakerA.index;
				counter = roadMarkers.Length - 1;
			} 
		
			for (int i = min; i < max + 1; i++) {
				roadMarkers [counter] = roadMarkerGroup.roadMarkers [i];
				if (roadMakerA.index > roadMakerB.index) {
					counter--;
				} else {
					counter++;
				} 			
			}
			cost = 0;
			for (int i = 0; i < roadMarkers.Length; i++) {
				if (i > 0) {
					cost += (int)Vector3.Distance (roadMarkers [i - 1].transform.position, roadMarkers [i].transform.position);
				}
			}


		} 
	}

	public Node GetTheOtherVertex(Node baseVertex)
	{
		// Null when baseVertex is neither endpoint.
		if (baseVertex == nodeA)
			return nodeB;
		else if (baseVertex == nodeB)
			return nodeA;

		return null;
	}
}
