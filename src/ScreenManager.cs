using System.Collections;
using UnityEngine;

public class ScreenManager : MonoBehaviour {
  public bool isNextScreen = false;

  // screen objects
  public GameObject tallyScreenObj;
  public GameObject loadingScreenObj;
  public GameObject pauseScreenObj;
  public GameObject gameOverScreenObj;
  public GameObject livesScreenObj;
  private UnityScript.Lang.Array Screens = new UnityScript.Lang.Array();
  public GameObject loadingScreenBG;
  public GameObject screenBG;
  public GameObject topBar;
  public GameObject bottomBar;
  public Light spotLight;

  // camera script
  private CameraControllerMain cameraScript;

  // player stats
  private PlayerStatus playerStatus;

  // lives screen objs
  public GameObject livesTxtObj;
  public TextMesh[] livesTxt;
  public GameObject xTxtObj;
  public GameObject frogHead;

  // gameover screen objs
  public TextMesh[] continueTxts;
  public GameObject endBtn;

  // pause screen objs
  public GameObject pausedTxt;
  public GameObject pausePlayBtn;
  public GameObject pauseEndBtn;
  private SoundToggleBtns[] audioToggle;

  // next screen objs
  // - leve to be loaded
  private int currentActiveLevel = 1;
  public GameObject playNextBtn;

  // current game state
  private GAMESTATE gameState;

  // boss title and boss text
  public GameObject bossObj;
  public GameObject bossText;
  public GameObject levelText;

  // bosses
  // - ice head
  public GameObject icehead;

  // - snow ball
  public GameObject snowball;

  // - narwhal
  public GameObject narwhal;

  // - yeti
  public GameObject yeti;

  // - wizard
  public GameObject wizard;

  // boss title text
  public GameObject iceheadTxt;
  public GameObject snowballTxt;
  public GameObject narwhalTxt;
  public GameObject yetiTxt;
  public GameObject wizardTxt;

  public AudioClip iceheadChompAudio;
  public AudioClip iceheadLaughAudio;
  public AudioClip snowBallAudio;
  public AudioClip narwhalAudio;
  public AudioClip yetiAudio;
  public AudioClip wizardAudio;
  public AudioClip livesAudio;

  public TextMesh[] nextLevelTxts;

  // tally screen
  public TallyScreen tallyScreenScript;
  public GameObject tallyPlayBtn;
  public GameObject tallyLevelCompleteObj;

  // loader
  public GameObject loader;

  // player script
  private PlayerController playerController;

  // alert win script
  private AlertController alertController;

  // level manager script
  private LvManager levelManager;

  // bg music controller
  private bgMusic bgMusicController;

  public IEnumerator Start() {
    // find the game state
    GameObject gameStateObject = GameObject.Find("__GAMESTATE");
    gameState = gameStateObject.GetComponent("GAMESTATE") as GAMESTATE;

    if(GameObject.FindGameObjectWithTag("Player")) playerStatus = (FindObjectOfType(typeof(PlayerStatus)) as PlayerStatus);

    // screens array so we can deactivated them all
    Screens.Add(tallyScreenObj, pauseScreenObj, gameOverScreenObj, livesScreenObj, loadingScreenObj);

    // alert controller
    alertController = FindObjectOfType(typeof(AlertController)) as AlertController;
    levelManager = FindObjectOfType(typeof(LvManager)) as LvManager;
    
    // start with all screens off
    DeactivateScreens();

    // loading screen is on
    LoadingScreenIsOn();

    // if the page loads with the isNextScreen = true we turn
    // on the boss nextscreen
    if(isNextScreen){
      yield return new WaitForSeconds(.5f);
      // start the boss music
      audio.volume = GAMESTATE.SFXVOLUME;
      bgMusicController = FindObjectOfType(typeof(bgMusic)) as bgMusic;
      bgMusicController.playBossMusic();


      // find the level to activate
      currentActiveLevel = GAMESTATE.CURRENTLEVEL;
      // The level is clamped to 1 through 5 because ActivateBoss only has bosses for those values.
      // Any other level is shown as the nearest end, such as 0 as 1 or 6 as 5.
      if(currentActiveLevel < 1) currentActiveLevel = 1;
      if(currentActiveLevel > 5) currentActiveLevel = 5;

      ActivateBoss();

      StartCoroutine(NextScreenOn());
    }
    // if not we call the loading screen
    else {
      // player character lookup
      playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;

      yield return new WaitForSeconds(.5f);
      StartCoroutine(LoadingScreenOff());
    }
  }

