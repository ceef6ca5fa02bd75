/*
 * Creates and toggles wheel smoke and skid-mark effects for one car, choosing a branch by its car
 * type. The player car gets road smoke, ground smoke and a skid mark on each wheel; police and
 * rival cars get road smoke only. Start_Controller must run before Update_Controller, because it
 * fills the wheel arrays that the updates iterate. Each player update rewrites the static
 * isDrifting, carIsInBadGround and driftVal fields. Other code reads these, such as the camera
 * shake, which reads carIsInBadGround.
 */
using UnityEngine;

public class CarDriftEffectControl : MonoBehaviour,ICarControl {
	public GameObject roadSmokePrefab;	
	public GameObject groundSmokePrefab;
	public GameObject skidMarkPrefab;
	
	private PlayerCarController.Wheel[] wheels;
	private PlayerCarController carControl;
	
	private BaseAIControl.Wheel[] otherWheels;
	private BaseAIControl otherControl;
	
	/// <summary>
	/// These statics are shared by all instances, and only the player branch writes them.
	/// </summary>
	public static bool isDrifting;
	public static float driftVal;
	public static bool carIsInBadGround=false;
	private BaseCarControl baseCarControl;
	
	public void Start_Controller (BaseCarControl baseCarControl){
		this.baseCarControl=baseCarControl;
		if(baseCarControl.carType == CarType.PLAYER){					
			StartForPlayer();
		}
		else{			
			StartForOthers ();
		}
	}

	void StartForPlayer () {
		carControl=GetComponent<PlayerCarController>();
		wheels=carControl.wheels;
		PlayerCarController.Wheel localWheel;
		for(int i=0;i<wheels.Length;i++){
			localWheel=wheels[i];
			localWheel.roadSmokeEffect=((GameObject)Instantiate(roadSmokePrefab,localWheel.wheelGraphic.transform.position,Quaternion.identity)).GetComponent<ParticleSystem>();
			localWheel.groundSmokeEffect=((GameObject)Instantiate(groundSmokePrefab,localWheel.wheelGraphic.transform.position,Quaternion.identity)).GetComponent<ParticleSystem>();
			localWheel.skidMark=(GameObject)Instantiate(skidMarkPrefab,Vector3.zero,Quaternion.identity);
			// Smoke is spawned at the wheel graphic and then parented to it, so it follows the
			// wheel. The skid mark is parented beside the wheel collider instead.
			localWheel.roadSmokeEffect.transform.parent=localWheel.wheelGraphic.transform;
			localWheel.groundSmokeEffect.transform.parent=localWheel.wheelGraphic.transform;
			localWheel.skidMark.transform.parent=localWheel.collider.transform.parent;	
			localWheel.roadSmokeEffect.transform.localPosition=Vector3.zero;
			localWheel.groundSmokeEffect.transform.localPosition=Vector3.zero;
			// The skid mark sits below the collider's position by 0.75 of its radius. For example,
			// a radius of 0.4 places it 0.3 lower.
			localWheel.skidMark.transform.localPosition=localWheel.collider.transform.localPosition-Vector3.up*(localWheel.collider.radius*0.75f);
			// Emission starts off, and the update methods switch it on per wheel.
			localWheel.roadSmokeEffect.enableEmission=false;
			localWheel.groundSmokeEffect.enableEmission=false;					
		}
	}
	
	void StartForOthers(){
		if(baseCarControl.carType==CarType.POLICE){
			otherControl=GetComponent<PoliceControl>();			
		}
		else if(baseCarControl.carType==CarType.RIVAL){
			otherControl=GetComponent<RivalControl>();
		}
		// The slots are filled in front-left, front-right, rear-left, rear-right order from the AI
		// controller.
		otherWheels=new BaseAIControl.Wheel[4];
		otherWheels[0]=otherControl.flWheel;
		otherWheels[1]=otherControl.frWheel;
		otherWheels[2]=otherControl.rlWheel;
		otherWheels[3]=otherControl.rrWheel;
		BaseAIControl.Wheel localWheel;
		for(int i=0;i<otherWheels.Length;i++){
			localWheel=otherWheels[i];
			localWheel.roadSmokeEffect=((GameObject)Instantiate(roadSmokePrefab,localWheel.wheelGraphic.transform.position,Quaternion.identity)).GetComponent<ParticleSystem>();

			localWheel.roadSmokeEffect.transform.parent=localWheel.wheelGraphic.transform;			
			localWheel.roadSmokeEffect.transform.localPosition=Vector3.zero;			
			localWheel.roadSmokeEffect.enableEmission=false;
			// Smoke on AI cars lives half as long as the prefab's default.
			localWheel.roadSmokeEffect.startLifetime*=0.5f;
		}
	}
	
