/*
 * Tests the game over, continue, pause, store and billing flows, and the boss intro screen, in
 * scenes built in code. BuildLevel creates the level, HUD, screens, alert and store. Button places
 * every clickable at x offset 100 under the GUI camera and records it by name in btn, so
 * Press(name) can click it through that camera. Tests set GAMESTATE statics, press buttons and
 * step time, then check alert texts, active flags, GAMESTATE and the scene NextScene reports.
 * Scene loads happen through Application.LoadLevel in LoadLevelScene and in the billing test.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>Game over and continues, pause, and the store, in a level scene built in code.</summary>
public class ScreenTests : GameTest {
	Camera gui;
	GAMESTATE state;
	PlayerController player;
	ScreenManager screen;
	AlertController alert;
	StoreController store;
	StoreBtnIcon storeIcon;
	AudioSource ambient, music;
	/// <summary>
	/// Button records each object under its name, so names must be unique in a scene. When a name
	/// repeats, the later object replaces the earlier entry; the boss test rebuilds "play" this way
	/// in each round.
	/// </summary>
	readonly Dictionary<string, GameObject> btn = new Dictionary<string, GameObject>();

	static Animation Anim(GameObject go) { return Add<Animation>(go); }

	GameObject Button(string name, string tag, Transform parent, float x, float y) {
		// The 100 offset matches the GUI camera at x 100. For example, x -6 and y 4 places the
		// store icon at (94, 4) in the camera's top left.
		GameObject go = Box(name, new Vector3(100 + x, y, 0), new Vector3(1.5f, 0.6f, 0.1f), tag, parent);
		btn[name] = go;
		return go;
	}

	GameObject Child(string name, Transform parent) {
		GameObject go = Obj(name, null, parent);
		// Starts the store's parts hidden, so each one is visible only when the store switches it
		// on.
		go.SetActive(false);
		return go;
	}

	/// <summary>A level scene: state, player, HUD, screens, alert and store, GUI buttons seen by the GUI camera.</summary>
	void BuildLevel(bool amazon = false, bool tutorial = false) {
		state = Add<GAMESTATE>(Obj("__GAMESTATE"));
		// Picks the Amazon billing path. The billing test expects that path to show a loading
		// error when the store opens.
		state.ISAMAZON = amazon;
		GameObject bg = Obj("bgMusic");
		music = Add<AudioSource>(bg);
		Add<bgMusic>(bg);
		GameObject cam = Obj("Main Camera", "MainCamera");
		cam.transform.position = new Vector3(0, 2, -10);
		Add<Camera>(cam);
		Add<CameraControllerMain>(cam);
		GameObject guiObj = Obj("GUI Camera", "cameraGUI");
		guiObj.transform.position = new Vector3(100, 0, -10);
		gui = Add<Camera>(guiObj);
		gui.orthographic = true;
		GameObject touch = Obj("TouchMgr");
		Add<AudioSource>(touch);
		Add<TouchMgr>(touch);
		GameObject lv = Obj("LvManager");
		Add<AudioSource>(lv);
		Add<LvManager>(lv).currentLevelIs = 1;
		GameObject enemy = Obj("enemy");
		ambient = Add<AudioSource>(enemy);
		// A looping ambient source. The pause test expects pausing to mute it and clear its loop
		// flag, and resuming to restore SFXVOLUME.
		ambient.loop = true;

		GameObject p = Obj("Player", "Player");
		// With gravity off, the frog holds still while screens and the store are exercised.
		Add<Rigidbody>(p).useGravity = false;
		Add<SphereCollider>(p);
		Add<AudioSource>(p);
		Anim(p);
		Add<PlayerStatus>(p).playerAchievements = new int[0];
		player = Add<PlayerController>(p);
		Add<SkinnedMeshRenderer>(Obj("player-plop-v21:mesh", null, p.transform)).materials =
			new[] { new Material(), new Material(), new Material(), new Material(), new Material() };
		Obj("player-plop-v21:Layer3", null, p.transform);
		// Here the joint sits on the player object itself, not on a separate tongue target.
		player.springJoint = Add<SpringJoint>(p);
		GameObject tongue = Obj("tounge", null, p.transform);
		player.tounge = tongue.transform;
		player.toungeMesh = Add<SkinnedMeshRenderer>(tongue);
		Add<ToungeTargetController>(Obj("ToungeTarget"));
		Add<MeshRenderer>(Obj("jumpBtn", "jumpBtn"));
		Anim(Obj("gui-splash"));
		Anim(Obj("gui-croak"));

		GameObject health = Obj("HealthGUI");
		Add<MeshRenderer>(Obj("thermometer-color", null, health.transform));
		Add<TextMesh>(Obj("Health txt", null, health.transform));
		Add<HealthGUIController>(health);
		GameObject lives = Obj("LivesGUI");
		Add<TextMesh>(Obj("Lives txt", null, lives.transform));
		Add<LivesGUIController>(lives);
		GameObject coins = Obj("CoinsGUI");
		Add<TextMesh>(Obj("Coins txt", null, coins.transform));
		Add<CoinsGUIController>(coins);
		// The HUD pause button, at (106, 4) in GUI space.
		Button("pause", "pauseBtn", null, 6, 4);

		GameObject s = Obj("Screen");
		Add<AudioSource>(s);
		screen = Add<ScreenManager>(s);
		screen.loadingScreenObj = Obj("loading", null, s.transform);
		screen.loadingScreenBG = Obj("loading bg", null, screen.loadingScreenObj.transform);
		Anim(screen.loadingScreenBG);
		screen.loader = Obj("loader", null, screen.loadingScreenObj.transform);
		Anim(screen.loader);
		screen.screenBG = Obj("screen bg", null, s.transform);
		Anim(screen.screenBG);
		screen.spotLight = Add<Light>(Obj("spotlight", null, s.transform));
		screen.livesScreenObj = Obj("lives screen", null, s.transform);
		screen.frogHead = Obj("frog head", null, screen.livesScreenObj.transform);
		screen.xTxtObj = Obj("x", null, screen.livesScreenObj.transform);
		screen.livesTxtObj = Obj("lives txt", null, screen.livesScreenObj.transform);
		foreach (GameObject go in new[] { screen.frogHead, screen.xTxtObj, screen.livesTxtObj }) Anim(go);
		// The lives screen's only text is the TextMesh on its "lives txt" object.
		screen.livesTxt = new[] { Add<TextMesh>(screen.livesTxtObj) };
		screen.gameOverScreenObj = Obj("game over screen", null, s.transform);
		screen.continueTxts = new[] { Add<TextMesh>(Obj("continues txt", null, screen.gameOverScreenObj.transform)) };
		// Continue and end sit on the game over screen, so they can be pressed only while that
		// screen is active.
		Button("continue", "gameOverContinueBtn", screen.gameOverScreenObj.transform, -3, -3.5f);
		Button("end", "gameOverEndBtn", screen.gameOverScreenObj.transform, 3, -3.5f);
		screen.pauseScreenObj = Obj("pause screen", null, s.transform);
		Button("paused play", "pausedPlayBtn", screen.pauseScreenObj.transform, -3, -2.5f);
		Button("paused end", "pausedEndBtn", screen.pauseScreenObj.transform, 3, -2.5f);
		screen.nextLevelTxts = new TextMesh[0];

		GameObject a = Obj("Alert");
		Add<AudioSource>(a);
		alert = Add<AlertController>(a);
		alert.alertBox = Obj("alert box", null, a.transform);
		alert.alertTxt = Add<TextMesh>(alert.alertBox);
		// All three alert buttons share one tag. The controller tells them apart by the object
		// references assigned here.
		alert.okBtn = Button("alert-ok", "alertBtn", a.transform, -2, -1.5f);
		alert.storeBtn = Button("alert-store", "alertBtn", a.transform, 0, -1.5f);
		alert.endBtn = Button("alert-end", "alertBtn", a.transform, 2, -1.5f);

		GameObject st = Obj("storeGUI");
		Add<AudioSource>(st);
		store = Add<StoreController>(st);
		store.warningSound = new AudioClip();
		store.buttonClick = new AudioClip();
		store.bellSound = new AudioClip();
		store.coinsTxt = Add<TextMesh>(Child("coins", st.transform));
		store.healthTxt = Add<TextMesh>(Child("health", st.transform));
		store.livesTxt = Add<TextMesh>(Child("lives", st.transform));
		store.continueTxt = Add<TextMesh>(Child("continues", st.transform));
		store.coinIcon = Child("coin icon", st.transform);
		Anim(store.coinIcon);
		// Each tab name pairs with the four item names at the same index. Store tests buy items by
		// these names, for example "health-2".
		string[] tabs = { "Health", "Lives", "Continues", "Powerups", "Coins" };
		string[][] items = { new[] { "health-1", "health-2", "health-3", "health-4" }, new[] { "lives-1", "lives-2", "lives-3", "lives-4" },
			new[] { "continues-1", "continues-2", "continues-3", "continues-4" }, new[] { "Cape", "Shoes", "Gloves", "Goggles" },
			new[] { "coins-1", "coins-2", "coins-3", "coins-4" } };
		GameObject[] screens = new GameObject[5], tabBtns = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			screens[i] = Child(tabs[i] + " screen", st.transform);
			// Each screen's four items sit at x -4.5, -1.5, 1.5 and 4.5 (plus 100), at y 1.
			for (int j = 0; j < 4; j++) Button(items[i][j], "storeItem", screens[i].transform, -4.5f + 3 * j, 1);
			// The tab buttons sit along y 3 at x -5, -2.5, 0, 2.5 and 5. They start hidden.
			tabBtns[i] = Button(tabs[i], "clickableBtn", st.transform, -5 + 2.5f * i, 3);
			tabBtns[i].SetActive(false);
			Add<clickableBtn>(tabBtns[i]);
		}
		store.healthScreen = screens[0]; store.livesScreen = screens[1]; store.continuesScreen = screens[2];
		store.powerupsScreen = screens[3]; store.coinsScreen = screens[4];
		store.healthBtn = tabBtns[0]; store.livesBtn = tabBtns[1]; store.continueBtn = tabBtns[2];
		store.powerupsBtn = tabBtns[3]; store.coinsBtn = tabBtns[4];
		GameObject icon = Button("store icon", "storeBtnIcon", null, -6, 4);
		storeIcon = Add<StoreBtnIcon>(icon);
		storeIcon.isTutorial = tutorial;
		storeIcon.glowObject = Obj("glow", null, icon.transform);
		Add<MeshRenderer>(storeIcon.glowObject);
		Obj("storeGUI:storeBtnIconClose", null, icon.transform);
		Load();
		// 2.5 seconds after Load, the level's opening has played before any button is pressed.
		Run(2.5f);
	}

	/// <summary>A level scene entered by a scene load, so that Application.loadedLevel names it.</summary>
	void LoadLevelScene() {
		// Loading "openIce" first makes it the current level, which is the scene the continue test
		// expects to be reloaded.
		Application.LoadLevel("openIce");
		Frames();
		BuildLevel();
	}

	void Press(string name) { Click(gui, btn[name]); }

	void DieWithNoLivesLeft() {
		GAMESTATE.LIVES = 1;
		LoadLevelScene();
		// With one life left, dying on ice leads within 3 seconds to the out-of-lives alert, which
		// shows its end button.
		player.dieOnIce();
		Run(3);
		Assert.Equal("You are out of lives!", alert.alertTxt.text);
		Assert.True(alert.endBtn.active);
	}

	[Fact]
	public void OutOfLivesTheAlertLeadsToGameOverAndAContinueReloadsTheLevel() {
		GAMESTATE.CONTINUES = 1;
		DieWithNoLivesLeft();
		// Ending from the alert leads to the game over screen, which shows the one remaining
		// continue. Pressing continue uses it up and reloads "openIce".
		Press("alert-end");
		Run(1);
		Assert.False(alert.alertBox.active);
		Assert.Equal("1", screen.continueTxts[0].text);
		Assert.True(btn["continue"].active);
		Press("continue");
		Assert.Equal("openIce", NextScene());
		Assert.Equal(0, GAMESTATE.CONTINUES);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void NoContinuesLeftTheAlertLeadsToTheStoreAndEndGoesToTheTitle() {
		GAMESTATE.COINS = 250;
		DieWithNoLivesLeft();
		// With no continues, a second alert follows within two seconds. Its store button opens the
		// store on the continues tab.
		Press("alert-end");
		Run(2);
		Assert.Equal("You are out of continues!", alert.alertTxt.text);
		Press("alert-store");
		Frames(2);
		Assert.True(store.storeIsOpen);
		Assert.True(store.continuesScreen.active);
		// continues-1 costs 200, so 250 coins leave 50. After the store closes, the game over
		// screen shows "1".
		Press("continues-1");
		Assert.Equal(1, GAMESTATE.CONTINUES);
		Assert.Equal(50, GAMESTATE.COINS);
		Press("store icon");
		Run(1);
		Assert.False(store.storeIsOpen);
		Assert.Equal("1", screen.continueTxts[0].text);
		Press("end");
		Assert.Equal("TitleScreen", NextScene());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void GameOverSceneReturnsToTheTitle() {
		Add<GameOverScene>(Obj("GameOver"));
		Load();
		// Nothing loads within 4.5 seconds, and the title loads in the next second, so the switch
		// happens between 4.5 and 5.5 seconds.
		Assert.Null(NextScene(4.5f));
		Assert.Equal("TitleScreen", NextScene(1));
	}

	[Fact]
	public void PauseStopsTimeAndSoundPlayResumesAndEndGoesToTheTitle() {
		GAMESTATE.SFXVOLUME = 0.8f;
		BuildLevel();
		Press("pause");
		Assert.Equal(0, Time.timeScale);
		Assert.True(player.isGamePaused);
		Assert.True(btn["paused play"].active);
		// While paused, the ambient source is silent and not looping, and the music stays at full
		// volume.
		Assert.Equal(0, ambient.volume);
		Assert.False(ambient.loop);
		Assert.Equal(1, music.volume);
		Press("paused play");
		Assert.Equal(1, Time.timeScale);
		Assert.False(player.isGamePaused);
		Assert.Equal(0.8f, ambient.volume);
		Assert.False(btn["paused play"].active);
		Press("pause");
		// Ending from pause restores the time scale to 1 and goes to the title within 1.5 seconds.
		Press("paused end");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal("TitleScreen", NextScene(1.5f));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void StoreOpensPausedSwitchesTabsBuysForCoinsAndWarns() {
		GAMESTATE.COINS = 500;
		BuildLevel();
		// Losing 50 health leaves room for a health purchase. The store opens paused on the health
		// tab.
		player.GetComponent<PlayerStatus>().updateHealth(-50);
		Press("store icon");
		Assert.True(store.storeIsOpen);
		Assert.Equal(0, Time.timeScale);
		Assert.True(player.isGamePaused);
		Assert.True(store.healthScreen.active);
		// health-2 costs 50 and gives 25, so health reaches 75 and coins drop from 500 to 450.
		Press("health-2");
		Assert.Equal(75, GAMESTATE.HEALTH);
		Assert.Equal("450", store.coinsTxt.text);
		Press("Lives");
		Assert.True(store.livesScreen.active);
		Assert.False(store.healthScreen.active);
		// lives-1 costs 100, leaving 350, which is short of lives-3's 500 and brings up the coins
		// alert.
		Press("lives-1");
		Assert.Equal(4, GAMESTATE.LIVES);
		Press("lives-3");
		Assert.Equal("You need more coins\nfor that item.", alert.alertTxt.text);
		Press("alert-ok");
		Press("Powerups");
		// The cape costs 300, leaving 50, and goggles cost exactly that 50, leaving 0 and one
		// charge. Closing the store restores time and unpauses.
		Press("Cape");
		Assert.True(GAMESTATE.PUCANFLY);
		Assert.Equal(50, GAMESTATE.COINS);
		Press("Goggles");
		Assert.Equal(0, GAMESTATE.COINS);
		Assert.Equal(1, GAMESTATE.PUGOGGLENUM);
		Press("store icon");
		Assert.False(store.storeIsOpen);
		Assert.Equal(1, Time.timeScale);
		Assert.False(player.isGamePaused);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TutorialStoreGivesThreeHundredCoinsAndOpensOnLives() {
		BuildLevel(tutorial: true);
		Press("store icon");
		// Tutorial mode opens on the lives tab with 300 coins. lives-1 costs 100 and leaves 200.
		Frames();
		Assert.True(store.livesScreen.active);
		Assert.Equal("300", store.coinsTxt.text);
		Press("lives-1");
		Assert.Equal(200, GAMESTATE.COINS);
		Assert.Empty(Engine.Errors);
	}

	// Rule: each item's price and amount, one coin short gives the coins alert, and the
	// can't-buy branches (full health, a power-up already owned; goggles always allowed).
	[Fact]
	public void StorePricesAndCantBuyBranches() {
		BuildLevel();
		var cases = new (string item, int price, System.Func<float> got, float gain)[] {
			("health-1", 20, () => GAMESTATE.HEALTH, 10), ("health-2", 50, () => GAMESTATE.HEALTH, 25),
			("health-3", 100, () => GAMESTATE.HEALTH, 50), ("health-4", 200, () => GAMESTATE.HEALTH, 100),
			("lives-1", 100, () => GAMESTATE.LIVES, 1), ("lives-2", 200, () => GAMESTATE.LIVES, 2),
			("lives-3", 500, () => GAMESTATE.LIVES, 5), ("lives-4", 1000, () => GAMESTATE.LIVES, 10),
			("continues-1", 200, () => GAMESTATE.CONTINUES, 1), ("continues-2", 400, () => GAMESTATE.CONTINUES, 2),
			("continues-3", 1000, () => GAMESTATE.CONTINUES, 5), ("continues-4", 2000, () => GAMESTATE.CONTINUES, 10),
			("Cape", 300, () => GAMESTATE.PUCANFLY ? 1 : 0, 1), ("Shoes", 200, () => GAMESTATE.PUCANDOUBLEJUMP ? 1 : 0, 1),
			("Gloves", 100, () => GAMESTATE.PUISMAGNETIC ? 1 : 0, 1), ("Goggles", 50, () => GAMESTATE.PUGOGGLENUM, 1) };
		foreach (var c in cases) {
			// Health is reset to 0 each round so a health purchase is never capped. For health-3,
			// 99 coins are refused, while 100 coins buy it, leaving 0 coins and health 50.
			GAMESTATE.HEALTH = 0;
			GAMESTATE.COINS = c.price - 1;
			// Each round opens the store again before buying.
			store.loadStoreWithScreen("Health");
			float before = c.got();
			store.purchaseItem(c.item);
			Assert.Equal("You need more coins\nfor that item.", alert.alertTxt.text);
			Assert.Equal(before, c.got());
			Press("alert-ok");
			GAMESTATE.COINS = c.price;
			store.loadStoreWithScreen("Health");
			store.purchaseItem(c.item);
			Assert.False(alert.alertBox.active, c.item);
			Assert.Equal(0, GAMESTATE.COINS);
			Assert.Equal(before + c.gain, c.got());
		}
		// Full health blocks health-1, and the cape, shoes and gloves bought in the first loop
		// block buying them again. Coins stay at 1000.
		foreach (string owned in new[] { "health-1", "Cape", "Shoes", "Gloves" }) {
			GAMESTATE.COINS = 1000;
			GAMESTATE.HEALTH = 100;
			store.loadStoreWithScreen("Health");
			store.purchaseItem(owned);
			Assert.Equal("You can't buy\nthat item right now.", alert.alertTxt.text);
			Assert.Equal(1000, GAMESTATE.COINS);
			Press("alert-ok");
		}
		// Goggles can still be bought, raising the charge count from 1 to 2.
		store.purchaseItem("Goggles");
		Assert.Equal(2, GAMESTATE.PUGOGGLENUM);
		Assert.Empty(Engine.Errors);
	}

	// Rule: the stand-in answers every purchase unpaid, through the store's own failure alerts
	// (Android: PurchaseError with its warning sound; Amazon: CustomError), and only the test's
	// own raise call adds coins.
	[Fact]
	public void BillingUnpaidRaisesTheFailureAlertAndOnlyARaisedSuccessPays() {
		GAMESTATE.COINS = 10;
		BuildLevel();
		Press("store icon");
		Press("Coins");
		// On the Android path, coins-1 fails and plays the warning sound. Raising the success for
		// "coins200" then adds 200, so 10 becomes 210.
		Press("coins-1");
		Assert.Equal("Sorry there was a problem\npurchasing that item.", alert.alertTxt.text);
		Assert.Equal(store.warningSound, store.audio.played[store.audio.played.Count - 1]);
		Assert.Equal(10, GAMESTATE.COINS);
		IABAndroidManager.raisePurchaseSucceeded("coins200");
		Assert.Equal(210, GAMESTATE.COINS);

		Application.LoadLevel("iceCave");
		Frames();
		// A second scene load rebuilds the level on the Amazon path. There, the failure plays no
		// extra sound, and the receipt for "coins500" takes coins from 210 to 710.
		BuildLevel(amazon: true);
		Press("store icon");
		Assert.Equal("Sorry there was a problem\nloading the store.", alert.alertTxt.text);
		Press("alert-ok");
		Press("Coins");
		int sounds = store.audio.played.Count;
		Press("coins-2");
		Assert.Equal("Sorry there was a problem\npurchasing that item.", alert.alertTxt.text);
		Assert.Equal(sounds, store.audio.played.Count);
		Assert.Equal(210, GAMESTATE.COINS);
		AmazonIAPManager.raisePurchaseSuccessful(new AmazonReceipt { sku = "coins500" });
		Assert.Equal(710, GAMESTATE.COINS);
		Assert.Empty(Engine.Errors);
	}

	// Rule: the boss intro shows levels below 1 as level 1 and above 5 as level 5, and loads that level.
	[Fact]
	public void BossIntroClampsTheLevel() {
		// Level 0 is shown as level 1 ("OPEN ICE", which loads openIce), and level 6 as level 5
		// ("ICE MOUNTIAN", which loads iceMountian).
		var cases = new[] { (0, "OPEN ICE", "openIce"), (6, "ICE MOUNTIAN", "iceMountian") };
		foreach (var (level, title, scene) in cases) {
			GAMESTATE.CURRENTLEVEL = level;
			Add<GAMESTATE>(Obj("__GAMESTATE"));
			GameObject music = Obj("bgMusic");
			Add<AudioSource>(music);
			Add<bgMusic>(music);
			GameObject guiObj = Obj("GUI Camera", "cameraGUI");
			guiObj.transform.position = new Vector3(100, 0, -10);
			gui = Add<Camera>(guiObj);
			gui.orthographic = true;
			GameObject touch = Obj("TouchMgr");
			Add<AudioSource>(touch);
			Add<TouchMgr>(touch).guiOnly = true;
			GameObject s = Obj("Screen");
			Add<AudioSource>(s);
			screen = Add<ScreenManager>(s);
			// Flags the screen manager to run the level intro, which fills nextLevelTxts and shows
			// the play button.
			screen.isNextScreen = true;
			screen.loadingScreenObj = Obj("loading", null, s.transform);
			GameObject[] anims = new GameObject[15];
			for (int i = 0; i < anims.Length; i++) Anim(anims[i] = Obj("part" + i, null, s.transform));
			screen.loadingScreenBG = anims[0]; screen.loader = anims[1]; screen.screenBG = anims[2];
			screen.topBar = anims[3]; screen.bottomBar = anims[4]; screen.levelText = anims[5];
			screen.bossObj = anims[6]; screen.bossText = anims[7];
			screen.icehead = anims[8]; screen.snowball = anims[9]; screen.narwhal = anims[10];
			screen.yeti = anims[11]; screen.wizard = anims[12];
			// All five enemy text fields share one animated object.
			screen.iceheadTxt = screen.snowballTxt = screen.narwhalTxt = screen.yetiTxt = screen.wizardTxt = anims[13];
			screen.playNextBtn = Button("play", "playBtnNext", s.transform, 0, -3);
			Anim(screen.playNextBtn);
			screen.nextLevelTxts = new[] { Add<TextMesh>(anims[14]) };
			Load();
			Run(2);
			Assert.Equal(title, screen.nextLevelTxts[0].text);
			Press("play");
			Assert.Equal(scene, NextScene(2));
		}
		Assert.Empty(Engine.Errors);
	}

	// Rule: with no continue left, continue raises the continues alert at once and reloads nothing.
	[Fact]
	public void ContinueWithNoneLeftRaisesTheAlertAndStays() {
		DieWithNoLivesLeft();
		Press("alert-end");
		Run(0.5f);
		Assert.False(alert.alertBox.active);
		// With no continues, pressing continue brings up the continues alert at once. No scene
		// loads within 2 seconds, and CONTINUES stays 0.
		Press("continue");
		Assert.Equal("You are out of continues!", alert.alertTxt.text);
		Assert.True(alert.alertBox.active);
		Assert.Null(NextScene(2));
		Assert.Equal(0, GAMESTATE.CONTINUES);
		Assert.Empty(Engine.Errors);
	}
}