  // deactivate all the screens
  public void DeactivateScreens(){
    foreach(object screen in Screens){
      if(screen != null){
        var screenObject =  screen as GameObject;
        // Turning the whole hierarchy off and then the root back on leaves the screen object
        // active with its children hidden, so it can still be found and later shown again with
        // ActivateScreen.
        screenObject.SetActiveRecursively(false); 
        // but need to activate all children for it take over the
        // function FindObject since the FindObjects uses the 
        // acivity of parent object.
        screenObject.active = true;
      }
    }
  }

  // turn on a screen
  public void ActivateScreen(GameObject screen){
    screen.SetActiveRecursively(true);
  }

  // turn off a screen
  public void DeactivateScreen(GameObject screen){
    screen.SetActiveRecursively(false);
    // Same pattern as DeactivateScreens: children go dark but the root stays active so later
    // lookups still reach it.
    screen.active = true;
  }

  // loading screen on
  public void LoadingScreenOn() {
    ActivateScreen(loadingScreenObj);

    // turn on dark bg
    loadingScreenBG.animation["screen-dark-bg-fade-in"].speed = 1;
    loadingScreenBG.animation.Rewind();
    loadingScreenBG.animation.Play("screen-dark-bg-fade-in");

    AddLoader();
  }
  public void LoadingScreenIsOn() {
    ActivateScreen(loadingScreenObj);

    // turn on dark bg
    loadingScreenBG.animation["screen-dark-bg-fade-in"].speed = 1;
    // Setting time to the clip length and playing at speed 1 snaps the dark background to fully
    // faded in with no visible fade, because the scene starts already covered.
    loadingScreenBG.animation["screen-dark-bg-fade-in"].time = loadingScreenBG.animation["screen-dark-bg-fade-in"].length;
    loadingScreenBG.animation.Play("screen-dark-bg-fade-in");

    loader.animation["loading-screen-gui"].speed = 1;
    // Jumps the loader to its end frame so the spinner and pulsing text show at once instead of
    // sliding in.
    loader.animation["loading-screen-gui"].time = loader.animation["loading-screen-gui"].length;
    loader.animation.Play("loading-screen-gui");
  }
  public IEnumerator LoadingScreenOff(){
    yield return new WaitForSeconds(.5f);

    RemoveLoader();

    if(playerController) playerController.isControllable = true;

    yield return new WaitForSeconds(.25f);
    // turn on dark bg
    loadingScreenBG.animation["screen-dark-bg-fade-in"].speed = -1;
    // Speed -1 from the end plays the fade-in backwards, which fades the dark background out.
    loadingScreenBG.animation["screen-dark-bg-fade-in"].time = loadingScreenBG.animation["screen-dark-bg-fade-in"].length;
    loadingScreenBG.animation.Play("screen-dark-bg-fade-in");

    // Waiting the clip length lets the reverse fade finish before the loading screen's children
    // are hidden; hiding sooner would cut the fade short.
    yield return new WaitForSeconds(loadingScreenBG.animation["screen-dark-bg-fade-in"].length);

    DeactivateScreen(loadingScreenObj);
  }

  // tally screen 
  public IEnumerator TallyScreenOn() {
    ActivateScreen(tallyScreenObj);

    fadeInScreenBG();

    yield return new WaitForSeconds(.5f);

    //// turn on the bars at top and bottom
    // - top
    topBar.animation["screen-top-greenbar-position-in"].speed = 1;
    topBar.animation.Rewind();
    topBar.animation.Play("screen-top-greenbar-position-in");

    // - bottom
    bottomBar.animation["screen-bottom-greenbar-position-in"].speed = 1;
    bottomBar.animation.Rewind();
    bottomBar.animation.Play("screen-bottom-greenbar-position-in");

    tallyScreenObj.animation["tallyIn"].speed = 1;
    tallyScreenObj.animation.Rewind();
    tallyScreenObj.animation.Play();

    // The tally script's coroutine is started on its own component, so it keeps running on its own
    // schedule.
    tallyScreenScript.StartCoroutine(tallyScreenScript.activate());
    
    yield return new WaitForSeconds(.25f);

    // - level complete
    tallyLevelCompleteObj.animation["level-Complete-screen"].speed = 1;
    tallyLevelCompleteObj.animation.Rewind();
    tallyLevelCompleteObj.animation.Play("level-Complete-screen");
  }

