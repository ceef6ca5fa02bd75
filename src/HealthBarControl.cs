/*
 * Shows a car's health on a bar that turns to face the main camera. The bar appears for two
 * seconds after each health change, or stays up when autoHide is off and health is above zero.
 * Start reads the car controller from the root object. For rival cars it chooses either a race
 * position label or the scaled marker, depending on the game type. Update works only in PLAY and
 * GAMOVERPREPARE. It resizes and recolours the bar and can scale it by camera distance. Every
 * fifth frame it refreshes a rival's place or opponent name.
 */
using UnityEngine;

public class HealthBarControl : MonoBehaviour {
	public bool autoHide=true;
	public bool distanceScaling=false;
	public EasyFontTextMesh healthText;
	public Transform healthBar,healthBarBg;
	public EasyFontTextMesh posText;
	private BaseCarControl carControl;
	private Material healthMat;
	public GameObject healthBarContainer;
	public Transform autoScaleTrans;
	private Color greenColor;
	/// <summary>
	/// Holds the last health value seen; a change restarts the visibility timer.
	/// </summary>
	private float oldVal;
	private float visibleCount;
	private float maxVisibleVal=2f;
	
	private Transform camera;
	private Transform posTextTrans;	
	// Use this for initialization
	void Start () {
		carControl=transform.root.GetComponent<BaseCarControl>();		
		camera=GameObject.FindGameObjectWithTag("MainCamera").transform;
		healthMat=healthBar.renderer.material;				
		
		greenColor=new Color(0,0.2f,0);
		if(carControl.carType==CarType.RIVAL){
			if(GameData.CURRENT_GAME_TYPE == GameType.RACE){
				autoScaleTrans.renderer.enabled=false;
				posText.transform.gameObject.SetActive(true);
				posTextTrans=posText.transform;
			}
			else{
				autoScaleTrans.renderer.enabled=true;
				posText.transform.gameObject.SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(carControl.health!=oldVal){
			oldVal=carControl.health;
			visibleCount=0;
		}
		visibleCount+=Time.deltaTime;
		if(GameData.CURRENT_GAME_STATE == GameState.PLAY || GameData.CURRENT_GAME_STATE == GameState.GAMOVERPREPARE)
		{
			// Both conditions can hold at once, so the bar always shows for two seconds after a
			// change, even if autoHide is off and health is zero.
			if((visibleCount<maxVisibleVal || (!autoHide && carControl.health>0))){
				if(!healthBarContainer.activeSelf){
					healthBarContainer.SetActive(true);
				}
				
				// Health is treated as 0 to 1. The bar's width equals health and it shifts by 1 −
				// health, so at 0.25 it is 0.25 wide at x 0.75.
				healthBar.localScale=new Vector3(carControl.health,healthBar.localScale.y,healthBar.localScale.z);
				healthBar.localPosition=new Vector3(1-carControl.health,healthBar.localPosition.y,healthBar.localPosition.z);
				if(carControl.health<0.5f){
					healthMat.SetColor("_Color",Color.red);
				}
				else{
					healthMat.SetColor("_Color",greenColor);
				}
				
				if(healthText){
					// The cast truncates, so 0.999 health displays as 99.
					healthText.Text="HEALTH %"+(int)(100*carControl.health);
				}
				
				if(distanceScaling && autoScaleTrans){
					// Distance is capped at 100 and mapped to the range 0.0075–0.0575. For
					// example, 50 units gives 0.5 × 0.05 + 0.0075 = 0.0325.
					float distance=Mathf.Min(100,Vector3.Distance(transform.position,camera.transform.position))*0.01f;
					distance=distance*0.05f+0.0075f;
					autoScaleControl(distance);
				}	
				
				transform.LookAt(camera.position);
				
				if(carControl.carType==CarType.RIVAL && GameData.CURRENT_GAME_TYPE ==GameType.RACE){
					if(Time.frameCount%5==0){
						if(GameData.CURRENT_GAME_MODE == GameMode.SINGLE){
							// The place starts at 4 and drops by one for each unfinished racer
							// with a larger finish-distance value. The racer's own slot never
							// counts, because its value is not larger. Two such racers give 2nd.
							int localIndex=4;
							float localVal=GameIstatistics.racersFinishDistance[carControl.raceIndex];							
							for(var i=0;i<4;i++){								
								if(localVal < GameIstatistics.racersFinishDistance[i] && !GameIstatistics.racersFinished[i]){
									localIndex--;
								}
							}							
							switch(localIndex){
							case 4:
								posText.Text="4th";
								break;
							case 3:
								posText.Text="3rd";
								break;
							case 2:
								posText.Text="2nd";
								break;
							case 1:
								posText.Text="1st";
								break;
							}
						}
						else if(MultiPlayerHelper.opponentParticipant!=null){
							posText.Text=MultiPlayerHelper.opponentParticipant.displayName;
						}
						else{
							posText.Text="rival";
						}						
					}
					
				}
			}
			else{
				if(healthBarContainer.activeSelf){
					healthBarContainer.SetActive(false);
				}
			}			
		}	
	}
	
	void autoScaleControl(float distance){
		if(GameData.CURRENT_GAME_TYPE == GameType.RACE){
			if(posTextTrans!=null){
				// The position label is drawn 50 times larger than the marker would be at the same
				// distance.
				posTextTrans.localScale=new Vector3(distance*50,distance*50,1);
				posTextTrans.localPosition=new Vector3(0,distance*20,0);
			}
		}
		else{
			autoScaleTrans.localScale=new Vector3(distance,distance,1);
			autoScaleTrans.localPosition=new Vector3(0,distance*20,0);
		}
	}
}
