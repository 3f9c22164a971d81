/*
 * On start, this credits scene fires each firework emitter in turn with a sound, raises lives to
 * at least three and starts title music. Each click is raycast through two cameras. A world-camera
 * hit is handled at once by object name. A GUI-camera hit is handled by a coroutine that may wait
 * or open an external page.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class CreditsScreen : MonoBehaviour
{
	private GAMESTATE gameState;
	
	public ParticleEmitter[] fireworks;
	public AudioClip fireworksSound;
	public AudioClip buttonClick;
	
	public Camera theCamera;
	public Camera guiCamera;
	
	public virtual void Start()
	{
		StartCoroutine_Auto(blastFireworks());
		// Counts below 3 become 3; higher counts are kept.
		if (GAMESTATE.LIVES < 3) GAMESTATE.LIVES = 3;		
		var sounds = FindObjectOfType(typeof(bgMusic)) as bgMusic;
		sounds.playTitleScreen();
		
	}
	
	public virtual void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit vHit;
			GameObject myObject = null;
			
			if( Physics.Raycast(theCamera.ScreenPointToRay(Input.mousePosition), out vHit)){
				
				myObject = vHit.collider.gameObject;	
				buttonClicked(myObject);
			}
			
			
			// Both rays are tested on every click, so one click can trigger a handler for each
			// camera.
			if( Physics.Raycast(guiCamera.ScreenPointToRay(Input.mousePosition), out vHit)){
				
				myObject = vHit.collider.gameObject;	
				StartCoroutine_Auto(guiButtonClicked(myObject));
			}
		}
		
	}
	
	/// <summary>
	/// Emitters start 0.3 seconds apart, so five take about 1.5 seconds, and the one AudioSource
	/// restarts its clip each time.
	/// </summary>
	public virtual IEnumerator blastFireworks()
	{
		
		var i = 0;
		var count = fireworks.Length;
		while (i < count)
        {
			
        	var emitter = fireworks[i];
        	emitter.emit = true;
        	this.audio.clip = fireworksSound;
        	this.audio.Play();
        	yield return new WaitForSeconds(0.3f);
        	++i;
        	
        }
		yield break;
	}
	
	public virtual void buttonClicked( GameObject @object )
	{			
		var objName = @object.name;
		if(objName == "titleScreen:btn-newGame") 
		{
			Application.LoadLevel("TitleScreen");
			playClickSound();
		} else 
		if(objName == "titleScreen:btn-training") 
		{
			Application.LoadLevel("Tutorial0");
			playClickSound();
		}
	}
	
	public virtual IEnumerator guiButtonClicked( GameObject @object )
	{			
		
		var objName = @object.name;
		if(objName == "titleScreen:btn-levelSelect") 
		{
			// Waits a quarter second before the click sound and the scene load.
			yield return new WaitForSeconds(0.25f);
			playClickSound();
			Application.LoadLevel("LevelSelectScreen");
		} else 
		if(objName == "titleScreen:btn-sound") 
		{
			playClickSound();
			// The sound and music buttons flip themselves through a toggle message.
			@object.SendMessage("toggle");
		} else 
		if(objName == "titleScreen:btn-music") 
		{
			playClickSound();
			@object.SendMessage("toggle");
		} else 
		if(objName == "titleScreen:btn-facebook") 
		{
			Application.OpenURL("http://www.facebook.com/pages/example-studio/0");
		} else 
		if(objName == "titleScreen:btn-twitter") 
		{
			Application.OpenURL("http://twitter.com/examplestudio");
		} else 
		if(objName == "titleScreen:CYROBEX") 
		{
			Application.OpenURL("http://www.studio.example");
		} else 
		if(objName == "titleScreen:btn-appstore") 
		{
			loadAppStore();
		}
	}
	
	public virtual void playClickSound()
	{
		this.audio.clip = buttonClick;
		this.audio.Play();
	}
	
	public virtual void loadAppStore()
	{
		Application.OpenURL("http://www.studio.example/FrogOnIce");
	}
}
