/*
 * Drives a rival car that follows the shared route list or, in interceptor mode, roams the
 * road-marker network, switching roads at random junctions. AIUpdate advances the target and turns
 * five forward raycasts into hitAngle and braking. FixedUpdate_Controller then applies this
 * through the base class steps. In interceptor mode, the game ends once the rival is over 800
 * units from the camera.
 */
using UnityEngine;
using ActionCode.FourWheelDrive;

[AddComponentMenu("Car/ControllerForRival")]
public class RivalControl : BaseAIControl,IAIControl,ICarControl
{
	private RouteManager routeManager;

	private RoadMarkerGroup currentRoadMarkerGroup;
	private int currentRoadMarkerIndex;
	private RoadMarker currentRoadMarker;
	private bool goRevertForRoute;
	/// <summary>
	/// Starts true so the first junction arrival may switch roads. checkForNewRoamTarget then flips
	/// it, so a switch happens at most every other arrival.
	/// </summary>
	private bool changeRoad = true;

	public void Start_Controller (BaseCarControl baseCarControl)
	{
		this.baseCarControl = baseCarControl;

		rigidbody.centerOfMass += new Vector3 (0, -.9f, 0);
		dragMultiplier = new Vector3 (2f, 5f, 1f);
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		playerTrans = GameObject.FindGameObjectWithTag ("Player").transform;
		playerController = playerTrans.GetComponent<PlayerCarController> ();
	
		GameObject.Find ("IAManagerObj").GetComponent<IAManager> ().iaObjects.Add (this);

		obstacleMask = (1<<LayerMask.NameToLayer ("vehicle")) + (1 << LayerMask.NameToLayer ("Default")) + (1 << LayerMask.NameToLayer ("player")) + (1 << LayerMask.NameToLayer ("lowDistanceObj"))
			+ (1 << LayerMask.NameToLayer ("sideBarrier"));

		rayStartPoint_FL = Vector3.left * baseCarControl.carWidth + Vector3.forward * baseCarControl.carHeight + Vector3.up * .7f;
		rayStartPoint_FM = Vector3.forward * baseCarControl.carHeight + Vector3.up * .7f;
		rayStartPoint_FR = Vector3.right * baseCarControl.carWidth + Vector3.forward * baseCarControl.carHeight + Vector3.up * .7f;

		routeManager = GameObject.Find ("routeManager").GetComponent<RouteManager> ();

		// Every mode but interceptor sets a route target here. Interceptor mode needs
		// setCurrentRoadMarkerValues called before the first target is reached, because
		// checkForNewRoamTarget reads currentRoadMarker.
		if (GameData.CURRENT_GAME_TYPE != GameType.INTERCEPTOR) {
			currentTarget = routeManager.currentRouteList [1].getPosition ();
			currentTargetIndex = 1;
		}

		SetupWheelColliders ();
		SetupGears ();
	}

	public bool isDestroyed(){
		// Always false, so this controller never reports itself as destroyed.
		return false;
	}

	public void FixedUpdate_Controller(){

		Vector3 localVelocity = trans.InverseTransformDirection (rigidbody.velocity);
		CalculateState ();
		updateRotation ();
		updateMovement (localVelocity);
		UpdateFriction (localVelocity);
		UpdateDrag (localVelocity);
		UpdateWheelGraphics ();
	}

	public void Update_Controller(){
	}