  public IEnumerator TallyScreenOff(){
    // The loading screen is shown first and given a second to fade in before the scene changes, so
    // the switch happens behind it.
    LoadingScreenOn();

    yield return new WaitForSeconds(1);

    loadNextLevel();
  }

  // lives screen menu
  public IEnumerator livesScreenOn(bool countDown){
    // do fade
    stopAudio();
    ActivateScreen(livesScreenObj);
    fadeInScreenBG();

    yield return new WaitForSeconds(.73f);
    
    // value what the lives will be
    float lives = GAMESTATE.LIVES;

    // remove a life off the lives before showing
    if(countDown) setLives(lives+1);

    // play the lives Audio
    audio.clip = livesAudio;
    audio.Play();

    /// start the animatins
    // - frog head screen in
    frogHead.animation["frog-gui-in"].speed = 1;
    frogHead.animation.Rewind();
    frogHead.animation.Play();

    // - x text screen down
    xTxtObj.animation["x-screen-gui-in"].speed = 1;
    xTxtObj.animation.Rewind();
    xTxtObj.animation.Play();

    // - lives screen down
    livesTxtObj.animation["lives-screen-gui-up"].speed = 1;
    livesTxtObj.animation.Rewind();
    livesTxtObj.animation.Play();

    yield return new WaitForSeconds(.5f);

    setLives(lives);
    
    // With no lives left the screen stays up and the alert takes over; the screen is not closed
    // and the game is not unpaused here.
    if(lives < 1){
      yield return new WaitForSeconds(1);
      alertController.Setup("Lives");
      yield break;
    }

    // wait n seconds then turn off
    yield return new WaitForSeconds(2);
    // turn the lives menu off
    StartCoroutine(LivesScreenOff(true, true));
  }

  public IEnumerator LivesScreenOff(bool doFade, bool unPause){
    /// start the animatins
    // - frog head screen in
    frogHead.animation["frog-gui-in"].speed = -1;
    frogHead.animation["frog-gui-in"].time = frogHead.animation["frog-gui-in"].length;
    frogHead.animation.Play();

    // - x text screen down
    xTxtObj.animation["x-screen-gui-in"].speed = -1;
    xTxtObj.animation["x-screen-gui-in"].time = xTxtObj.animation["x-screen-gui-in"].length;
    xTxtObj.animation.Play();

    // - lives screen down
    livesTxtObj.animation["lives-screen-gui-up"].speed = -1;
    livesTxtObj.animation["lives-screen-gui-up"].time = livesTxtObj.animation["lives-screen-gui-up"].length;
    livesTxtObj.animation.Play();

    yield return new WaitForSeconds(.5f);

    // The player is moved back to the checkpoint while the lives graphics are still sliding out,
    // and the level reset follows 0.2 seconds later.
    playerController.resartAtCheckPoint();

    yield return new WaitForSeconds(.2f);

    levelManager.resetLevel();

    // turn off the menu bg
    if(doFade) fadeOutScreenBG();

    // unpause the game
    if(cameraScript) cameraScript.unPause();
    else {
      // The camera controller is fetched on first use from Camera.main, because Start never
      // assigns it.
      cameraScript = Camera.main.GetComponent("CameraControllerMain") as CameraControllerMain;
      cameraScript.unPause();
    }
    // The player controller is only set in Start when the scene is not the boss intro, so this
    // screen assumes a level scene.
    if(unPause) playerController.StartCoroutine(playerController.unPauseGame());

    yield return new WaitForSeconds(1);

    DeactivateScreen(livesScreenObj);

    // play the menu audio
    startAudio();
  }

  // set the lives
  public void setLives(object lives){
    foreach(TextMesh txt in livesTxt) txt.text = lives.ToString();
  }

  public void setContinues(object continues){
    foreach(TextMesh txt in continueTxts) txt.text = continues.ToString();
  }

  // game over menu
  public IEnumerator GameOverScreenOn() {
    ActivateScreen(gameOverScreenObj);
   
 
    stopAudio();

    screenBGisOn();

    float continues = GAMESTATE.CONTINUES;

    // set the contines
    setContinues(continues);

    yield return new WaitForSeconds(.5f);

    // With zero continues the screen still stays up and the alert is raised on top; the power-up
    // removal below runs either way.
    if(continues == 0){
      // wait n seconds then turn off
      yield return new WaitForSeconds(1);
      alertController.Setup("Continues");
    }

    // Power-ups are cleared when the game over screen opens, so a continue restarts without them.
    // Goggles are removed completely, the others are only deactivated.
    playerController.deActivatePowerUp("Cape");
    playerController.deActivatePowerUp("Shoes");
    playerController.deActivatePowerUp("Gloves");
    playerController.removePowerUpCompletely("Goggles");
  }

