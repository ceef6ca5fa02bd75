/*
 * Drives a police car that follows road markers and chases the player once it gets close.
 * Start_Controller sets the masks, ray origins, first target and a looping siren. After that,
 * AIUpdate chooses targetVec through checkForNewTarget and turns five forward raycasts into
 * hitAngle, isBrake and hitDistanceBrakeCoef. Update_Controller copies targetVec into
 * currentTarget, and FixedUpdate_Controller passes this state to the base class physics steps.
 * Every police car shares the two static fields.
 */
using UnityEngine;
using ActionCode.FourWheelDrive;
using SampleClassLibrary;
using System;

[AddComponentMenu("Car/ControllerForPolice")]
public class PoliceControl : BaseAIControl,IAIControl,ICarControl
{
	/// <summary>
	/// Count shared by all police cars; checkDestroy lowers it by one when it marks a car
	/// destroyed.
	/// </summary>
	public static int currentActivePoliceCount;
	/// <summary>
	/// Smallest player distance recorded by any police car in checkForNewTarget; marking any car
	/// destroyed resets it to its start value.
	/// </summary>
	public static float NearestPoliceDistanceToPlayer = 9999999f;

	Vector3 rayStartPoint_M = Vector3.zero;

	[System.NonSerialized]
	private bool _isDestroyed;

	private int currentRoadMarkerIndex;
	private RoadMarker currentRoadMarker;
	private RoadMarkerGroup currentRoadMarkerGroup;
	/// <summary>
	/// When true, updateRoadMarkerIndex walks the marker group toward lower indices.
	/// </summary>
	private bool goRevertDir;
	private float FrontOfDistance;
	/// <summary>
	/// Player distance from the last checkForNewTarget; roadTargetControl reuses it for its 100
	/// unit check.
	/// </summary>
	private float targetDistance;

	Vector3 targetVec = Vector3.zero;
	int sideObstacleMask;

	AudioSource soundSiren;

	public void Start_Controller (BaseCarControl baseCarControl)
	{
		this.baseCarControl = baseCarControl;

		// Lowers the center of mass by 0.9 units, which makes the body less prone to tipping.
		_rigidbody.centerOfMass = _rigidbody.centerOfMass + new Vector3 (0, -.9f, 0);

		playerTrans = GameObject.FindGameObjectWithTag ("Player").transform;
		playerController = playerTrans.GetComponent<PlayerCarController> ();

		dragMultiplier = new Vector3 (2f, 5f, .25f);
		mainCamera = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		GameObject.Find ("IAManagerObj").GetComponent<IAManager> ().iaObjects.Add (this);
	
		// Each term sets the bit for one named layer, so the raycasts report hits only on these
		// layers.
		obstacleMask = (1 << LayerMask.NameToLayer ("vehicle")) + (1 << LayerMask.NameToLayer ("Default")) + (1 << LayerMask.NameToLayer ("lowDistanceObj"))
			+ (1 << LayerMask.NameToLayer ("player")) + (1 << LayerMask.NameToLayer ("sideBarrier"));

		playerMask = (1 << LayerMask.NameToLayer ("player"));

		// Same as obstacleMask but without sideBarrier, so the two straight side rays ignore
		// barriers while the angled rays and the front ray still see them.
		sideObstacleMask = (1 << LayerMask.NameToLayer ("vehicle")) + (1 << LayerMask.NameToLayer ("Default")) + (1 << LayerMask.NameToLayer ("lowDistanceObj"))
			+ (1 << LayerMask.NameToLayer ("player"));

		// Local offsets for the front-left corner (carWidth left, carHeight forward), front middle
		// and front-right corner, each 0.7 up; AIUpdate rotates them into world space before
		// casting.
		rayStartPoint_FL = Vector3.left * baseCarControl.carWidth + Vector3.forward * baseCarControl.carHeight + Vector3.up * .7f;
		rayStartPoint_FM = Vector3.forward * baseCarControl.carHeight + Vector3.up * .7f;
		rayStartPoint_FR = Vector3.right * baseCarControl.carWidth + Vector3.forward * baseCarControl.carHeight + Vector3.up * .7f;

		rayStartPoint_M = Vector3.up * .7f;

		// Route modes start at route point 1, so the route list needs at least two entries. Free
		// ride and interceptor set isPlayerTargeted instead, so the second roadTargetControl call
		// snaps to the player's nearest marker.
		if (GameData.CURRENT_GAME_TYPE != GameType.FREE_RIDE && GameData.CURRENT_GAME_TYPE != GameType.INTERCEPTOR) {
			RouteManager routeManager = GameObject.Find ("routeManager").GetComponent<RouteManager> ();
			currentTarget = routeManager.currentRouteList [1].getPosition ();
			currentTargetIndex = 1;
		} else {
			isPlayerTargeted = true;
		}
			
		SetupWheelColliders ();
		SetupGears ();

		//Sound///
		soundSiren = gameObject.AddComponent<AudioSource> ();
		soundSiren.clip = Resources.Load<AudioClip> ("Sounds/policeSiren");
		soundSiren.playOnAwake = true;
		soundSiren.loop = true;
		// Volume starts at 0; soundControl sets the real volume from GameData on each
		// Update_Controller call.
		soundSiren.volume = 0f;
		soundSiren.dopplerLevel = 0f;
		soundSiren.minDistance = 10f;
		soundSiren.maxDistance = 100f;
	}

