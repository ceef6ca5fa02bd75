using UnityEngine;

public class CubePoint : MonoBehaviour {

    public Cubemap cubemaps;						//This is the bake cubemap at position
    public string cubePointName = "Name";			//Name of the cube point - this will diaply on the final cubes as reference to where they are in the scene

    public void OnDrawGizmos()
    {
        // DrawIcon resolves names from Assets/Gizmos, so this path climbs out of it.
        Gizmos.DrawIcon(transform.position, "../cubeGen/Gizmos/cGizmo.png");
    }
}
