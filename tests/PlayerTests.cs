/*
 * Tests the frog's movement, tongue, power-ups, pickups and HUD against a level scene that each
 * test assembles in code with the base class's Obj, Add, Box, Load, Frames, Run and Click helpers.
 * Every test first calls BuildLevel, which wires the scene's component references, loads the scene
 * and steps two frames. Objects added afterwards with Item or Box take part only after another
 * Load and Frames. Input helpers set simulated mouse or key state and then step frames, so each
 * assertion reads state after the game has handled the input. Some tests set GAMESTATE statics
 * before BuildLevel and then check them again after play.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Moving the frog, its tongue attacks, pickups and the HUD.</summary>
public class PlayerTests : GameTest {
	/// <summary>
	/// BuildLevel fills these references and the tests read them. The icon and cape objects are the
	/// same ones handed to the power-up controller, so their active flags show what that controller
	/// switched.
	/// </summary>
	protected GameObject player, ground, toungeTarget, jumpBtn, stats, score, pauseBtn, cape, capeIcon, glovesIcon, gogglesIcon;
	protected PlayerController pc;
	protected PlayerStatus status;
	protected Camera mainCam, guiCam;
	protected SpringJoint joint;
	protected TextMesh healthTxt, livesTxt, coinsTxt, scoreTxt, bombTxt;
	/// <summary>
	/// The five materials put on the frog's skinned mesh. The tests read only their alpha: index 3
	/// goes from 0 to 1 when gloves are picked up, and index 4 tracks the goggles.
	/// </summary>
	protected Material[] looks;

	/// <summary>
	/// A level as its scene wires it: game state, music, cameras (the GUI one far from the world),
	/// HUD, screens, level manager, touch manager, a ground box and the frog with its tongue target.
	/// The frog carries a trigger sphere a little larger than its body, whose touch of the ground
	/// is its landing. Loads the scene and runs two frames.
	/// </summary>
	protected void BuildLevel(Vector3 playerAt) {
		// Local helpers. Txt adds a TextMesh on a new child, and Anim makes a child that carries
		// an Animation.
		TextMesh Txt(GameObject parent, string name) { return Add<TextMesh>(Obj(name, null, parent.transform)); }
		GameObject Anim(string name, Transform parent) { GameObject g = Obj(name, null, parent); Add<Animation>(g); return g; }

		GAMESTATE gameState = Add<GAMESTATE>(Obj("__GAMESTATE"));
		GameObject music = Obj("bgMusic");
		Add<AudioSource>(music);
		Add<bgMusic>(music);
		GameObject camObj = Obj("Main Camera", "MainCamera");
		camObj.transform.position = new Vector3(0, 8, -12);
		camObj.transform.LookAt(Vector3.zero);
		mainCam = Add<Camera>(camObj);
		Add<CameraControllerMain>(camObj);
		GameObject guiObj = Obj("GUI Camera", "cameraGUI");
		// The GUI camera sits at y 1000, far above the world at y 0. HUD objects are laid out
		// around that height, which is where the HUD test expects them (y 995 and 1005).
		guiObj.transform.position = new Vector3(0, 1000, -10);
		guiCam = Add<Camera>(guiObj);
		guiCam.orthographic = true;

		GameObject hud = Obj("HUD");
		// The button is placed at the GUI camera's height so that Press through guiCam hits it. It
		// has a Renderer because the jump test reads its material's texture offset.
		jumpBtn = Box("jump btn", new Vector3(0, 1000, 0), new Vector3(2, 2, 0.1f), "jumpBtn", hud.transform);
		Add<Renderer>(jumpBtn);
		stats = Obj("player stats", null, hud.transform);
		GameObject health = Obj("HealthGUI", null, stats.transform);
		Add<Renderer>(Obj("thermometer-color", null, health.transform));
		healthTxt = Txt(health, "Health txt");
		Add<HealthGUIController>(health);
		GameObject lives = Obj("LivesGUI", null, stats.transform);
		livesTxt = Txt(lives, "Lives txt");
		Add<LivesGUIController>(lives);
		GameObject coins = Obj("CoinsGUI", null, stats.transform);
		coinsTxt = Txt(coins, "Coins txt");
		Add<CoinsGUIController>(coins);
		GameObject powerUps = Obj("PowerUpsGUI", null, stats.transform);
		PowerUpsGuiController pu = Add<PowerUpsGuiController>(powerUps);
		// Each chained assignment hands an icon to the controller and also keeps it in a field, so
		// a test can check that icon's active state after a pickup.
		pu.capeIcon = capeIcon = Obj("cape icon", null, powerUps.transform);
		pu.shoesIcon = Obj("shoes icon", null, powerUps.transform);
		pu.glovesIcon = glovesIcon = Obj("gloves icon", null, powerUps.transform);
		pu.gogglesIcon = gogglesIcon = Obj("goggles icon", null, powerUps.transform);
		pu.googleNumText = bombTxt = Txt(powerUps, "goggles num");
		score = Obj("score", null, hud.transform);
		scoreTxt = Txt(score, "Score txt");
		Add<ScoreGUIController>(score);
		pauseBtn = Obj("pause btn", "pauseBtn", hud.transform);
		// HudLayout gets the GUI camera and four HUD items. The HUD test expects them in the
		// corners at x ±7.5 and y 995 or 1005.
		HudLayout layout = Add<HudLayout>(hud);
		layout.theCamera = guiCam;
		layout.jumpBtn = jumpBtn;
		layout.playerStats = stats;
		layout.scoreTxt = score;
		layout.pauseBtn = pauseBtn;
		Anim("gui-splash", hud.transform);
		Anim("gui-croak", hud.transform);

		GameObject screen = Obj("Screen");
		Add<AudioSource>(screen);
		ScreenManager sm = Add<ScreenManager>(screen);
		sm.tallyScreenObj = Anim("tally screen", screen.transform);
		sm.pauseScreenObj = Anim("pause screen", screen.transform);
		sm.gameOverScreenObj = Anim("game over screen", screen.transform);
		sm.livesScreenObj = Anim("lives screen", screen.transform);
		sm.loadingScreenObj = Anim("loading screen", screen.transform);
		sm.loadingScreenBG = sm.screenBG = sm.loader = sm.frogHead = sm.xTxtObj = sm.livesTxtObj = Anim("screen parts", screen.transform);
		sm.livesTxt = sm.continueTxts = sm.nextLevelTxts = new TextMesh[0];

		GameObject touch = Obj("TouchMgr");
		Add<AudioSource>(touch);
		Add<TouchMgr>(touch);
		// A 40 by 40 box with its top face at y 0 spans x and z from -20 to 20. A frog at (0, 0.5,
		// 0) rests on it, and one at x 30 starts past its edge.
		ground = Box("ground", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40), "ground");

		toungeTarget = Obj("ToungeTarget");
		// The target is kinematic and its spring starts at 0, so the joint has no pull until a tap
		// connects the frog. After the tap test releases, the spring is back at 0 and nothing is
		// connected.
		Add<Rigidbody>(toungeTarget).isKinematic = true;
		joint = Add<SpringJoint>(toungeTarget);
		joint.spring = 0;
		Add<ToungeTargetController>(toungeTarget);

		player = Obj("Player", "Player");
		player.transform.position = playerAt;
		Add<Rigidbody>(player);
		Add<SphereCollider>(player);
		Add<AudioSource>(player);
		Add<Animation>(player);
		status = Add<PlayerStatus>(player);
		// Set to an empty array so PlayerStatus has an achievement list to read.
		status.playerAchievements = new int[0];
		Add<PlayerInventory>(player);
		pc = Add<PlayerController>(player);
		GameObject mesh = Obj("player-plop-v21:mesh", null, player.transform);
		// Five fresh materials are assigned, and the same array is kept as looks.
		looks = Add<SkinnedMeshRenderer>(mesh).materials = Enumerable.Range(0, 5).Select(i => new Material()).ToArray();
		cape = Obj("player-plop-v21:Layer3", null, player.transform);
		// The sensor is tagged "Player" like its parent. Its 0.55 trigger radius reaches a little
		// past the body's default 0.5 sphere.
		GameObject sensor = Obj("player trigger", "Player", player.transform);
		SphereCollider s = Add<SphereCollider>(sensor);
		s.radius = 0.55f;
		s.isTrigger = true;
		GameObject tounge = Obj("tounge", null, player.transform);
		pc.tounge = tounge.transform;
		pc.toungeMesh = Add<SkinnedMeshRenderer>(tounge);
		pc.springJoint = joint;
		// Both prefabs come from Prefab, which hides them at y -1000. The tests count their
		// "(Clone)" copies by name.
		pc.splash = Prefab("splash");
		pc.atomicBombObj = Prefab("bomb");

		GameObject level = Obj("_LEVEL MGR");
		Add<AudioSource>(level);
		LvManager lm = Add<LvManager>(level);
		// The level manager gets level 1, the game state and the frog's controller and status
		// before Load starts the scene.
		lm.currentLevelIs = 1;
		lm.gameState = gameState;
		lm.playerController = pc;
		lm.playerStatus = status;
		Load();
		Frames(2);
	}

	/// <summary>A prefab kept out of sight, as Instantiate's original.</summary>
	protected GameObject Prefab(string name) {
		GameObject go = Obj(name);
		// Placed far below the play area so the original never touches the ground or the frog.
		go.transform.position = new Vector3(0, -1000, 0);
		return go;
	}

	/// <summary>A pickup; a coin sits two levels under its root, in its "coin container".</summary>
	protected GameObject Item(InventoryItem type, Vector3 at) {
		GameObject root = Obj(type.ToString()), item = root;
		if (type == InventoryItem.COIN || type == InventoryItem.COIN20)
			item = Obj("coin", null, Obj("coin container", null, root.transform).transform);
		item.tag = "collectable";
		Add<PickupItems>(item).itemType = type;
		root.transform.position = at;
		return item;
	}

	static void Press(Camera cam, Vector3 at) {
		// A world point becomes a viewport fraction and is scaled to screen pixels. A point at
		// viewport (0.5, 0.5) becomes (Screen.width / 2, Screen.height / 2). The button stays held
		// until Release.
		Vector3 v = cam.WorldToViewportPoint(at);
		Input.mousePosition = new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
		Input.SetMouseButton(0, true);
		Frames(1);
	}

	static void Release() {
		Input.SetMouseButton(0, false);
		Frames(1);
	}

	/// <summary>
	/// The key is down for one frame and up for the next, so a press followed by a release is
	/// handled before the helper returns.
	/// </summary>
	static void Key(KeyCode key) {
		Input.SetKey(key, true);
		Frames(1);
		Input.SetKey(key, false);
		Frames(1);
	}

	static void Near(Vector3 expected, Vector3 actual) {
		// Vectors within 0.01 of each other count as equal, which absorbs float error in layout
		// and spawn positions.
		Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual);
	}

	static int Count(string name) {
		// Counts objects by exact name. Instantiated copies carry a "(Clone)" suffix, so
		// "bomb(Clone)" counts the bombs dropped and not the hidden prefab.
		return Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name == name);
	}

	[Fact]
	public void TapOnGroundPullsTheFrogThereAndReleaseTakesTheTongueIn() {
		BuildLevel(new Vector3(0, 0.5f, 0));
		Vector3 spot = new Vector3(6, 0, 4);
		// Tapping (6, 0, 4) hits the ground. The joint now holds the frog, and the target has
		// moved under the ground's transform.
		Press(mainCam, spot);
		Assert.Same(player.rigidbody, joint.connectedBody);
		Assert.Same(ground.transform, toungeTarget.transform.parent);
		Run(0.5f);
		// Half a second after the tap, the spring has risen into 2.5 to 4, the tongue is shown and
		// the frog is within 5.5 units of the spot.
		Assert.InRange(joint.spring, 2.5f, 4f);
		Assert.True(pc.toungeMesh.enabled);
		Assert.InRange(Vector3.Distance(player.transform.position, spot), 0, 5.5f);
		Release();
		Assert.Null(joint.connectedBody);
		Assert.Equal(0, joint.spring);
		Assert.False(pc.toungeMesh.enabled);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void JumpButtonJumpsTheCapeFliesWhileItIsHeldAndTheFrogLands() {
		// PUCANFLY is set before the scene loads, which is why the cape starts out active.
		GAMESTATE.PUCANFLY = true;
		BuildLevel(new Vector3(0, 0.5f, 0));
		Assert.True(cape.active);
		Press(guiCam, jumpBtn.transform.position);
		Assert.True(pc.isJumping);
		Assert.True(player.rigidbody.velocity.y > 8);
		Assert.Equal(0.5f, jumpBtn.renderer.material.mainTextureOffset.x);
		// Without the cape the frog would fall at 4.7 by now.
		Run(1.5f);
		Assert.True(player.rigidbody.velocity.y > -3, "falling at " + player.rigidbody.velocity.y);
		Release();
		Assert.Equal(0, jumpBtn.renderer.material.mainTextureOffset.x);
		// Three seconds after release the jump has ended and the frog rests at y 0.4 to 0.6, which
		// is its 0.5 resting height.
		Run(3);
		Assert.False(pc.isJumping);
		Assert.InRange(player.transform.position.y, 0.4f, 0.6f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AFallBelowMinusTenSinksAndKillsTheFrog() {
		// Starting at x 30, the frog falls off the ground's edge. After 2.6 seconds it is dead,
		// its collider is a trigger and one splash has spawned. Lives drop from 3 to 2, and the
		// HUD shows "2".
		BuildLevel(new Vector3(30, 0.5f, 0));
		Run(2.6f);
		Assert.True(pc.isDead);
		Assert.True(player.GetComponent<SphereCollider>().isTrigger);
		Assert.Equal(1, Count("splash(Clone)"));
		Assert.Equal(2, GAMESTATE.LIVES);
		Assert.Equal("2", livesTxt.text);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Vertical speed that a Space press adds (less the frame's gravity).</summary>
	float SpaceJump() {
		// The gain is measured across one frame, so it includes that frame's gravity. An accepted
		// jump gains more than 8, and a refused one comes out slightly negative.
		float vy = player.rigidbody.velocity.y;
		Input.SetKey(KeyCode.Space, true);
		Frames(1);
		float gain = player.rigidbody.velocity.y - vy;
		Input.SetKey(KeyCode.Space, false);
		Frames(1);
		return gain;
	}

	[Fact]
	public void OnlyShoesGiveASecondJumpInTheAirAndNeverAThird() {
		BuildLevel(new Vector3(0, 0.5f, 0));
		Assert.True(SpaceJump() > 8);
		Run(0.2f);
		// 0.2 seconds after the first jump the frog is still in the air, so without shoes the
		// second press is refused.
		Assert.True(SpaceJump() < 0);
		Run(3);
		Assert.True(SpaceJump() > 8, "landing counts the jumps again");
		Run(3);
		// The shoes are dropped at the frog's feet, and Load plus two frames makes the pickup
		// happen.
		Item(InventoryItem.PUSHOES, player.transform.position);
		Load();
		Frames(2);
		Assert.True(GAMESTATE.PUCANDOUBLEJUMP);
		Assert.True(SpaceJump() > 8);
		Run(0.2f);
		// With shoes, the second jump in the air adds more than 5, and the third press is refused.
		Assert.True(SpaceJump() > 5);
		Run(0.2f);
		Assert.True(SpaceJump() < 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void EachGogglesChargeDropsOneBombAndTheLastTakesTheGogglesOff() {
		BuildLevel(new Vector3(0, 0.5f, 0));
		// Two activations make two charges, shown as "2", and the goggles look's alpha becomes 1.
		pc.activatePowerUp("Goggles");
		pc.activatePowerUp("Goggles");
		Assert.Equal("2", bombTxt.text);
		Assert.Equal(1, looks[4].color.a);
		Key(KeyCode.B);
		Assert.Equal(1, Count("bomb(Clone)"));
		// Clicking the frog drops a bomb just as B does. With both charges used, the next B leaves
		// the count at 2.
		Click(mainCam, player);
		Assert.Equal(2, Count("bomb(Clone)"));
		Key(KeyCode.B);
		Assert.Equal(2, Count("bomb(Clone)"));
		// After 4.5 seconds the atomic state is off both on the controller and in GAMESTATE, the
		// charge count is 0, and the goggles look and icon are hidden.
		Run(4.5f);
		Assert.False(pc.PUisAtomic);
		Assert.False(GAMESTATE.PUISATOMIC);
		Assert.Equal(0, GAMESTATE.PUGOGGLENUM);
		Assert.Equal(0, looks[4].color.a);
		Assert.False(gogglesIcon.active);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TongueHitsEnemiesBreaksCratesDragsCoinsAndHurtsTheBoss() {
		BuildLevel(new Vector3(0, 0.5f, 0));
		GameObject head = Box("ice head", new Vector3(-4, 0.5f, 4), Vector3.one, "enemyIcehead");
		Add<Animation>(head);
		IceHead_Status headStatus = Add<IceHead_Status>(head);
		// Starting at 10 makes the tongue hit's effect visible: one hit leaves 5.
		headStatus.health = 10;

		GameObject crate = Box("crate", new Vector3(0, 0.5f, 5), Vector3.one, "destructable");
		Add<AudioSource>(crate);
		Destructable d = Add<Destructable>(crate);
		d.@base = Obj("crate mesh", null, crate.transform);
		Add<Renderer>(d.@base);
		d.frag = Prefab("frag");
		Add<Renderer>(d.frag);
		Add<Rigidbody>(d.frag).useGravity = false;
		d.itemType = InventoryItem.HEALTH;
		// The crate's drop is a pickup hidden at y -1000. Breaking the crate spawns a copy of it
		// at (0, 1.05, 5), just above the crate's centre.
		d.health = Item(InventoryItem.HEALTH, new Vector3(20, -1000, 0));

		GameObject coin = Item(InventoryItem.COIN, new Vector3(4, 0.5f, 4));

		GameObject bossGui = Obj("boss health");
		Add<Animation>(bossGui);
		TextMesh bossTxt = Add<TextMesh>(Obj("Health txt", null, bossGui.transform));
		Add<HealthBossGUIController>(bossGui);
		GameObject boss = Box("ice head boss", new Vector3(0, 2, 10), new Vector3(3, 3, 1), "boss-icehead");
		Add<AudioSource>(boss);
		BossIceHeadController b = Add<BossIceHeadController>(boss);
		b.snowBreathCollider = Obj("breath", null, boss.transform);
		b.bossMesh = Obj("boss mesh", null, boss.transform);
		Add<Renderer>(b.bossMesh);
		b.target = player;
		b.minions = new IceHeadMinionSpawnPoint[0];
		Load();
		Frames(2);

		// Each Click aims the tongue through the main camera at an object. The boss goes from its
		// starting health to 95, and its GUI text follows.
		Click(mainCam, head);
		Assert.Equal(5, headStatus.health);
		Click(mainCam, boss);
		Assert.Equal(95, b.health);
		Assert.Equal("95", bossTxt.text);
		Click(mainCam, crate);
		Assert.False(d.@base.renderer.enabled);
		Assert.Equal("Untagged", crate.tag);
		GameObject drop = GameObject.Find("HEALTH(Clone)");
		Near(new Vector3(0, 1.05f, 5), drop.transform.position);
		// The coin is pulled in and collected within a second, which brings COINS to 1. By then
		// the broken crate has been destroyed.
		Click(mainCam, coin);
		Run(1);
		Assert.Equal(1, GAMESTATE.COINS);
		Assert.True(crate == null);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PickupsPayCoinsPointsAndHealthOnceAndTheHudSitsInTheCorners() {
		BuildLevel(new Vector3(0, 0.5f, 0));
		Near(new Vector3(-7.5f, 995, 0), jumpBtn.transform.position);
		Near(new Vector3(-7.5f, 1005, 0), stats.transform.position);
		Near(new Vector3(7.5f, 1005, 0), score.transform.position);
		Near(new Vector3(7.5f, 995, 0), pauseBtn.transform.position);
		Assert.Equal("3", livesTxt.text);

		// Both the frog's body and its trigger touch each coin in the same step.
		Item(InventoryItem.COIN, player.transform.position);
		Item(InventoryItem.COIN20, player.transform.position);
		Load();
		Frames(2);
		// One COIN plus one COIN20 gives 21 coins, while the score shows 20.
		Assert.Equal(21, GAMESTATE.COINS);
		Assert.Equal("21", coinsTxt.text);
		Assert.Equal("SCORE 020", scoreTxt.text);

		// 40 damage from full health leaves 60. Each HEALTH pickup adds 25, so the first gives 85
		// and the second is capped at 100.
		status.StartCoroutine(status.ApplyDamage(40));
		Assert.Equal("60", healthTxt.text);
		Item(InventoryItem.HEALTH, player.transform.position);
		Load();
		Frames(2);
		Assert.Equal(85, status.health);
		Assert.Equal("85", healthTxt.text);
		Item(InventoryItem.HEALTH, player.transform.position);
		Load();
		Frames(2);
		Assert.Equal(100, status.health);
		Assert.Equal("100", healthTxt.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PowerUpsSwitchOnWithTheirLookAndGlovesPullNearCoins() {
		// The charge count set before the scene loads survives BuildLevel and shows as "3".
		GAMESTATE.PUGOGGLENUM = 3; // saved by an earlier level
		BuildLevel(new Vector3(0, 0.5f, 0));
		Assert.Equal("3", bombTxt.text);
		Assert.Equal(3, GAMESTATE.PUGOGGLENUM);
		Assert.False(cape.active);
		Assert.False(glovesIcon.active);
		Assert.Equal(0, looks[3].color.a);
		// The coin 3 units from the frog is pulled in and collected by the gloves within 2
		// seconds. The one 6 units away stays, so COINS ends at 1.
		GameObject near = Item(InventoryItem.COIN, new Vector3(3, 0.5f, 0));
		GameObject far = Item(InventoryItem.COIN, new Vector3(-6, 0.5f, 0));
		Item(InventoryItem.PUGLOVES, player.transform.position);
		Item(InventoryItem.PUCAPE, player.transform.position);
		Load();
		Frames(2);
		Assert.True(pc.PUisMagnetic);
		Assert.True(GAMESTATE.PUISMAGNETIC);
		Assert.Equal(1, looks[3].color.a);
		Assert.True(glovesIcon.active);
		Assert.True(GAMESTATE.PUCANFLY);
		Assert.True(cape.active);
		Assert.True(capeIcon.active);
		Run(2);
		Assert.True(near == null);
		Assert.False(far == null);
		Assert.Equal(1, GAMESTATE.COINS);
		Assert.Empty(Engine.Errors);
	}
}
