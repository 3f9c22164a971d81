/*
 * Runs one level's lifecycle, with currentLevelIs choosing the per-level branches. Start calls
 * setUp, which records the level in the static GAMESTATE, finds the camera, screen manager, music
 * and lives display, sets volumes and starts the level music. playerDied and resetLevel respond to
 * a lost life, and winLevel copies the player's status into GAMESTATE, saves it and shows the
 * tally screen. Most of the work is delegated to scene objects found at runtime or assigned on the
 * component.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class LvManager : MonoBehaviour
{
	//-------VARS started by lowercase- object base--------------
	public GAMESTATE gameState;
	public PlayerController playerController;
	public PlayerStatus playerStatus;
	public bgMusic musicController;
	public CameraControllerMain cameraScript;
	public ScreenManager screenManager;
	public TallyScreen tallyScreen;
	public AudioClip successSound;
	public BossIceHeadController iceHeadBossController;
	public BossSnowBallController snowBallBossController;
	public NarwhalController narwhalBossController;
	public ArenaTriggerBrokenIce brokenIceArenaTrigger;
	public float time;
	public ArenaTriggerCave iceCaveArenaTrigger;
	public BossYetiController iceCaveBoss;
	public BossWizardController wizardBossController;
	public int currentLevelIs;
	LivesGUIController livesController;
	//-------VARS started by Uppercase- any classes-----------
	//-------VARS ends-------------
	public virtual void Start()
	{
		setUp();
		levelSpecificSetup();
	}
	public virtual void  setUp()
	{
		// updateGameState later overwrites this with the next level's number.
		GAMESTATE.CURRENTLEVEL = currentLevelIs;
		cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
		screenManager = GameObject.Find("Screen").GetComponent("ScreenManager") as ScreenManager;
		musicController = (bgMusic)(FindObjectOfType(typeof(bgMusic)));
		GameObject livesGUI = GameObject.Find("LivesGUI");
		if(livesGUI)
		{
			livesController = livesGUI.GetComponent(typeof(LivesGUIController)) as LivesGUIController;
			// A count below 1, such as 0 on a fresh run, is replaced with 3; any count of 1 or
			// more carries over unchanged.
			if(!(livesController.lives >= 1))
				livesController.updateLives(3);
		}
		// Every AudioSource, the music's included, gets the effects volume first, and only then
		// are the music and ambient sources set to the music volume, so swapping these steps would
		// leave the music at the effects volume.
		setAudioVolume();
		bgMusic BGMusic = (bgMusic)(FindObjectOfType(typeof(bgMusic)));
		BGMusic.playLevelMusic();
	}
	public virtual void  levelSpecificSetup()
	{
		switch(currentLevelIs)
		{
			case 1:
				return;
			case 2:
				return;
			case 3:
				return;
			case 4:
				return;
			case 5:
				return;
			case 6:
				break;
		}
	}
	public virtual void  setAudioVolume()
	{
		AudioSource[] audioSources = (AudioSource[])(FindObjectsOfType(typeof(AudioSource)));
		foreach(AudioSource aud in audioSources)
			aud.GetComponent<AudioSource>().volume = GAMESTATE.SFXVOLUME;
		bgMusic bgAudio = (bgMusic)(FindObjectOfType(typeof(bgMusic)));
		bgAmbient bgAmbientVal = (bgAmbient)(FindObjectOfType(typeof(bgAmbient)));
		if(bgAudio)
			bgAudio.GetComponent<AudioSource>().volume = GAMESTATE.MUSICVOLUME;
		if(bgAmbientVal)
			bgAmbientVal.GetComponent<AudioSource>().volume = GAMESTATE.MUSICVOLUME;
	}
	public virtual float getTime()
	{
		// On level 6 this adds the stored GAMESTATE.TIME, which updateGameState writes when a
		// level is won: 300 s stored plus 120 s in this level reports 420 s.
		float tempTime = Time.timeSinceLevelLoad;
		if(currentLevelIs == 6)
			tempTime += GAMESTATE.TIME;
		return tempTime;
	} //get time from Wizard boss level
	public virtual void playBossMusic()
	{
		musicController.playBossMusic();
	}
	public virtual void  playerDied(int  currentLives)
	{
		cameraScript.pause();
		// The lives screen runs as a coroutine on the screen manager, so it is owned by that
		// object rather than this one.
		screenManager.StartCoroutine(screenManager.livesScreenOn(true));
		switch(currentLevelIs)
		{
			case 1:
				return;
			case 2:
				return;
			case 3:
				//--arean trigger trigger
				brokenIceArenaTrigger.isActive = false;
				break;
			case 4:
				// Re-arming the cave arena trigger and deactivating the yeti boss, if one is
				// assigned, lets the arena fire again.
				iceCaveArenaTrigger.isActive = true;
				if(iceCaveBoss)
					iceCaveBoss.isActive = false;
				break;
			case 5:
				cameraScript.iceMountianContinueCamera();
				break;
			case 6:
				break;
		}
	}
	public virtual IEnumerator winLevel()
	{
		playerController.winLevel();
		this.audio.clip = successSound;
		this.audio.Play();
		// updateGameState runs to completion before anything is yielded, so the state is saved
		// before the one-second wait; its bool result just makes Unity wait one frame.
		yield return updateGameState();
		yield return new WaitForSeconds(1);
		displayTallyScreen();
		if(musicController)
			musicController.StartCoroutine(musicController.playWin());
	}
	public virtual void displayTallyScreen()
	{
		screenManager.StartCoroutine(screenManager.TallyScreenOn());
	}
	public virtual bool updateGameState()
	{
		// getTime is read here, so on level 6 the saved time already includes the time stored from
		// earlier.
		GAMESTATE.TIME = getTime();
		GAMESTATE.COINS = playerStatus.coins;
		GAMESTATE.HEALTH = playerStatus.health;
		GAMESTATE.LIVES = playerStatus.lives;
		GAMESTATE.SCORE = playerStatus.score;
		// Stores the following level, so winning level 3 saves 4.
		GAMESTATE.CURRENTLEVEL = currentLevelIs + 1;
		// The next level is unlocked too; the fifth level's flag is LEVEL6ACTIVE.
		if(currentLevelIs == 1) GAMESTATE.LEVEL2ACTIVE = true;
		else if(currentLevelIs == 2) GAMESTATE.LEVEL3ACTIVE = true;
		else if(currentLevelIs == 3) GAMESTATE.LEVEL4ACTIVE = true;
		else if(currentLevelIs == 4) GAMESTATE.LEVEL6ACTIVE = true;
		// gameState is not looked up in setUp, so it has to be assigned on the component for this
		// save to run.
		gameState.savePlayerPrefs();
		return true;
	}
	public virtual void  resetLevel()
	{
		// Positions and drop triggers are reset before the level's boss is set up again.
		resetObjectPositions();
		resetTriggers();
		switch(currentLevelIs)
		{
			case 1:
				if(iceHeadBossController)
					iceHeadBossController.reSetUp();
				break;
			case 2:
				if(snowBallBossController)
					snowBallBossController.reSetUp();
				break;
			case 3:
				if(narwhalBossController)
					narwhalBossController.reSetup();
				break;
			case 4:
				break;
			case 5:
				break;
			case 6:
				if(wizardBossController)
					wizardBossController.reSetupBoss();
				break;
		}
	}
	public virtual void  resetObjectPositions()
	{
		ResetPosition[] resetPositions = (ResetPosition[])(FindObjectsOfType(typeof(ResetPosition)));
		foreach(ResetPosition resetPos in resetPositions)
			resetPos.resetPositionRotation();
	}
	public virtual void  resetTriggers()
	{
		// Both kinds of drop trigger are re-armed on every level, whichever level is loaded.
		TriggerIceCycleDrop[] iceCycleDrops = (TriggerIceCycleDrop[])(FindObjectsOfType(typeof(TriggerIceCycleDrop)));
		TriggerRockDrop[] rockDrops = (TriggerRockDrop[])(FindObjectsOfType(typeof(TriggerRockDrop)));
		foreach(var iceCycleDrop in iceCycleDrops)
			iceCycleDrop.isActive = true;
		foreach(var rockDrop in rockDrops)
			rockDrop.isActive = true;
	}
}