  public void GameOverScreenOff(bool doFade){
    // turn off the menu bg
    if(doFade) fadeOutScreenBG();
    DeactivateScreen(gameOverScreenObj);
    startAudio();
  }

  public IEnumerator GameOverScreenContinue(){
    stopAudio();
    // get the CONTNUES
    float continues = GAMESTATE.CONTINUES;

    // A continue is only spent when at least one is left. Otherwise the alert is shown and nothing
    // is reloaded.
    if(continues < 1){
      alertController.Setup("Continues");
      yield break;
    }

    // The counter is lowered on screen and in GAMESTATE before the reload, so the restarted scene
    // sees the reduced value. For example, 3 continues becomes 2.
    continues -= 1;
    setContinues(continues);
    GAMESTATE.CONTINUES = continues;

    yield return new WaitForSeconds(.5f);

    // turn on loading screen
    LoadingScreenOn();

    yield return new WaitForSeconds(.5f);

    DeactivateScreen(gameOverScreenObj);

    startAudio();

    // Reloads the current scene, which restarts the level from its beginning.
    Application.LoadLevel(Application.loadedLevel);
  }

  public IEnumerator GameOverScreenEnd(){
    startAudio();

    LoadingScreenOn();

    DeactivateScreen(gameOverScreenObj);

    yield return new WaitForSeconds(1);
    // - load the start menu
    Application.LoadLevel("TitleScreen");
  }

  // pause menu
  public IEnumerator PauseScreenOn() {
    ActivateScreen(pauseScreenObj);
    
    screenBGisOn();
    
    audioToggle = FindObjectsOfType(typeof(SoundToggleBtns)) as SoundToggleBtns[];

    foreach(SoundToggleBtns toggle in audioToggle) toggle.Setup();

    // set the game time to zero to stop all animation
    Time.timeScale = 0;

    // The audio is muted one frame later, after the sound toggle buttons have run their Setup.
    yield return null;
    stopAudio();
  }

  public void PauseScreenOff() {
    startAudio();
    // Time has to be restored here, or the game stays frozen after the menu closes.
    Time.timeScale = 1;
    DeactivateScreen(pauseScreenObj);
    fadeOutScreenBG();
    playerController.isGamePaused = false;
    // turn off spotlight
    spotLight.enabled = false;
  }

  public IEnumerator PauseScreenEnd(){
    startAudio();
    // make sure the game time  is ok
    Time.timeScale = 1;

    LoadingScreenOn();

    yield return new WaitForSeconds(1);
    // - load the start menu
    Application.LoadLevel("TitleScreen");
  }

  // NEXT SCREEN
  public IEnumerator NextScreenOn() {
    // turn on the screen background
    fadeInScreenBG();

    StartCoroutine(LoadingScreenOff());

    yield return new WaitForSeconds(.25f);
    //// turn on the bars at top and bottom
    // - top
    topBar.animation["screen-top-greenbar-position-in"].speed = 1;
    topBar.animation.Rewind();
    topBar.animation.Play("screen-top-greenbar-position-in");

    // - bottom
    bottomBar.animation["screen-bottom-greenbar-position-in"].speed = 1;
    bottomBar.animation.Rewind();
    bottomBar.animation.Play("screen-bottom-greenbar-position-in");
   
    yield return new WaitForSeconds(.25f);
    // - level title
    levelText.animation["level-title-screen"].speed = 1;
    levelText.animation.Rewind();
    levelText.animation.Play("level-title-screen");
   
    // boss character score
    bossObj.animation["boss-screen-up"].speed = 1;
    bossObj.animation.Rewind();
    bossObj.animation.Play("boss-screen-up");
    
    yield return new WaitForSeconds(.25f);

    // boss title
    bossText.animation["boss-txt-scene"].speed = 1;
    bossText.animation.Rewind();
    bossText.animation.Play("boss-txt-scene");

    yield return new WaitForSeconds(.25f);

    // play now Button
    playNextBtn.animation["play-gui-screen-btn"].speed = 1;
    playNextBtn.animation.Rewind();
    playNextBtn.animation.Play();
  }

