/*
 * Edits settings in a staging step, then applies them. load copies the current graphics quality
 * into a pending value and fills the widgets from GameData. The toggle and slider handlers write
 * straight back into GameData, but only while the loaded flag is set. Metric and steering changes
 * go into GameData at once. Graphics changes stay pending until save, which applies them only in
 * the main-menu scene and then persists everything. Language picks are saved at once and followed
 * by a restart prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenuOperations : MonoBehaviour {

	public Text meterValueText;
	public Text steeringValueText;
	public Text gfxValueText;

	public Toggle musicBtn;
	public Toggle soundBtn;

	public Slider musicSlider;
	public Slider soundSlider;
	public Slider tiltSlider;
	
	public GameObject closeDialogObj;
	public GameObject mainMenuObj;
	public GameObject gfxPanel;
	public GameObject tiltSens;
	
	/// <summary>
	/// Marks that changedGfxQuality differs from what was loaded; save applies the quality only
	/// when this is set.
	/// </summary>
	private bool isGfxChanged =false;
	/// <summary>
	/// While false, toggleButtonValuesChanged and sliderValuesChanged ignore input. save clears it
	/// so later widget events cannot write into GameData, and updateValues sets it after assigning
	/// widget values.
	/// </summary>
	private bool loaded = false;

	public SelectCarMenuOperations selectCarMenuOps;
	public GameObject languagePanel;
	public GameObject restartMessagePanel;

	/// <summary>
	/// Pending graphics quality shown in the menu; GameData.CURRENT_GFX_QUALITY is only overwritten
	/// from it in save.
	/// </summary>
	private GFXQuality changedGfxQuality = GFXQuality.NORMAL;
	
	public void load(){
		
		// Resets the pending value before updateValues so the label shows the applied quality, not
		// a leftover from an earlier unsaved edit.
		changedGfxQuality = GameData.CURRENT_GFX_QUALITY;
		updateValues();
		isGfxChanged = false;

	}

	void OnEnable () {
		// The graphics controls appear only in the main-menu scene, matching save, which applies
		// quality only there.
		if(GameData.GetCurrentScene()==GameScenes.MAINMENU){
			gfxPanel.SetActive(true);
		}else{
			gfxPanel.SetActive(false);
		}
	}

	public void openLanguagePanel () {
		languagePanel.GetComponent<Animator>().SetBool("isEnabled",true);;
	}

	public void closeLanguagePanel (){
		languagePanel.GetComponent<Animator>().SetBool("isEnabled",false);;
	}

	/// <summary>
	/// Maps a list index to a language, for example 3 gives Dutch. An index outside 0 to 22 leaves
	/// the language unchanged, but the method still saves and shows the restart prompt.
	/// </summary>
	public void languageSelection (int selection) {
		
		switch( selection ){
		case 0:
			GameData.CURRENT_LANGUAGE = LanguageType.English;
			break;
		case 1:
			GameData.CURRENT_LANGUAGE = LanguageType.Arabic;
			break;
		case 2:
			GameData.CURRENT_LANGUAGE = LanguageType.Czech;
			break;
		case 3:
			GameData.CURRENT_LANGUAGE = LanguageType.Dutch;
			break;
		case 4:
			GameData.CURRENT_LANGUAGE = LanguageType.French;
			break;
		case 5:
			GameData.CURRENT_LANGUAGE = LanguageType.German;
			break;
		case 6:
			GameData.CURRENT_LANGUAGE = LanguageType.Greek;
			break;
		case 7:
			GameData.CURRENT_LANGUAGE = LanguageType.Hebrew;
			break;
		case 8:
			GameData.CURRENT_LANGUAGE = LanguageType.Hungarian;
			break;
		case 9:
			GameData.CURRENT_LANGUAGE = LanguageType.Indonesian;
			break;
		case 10:
			GameData.CURRENT_LANGUAGE = LanguageType.Italian;
			break;
		case 11:
			GameData.CURRENT_LANGUAGE = LanguageType.Japanese;
			break;
		case 12:
			GameData.CURRENT_LANGUAGE = LanguageType.Korean;
			break;
		case 13:
			GameData.CURRENT_LANGUAGE = LanguageType.Polish;
			break;
		case 14:
			GameData.CURRENT_LANGUAGE = LanguageType.Portuguse;
			break;
		case 15:
			GameData.CURRENT_LANGUAGE = LanguageType.Romanian;
			break;
		case 16:
			GameData.CURRENT_LANGUAGE = LanguageType.Russian;
			break;
		case 17:
			GameData.CURRENT_LANGUAGE = LanguageType.Spanish;
			break;
		case 18:
			GameData.CURRENT_LANGUAGE = LanguageType.Swedish;
			break;
		case 19:
			GameData.CURRENT_LANGUAGE = LanguageType.Thai;
			break;
		case 20:
			GameData.CURRENT_LANGUAGE = LanguageType.Vietnamese;
			break;
		case 21:
			GameData.CURRENT_LANGUAGE = LanguageType.Tagalog;
			break;
		case 22:
			GameData.CURRENT_LANGUAGE = LanguageType.Turkish;
			break;
		}
		GameData.save ();
		languagePanel.GetComponent<Animator>().SetBool("isEnabled",false);
		// The language is stored, and the restart panel is opened so the user can quit through
		// restartApplication.
		restartMessagePanel.GetComponent<Animator>().SetBool("isEnabled",true);

	}

	public void closeRestartPanel () {
		restartMessagePanel.GetComponent<Animator>().SetBool("isEnabled",false);
	}

	public void restartApplication () {
		restartMessagePanel.GetComponent<Animator>().SetBool("isEnabled",false);
		Application.Quit();
	}

	void updateMenus(){
	}

	/// <summary>
	/// Reads from GameData, except for the graphics label, which shows the pending
	/// changedGfxQuality.
	/// </summary>
	void updateValues(){
		
		musicBtn.isOn = GameData.isMusicEnabled;
		soundBtn.isOn = GameData.isSoundEnabled;

		musicSlider.value = GameData.musicVolume;
		soundSlider.value = GameData.soundVolume;

		switch(GameData.CURRENT_METRIC_TYPE){
		case MetricType.METER:
			meterValueText.text = TextLocalization.Get("Meter");
			break;
		case MetricType.MILE:
			meterValueText.text = TextLocalization.Get("Mile");
			break;
		}

		switch(GameData.CURRENT_STEERING_TYPE){
		// One slider serves both steering modes, so its value is reloaded from the sensitivity of
		// the current mode.
		case SteeringType.TILT:
			steeringValueText.text = TextLocalization.Get("Tilt");
			tiltSlider.value = GameData.tiltSens;
			break;
		case SteeringType.TOUCH:
			steeringValueText.text = TextLocalization.Get("Touch");
			tiltSlider.value = GameData.touchSens;
			break;
		}
		
		switch(changedGfxQuality){
		case GFXQuality.LOW:
			gfxValueText.text = TextLocalization.Get("Low");
			break;
		case GFXQuality.NORMAL:
			gfxValueText.text = TextLocalization.Get("Normal");
			break;
		case GFXQuality.HIGH:
			gfxValueText.text = TextLocalization.Get("High");
			break;
		}
		loaded = true;
	}

	/// <summary>
	/// The argument is ignored; each call swaps meters and miles, then refreshes the labels.
	/// </summary>
	public void changeMeter(int i){
		switch(GameData.CURRENT_METRIC_TYPE){
		case MetricType.METER:
			GameData.CURRENT_METRIC_TYPE = MetricType.MILE;
			break;
		case MetricType.MILE:
			GameData.CURRENT_METRIC_TYPE = MetricType.METER;
			break;
		} 
		updateValues();
	}

	/// <summary>
	/// Swaps tilt and touch, and updateValues then loads the other mode's sensitivity into the
	/// shared slider.
	/// </summary>
	public void changeSteering(int i){
		switch(GameData.CURRENT_STEERING_TYPE){
		case SteeringType.TILT:
			GameData.CURRENT_STEERING_TYPE = SteeringType.TOUCH;
			break;
		case SteeringType.TOUCH:
			GameData.CURRENT_STEERING_TYPE = SteeringType.TILT;
			break;
		} 
		updateValues();
	}

	/// <summary>
	/// Cycles the pending quality: a positive i goes forward through LOW, NORMAL, HIGH and wraps
	/// around. Zero or a negative i goes backward, for example NORMAL becomes LOW and LOW becomes
	/// HIGH.
	/// </summary>
	public void changeGfx(int i){

		if(i>0){
			switch(changedGfxQuality){
			case GFXQuality.LOW:
				changedGfxQuality = GFXQuality.NORMAL;
				break;
			case GFXQuality.NORMAL:
				changedGfxQuality = GFXQuality.HIGH;
				break;
			case GFXQuality.HIGH:
				changedGfxQuality = GFXQuality.LOW;
				break;
			} 
		}else{
			switch(changedGfxQuality){
			case GFXQuality.LOW:
				changedGfxQuality = GFXQuality.HIGH;
				break;
			case GFXQuality.NORMAL:
				changedGfxQuality = GFXQuality.LOW;
				break;
			case GFXQuality.HIGH:
				changedGfxQuality = GFXQuality.NORMAL;
				break;
			} 
		}
		
		isGfxChanged = true;
		updateValues();

	}

	public void toggleButtonValuesChanged(){
		if(loaded){
			GameData.isMusicEnabled = musicBtn.isOn;
			GameData.isSoundEnabled = soundBtn.isOn;
		}
	}
	public void sliderValuesChanged(){
		if(loaded){
			GameData.musicVolume = musicSlider.value;
			GameData.soundVolume = soundSlider.value;
			// The shared slider is written only to the sensitivity of the active steering mode.
			switch(GameData.CURRENT_STEERING_TYPE){
			case SteeringType.TILT:
				GameData.tiltSens = tiltSlider.value;
				break;
			case SteeringType.TOUCH:
				GameData.touchSens = tiltSlider.value;
				break;
			} 
		}
	}

	public void saveQuery () {

		// A pending switch to HIGH in the main menu opens the confirmation dialog instead of
		// saving. Every other case saves at once.
		if(GameData.GetCurrentScene()==GameScenes.MAINMENU && isGfxChanged && changedGfxQuality == GFXQuality.HIGH){
			closeDialogObj.GetComponent<Animator>().SetBool("isEnabled",true);
		}else{
			save();
		}

	}

	public void save (){

		// Cleared first so widget events raised while the panel closes do not write into GameData.
		loaded = false;
		if(GameData.GetCurrentScene()==GameScenes.MAINMENU){

			if(isGfxChanged){
				
				GameData.CURRENT_GFX_QUALITY = changedGfxQuality;

				string trackParam = string.Empty;

				// Maps the enum to quality level indices 0, 1 and 2, plus a label for the tracking
				// event.
				switch(GameData.CURRENT_GFX_QUALITY){
				case GFXQuality.LOW:
					QualitySettings.SetQualityLevel(0);
					trackParam = "LOW";
					break;
				case GFXQuality.NORMAL:
					QualitySettings.SetQualityLevel(1);
					trackParam = "NORMAL";
					break;
				case GFXQuality.HIGH:
					QualitySettings.SetQualityLevel(2);
					trackParam = "HIGH";
					break;
				}
				
				isGfxChanged = false;
				// The car selection is refreshed after the new quality level is set.
				selectCarMenuOps.changeCar();
				GameData.trackEvent("GFX QUALITY (" + trackParam + ")", "CHANGED", string.Empty, 1);

			}

			closeDialogObj.GetComponent<Animator>().SetBool("isEnabled",false);
			GetComponent<Animator>().SetBool("isEnabled",false);
			mainMenuObj.GetComponent<Animator>().SetBool("isEnabled",true);
			GameData.CURRENT_GAME_STATE = GameState.MAINMENU;

		}

		// Runs in every scene; outside the main menu this is the only effect besides clearing
		// loaded.
		GameData.save ();
	}

	public void closeDialog () {
		if(GameData.GetCurrentScene()==GameScenes.MAINMENU)
			closeDialogObj.GetComponent<Animator>().SetBool("isEnabled",false);
	}


}