	public bool isDestroyed(){
		return _isDestroyed;
	}

	public void FixedUpdate_Controller(){
		// Velocity in the car's own axes, which the movement, friction and drag steps receive.
		Vector3 localVelocity = trans.InverseTransformDirection(_rigidbody.velocity);

		FrontOfDistance = getTargetFrontOfDistance (trans, playerTrans.position);
		CalculateState();
		updateRotation();
		updateMovement(localVelocity);
		UpdateFriction(localVelocity);
		UpdateDrag(localVelocity);
		UpdateWheelGraphics();

	}

	public void Update_Controller(){
		// A target chosen in AIUpdate takes effect here, on the next Update_Controller call.
		currentTarget = targetVec; 

		// The destroy checks run once every 30 frames, about twice a second at 60 fps.
		if (Time.frameCount % 30 == 0)
		{	
			checkDestroy ();
		}

		soundControl ();
	}

	private void soundControl(){
		if (!GameData.isSoundEnabled) {
			if(soundSiren.isPlaying)
				soundSiren.Stop();
		} else {
			if (GameData.isSoundEnabled && !soundSiren.isPlaying)
				soundSiren.Play ();

			soundSiren.volume = GameData.soundVolume;
		}
	}

	private void checkDestroy(){
		// First stage: health at or below zero, or a distance over 400 units, marks the car
		// destroyed once. It also lowers the shared count and, during play, queues an escape
		// event.
		if ((!_isDestroyed && ( baseCarControl.health <= 0f || Vector3.Distance (trans.position, playerTrans.position) > 400f))) {
			currentActivePoliceCount--;
			_isDestroyed = true;

			if (GameData.CURRENT_GAME_STATE == GameState.PLAY) {
				GameIstatistics.escapeCopCount++;
				GameIstatistics.eventDescQueue.Enqueue (new GameIstatistics.EventInfoData (0, "ESCAPED FROM COP : " + GameIstatistics.escapeCopCount));
			}
		
			NearestPoliceDistanceToPlayer = 9999999f;
			// Removal therefore waits for a later check at least 30 frames on.
			return;
		} 

		//Deactivate for Destroy Obj
		if (_isDestroyed && Vector3.Distance(trans.position,playerTrans.position) > 100f ) {
			Destroy(gameObject);
		}
	}

