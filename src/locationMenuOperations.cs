/*
 * Fills each location slot with an icon, a title and, for the first six slots, a difficulty from
 * LocationData.spawnPoints. checkForNewEvent reads and clears a one-shot PlayerPrefs index. With
 * no index it scrolls the list from bottom to top. With an index it hides that slot, shows its
 * "new" marker and, half a second later, pops the slot back in at double scale. Update animates
 * both effects through the scrollToUp and animateSp flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class locationMenuOperations : MonoBehaviour {
	
	public Sprite raceIcon;
	public Sprite timeTrialIcon;
	public Sprite interceptorIcon;
	public Sprite freeRideIcon;

	public Text[] titleTexts;
	public Text[] diffTexts;
	public Image[] icons;

	public ScrollRect scrollRect;
	public GameObject[] spawnPoints;
	public GameObject[] newImage;

	private bool scrollToUp = false;
	
	private GameObject updatedSp;
	private Vector3 spOrgScale;
	private bool animateSp =false;

	void Start () {
		load ();
	}

	void load () {
		
		// Slot i is bound to LocationData.spawnPoints[i], so the arrays are walked in parallel by
		// titleTexts' length.
		for (int i = 0; i < titleTexts.Length; i++) {
			switch(LocationData.spawnPoints[i].type){
			case GameType.RACE:
				icons[i].sprite = raceIcon;
				titleTexts[i].text = TextLocalization.Get("Race");
				break;
			case GameType.TIMETRIAL:
				icons[i].sprite = timeTrialIcon;
				titleTexts[i].text = TextLocalization.Get("time_trial_def");
				break;
			case GameType.INTERCEPTOR:
				icons[i].sprite = interceptorIcon;
				titleTexts[i].text = TextLocalization.Get("Interceptor");
				break;
			case GameType.FREE_RIDE:
				icons[i].sprite = freeRideIcon;
				titleTexts[i].text = TextLocalization.Get("free_ride");
				break;
			}


			if(i<6){
				switch(LocationData.spawnPoints[i].getDifficulty()){
				case GameDifficulty.EASY:
					diffTexts[i].text = TextLocalization.Get("Easy");
					break;
				case GameDifficulty.MEDIUM:
					diffTexts[i].text = TextLocalization.Get("Medium");
					break;
				case GameDifficulty.HARD:
					diffTexts[i].text = TextLocalization.Get("Hard");
					break;
				}
			}
		}
	}

	void Update(){

		if(scrollToUp){
			// Moves up 2 normalized units per second, so a scroll from 0 reaches the top in about
			// half a second. It snaps to exactly 1 once y passes 0.99.
			scrollRect.normalizedPosition += new Vector2(0,2)*Time.deltaTime;
			if(scrollRect.normalizedPosition.y>=0.99f){
				scrollRect.normalizedPosition = new Vector2(0,1);
				scrollToUp = false;
			}
		}

		if(animateSp){
			// Exponential ease toward the original scale: at 60 fps each frame closes about 13% of
			// the gap. It stops when x is within 0.001.
			updatedSp.transform.localScale = Vector3.Lerp(updatedSp.transform.localScale,spOrgScale,8*Time.deltaTime);
			if(updatedSp.transform.localScale.x-spOrgScale.x<=0.001f){
				updatedSp.transform.localScale = spOrgScale;
				animateSp = false;
			}
		}
		
	}

	public void checkForNewEvent () {
		for (int i = 0; i < newImage.Length; i++) {
			newImage[i].SetActive(false);
		}
		
		// Read and then reset to -1 at once, so a given slot is highlighted only on the first
		// check.
		int updatedSpIndex = PlayerPrefs.GetInt("UPDATED_SPAWN_INDEX",-1);

		PlayerPrefs.SetInt("UPDATED_SPAWN_INDEX",-1);
		PlayerPrefs.Save();

		if(updatedSpIndex == -1){
			scrollRect.normalizedPosition = new Vector3(0,0);
			scrollToUp = true;
		}else{

			spawnPoints[updatedSpIndex].SetActive(false);
			newImage[updatedSpIndex].SetActive(true);
			updatedSp = spawnPoints[updatedSpIndex];
			
			// For slots 1, 3 and 4 the list is first jumped to the bottom before the delayed
			// reveal.
			if(updatedSpIndex==1 || updatedSpIndex==3 || updatedSpIndex==4){
				scrollRect.normalizedPosition = new Vector3(0,0);
				// Invoke calls by method name, so renaming enableSpawnPoint would silently stop
				// the reveal.
				Invoke ("enableSpawnPoint",0.5f);
			}else{
				Invoke ("enableSpawnPoint",0.5f);
			}
		}
	}

	/// <summary>
	/// Takes the current scale as the target, doubles it, and lets Update shrink it back; for
	/// example a scale of 1 starts at 2.
	/// </summary>
	public void enableSpawnPoint () {
		updatedSp.SetActive(true);
		spOrgScale = updatedSp.transform.localScale;
		updatedSp.transform.localScale = spOrgScale*2;
		animateSp = true;
	}


}
