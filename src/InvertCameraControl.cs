/*
 * Renders its camera upside down, and only during PLAY. The projection's Y axis is negated before
 * culling, and backface winding is reversed during rendering so that flipped faces still draw.
 */
using UnityEngine;

public class InvertCameraControl : MonoBehaviour {
	public Camera camera;
	
	void Update () {
		if(GameData.CURRENT_GAME_STATE == GameState.PLAY){
			camera.enabled=true;
		}
		else{
			camera.enabled=false;
		}
	}

	void OnPreCull() {
	    camera.ResetWorldToCameraMatrix();
	    camera.ResetProjectionMatrix();
	    camera.projectionMatrix = camera.projectionMatrix * Matrix4x4.Scale(new Vector3(1, -1, 1));
	}
	
	void OnPreRender () {
	    GL.SetRevertBackfacing(true);
	}
	
	void OnPostRender () {
	    GL.SetRevertBackfacing(false);
	}
}