	public void AIUpdate(){
		if (GameData.CURRENT_GAME_TYPE != GameType.INTERCEPTOR) {
			checkForNewTarget ();
		} else {
			checkForNewRoamTarget();
			
			// Every 30 frames during play, a rival more than 800 units from the camera counts as
			// escaped and moves the game to GAMOVERPREPARE.
			if(Time.frameCount % 30 == 0){
				float dist = Vector3.Distance(trans.position,mainCamera.position);
				if(GameData.CURRENT_GAME_STATE == GameState.PLAY && dist > 800f){
					GameIstatistics.rivalEscaped = true;	
					GameData.CURRENT_GAME_STATE = GameState.GAMOVERPREPARE;
				}			
			}	
		}
		
		RaycastHit hit;
		float angle = 0f;
		isBrake = false;
		int hitCount = 0;
		float rotHitDist = 0f;
		
		leftDistance = 99999f;
		rightDistance = 99999f;
		
		//Left_Front
		if (Physics.Raycast(trans.position + transform.TransformDirection(rayStartPoint_FL),
		                    trans.TransformDirection((Vector3.forward + Vector3.left * .75f)), out hit,
		                    hitRotationDistance,obstacleMask)){
			leftDistance  = hit.distance;
			angle += Mathf.Min(hitRotationDistance,hitRotationDistance / hit.distance) * 0.02f;
		}
		
		//Left
		if(Physics.Raycast(trans.position + transform.TransformDirection(rayStartPoint_FL),trans.TransformDirection(Vector3.forward),out hit,hitRotationDistance,obstacleMask)){
			rotHitDist = Mathf.Min(hitRotationDistance,hitRotationDistance / hit.distance) * 0.03f;
			angle += rotHitDist;
			hitCount++;
		}
		
		//Front - WheelFM
		if(Physics.Raycast(trans.position + transform.TransformDirection(rayStartPoint_FM),trans.TransformDirection(Vector3.forward),out hit,hitDistance,obstacleMask)){
			isBrake = true;
			hitDistanceBrakeCoef = Mathf.Min(hitDistance,hitDistance / hit.distance) * 0.25f;
		}
		
		//Right
		if(Physics.Raycast(trans.position + transform.TransformDirection(rayStartPoint_FR),trans.TransformDirection(Vector3.forward),out hit,hitRotationDistance,obstacleMask)){
			rotHitDist = Mathf.Min(hitRotationDistance,hitRotationDistance / hit.distance) * 0.03f;
			angle -= rotHitDist;
			hitCount++;
		}
		
		//Right_Front
		if (Physics.Raycast(trans.position + transform.TransformDirection(rayStartPoint_FR),
		                    trans.TransformDirection((Vector3.forward + Vector3.right * .75f)), out hit,
		                    hitRotationDistance,obstacleMask)){
			rightDistance = hit.distance;
			angle -= Mathf.Min(hitRotationDistance,hitRotationDistance / hit.distance) * 0.02f;
		}

		//set new angle when both side rayCasts hit
		if (hitCount > 1) {
			if(leftDistance > rightDistance){
				angle += -0.1f;
			}
			else if(leftDistance < rightDistance){
				angle += 0.1f;
			}
		}
		
		//set to min angle when close to zero
		if (angle != 0f && Mathf.Abs(angle) < .015f) {
			angle = Mathf.Sign(angle) * .015f;
		}

		hitAngle = angle;
	}

	private void checkForNewTarget(){
		// Within 25 units the target moves to the next route point. Past the last point the index
		// keeps growing but the target stays put.
		if (Vector3.Distance (trans.position, currentTarget) <= 25f) {
			currentTargetIndex++;
			if(currentTargetIndex < routeManager.currentRouteList.Count)
				currentTarget = routeManager.currentRouteList[currentTargetIndex].getPosition();
		}
	}

	public void checkForNewRoamTarget(){
		if (Vector3.Distance (trans.position, currentTarget) <= 20f) {
		
			// The index steps before the junction check; a road switch replaces it through
			// setCurrentRoadMarkerValues.
			if(!goRevertForRoute){
				currentRoadMarkerIndex += 1;
			}else {
				currentRoadMarkerIndex -= 1;
			}

			if(currentRoadMarker.connectedMarkers != null && currentRoadMarker.connectedMarkers.Length > 0 && changeRoad){
				RoadMarker marker = null;
					
				// The int overload excludes the upper bound, so any connected marker can be
				// picked.
				int randomIndex = Random.Range(0,currentRoadMarker.connectedMarkers.Length);
					marker = currentRoadMarker.connectedMarkers[randomIndex].GetComponent< RoadMarker>();
		
				RoadMarkerGroup newGroup = marker.getTransform().parent.GetComponent<RoadMarkerGroup>();

				// Landing on the last marker of the new group reverses direction, so the next step
				// goes back down the group.
				if(marker.index >= newGroup.markerCount-1){
					goRevertForRoute = true;
				}else{
					goRevertForRoute = false;
				}
				setCurrentRoadMarkerValues(newGroup,marker.index,goRevertForRoute);
				changeRoad = false;
				
			} else {

				
				// Past either end the index wraps: in a 5-marker group, 5 becomes 0 and -1 becomes
				// 4.
				if (currentRoadMarkerIndex < 0 || currentRoadMarkerIndex > currentRoadMarkerGroup.roadMarkers.Length - 1) {
					changeRoad = true;
						
					if (currentRoadMarkerIndex < 0) {
						currentRoadMarkerIndex = currentRoadMarkerGroup.roadMarkers.Length - 1;
					} else {
						currentRoadMarkerIndex = 0;
					}
						
					currentRoadMarker = currentRoadMarkerGroup.roadMarkers [currentRoadMarkerIndex];
					currentTarget = currentRoadMarker.getPosition ();
				} else {
					changeRoad = true;
					currentRoadMarker = currentRoadMarkerGroup.roadMarkers [currentRoadMarkerIndex];		
					currentTarget = currentRoadMarker.getPosition ();
				}
			}
		}
	}

	/// <summary>
	/// markerIndex must be valid for rmg.roadMarkers; the target moves to that marker immediately.
	/// </summary>
	public void setCurrentRoadMarkerValues(RoadMarkerGroup rmg,int markerIndex,bool isReverted){
		currentRoadMarkerGroup = rmg;
		currentRoadMarkerIndex = markerIndex;

		currentRoadMarker = rmg.roadMarkers [markerIndex];
		goRevertForRoute = isReverted;

		currentTarget = currentRoadMarker.getPosition ();
	}

	public void Destroy_Controller(){
		
	}
}
