using UnityEngine;

/// <summary>
/// One road, with its markers kept in child order. Editor gizmos draw red spheres at markers that
/// have connectedMarkers and forVehicleGeneration set.
/// </summary>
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
		// GetComponentsInChildren includes this group's own transform.
		Transform[] currnetParent = this.GetComponentsInChildren<Transform> ();
		for (int i = 0; i < currnetParent.Length; i ++) {
			Vector3 t = currnetParent [i].position;
			RoadMarker item = currnetParent [i].GetComponent<RoadMarker> ();
			if (item != null && item.connectedMarkers != null && item.connectedMarkers.Length > 0) {
				Gizmos.color = Color.red;
				if (item.forVehicleGeneration) {
					Gizmos.DrawSphere (t, 1f);
				}
			}
			if (!currnetParent [i].Equals (transform) && i > 0) {	
				Gizmos.color = Color.cyan;
			} 
		}
	}
}