  public IEnumerator NextScreenOff(){
    // turn on loading screen
    LoadingScreenOn();

    // anim for play button
    playNextBtn.animation["play-gui-screen-btn"].speed = -1;
    playNextBtn.animation["play-gui-screen-btn"].time = playNextBtn.animation["play-gui-screen-btn"].length;
    playNextBtn.animation.Play();
    
    yield return new WaitForSeconds(1);

    // load the level
    loadGameLevel();
  }

  // call the loader
  public void RemoveLoader(){
    // remove the lodaer and pulsing text
    loader.animation["loading-screen-gui"].speed = -1;
    loader.animation["loading-screen-gui"].time = loader.animation["loading-screen-gui"].length;
    loader.animation.Play();
  }
  public void AddLoader(){
    // add back the loader and pulsing text
    loader.animation["loading-screen-gui"].speed = 1;
    loader.animation["loading-screen-gui"].time = 0;
    loader.animation.Play();
  }  

//// bosses and animation

  // activate the boss to use
  public void ActivateBoss() {
    var level = currentActiveLevel;
    // ice head
    if(level == 1){
      icehead.SetActiveRecursively(true);
      iceheadTxt.SetActiveRecursively(true);
      setLevelText("OPEN ICE");
    }
    // snow ball
    else if(level == 2){
      snowball.SetActiveRecursively(true);
      snowballTxt.SetActiveRecursively(true);
      setLevelText("ICE HILLS");
      audio.clip = snowBallAudio;      
    }
    // narwhal
    else if(level == 3){
      setLevelText("BROKEN ICE");
      narwhal.SetActiveRecursively(true);
      narwhalTxt.SetActiveRecursively(true);
      audio.clip = narwhalAudio;      
    }
    // yeti
    else if(level == 4){
      setLevelText("ICE CAVE");
      yeti.SetActiveRecursively(true);
      yetiTxt.SetActiveRecursively(true);
      audio.clip = yetiAudio;      
    }
    // wizard
    else if(level == 5){
      setLevelText("ICE MOUNTIAN");
      wizard.SetActiveRecursively(true);
      wizardTxt.SetActiveRecursively(true);
      audio.clip = wizardAudio;
    }

    // start the animation going
    StartCoroutine(goBossGo());
  }

  // animations for bosses going in screen
  public IEnumerator goBossGo(){
    // This loops forever until the object is destroyed when the next scene loads. If the boss
    // object for the level is missing or destroyed, no branch yields and the loop would lock the
    // frame.
    while(true){

      if(currentActiveLevel == 1 && icehead){
        yield return new WaitForSeconds(1);
        audio.clip = iceheadLaughAudio;
        audio.Play();
        yield return new WaitForSeconds(2);
         
      }
      if(currentActiveLevel == 2 && snowball){
        audio.Play();
        snowball.SendMessage("spit");
        yield return new WaitForSeconds(3);
      }
      if(currentActiveLevel == 3 && narwhal){
        audio.Play();
        yield return new WaitForSeconds(3);
      }
      if(currentActiveLevel == 4 && yeti){
        audio.Play();
        yield return new WaitForSeconds(3);
      }
      if(currentActiveLevel == 5 && wizard){
        audio.Play();
        yield return new WaitForSeconds(3);
      }

    }
  }

//// screen assets

  public void fadeInScreenBG(){
    screenBG.animation["screen-dark-bg-fade-in"].speed = 1;
    screenBG.animation.Rewind();
    screenBG.animation.Play("screen-dark-bg-fade-in");
  }
  public void screenBGisOn(){
    screenBG.animation["screen-dark-bg-fade-in"].speed = 1;
    screenBG.animation["screen-dark-bg-fade-in"].time = screenBG.animation["screen-dark-bg-fade-in"].length;
    screenBG.animation.Play("screen-dark-bg-fade-in");
  }

  public void fadeOutScreenBG(){
    screenBG.animation["screen-dark-bg-fade-in"].speed = -1;
    // The start time comes from the loading background's clip length, not this one's, so the
    // reverse fade only starts at the end when both clips are the same length.
    screenBG.animation["screen-dark-bg-fade-in"].time = loadingScreenBG.animation["screen-dark-bg-fade-in"].length;
    screenBG.animation.Play("screen-dark-bg-fade-in");
  }

  public void setLevelText(string levelString){
    foreach(TextMesh txt in nextLevelTxts) txt.text = levelString;
  }

