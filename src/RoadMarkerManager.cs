/*
 * Fills each child group's marker array and count, plus each marker's index, distance and node
 * flag, in hierarchy order.
 */
using UnityEngine;

public class RoadMarkerManager : MonoBehaviour
{

	public void calculateIndexesAndDistances(){
		RoadMarkerGroup[] groups = this.gameObject.GetComponentsInChildren<RoadMarkerGroup> ();

		foreach (RoadMarkerGroup group in groups) {
			group.roadMarkers = group.GetComponentsInChildren<RoadMarker> ();	
			group.markerCount = group.roadMarkers.Length;

			int k = 0;
			Vector3 initialPos = Vector3.zero;
			foreach (RoadMarker marker in group.roadMarkers) {
				marker.index = k;

				if (k == 0) {
					initialPos = marker.getPosition ();
					marker.distance = 0f;
				} else {
					// Straight-line distance from marker 0, not path length; group.distance ends
					// up holding the last marker's value.
					float distance = Vector3.Distance (initialPos, marker.getPosition ());
					marker.distance = distance;
					group.distance =  distance;
				}
				if (marker.connectedMarkers.Length > 0) {
					marker.isNode = true;
				}
				k++;
			}
		}
	}
}
