/*
 * Runs the in-game store. Loading copies coins, health, lives and continues from GAMESTATE, mutes
 * other audio and shows one screen; closing hides everything and either restarts audio or opens a
 * follow-up screen. Purchases dispatch on an item name to handlers that check the balance with
 * okPrice, spend through updateCoins and add stock through the update and set methods, which write
 * back to GAMESTATE and PlayerStatus. Coin packs go through AmazonIAP or IABAndroid, chosen by
 * GAMESTATE.ISAMAZON, and are credited only when a success event arrives through handlers attached
 * while this object is active.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityScript.Lang;

[System.Serializable]
public class StoreController : MonoBehaviour {
	private GAMESTATE gameState;
	/// <summary>
	/// These are working copies of the player's stock, refreshed from GAMESTATE on each store load;
	/// purchases check and change them, and the set methods push them back out.
	/// </summary>
	private float coins;
	private float health;
	private float lives;
	private float continues;

	/// <summary>
	/// Each balance has a label and an icon; the set methods rewrite the label text.
	/// </summary>
	public TextMesh coinsTxt;
	public GameObject coinIcon;
	
	public TextMesh healthTxt;
	public GameObject healthIcon;
	
	public TextMesh livesTxt;
	public GameObject livesIcon;
	
	public TextMesh continueTxt;
	public GameObject continueIcon;

	public GameObject healthScreen;
	public GameObject livesScreen;
	public GameObject continuesScreen;
	public GameObject powerupsScreen;
	public GameObject coinsScreen;
	/// <summary>
	/// Start fills this list with the five screens, so that hideAllScreens can switch all of them
	/// off before setState shows one.
	/// </summary>
	private UnityScript.Lang.Array storeScreens = new UnityScript.Lang.Array();
	
	public GameObject healthBtn;
	public GameObject livesBtn;
	public GameObject continueBtn;
	public GameObject powerupsBtn;
	public GameObject coinsBtn;
	
	/// <summary>
	/// Start fills this list with the five tab buttons, so that resetButtons can send each of them
	/// deactivate.
	/// </summary>
	private UnityScript.Lang.Array storeBtns = new UnityScript.Lang.Array();

	/// <summary>
	/// The close icon is looked up by scene name and hidden in Start; it is shown only while the
	/// store is open.
	/// </summary>
	private GameObject closeIcon;
	public bool storeIsOpen;

	public GameObject GUIItems;
	
	/// <summary>
	/// Names a screen to open when the store closes; the string "null" means none, and closeStore
	/// sets it back to "null" every time.
	/// </summary>
	private string loadOtherScreen="null";

	private CoinsGUIController coinsController;
	private HealthGUIController healthController;
	private PlayerController playerController;
	private ScreenManager screenManager;
	private AlertController alertController;
	private PlayerStatus playerStatus;
	public bool canMakePayments;

	/// <summary>
	/// These clips are swapped into this object's single AudioSource before each Play, so a new
	/// sound cuts off the one that is playing.
	/// </summary>
	public AudioClip bellSound;
	public AudioClip addItemSound;
	public AudioClip buttonClick;
	public AudioClip warningSound;

	// Use this for initialization
	public void Start () {
		
		// These lists must be filled before hideAllScreens or resetButtons run, because both
		// methods iterate them.
		storeScreens.Add(healthScreen, livesScreen, continuesScreen, powerupsScreen, coinsScreen);
		storeBtns.Add(healthBtn, livesBtn, continueBtn, powerupsBtn, coinsBtn);
		
		playerController = FindObjectOfType(typeof(PlayerController)) as PlayerController;
		screenManager = FindObjectOfType(typeof(ScreenManager)) as ScreenManager;
		alertController = FindObjectOfType(typeof(AlertController)) as AlertController;
		playerStatus = FindObjectOfType(typeof(PlayerStatus)) as PlayerStatus;
		
		
		
		closeIcon = GameObject.Find("storeGUI:storeBtnIconClose");
		if (closeIcon) closeIcon.active = false;
		
		// The GAMESTATE instance is needed for its ISAMAZON flag; OnEnable also fetches it,
		// because OnEnable runs before Start.
		gameState = FindObjectOfType(typeof(GAMESTATE)) as GAMESTATE;
	}
	
	/// <summary>
	/// Use this when leaving the store should lead elsewhere: passing "Continues" as
	/// closeScreenName makes closeStore start the game-over screen instead of restarting audio.
	/// </summary>
	public void loadStoreWithScreenAndCloseScreen(string screenName, string closeScreenName){
		loadOtherScreen = closeScreenName;
		loadStoreWithScreen(screenName);
	}
	
	public void loadStoreWithScreen(string screenName){
		
		stopAudio();

		GameObject GUIControl = gameObject;
		storeIsOpen = true;
		
		//setup the in app purchases again
		setupStoreIAP();

		// Each balance is read from GAMESTATE and passed through its set method, which refreshes
		// the label and syncs PlayerStatus; a stored health above 100 is clamped to 100.
		coins = GAMESTATE.COINS;
		setCoins(coins);
		
		health = GAMESTATE.HEALTH;
		setHealth(health);
		
		lives = GAMESTATE.LIVES;
		setLives(lives);
		
		continues = GAMESTATE.CONTINUES;
		setContinues(continues);
		
		// The object is activated before setState starts, because a coroutine cannot start on an
		// inactive GameObject; activation also runs OnEnable, which attaches the purchase event
		// handlers.
		GUIControl.SetActiveRecursively(true);
		
		StartCoroutine(setState(screenName));
		
		closeIcon.active = true;

	}
	
	public void closeStore(){
	
		// A pending follow-up screen replaces the audio restart: "Continues" starts the game-over
		// screen and "Lives" starts the lives screen, while any other value opens nothing and
		// leaves audio stopped.
		if (loadOtherScreen != "null"){
			String SWITCH1 = loadOtherScreen;
			bool __switchHit1 = false;
			if (SWITCH1 == "Continues" && !__switchHit1){
				__switchHit1 = true;
				screenManager.StartCoroutine(screenManager.GameOverScreenOn());
			}
			if (SWITCH1 == "Lives" && !__switchHit1){
				__switchHit1 = true;
				screenManager.StartCoroutine(screenManager.livesScreenOn(false));
				}
			}
		
		else{
			startAudio();
		}
		
		loadOtherScreen = "null";
		GameObject GUIControl = gameObject;
		closeIcon.active = false;
		storeIsOpen = false;
		// Deactivating this object also disables this component, so OnDisable detaches the
		// purchase handlers until the store opens again.
		GUIControl.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Zeroes and unloops every active AudioSource, then sets this store's own source, music,
	/// ambient, alert and player sources back to their configured volumes, so store sounds can
	/// still play; any boss or narwhal present is told to stop its own audio.
	/// </summary>
	public void stopAudio(){
		AudioSource[] audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource source in audioSources){
			source.audio.loop = false;
			source.audio.volume = 0;
		}
		
		bgMusic bgmusic = FindObjectOfType(typeof(bgMusic)) as bgMusic;
		bgAmbient bgambient = FindObjectOfType(typeof(bgAmbient)) as bgAmbient;
		
		this.audio.volume = GAMESTATE.SFXVOLUME;
		if (bgmusic) bgmusic.audio.volume = GAMESTATE.MUSICVOLUME;
		if (alertController) alertController.audio.volume = GAMESTATE.SFXVOLUME;
		if (bgambient) bgambient.audio.volume = GAMESTATE.MUSICVOLUME;
		playerController.audio.volume = GAMESTATE.SFXVOLUME;
		
		BossIceHeadController iceBoss = FindObjectOfType(typeof(BossIceHeadController)) as BossIceHeadController;
		BossSnowBallController snowBoss = FindObjectOfType(typeof(BossSnowBallController)) as BossSnowBallController;
		NarwhalController narwhal = FindObjectOfType(typeof(NarwhalController)) as NarwhalController;
		BossYetiController yeti = FindObjectOfType(typeof(BossYetiController)) as BossYetiController;
		BossWizardController wizard = FindObjectOfType(typeof(BossWizardController)) as BossWizardController;
		
		if (iceBoss) iceBoss.stopAudio();
		if (snowBoss) snowBoss.stopAudio();
		if (narwhal) narwhal.stopAudio();
		if (yeti) yeti.stopAudio();
		if (wizard) wizard.stopAudio();

	}
	
	/// <summary>
	/// Reverses stopAudio: every source gets the SFX volume, then music and ambient are replayed,
	/// looped and set to the music volume, and any boss or narwhal present restarts its audio.
	/// </summary>
	public void startAudio(){
		AudioSource[] audioSources = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
		foreach (AudioSource source in audioSources){
			source.audio.volume = GAMESTATE.SFXVOLUME;
		}
		
		bgMusic bgmusic = FindObjectOfType(typeof(bgMusic)) as bgMusic;
		bgAmbient bgambient = FindObjectOfType(typeof(bgAmbient)) as bgAmbient;
		
		if (bgmusic){
			bgmusic.audio.Play();
			bgmusic.audio.loop = true;
			bgmusic.audio.volume = GAMESTATE.MUSICVOLUME;
		}
		if (bgambient){
			bgambient.audio.Play();
			bgambient.audio.loop = true;
			bgambient.audio.volume = GAMESTATE.MUSICVOLUME;
		}
		playerController.audio.volume = GAMESTATE.SFXVOLUME;
		
		BossIceHeadController iceBoss = FindObjectOfType(typeof(BossIceHeadController)) as BossIceHeadController;
		BossSnowBallController snowBoss = FindObjectOfType(typeof(BossSnowBallController)) as BossSnowBallController;
		NarwhalController narwhal = FindObjectOfType(typeof(NarwhalController)) as NarwhalController;
		BossYetiController yeti = FindObjectOfType(typeof(BossYetiController)) as BossYetiController;
		BossWizardController wizard = FindObjectOfType(typeof(BossWizardController)) as BossWizardController;
		
		if (iceBoss) iceBoss.startAudio();
		if (snowBoss) snowBoss.startAudio();
		if (narwhal) narwhal.startAudio();
		if (yeti) yeti.startAudio();
		if (wizard) wizard.startAudio();
		
	}
	
	// IN APP PURCHASES ///////////////////////////
	//////////////////////////////////////////////
	
	public void purchaseItem(string itemName){
		// Maps an item name to a quantity and a coin price; for example, "lives-3" buys 5 lives
		// for 500 coins. The first matching name wins and an unknown name does nothing; coin packs
		// carry no coin price because the store platform bills them.
		String SWITCH1 = itemName;
		bool __switchHit1 = false;
		if (SWITCH1 == "health-1" && !__switchHit1){
			__switchHit1 = true;
			purchaseHealth(10, 20);
		}
		if (SWITCH1 == "health-2" && !__switchHit1){
			__switchHit1 = true;
			purchaseHealth(25, 50);
		}
		if (SWITCH1 == "health-3" && !__switchHit1){
			__switchHit1 = true;
			purchaseHealth(50, 100);
		}
		if (SWITCH1 == "health-4" && !__switchHit1){
			__switchHit1 = true;
			purchaseHealth(100, 200);
		}
		
		if (SWITCH1 == "lives-1" && !__switchHit1){
			__switchHit1 = true;
			purchaseLives(1, 100);
		}
		if (SWITCH1 == "lives-2" && !__switchHit1){
			__switchHit1 = true;
			purchaseLives(2, 200);
		}
		if (SWITCH1 == "lives-3" && !__switchHit1){
			__switchHit1 = true;
			purchaseLives(5, 500);
		}
		if (SWITCH1 == "lives-4" && !__switchHit1){
			__switchHit1 = true;
			purchaseLives(10, 1000);
		}
		
		if (SWITCH1 == "continues-1" && !__switchHit1){
			__switchHit1 = true;
			purchaseContinues(1, 200);
		}
		if (SWITCH1 == "continues-2" && !__switchHit1){
			__switchHit1 = true;
			purchaseContinues(2, 400);
		}
		if (SWITCH1 == "continues-3" && !__switchHit1){
			__switchHit1 = true;
			purchaseContinues(5, 1000);
		}
		if (SWITCH1 == "continues-4" && !__switchHit1){
			__switchHit1 = true;
			purchaseContinues(10, 2000);
		}
		
		if (SWITCH1 == "coins-1" && !__switchHit1){
			__switchHit1 = true;
			purchaseCoins(200);
		}
		if (SWITCH1 == "coins-2" && !__switchHit1){
			__switchHit1 = true;
			purchaseCoins(500);
		}
		if (SWITCH1 == "coins-3" && !__switchHit1){
			__switchHit1 = true;
			purchaseCoins(1250);
		}
		if (SWITCH1 == "coins-4" && !__switchHit1){
			__switchHit1 = true;
			purchaseCoins(3000);
		}
		
		if (SWITCH1 == "Cape" && !__switchHit1){
			__switchHit1 = true;
			purchasePowerUp("Cape",300);
		}
		if (SWITCH1 == "Shoes" && !__switchHit1){
			__switchHit1 = true;
			purchasePowerUp("Shoes",200);
		}
		if (SWITCH1 == "Gloves" && !__switchHit1){
			__switchHit1 = true;
			purchasePowerUp("Gloves",100);
		}
		if (SWITCH1 == "Goggles" && !__switchHit1){
			__switchHit1 = true;
			purchasePowerUp("Goggles",50);
		}
	}
	
	/// <summary>
	/// Called when a purchase is affordable but refused, for example when health is already at 100
	/// or the power-up is already active.
	/// </summary>
	public void canNotPurchase(){
		alertController.Setup("CantBuy");
		audio.clip = warningSound;
		audio.Play();

	}
	
	/// <summary>
	/// Compares against the cached coins field, not GAMESTATE, so it relies on loadStoreWithScreen
	/// having loaded the balance. A shortfall also shows the coins warning; for example, 180 coins
	/// against a price of 200 returns false.
	/// </summary>
	public bool okPrice(float cost){
		if (coins >= cost){
			return true;
		}
		
		else{
			showCoinsWarning();
			return false;
		}
	}
	/// <summary>
	/// Cape, Gloves and Shoes are refused through canNotPurchase when the matching player flag
	/// shows they are active, while Goggles are charged every time. updatePUGUI runs after any
	/// affordable attempt, including a refused one.
	/// </summary>
	public void purchasePowerUp(string itemName, int price){
		
		if (okPrice(price)){
			String SWITCH1 = itemName;
			bool __switchHit1 = false;
			if (SWITCH1 == "Cape" && !__switchHit1){
				__switchHit1 = true;
				if (!playerController.PUcanFly){
					playerController.activatePowerUp("Cape");
					updateCoins(-1 * price);
				}
				
				else{
					canNotPurchase();
				}
			}
			
			if (SWITCH1 == "Gloves" && !__switchHit1){
				__switchHit1 = true;
				if (!playerController.PUisMagnetic){
					playerController.activatePowerUp("Gloves");
					updateCoins(-1 * price);
				}
				
				else{
					canNotPurchase();
				}
			}
			
			if (SWITCH1 == "Goggles" && !__switchHit1){
				__switchHit1 = true;
				playerController.activatePowerUp("Goggles");
				updateCoins(-1 * price);
				
			}
			
			if (SWITCH1 == "Shoes" && !__switchHit1){
				__switchHit1 = true;
				if (!playerController.PUcanDoubleJump){
					playerController.activatePowerUp("Shoes");
					updateCoins(-1 * price);
				}
				
				else{
					canNotPurchase();
				}
			}

			updatePUGUI();
		}// okPrice
	}//end purchase Power Up
	
	/// <summary>
	/// Refreshes every active PowerUpsGuiController, so their displays match the player's current
	/// power-ups.
	/// </summary>
	public void updatePUGUI(){
		PowerUpsGuiController[] PUGUI = FindObjectsOfType(typeof(PowerUpsGuiController)) as PowerUpsGuiController[];
		foreach (PowerUpsGuiController PUGUIA in PUGUI){
			PUGUIA.UpdateGUI();
		}
	}
	
	/// <summary>
	/// A purchase is allowed only below 100 health, and setHealth caps the result: at 90 health,
	/// "health-2" charges 50 coins and adds 25, which leaves health at 100.
	/// </summary>
	public void purchaseHealth(int amount, int price){
		
		if (okPrice(price)){
			if (health < 100){
				updateCoins(-1 * price);
				
				updateHealth(amount);
			}
			else {
				canNotPurchase();
			}
		}
	}
	
	/// <summary>
	/// Lives have no upper limit, so an affordable purchase always goes through.
	/// </summary>
	public void purchaseLives(int amount, int price){
		
		if (okPrice(price)){
			updateCoins(-1 * price);
			updateLives(amount);
		}
	}
	
	public void purchaseContinues(int amount, int price){
		
		if (okPrice(price)){
			updateCoins(-1 * price);
			updateContinues(amount);
			updatePUGUI();
		}
	}//end purchases /////////////////////////////

	/// <summary>
	/// Only starts a platform purchase for one of the four pack sizes; no coins change here,
	/// because the success handlers add them when the platform confirms. Any amount other than 200,
	/// 500, 1250 or 3000 starts nothing.
	/// </summary>
	public void purchaseCoins(int amount){
		
		if (gameState.ISAMAZON){
			String SWITCH1 = amount.ToString();
			bool __switchHit1 = false;
			if (SWITCH1 == "200" && !__switchHit1){
				__switchHit1 = true;
				AmazonIAP.initiatePurchaseRequest("coins200");
			}
			if (SWITCH1 == "500" && !__switchHit1){
				__switchHit1 = true;
				AmazonIAP.initiatePurchaseRequest("coins500");
			}
			if (SWITCH1 == "1250" && !__switchHit1){
				__switchHit1 = true;
				AmazonIAP.initiatePurchaseRequest("coins1250");
			}
			if (SWITCH1 == "3000" && !__switchHit1){
				__switchHit1 = true;
				AmazonIAP.initiatePurchaseRequest("coins3000");
			}
		}
		
		else{
			String SWITCH1 = amount.ToString();
			bool __switchHit1 = false;
			if (SWITCH1 == "200" && !__switchHit1){
				__switchHit1 = true;
				IABAndroid.purchaseProduct("coins200");
			}
			if (SWITCH1 == "500" && !__switchHit1){
				__switchHit1 = true;
				IABAndroid.purchaseProduct("coins500");
			}
			if (SWITCH1 == "1250" && !__switchHit1){
				__switchHit1 = true;
				IABAndroid.purchaseProduct("coins1250");
			}
			if (SWITCH1 == "3000" && !__switchHit1){
				__switchHit1 = true;
				IABAndroid.purchaseProduct("coins3000");
			}
		}
	}
	
	public void showCoinsWarning(){
		audio.clip = warningSound;
		audio.Play();
		alertController.Setup("Coins");
	}

	//scrollview btns
	public IEnumerator setState(string state){
		// Plays a click, hides every screen and deactivates every tab button, then waits one frame
		// before showing the chosen screen and activating its button through SendMessage; an
		// unknown state leaves all screens hidden.
		audio.clip = buttonClick;
		audio.Play();
		hideAllScreens();
		resetButtons();
		
		yield return null;
		
		switch (state){
			case "Health":
				healthScreen.SetActiveRecursively(true);
				healthBtn.SendMessage("activate");
			break;
			
			case "Lives":
				livesScreen.SetActiveRecursively(true);
				livesBtn.SendMessage("activate");
			break;
			
			case "Continues":
				continuesScreen.SetActiveRecursively(true);
				continueBtn.SendMessage("activate");
			break;
			
			case "Powerups":
				powerupsScreen.SetActiveRecursively(true);
				powerupsBtn.SendMessage("activate");
				
				// Powerups waits one more frame after activation before it refreshes the power-up
				// displays.
				yield return null;
				updatePUGUI();
			break;
			
			case "Coins":
				coinsScreen.SetActiveRecursively(true);
				coinsBtn.SendMessage("activate");
			break;
		}
	}
	
	public void hideAllScreens(){
		foreach (GameObject storeScreen in storeScreens){
			storeScreen.SetActiveRecursively(false);
		}
	}
	
	public void resetButtons(){
		foreach (GameObject storeBtn in storeBtns){
			storeBtn.SendMessage("deactivate");
		}
	}
	
	/// <summary>
	/// Sets the balance outright rather than adding to it, then writes the value to the field,
	/// GAMESTATE.COINS and PlayerStatus so all three agree.
	/// </summary>
	public void setCoins(float amount){
		coinsTxt.text = amount.ToString();
		coinIcon.animation.Play();

		audio.clip = bellSound;
		audio.Play();

		coins = amount;
		GAMESTATE.COINS = coins;
		playerStatus.coins = coins;
	}
	
	/// <summary>
	/// A negative delta spends: purchases pass -1 * price, so 500 coins and a price of 200 leave
	/// 300. Callers that spend check okPrice first.
	/// </summary>
	public void updateCoins(float amountDelta){
		coins = coins + amountDelta;
		setCoins(coins);
		Debug.Log("updateing coins");
	}
	
	public void updateHealth(float amountDelta){
		health = health + amountDelta;
		setHealth(health);
	}
	
	/// <summary>
	/// Only values above 100 are changed; they are clamped to 100 before being shown and stored.
	/// </summary>
	public void setHealth(float amount){
		if (amount > 100) amount = 100;
		
		healthTxt.text = amount.ToString();
		
		audio.clip = bellSound;
		audio.Play();

		health = amount;
		GAMESTATE.HEALTH = health;
		playerStatus.health = health;
	}
	
	public void updateLives(float amountDelta){
		lives = lives + amountDelta;
		setLives(lives);
	}
	
	public void setLives(float amount){
		livesTxt.text = amount.ToString();
		
		audio.clip = bellSound;
		// The bell plays only when the AudioSource is enabled, but the value is stored either way.
		if (audio.enabled) audio.Play();

		lives = amount;
		GAMESTATE.LIVES = lives;
		playerStatus.lives = lives;
	}
	
	public void updateContinues(float amountDelta){
		continues = continues + amountDelta;
		setContinues(continues);
	}
	
	/// <summary>
	/// Unlike the other setters, continues are written to GAMESTATE only and not to PlayerStatus.
	/// </summary>
	public void setContinues(float amount){
		continueTxt.text = amount.ToString();
		
		audio.clip = bellSound;
		if (audio != null) audio.Play();

		continues = amount;
		GAMESTATE.CONTINUES = continues;
	}
	
	//In-APP Purchases Calls
	
	public void  purchaseSuccessfulAndroid(String productId){
		// Credits a confirmed pack by product id; the ids match those requested in purchaseCoins.
		String SWITCH1 = productId.ToString();
		bool __switchHit1 = false;
		if (SWITCH1 == "coins200" && !__switchHit1){
			__switchHit1 = true;
			updateCoins(200);
		}
		
		
		if (SWITCH1 == "coins500" && !__switchHit1){
			__switchHit1 = true;
			updateCoins(500);
		}
		
		
		if (SWITCH1 == "coins1250" && !__switchHit1){
			__switchHit1 = true;
			updateCoins(1250);
		}
		
		
		if (SWITCH1 == "coins3000" && !__switchHit1){
			__switchHit1 = true;
			updateCoins(3000);
		}
		
		if (!__switchHit1)
			updateCoins(1);
	}

	public void  purchaseSuccessfulAmazon(AmazonReceipt receipt){
		// Credits a confirmed pack by the receipt's sku, using the same ids as the IABAndroid
		// path.
		String SWITCH1 = receipt.sku.ToString();
		bool __switchHit1 = false;
		if (SWITCH1 == "coins200" && !__switchHit1){
			__switchHit1 = true;
			updateCoins(200);
		}
		
		if (SWITCH1 == "coins500" && !__switchHit1){
			__switchHit1 = true;
			updateCoins(500);
		}
		
		if (SWITCH1 == "coins1250" && !__switchHit1){
			__switchHit1 = true;
			updateCoins(1250);
		}
		
		if (SWITCH1 == "coins3000" && !__switchHit1){
			__switchHit1 = true;
			updateCoins(3000);
		}
			
		if (!__switchHit1)
			updateCoins(1);
			
	}

	public void  loadFailedAmazon(){
		alertController.CustomError("Sorry there was a problem\nloading the store.");
	}

	public void  purchaseFailedAmazon(){
		alertController.CustomError("Sorry there was a problem\npurchasing that item.");
	}

	public void  itemDataRequestFinishedEvent(List<String> unavailableSkus, List<AmazonItem> availableItems){

	}

	public void  onSdkAvailableEvent(bool isTestMode){
		
	}

	public void  purchaseError(String error){
		// A failed purchase shows an alert and the warning sound, while a cancelled one only plays
		// the sound.
		alertController.Setup("PurchaseError");
		audio.clip = warningSound;
		audio.Play();
	}
	
	public void  purchaseCancelled(String error){
		audio.clip = warningSound;
		audio.Play();
	}
	
	
	public void  billingSupportedEventAndroid(bool isSupported){
	}
	
	/// <summary>
	/// Runs on every store load: the Amazon path requests item data for the four coin skus, and the
	/// other path initialises IABAndroid with a key string.
	/// </summary>
	public void  setupStoreIAP(){
		if (gameState.ISAMAZON){
			String[] skus = { "coins200","coins500","coins1250","coins3000" };
		
			AmazonIAP.initiateItemDataRequest(skus);
		}
		
		else{
			String key = "YOUR_GOOGLE_PLAY_LICENSE_PUBLIC_KEY";
			IABAndroid.init(key);
		}
	}
	
	public void  OnApplicationQuit(){
		// The billing service is stopped on quit only on the IABAndroid path.
		if (!gameState.ISAMAZON) IABAndroid.stopBillingService();
	}
	
	public void  OnEnable(){
		gameState = FindObjectOfType(typeof(GAMESTATE)) as GAMESTATE;
		
		// The platform flag decides which manager's events are attached; each handler is attached
		// once per enable.
		if (gameState.ISAMAZON){
			AmazonIAPManager.itemDataRequestFailedEvent += loadFailedAmazon;
			AmazonIAPManager.purchaseFailedEvent += purchaseFailedAmazon;
			AmazonIAPManager.purchaseSuccessfulEvent += purchaseSuccessfulAmazon;
			AmazonIAPManager.itemDataRequestFinishedEvent += itemDataRequestFinishedEvent;
			AmazonIAPManager.onSdkAvailableEvent += onSdkAvailableEvent;
		}else{
			IABAndroidManager.purchaseSucceededEvent += purchaseSuccessfulAndroid;
			IABAndroidManager.purchaseCancelledEvent += purchaseCancelled;
			IABAndroidManager.purchaseFailedEvent += purchaseError;
			IABAndroidManager.billingSupportedEvent += billingSupportedEventAndroid;
		}
	}
	
	public void  OnDisable(){
		// Detaches exactly the handlers that OnEnable attached, chosen by the same flag on the
		// gameState instance that OnEnable fetched.
		if (gameState.ISAMAZON){
			AmazonIAPManager.itemDataRequestFailedEvent -= loadFailedAmazon;
			AmazonIAPManager.purchaseFailedEvent -= purchaseFailedAmazon;
			AmazonIAPManager.purchaseSuccessfulEvent -= purchaseSuccessfulAmazon;
			AmazonIAPManager.itemDataRequestFinishedEvent -= itemDataRequestFinishedEvent;
			AmazonIAPManager.onSdkAvailableEvent -= onSdkAvailableEvent;
		}else{
			IABAndroidManager.purchaseSucceededEvent -= purchaseSuccessfulAndroid;
			IABAndroidManager.purchaseCancelledEvent -= purchaseCancelled;
			IABAndroidManager.purchaseFailedEvent -= purchaseError;
			IABAndroidManager.billingSupportedEvent -= billingSupportedEventAndroid;
		}
	}

}
