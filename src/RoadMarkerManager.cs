using UnityEngine;

public class RoadMarkerManager : MonoBehaviour
{

	/// <summary>
	/// Marker index follows child order. distance is the straight-line distance from the first
	/// marker, not summed along the road. Markers at (0,0,0), (30,0,0) and (30,0,40) get 0, 30 and
	/// 50, and the group keeps 50.
	/// </summary>
	public void calculateIndexesAndDistances(){
		RoadMarkerGroup[] currnetParent = this.gameObject.GetComponentsInChildren<RoadMarkerGroup> ();

		foreach (RoadMarkerGroup item2 in currnetParent) {
			item2.roadMarkers = item2.GetComponentsInChildren<RoadMarker> ();	
			item2.markerCount = item2.roadMarkers.Length;

			int k = 0;
			Vector3 initialPos = Vector3.zero;
			foreach (RoadMarker item3 in item2.roadMarkers) {
				item3.index = k;

				if (k == 0) {
					initialPos = item3.getPosition ();
					item3.distance = 0f;
				} else {
					float distance = Vector3.Distance (initialPos, item3.getPosition ());
					item3.distance = distance;
					item2.distance =  distance;
				}
				// connectedMarkers must not be null here.
				if (item3.connectedMarkers.Length > 0) {
					item3.isNode = true;
				}
				k++;
			}
		}
	}
}