  // load the game level
  public void loadGameLevel(){
    var level = currentActiveLevel;
    if(level == 1) Application.LoadLevel("openIce");
    else if(level == 2) Application.LoadLevel("IceBergs");
    else if(level == 3) Application.LoadLevel("BrokenIce");
    else if(level == 4) Application.LoadLevel("iceCave");
    else if(level == 5) Application.LoadLevel("iceMountian");
    else if(level == 6) Application.LoadLevel("iceMountianArena");
  }

  // stop and start audio for the game
  public void stopAudio(){
    AudioSource[] allSounds = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];

    // stop all other audio
    foreach(AudioSource sound in allSounds) {
      // Every AudioSource, including this one, is silenced first, and only the named sources are
      // raised again afterwards. So the screen's own sound and music stay audible while everything
      // else goes quiet.
      sound.audio.loop = false;
      sound.audio.volume = 0;
    }
    
    var bgAudio = FindObjectOfType(typeof(bgMusic)) as bgMusic;
    var ambientAudio = FindObjectOfType(typeof(bgAmbient)) as bgAmbient;
    // make the screen manager audio work
    gameObject.audio.volume = GAMESTATE.SFXVOLUME;
    if(bgAudio) bgAudio.audio.volume = GAMESTATE.MUSICVOLUME;
    if(alertController) alertController.audio.volume = GAMESTATE.SFXVOLUME;
    if(ambientAudio) ambientAudio.audio.volume = GAMESTATE.MUSICVOLUME;
    // The player controller is only set outside the boss intro, so this line assumes a level
    // scene.
    playerController.audio.volume = GAMESTATE.SFXVOLUME;

    // bosses
    var iceHead = FindObjectOfType(typeof(BossIceHeadController)) as BossIceHeadController;
    var snowBall = FindObjectOfType(typeof(BossSnowBallController)) as BossSnowBallController;
    var narwhal = FindObjectOfType(typeof(NarwhalController)) as NarwhalController;
    var yeti = FindObjectOfType(typeof(BossYetiController)) as BossYetiController;
    var wizard = FindObjectOfType(typeof(BossWizardController)) as BossWizardController;

    if(iceHead) iceHead.stopAudio();   
    if(snowBall) snowBall.stopAudio();
    if(narwhal) narwhal.stopAudio();
    if(yeti) yeti.stopAudio();
    if(wizard) wizard.stopAudio();
  }
 
  public void startAudio(){
    AudioSource[] allSounds = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
    
    // -start them up
    foreach(AudioSource sound in allSounds) sound.audio.volume = GAMESTATE.SFXVOLUME;

    // turn on the bg music
    var bgAudio = FindObjectOfType(typeof(bgMusic)) as bgMusic;
    var ambientAudio = FindObjectOfType(typeof(bgAmbient)) as bgAmbient;
    
    if(bgAudio) {
      bgAudio.audio.Play();
      bgAudio.audio.loop = true;
      bgAudio.audio.volume = GAMESTATE.MUSICVOLUME;
    }
    if(ambientAudio){
      ambientAudio.audio.Play();
      ambientAudio.audio.loop = true;
      ambientAudio.audio.volume = GAMESTATE.MUSICVOLUME;
    }

    playerController.audio.volume = GAMESTATE.SFXVOLUME;

    // bosses
    var iceHead = FindObjectOfType(typeof(BossIceHeadController)) as BossIceHeadController;
    var snowBall = FindObjectOfType(typeof(BossSnowBallController)) as BossSnowBallController;
    var narwhal = FindObjectOfType(typeof(NarwhalController)) as NarwhalController;
    var yeti = FindObjectOfType(typeof(BossYetiController)) as BossYetiController;
    var wizard = FindObjectOfType(typeof(BossWizardController)) as BossWizardController;

    // start the audio again
    if(iceHead) iceHead.startAudio();
    if(snowBall) snowBall.startAudio();
    if(narwhal) narwhal.startAudio();
    if(yeti) yeti.startAudio();
    if(wizard) wizard.startAudio();
  }

  public void loadNextLevel() {
    // rest lives
    GAMESTATE.HEALTH = 100;
    // the tally's high score and best time are saved with the rest
    gameState.savePlayerPrefs();

    // load the credits screen if this is the last level
    if(GAMESTATE.CURRENTLEVEL > 5) Application.LoadLevel("Credits");
    // or load the next level
    else Application.LoadLevel("NextLevel");
  }

}
