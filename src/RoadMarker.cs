/*
 * Road-network node whose index, distance and isNode RoadMarkerManager fills in; the accessors
 * return values from its own Transform.
 */
using UnityEngine;

[AddComponentMenu("Car/RoadMarker")]
public class RoadMarker : MonoBehaviour
{
	public bool isNode;
	public float distance;
	public Transform[] connectedMarkers;
	public int index;
	public bool forReverted;

	public bool forVehicleGeneration = true;

	public Vector3 getPosition ()
	{
		return transform.position;
	}

	public Quaternion getRotation ()
	{
		return transform.rotation;
	}

	public Transform getTransform ()
	{
		return transform;
	}
}
