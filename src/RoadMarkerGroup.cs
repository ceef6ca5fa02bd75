/*
 * Holds one road's ordered markers. Because of ExecuteInEditMode it runs in the editor too, where
 * it draws a red 1-unit sphere at each marker that has connections and forVehicleGeneration set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RoadMarkerGroup : MonoBehaviour
{
	public float distance;
	public RoadMarker[] roadMarkers;
	public int markerCount;
	public bool isWideRoad = true;
	public bool isSingleWay = true;

	void Awake(){
	}

	void OnDrawGizmos ()
	{
		// GetComponentsInChildren also returns this object's own Transform.
		Transform[] children = this.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < children.Length; i ++) {
			Vector3 position = children [i].position;
			RoadMarker marker = children [i].GetComponent<RoadMarker> ();
			if (marker != null && marker.connectedMarkers != null && marker.connectedMarkers.Length > 0) {
				Gizmos.color = Color.red;
				if (marker.forVehicleGeneration) {
					Gizmos.DrawSphere (position, 1f);
				}
			}
			if (!children [i].Equals (transform) && i > 0) {	
				Gizmos.color = Color.cyan;
			} 
		}
	}
}
