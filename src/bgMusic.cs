using UnityEngine;
using System.Collections;

[System.Serializable]
public class bgMusic : MonoBehaviour{
	
	GAMESTATE gameState;
	public AudioClip winSound;
	public AudioClip tallySound;
	public AudioClip levelMusic;
	public AudioClip bossMusic;
	public AudioClip tutorialMusic;
	public AudioClip titleMusic;
	public bool playTutorialMusic;
	[System.NonSerialized]
	static bool created= false;
	
	
	public virtual void  Awake (){
		if(!created)
		{
			DontDestroyOnLoad(gameObject);
			created = true;
		}
		else
		{
			Destroy(gameObject);
		}
	}
	
	
	public virtual void  Start (){
		if(playTutorialMusic)
			playTutoriallMusic();
	}
	
	
	public virtual void  setPitch ( float newPitch   ){
		audio.pitch = newPitch;
	}
	
	
	public virtual void  playTitleScreen (){
		// Each music play method restarts only when the clip changes, so music carries on across
		// levels; the win and tally sounds always start.
		if(audio.clip != titleMusic)
		{
			audio.clip = titleMusic;
			audio.Play();
		}
	}

	
	public virtual void  playLevelMusic (){
		if(audio.clip != levelMusic)
		{
			audio.clip = levelMusic;
			audio.Play();	
		}
	}
	
	
	public virtual void  playBossMusic (){
		if(audio.clip != bossMusic)
		{
			audio.clip = bossMusic;
			audio.Play();	
		}
	}
	
	
	public virtual void  playTutoriallMusic (){
		if(audio.clip != tutorialMusic)
		{
			audio.clip = tutorialMusic;
			audio.Play();	
		}
	}
	
	
	public virtual IEnumerator  playWin (){
		if(audio.clip != winSound)
			audio.clip = winSound;
		audio.Play();
		// Waits for the win clip length minus 0.25 s and then moves to the tally sound.
		yield return new WaitForSeconds (audio.clip.length - 0.25f);
		playTallyScreen();
	}
	
	
	public virtual void  playTallyScreen (){
		if(audio.clip != tallySound)
			audio.clip = tallySound;
		audio.Play();
	}
}