	public void AIUpdate(){
		// Runs first, so targetVec is current before the rays compute steering.
		checkForNewTarget();
		RaycastHit hit;

		float angle = 0f;
		isBrake = false;
		int hitCount = 0;
		float rotHitDist = 0f;

		// 99999 means no angled hit this tick; the both-sides rule below compares these two
		// values.
		leftDistance = 99999f;
		rightDistance = 99999f;

		//Left_Front
		if (Physics.Raycast (trans.position + transform.TransformDirection (rayStartPoint_FL),
		                    trans.TransformDirection ((Vector3.forward + Vector3.left * .75f)), out hit,
		                    hitRotationDistance,obstacleMask) && !hit.transform.tag.Equals("Player")){
			leftDistance  = hit.distance;
			angle += Mathf.Min(hitRotationDistance,hitRotationDistance / hit.distance) * 0.02f;
		}

		//Left
		if(Physics.Raycast(trans.position + transform.TransformDirection(rayStartPoint_FL),trans.TransformDirection(Vector3.forward),out hit,hitRotationDistance,sideObstacleMask)
		   && !hit.transform.tag.Equals("Player")){
			// Straight side rays weigh 0.03 and count toward hitCount. With hitRotationDistance
			// 10, a hit at 0.5 gives 20, which is capped to 10, for +0.3.
			rotHitDist = Mathf.Min(hitRotationDistance,hitRotationDistance / hit.distance) * 0.03f;
			angle += rotHitDist;
			hitCount++;
		}

		//Front
		if(Physics.Raycast(trans.position + transform.TransformDirection(rayStartPoint_FM),trans.TransformDirection(Vector3.forward),out hit,hitDistance,obstacleMask)
		   && !hit.transform.tag.Equals("Player")){
			isBrake = true;
			// The coefficient grows as the hit gets closer: hitDistance 20 with a hit at 10 gives
			// 2 × 0.25 = 0.5.
			hitDistanceBrakeCoef = Mathf.Min(hitDistance,hitDistance / hit.distance) * 0.25f;
		}

		//Right
		if(Physics.Raycast(trans.position + transform.TransformDirection(rayStartPoint_FR),trans.TransformDirection(Vector3.forward),out hit,hitRotationDistance,sideObstacleMask)
		   && !hit.transform.tag.Equals("Player")){
			rotHitDist = Mathf.Min(hitRotationDistance,hitRotationDistance / hit.distance) * 0.03f;
			// Right-side hits subtract, so equal hits on both sides cancel out.
			angle -= rotHitDist;
			hitCount++;
		}
		
		//Right_Front
		if (Physics.Raycast (trans.position + transform.TransformDirection (rayStartPoint_FR),
		                    trans.TransformDirection ((Vector3.forward + Vector3.right * .75f)), out hit,
		                    hitRotationDistance,obstacleMask) && !hit.transform.tag.Equals("Player")){
			rightDistance = hit.distance;
			angle -= Mathf.Min(hitRotationDistance,hitRotationDistance / hit.distance) * 0.02f;
		}


		
		//set new angle when both side rayCasts hit
		if (hitCount > 1) {
			if(leftDistance > rightDistance){
				angle = -1f;
			}
			else if(leftDistance < rightDistance){
				angle = 1f;
			}
		}

		//set to min angle when small
		if (angle != 0f && Mathf.Abs(angle) < .025f) {
			angle = Mathf.Sign(angle) * .02f;
		}

		hitAngle = angle;
	}

	private void setTargetForPlayerPosition(){
		// Above speed 20, the target is 4 units left and 20 ahead of the player in the player's
		// frame, or 20 behind under negative throttle. Below that, the target eases toward the
		// player by 2 × deltaTime, about 0.033 of the gap at 60 fps.
		if (GameIstatistics.currentSpeed > 20f) {
			Vector3 add;
			if(playerController.throttle >= 0f){
				add = Vector3.left * 4f + Vector3.forward * 20f;
			} else {
				add = Vector3.left * 4f + Vector3.back* 20f;
			}
			targetVec = playerTrans.position  + playerTrans.TransformDirection(add);
		}else{
			targetVec = Vector3.Lerp(currentTarget,playerTrans.position,2f * Time.deltaTime);
		}
	}

