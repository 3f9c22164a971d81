/*
 * A two-state button for the Music or Sound setting. Setup picks the starting state from the
 * current GAMESTATE volume, and each click flips it. activate and deactivate show the matching
 * state object and write 1 or 0 into the shared volume. They then push the volumes to every
 * AudioSource and to the bgMusic and bgAmbient objects.
 */
using UnityEngine;

[System.Serializable]
public class SoundToggleBtns : MonoBehaviour {
	public MyEnum ToggleType;
	
	public GameObject activeState;
	public GameObject deactiveState;
	
	public bool isActive = false;
	
	public virtual void Start() {
		Setup();
	}
	
	public virtual void Setup() {
		// The enum is matched by name, so any member not named exactly Music or Sound calls
		// neither activate nor deactivate.
		switch(ToggleType.ToString()) {
			case "Music":
			if (GAMESTATE.MUSICVOLUME==0)
				deactivate();
			else
				activate();
			break;

			case "Sound":
			if (GAMESTATE.SFXVOLUME==0)
				deactivate();
			else
				activate();
			break;
		}
	}
	
	public virtual void onClick() {
		toggle();
	}
	
	public virtual void toggle(){
		if (isActive)
			deactivate();
		else
			activate();
	}
	
	public virtual void deactivate(){
		isActive = false;
		
		if (activeState)
			activeState.SetActiveRecursively(false);
		
		if (deactiveState)
			deactiveState.SetActiveRecursively(true);
		
		switch(ToggleType.ToString()) {
			case "Music":
			GAMESTATE.MUSICVOLUME = 0;
			break;

			case "Sound":
			GAMESTATE.SFXVOLUME = 0;
			break;
		}
		
		setAudioVolume();
		
	}
	
	public virtual void activate(){
		isActive = true;
		
		if (activeState)
			activeState.SetActiveRecursively(true);
		
		if (deactiveState)
			deactiveState.SetActiveRecursively(false);
		
		switch(ToggleType.ToString()) {
			case "Music":
			GAMESTATE.MUSICVOLUME = 1;
			break;

			case "Sound":
			GAMESTATE.SFXVOLUME = 1;
			break;
		}
		
		setAudioVolume();
	}
	
	public virtual void setAudioVolume(){
		AudioSource[] allSounds = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		// This loop also sets any music sources to the SFX volume, so the music assignments below
		// must come after it.
		foreach(AudioSource sound in allSounds) {
				sound.audio.volume = GAMESTATE.SFXVOLUME;
		}
		bgMusic bgm;
		bgm = FindObjectOfType(typeof(bgMusic)) as bgMusic;
		bgAmbient bga;
		bga = FindObjectOfType(typeof(bgAmbient)) as bgAmbient;
		
		if (bgm)
			bgm.audio.volume = GAMESTATE.MUSICVOLUME;
		if (bga)
			bga.audio.volume = GAMESTATE.MUSICVOLUME;
	}
}