	public void Update_Controller () {
		if(baseCarControl.carType==CarType.PLAYER){			
			updateForPlayer();
		}
		else{
			updateForOthers();
		}
	}
	
	void updateForPlayer () {		
		// Resetting each update means the flags are true only if some wheel qualifies in this
		// pass.
		carIsInBadGround=false;
		isDrifting=false;
		float wheelSlipAmountSide=0;		
		foreach(PlayerCarController.Wheel item in wheels){
			// Wheels that are airborne or moving at ground speed 3 or less show no effect at all.
			if(item.groundSpeed.magnitude>3 && item.hittingGround){			
				if(item.hitTag.Equals("ground")){
					item.roadSmokeEffect.enableEmission=false;
					item.skidMark.SetActive(false);
					if(GameData.CURRENT_CAMERA_POSITON!=1){
						item.groundSmokeEffect.enableEmission=true;
					}
					else{
						item.groundSmokeEffect.enableEmission=false;
					}
					// Ground smoke rate follows speed, capped at 60.
					item.groundSmokeEffect.emissionRate=Mathf.Clamp(GameIstatistics.currentSpeed,0,60);
					carIsInBadGround=true;
				}
				else{
					item.groundSmokeEffect.enableEmission=false;
					if(item.hitTag.Equals("road")){
						// A road wheel drifts when its lateral ground speed exceeds 20 or the
						// handbrake is on.
						if(Mathf.Abs(item.groundSpeed.x)>20 || carControl.handbrake){	
							// driftVal keeps the largest lateral excess over 20 among the wheels:
							// lateral 26 gives 6. A handbrake drift under 20 gives a negative
							// excess, which never beats the starting 0.
							if(Mathf.Abs(item.groundSpeed.x)-20>wheelSlipAmountSide){
								wheelSlipAmountSide=Mathf.Abs(item.groundSpeed.x)-20;								
							}						
							// For example, at speed 40 the emission rate is 30 + 60 = 90.
							item.roadSmokeEffect.emissionRate=30+GameIstatistics.currentSpeed*1.5f;						
							if(GameData.CURRENT_CAMERA_POSITON!=1){
								item.roadSmokeEffect.enableEmission=true;
								item.skidMark.SetActive(true);
							}			
							else{
								item.roadSmokeEffect.enableEmission=false;
								item.skidMark.SetActive(false);
							}
							// In camera position 1 the visuals stay hidden, but the wheel still
							// counts as drifting.
							isDrifting=true;
						}	
						else{
							item.roadSmokeEffect.enableEmission=false;
							item.skidMark.SetActive(false);
						}					
					}
					else{
						item.roadSmokeEffect.enableEmission=false;
						item.skidMark.SetActive(false);
					}
				}
			}
			else{
				item.roadSmokeEffect.enableEmission=false;
				item.groundSmokeEffect.enableEmission=false;
				item.skidMark.SetActive(false);
			}			
		}
		driftVal=wheelSlipAmountSide;
	}
	
	void updateForOthers () {
		foreach(BaseAIControl.Wheel item in otherWheels){
			// All four wheels follow one decision. In multiplayer, the shared network flag can
			// also turn the smoke on.
			if(otherControl.isDrift || (GameData.CURRENT_GAME_MODE == GameMode.MULTI && MultiPlayerHelper.otherIsDrifting)){
				item.roadSmokeEffect.enableEmission=true;
			}
			else{
				item.roadSmokeEffect.enableEmission=false;
			}
		}
	}
	
	/// <summary>
	/// Left empty; the ICarControl interface requires these members.
	/// </summary>
	public void FixedUpdate_Controller () {
		
	}
	
	public void Destroy_Controller () {
		
	}
}