	public void checkForNewTarget(){
		// Once the car is destroyed or play has stopped, targetVec keeps its last value.
		if (!_isDestroyed && GameData.CURRENT_GAME_STATE == GameState.PLAY) {
			targetDistance = Vector3.Distance (trans.position, playerTrans.position);

			if (targetDistance < NearestPoliceDistanceToPlayer) {
				NearestPoliceDistanceToPlayer = targetDistance;
			}
			// Tracking starts inside 40 units, and nothing here clears it. From then on the car
			// chases whenever the player is within 80 units and follows road markers beyond that.
			if(targetDistance < 40f){
				isActiveTracking = true;
			}
			
			if(targetDistance < 80f  && isActiveTracking){
				setTargetForPlayerPosition();
				isPlayerTargeted = true;
			}else{
				targetVec = roadTargetControl ();
			}
		}
	}

	/// <summary>
	/// Handles four cases in order: no marker yet, just back from a chase, within 25 units of the
	/// current marker, or still driving toward it.
	/// </summary>
	private Vector3 roadTargetControl(){
		if (currentRoadMarker == null) {
			currentRoadMarker = getNearestRoadMarkerInFront (trans);
			currentRoadMarkerIndex = currentRoadMarker.index;
			currentRoadMarkerGroup = currentRoadMarker.transform.parent.GetComponent<RoadMarkerGroup> ();

			RoadMarker playerMarker = PlayerCarController.nearestRoadMarker;
			// Roads are compared by parent name. On the player's road the car reverses only if it
			// faces away from the player at a higher index; on another road goRevertDir keeps its
			// old value.
			if (currentRoadMarker.transform.parent.name.Equals (playerMarker.transform.parent.name)) {
				if (!isSameDirectionWithTrans (playerTrans) && (currentRoadMarker.index > playerMarker.index)) {
					goRevertDir = true;
				} else {
					goRevertDir = false;
				}
			}
				
			return currentRoadMarker.getPosition ();

		} else if (isPlayerTargeted) {
			isPlayerTargeted = false;
			currentRoadMarker = PlayerCarController.nearestRoadMarker;
			currentRoadMarkerIndex = currentRoadMarker.index;
			currentRoadMarkerGroup = currentRoadMarker.transform.parent.GetComponent<RoadMarkerGroup> ();

			// Back from a chase, the car starts at the player's nearest marker and follows it
			// forward if the marker matches the player's heading, otherwise backward.
			if (isSameDirection (currentRoadMarker.transform, playerTrans)) {
				goRevertDir = false;
			} else {
				goRevertDir = true;
			}
			return currentRoadMarker.getPosition ();
		} else if (Vector3.Distance (trans.position, currentRoadMarker.getPosition ()) <= 25f) {
			RoadMarker playerMarker = PlayerCarController.nearestRoadMarker;
			bool isSameParentRoad = true;
			bool isSameDir = isSameDirectionWithTrans (playerTrans);
			if (!currentRoadMarker.transform.parent.name.Equals (playerMarker.transform.parent.name)) {
				isSameParentRoad = false;
			}
			if (!isSameDir && targetDistance <= 100f && isSameParentRoad) {
				if (currentRoadMarker.index > playerMarker.index) {
					goRevertDir = true;
				} else {
					goRevertDir = false;
				}
			}

			// Steps the index before the junction check; a junction jump below overwrites it with
			// the new marker's index.
			updateRoadMarkerIndex ();

			// roadChanged alternates, so after a junction jump the next arrival follows the group
			// by index instead of jumping again.
			if (!roadChanged && currentRoadMarker.connectedMarkers != null && currentRoadMarker.connectedMarkers.Length > 0) {
				roadChanged = true;
				float minSameRoadDist = 99999f;
				float minOtherRoadDist = 99999f;

				float dist = 0f;
				RoadMarker sameRoadMarker = null;
				RoadMarker otherRoadMarker = null;
				// Keeps the connected marker nearest the player.
				foreach (Transform t in currentRoadMarker.connectedMarkers) {

					RoadMarker connectedMarker = t.GetComponent<RoadMarker> ();
					dist = Vector3.Distance (t.position, playerTrans.position);	

					// isSameParentRoad is fixed for the whole loop, so only one of sameRoadMarker
					// or otherRoadMarker is filled. Either way it is the connected marker nearest
					// the player.
					if (isSameParentRoad) {
						if (dist < minSameRoadDist) {
							minSameRoadDist = dist;
							sameRoadMarker = connectedMarker;
						}
					} else {
						if (dist < minOtherRoadDist) {
							minOtherRoadDist = dist;
							otherRoadMarker = connectedMarker;
						}
					}
				}
				if (sameRoadMarker != null) {
					currentRoadMarker = sameRoadMarker;
				} else if (otherRoadMarker != null) {
					currentRoadMarker = otherRoadMarker;	
				} 
				currentRoadMarkerIndex = currentRoadMarker.index;
				currentRoadMarkerGroup = currentRoadMarker.transform.parent.GetComponent<RoadMarkerGroup> ();

				// After a jump the direction points toward the player's index: new index 12 and
				// player index 5 give reverse.
				if (currentRoadMarker.index > playerMarker.index) {
					goRevertDir = true;
				} else {
					goRevertDir = false;
				}

				return currentRoadMarker.getPosition ();

			} else {

				roadChanged = false;
				// This index is in range because updateRoadMarkerIndex clamps it.
				currentRoadMarker = currentRoadMarkerGroup.roadMarkers [currentRoadMarkerIndex];
				return currentRoadMarker.getPosition ();
			}
		} else {
			return currentRoadMarker.getPosition ();
		}
	}



