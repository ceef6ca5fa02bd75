/*
 * Shakes and zooms the camera it is attached to. The shake is random, scales with speed, and is
 * stronger on bad ground. A separate crash shake decays over time. The zoom widens the field of
 * view with speed relative to the current gear's top speed and with nitro. The effect methods are
 * public and run only when another component calls them. Update locates the player-tagged object
 * and its car controller, which zoomEffect needs, and until that lookup succeeds it keeps effects
 * enabled.
 */
using UnityEngine;

public class CameraMotionEffectControl : MonoBehaviour {
	private Transform player;
	private Transform trans;
	public float roadShakeIntensity=0.5f;
	public float crashIntensity=0.5f;	
	private bool effectsEnabled;
	private float crashFactor;	
	public Camera avatarCamera;
	private PlayerCarController pCarControl;
	private float startTime;
	private float zoomVal;
	private float nitroZoomVal;
	// Use this for initialization
	void Start () {	
		trans=transform;		
	}
	
	// Update is called once per frame
	void Update () {
		// The player is looked up only after 0.5 s has accumulated. Until it is found the else
		// branch runs and turns effects on.
		if(!player && GameObject.FindGameObjectWithTag("Player")  && startTime>0.5f){
			player=GameObject.FindGameObjectWithTag("Player").transform;
			pCarControl=player.GetComponent<PlayerCarController>();			
		}
		else if(!player){
			startTime+=Time.deltaTime;
			effectsEnabled=true;
		}			
	}
	
	public void stopEffects(){
		effectsEnabled=false;
	}
	
	public void startEffects(){
		effectsEnabled=true;
	}
	
	public void roadShake(){
		if(effectsEnabled){	
			// Shake amplitude is linear in speed: with intensity 0.5 at speed 20 it is 10 before
			// the bad-ground boost. The boost multiplies it by four.
			float localRoadShakeIntensity=roadShakeIntensity*GameIstatistics.currentSpeed;
			if(CarDriftEffectControl.carIsInBadGround){
				localRoadShakeIntensity*=4;
			}		
			trans.position += Random.insideUnitSphere * localRoadShakeIntensity;  
	        trans.rotation=new Quaternion(trans.rotation.x+Random.Range(-localRoadShakeIntensity,localRoadShakeIntensity)*Random.value,trans.rotation.y+Random.Range(-localRoadShakeIntensity,localRoadShakeIntensity)*Random.value,
				trans.rotation.z+Random.Range(-localRoadShakeIntensity,localRoadShakeIntensity)*Random.value,trans.rotation.w+Random.Range(-localRoadShakeIntensity,localRoadShakeIntensity)*Random.value);
		}	
	}
	
	public void setCrashEffect(float crashFactor){	
		if(effectsEnabled){	
			// The given factor is stored scaled by crashIntensity and ignored while effects are
			// off. crashEffect still decays any value already stored.
			this.crashFactor=crashIntensity*crashFactor;
		}		
	}
	
	public void crashEffect(){
		if(crashFactor>0){
			trans.position += Random.insideUnitSphere * crashFactor;  
	        trans.rotation=new Quaternion(trans.rotation.x+Random.Range(-crashFactor,crashFactor)*Random.value,trans.rotation.y+Random.Range(-crashFactor,crashFactor)*Random.value,
				trans.rotation.z+Random.Range(-crashFactor,crashFactor)*Random.value,trans.rotation.w+Random.Range(-crashFactor,crashFactor)*Random.value);
			// With t = 10 × deltaTime at 60 fps, each frame keeps about 83% of the factor, so the
			// shake fades quickly.
			crashFactor=Mathf.Lerp(crashFactor,0,10*Time.deltaTime);
		}
	}	
	
	public void zoomEffect(){		
		if(effectsEnabled){//zoom camera by the nitro and acceleration
			if(pCarControl.isNitro && PlayerCarController.nitroFuelVal>0.1f  && GameIstatistics.currentSpeed>10){
				// Nitro zoom eases toward 15 only while nitro is on, fuel is above 0.1 and speed
				// is above 10. Otherwise it eases back to 0 more slowly.
				nitroZoomVal=Mathf.Lerp(nitroZoomVal,15,8*Time.deltaTime);
			}
			else{
				nitroZoomVal=Mathf.Lerp(nitroZoomVal,0,3*Time.deltaTime);
			}
	
			// Zoom target is speed divided by the current gear's top speed. For example, 40 at a
			// gear speed of 80 gives 0.5.
			float newZoomVal=GameIstatistics.currentSpeed/pCarControl.gearSpeeds[PlayerCarController.currentGear];		
						
			zoomVal=Mathf.Lerp(zoomVal,newZoomVal,2*Time.deltaTime);
			if(GameData.CURRENT_CAMERA_POSITON!=1){
				camera.nearClipPlane=0.3f;
				// With zoomVal 0.5 and no nitro, the field of view is 60 times aspectCorrection.
				camera.fieldOfView=(50+20*zoomVal+nitroZoomVal*0.5f)*GameData.aspectCorrection;		
			}
			else{
				camera.nearClipPlane=0.1f;
				// In camera position 1 the base is clamped to 65–80 and nitro counts in full.
				// zoomVal 0.5 gives 70.
				camera.fieldOfView=(Mathf.Clamp(65+10*zoomVal,65,80)+nitroZoomVal)*GameData.aspectCorrection;
			}
						
			// Keeps the avatar camera's field of view matching this camera's.
			avatarCamera.fieldOfView=camera.fieldOfView;		
		}
	}
}
