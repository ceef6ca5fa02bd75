/*
 * Plays either a looping action track or a rotating list of background music on one AudioSource
 * that it adds at start. Update unmutes the source during PLAY and runs the action check before
 * the music check, so the music step sees this frame's action flag. Outside PLAY it mutes the
 * source, and in PREPARETOPLAY it also stops it. Music starts four seconds after the source falls
 * silent, through a single pending Invoke.
 */
using UnityEngine;

public class BgSoundManager : MonoBehaviour {
	private AudioSource audioSrc;
	private bool isInAction;
	private int musicIndex;
	/// <summary>
	/// True while a playMusic call is waiting on Invoke, so only one is ever queued; playMusic
	/// clears it first.
	/// </summary>
	private bool invokedNewMusic;
	private string[] musics={"Musics/ingamemusic1","Musics/ingamemusic2","Musics/mainMenuMusic"};
	// Use this for initialization
	void Start () {
		audioSrc=gameObject.AddComponent<AudioSource>();
		audioSrc.playOnAwake=false;
		audioSrc.loop=false;	
		// The integer Random.Range excludes its maximum, so this picks 0, 1 or 2 as the first
		// track.
		musicIndex=Random.Range(0,musics.Length);
	}
	
	// Update is called once per frame
	void Update () {
		if(GameData.CURRENT_GAME_STATE == GameState.PLAY){
			if(audioSrc.mute){
				audioSrc.mute=false;
			}

			checkForActionSound();
			checkBgMusic();
		}
		else{
			if(GameData.CURRENT_GAME_STATE==GameState.PREPARETOPLAY && audioSrc.isPlaying){
				audioSrc.Stop();
			}
			audioSrc.mute=true;
		}	
	}
	
	void checkForActionSound(){
		bool oldActionState=isInAction;
		// Action means any active police within 100 units or any helicopter at all.
		if( (PoliceControl.currentActivePoliceCount>0 && PoliceControl.NearestPoliceDistanceToPlayer<100) || HeliControl.currentHeliCount>0 ){
			isInAction=true;
		}
		else{
			isInAction=false;
		}
		
		// The clip only changes when the action flag flips, so the looping action sound is not
		// restarted every frame.
		if(oldActionState!=isInAction){
			if(isInAction){
				if(audioSrc.isPlaying){
					audioSrc.Stop();
				}
				if(GameData.isSoundEnabled){
					audioSrc.loop=true;
					audioSrc.clip=Resources.Load("Sounds/actionBgSound",typeof(AudioClip)) as AudioClip;
					audioSrc.Play();
				}
			}
			else{
				if(audioSrc.isPlaying){
					audioSrc.Stop();
					audioSrc.clip=null;
				}			
			}
		}
		
		if(audioSrc.isPlaying){
			audioSrc.volume=GameData.soundVolume;
		}
	}
	
	void checkBgMusic(){
		if(!isInAction && !invokedNewMusic && !audioSrc.isPlaying){
			invokedNewMusic=true;
			// If action begins before the delay ends, playMusic only clears the flag and plays
			// nothing.
			Invoke("playMusic",4);
		}
		
		if(!isInAction && audioSrc.isPlaying){
			audioSrc.volume=GameData.musicVolume*0.75f;
		}
	}
	
	public void playMusic(){
		invokedNewMusic=false;
		if(!isInAction && GameData.isMusicEnabled){
			audioSrc.loop=false;
			audioSrc.clip=Resources.Load(musics[musicIndex],typeof(AudioClip)) as AudioClip;
			audioSrc.Play();
			// Advances the rotation with wraparound: with three tracks, playing index 2 moves the
			// index back to 0.
			musicIndex++;
			if(musicIndex>musics.Length-1){
				musicIndex=0;
			}
		}
	}
}