	private bool roadChanged;

	private void updateRoadMarkerIndex(){
		if (!goRevertDir) {
			currentRoadMarkerIndex += 1;
		} else {
			currentRoadMarkerIndex -= 1;
		}

		// The index is clamped, not wrapped: in a 10-marker group, index 9 stepping forward gives
		// 10, which is clamped back to 9.
		if (currentRoadMarkerIndex < 0) {
			currentRoadMarkerIndex = 0;
		} else if (currentRoadMarkerIndex >= currentRoadMarkerGroup.roadMarkers.Length) {
			currentRoadMarkerIndex = currentRoadMarkerGroup.roadMarkers.Length - 1;
		}
	}

	private RoadMarker getNearestRoadMarkerInFront(Transform sourceTrans){
		int layerMask = (1 << LayerMask.NameToLayer ("roadMarker"));
		
		// Only colliders on the roadMarker layer within 100 units are considered.
		Collider[] colliders = Physics.OverlapSphere (sourceTrans.position, 100f, layerMask);
		float minFrontDistance = 9999;
		float minDistance = 9999;
		RoadMarker frontMarker = null;
		RoadMarker fallbackMarker = null;
		
		foreach (Collider item in colliders) {
			float frontDistance = getTargetFrontOfDistance(sourceTrans,item.transform.position);
			// frontMarker is the closest with a non-negative getTargetFrontOfDistance value.
			// fallbackMarker has the smallest value overall and is used only when no value is
			// non-negative.
			if(frontDistance >= 0 && frontDistance < minFrontDistance){
				minFrontDistance = frontDistance;
				frontMarker = item.transform.GetComponent<RoadMarker>();
			}
			if(frontDistance < minDistance){
				minDistance = frontDistance;
				fallbackMarker = item.transform.GetComponent<RoadMarker>();
			}
		}
		
		if (frontMarker != null) {
			return frontMarker;		
		} else if (fallbackMarker != null) {
			return fallbackMarker;
		} else if (frontMarker == null && fallbackMarker == null) {
			// No collider leaves both markers null, so the lookup throws and the final return is
			// not reached.
			throw new Exception("Nearest RoadMarker Couldnt Find!!!");
		}

		return null;
	}

	public void Destroy_Controller(){
	}
}
