/*
 * Builds a level 1 scene in code, with ground, a following camera, the player rig, HUD texts, a
 * level manager and screens. Each test then moves the player by teleporting it and runs frames to
 * check damage, death and respawn, enemies, hazards and cameras. BuildLevel runs first, then each
 * test adds its own pieces and calls Load. MoveTo, Hit, Trigger and Prefab are the shared ways to
 * place and hurt the player, lay trigger zones and keep templates out of play. GAMESTATE,
 * CheckPoint.activePoint and the player's status hold the results the asserts read.
 */
using UnityEngine;
using Xunit;

/// <summary>Damage, death and checkpoints, enemies, hazards and cameras in a level scene built in code.</summary>
public class WorldTests : GameTest {
	PlayerController pc;
	PlayerStatus ps;
	CameraControllerMain cam;
	LvManager lv;
	ScreenManager sm;
	TextMesh healthTxt, livesTxt, scoreTxt, livesScreenTxt;
	GameObject prefabs;

	/// <summary>A level 1 scene: state, music, ground, camera, the player rig, HUD, level manager and screens.</summary>
	void BuildLevel() {
		Add<GAMESTATE>(Obj("__GAMESTATE"));
		GameObject music = Obj("bgMusic");
		Add<AudioSource>(music);
		Add<bgMusic>(music).levelMusic = new AudioClip();
		// The ground is 4 high and centred at y -2, so its top is at y 0, just under the player
		// started at y 0.5.
		Box("ground", new Vector3(0, -2, 0), new Vector3(200, 4, 20), "ground");
		GameObject camObj = Obj("Main Camera", "MainCamera");
		camObj.transform.position = new Vector3(0, 3, -10);
		Add<Camera>(camObj);
		cam = Add<CameraControllerMain>(camObj);

		GameObject p = Obj("Player", "Player");
		p.transform.position = new Vector3(0, 0.5f, 0);
		cam.target = p.transform;
		Add<Rigidbody>(p);
		Add<SphereCollider>(p);
		Add<Animation>(p);
		Add<AudioSource>(p);
		ps = Add<PlayerStatus>(p);
		ps.playerAchievements = new int[3];
		pc = Add<PlayerController>(p);
		Add<SkinnedMeshRenderer>(Obj("player-plop-v21:mesh", null, p.transform)).materials =
			new[] { new Material(), new Material(), new Material(), new Material(), new Material() };
		Obj("player-plop-v21:Layer3", null, p.transform);
		GameObject tongue = Obj("tounge", null, p.transform);
		pc.tounge = tongue.transform;
		pc.toungeMesh = Add<SkinnedMeshRenderer>(tongue);
		// The splash comes from the inactive prefab holder, so only its copies take part in play.
		pc.splash = Prefab("splash");
		pc.springJoint = Add<SpringJoint>(Obj("ToungeTarget"));
		Add<Animation>(Obj("gui-splash"));
		Add<Animation>(Obj("gui-croak"));

		healthTxt = Hud<HealthGUIController>("HealthGUI", "Health txt");
		// The thermometer goes beside the health text, under the HealthGUI object that is the
		// text's parent.
		Add<MeshRenderer>(Obj("thermometer-color", null, healthTxt.transform.parent));
		livesTxt = Hud<LivesGUIController>("LivesGUI", "Lives txt");
		Hud<CoinsGUIController>("CoinsGUI", "Coins txt");
		scoreTxt = Hud<ScoreGUIController>("ScoreGUI", "Score txt");

		GameObject lvObj = Obj("LvManager");
		Add<AudioSource>(lvObj);
		lv = Add<LvManager>(lvObj);
		lv.currentLevelIs = 1;

		GameObject scr = Obj("Screen");
		Add<AudioSource>(scr);
		sm = Add<ScreenManager>(scr);
		// Both text arrays share one empty array.
		sm.continueTxts = sm.nextLevelTxts = new TextMesh[0];
		sm.loadingScreenObj = Obj("loading", null, scr.transform);
		sm.loadingScreenBG = Anim("loading bg", sm.loadingScreenObj);
		sm.loader = Anim("loader", sm.loadingScreenObj);
		sm.screenBG = Anim("screen bg", scr);
		sm.livesScreenObj = Obj("lives screen", null, scr.transform);
		sm.frogHead = Anim("frog head", sm.livesScreenObj);
		sm.xTxtObj = Anim("x", sm.livesScreenObj);
		sm.livesTxtObj = Anim("lives", sm.livesScreenObj);
		livesScreenTxt = Add<TextMesh>(sm.livesTxtObj);
		sm.livesTxt = new[] { livesScreenTxt };
		sm.livesAudio = new AudioClip();
		sm.pauseScreenObj = Obj("pause screen", null, scr.transform);
		sm.spotLight = Add<Light>(Obj("spot", null, scr.transform));
	}

	/// <summary>
	/// Returns the text child rather than the controller, since the asserts read the shown text.
	/// </summary>
	TextMesh Hud<T>(string name, string txt) where T : Component {
		GameObject g = Obj(name);
		Add<T>(g);
		return Add<TextMesh>(Obj(txt, null, g.transform));
	}

	GameObject Anim(string name, GameObject parent) {
		GameObject g = Obj(name, null, parent.transform);
		Add<Animation>(g);
		return g;
	}

	/// <summary>An object kept out of the scene, as a prefab asset, for Instantiate.</summary>
	GameObject Prefab(string name) {
		// The holder is made once per test and deactivated, so everything under it is inactive in
		// the hierarchy and its scripts do not run in place.
		if (prefabs == null) { prefabs = new GameObject("prefabs"); prefabs.SetActive(false); }
		return Obj(name, null, prefabs.transform);
	}

	GameObject Trigger(string name, float x, string tag = null) {
		// A 2 by 2 by 2 trigger at y 1 spans y 0 to 2, so the player at y 0.5 enters it when moved
		// to its x.
		GameObject g = Box(name, new Vector3(x, 1, 0), new Vector3(2, 2, 2), tag);
		g.collider.isTrigger = true;
		return g;
	}

	void MoveTo(float x, float y = 0.5f) {
		pc.transform.position = new Vector3(x, y, 0);
		// Three frames let triggers and followers react to the jump before any assert.
		Frames(3);
	}

	void Hit(float damage) {
		// Sent by message, so any component on the player with an ApplyDamage method receives it.
		pc.gameObject.SendMessage("ApplyDamage", damage);
	}

	CheckPoint CheckPt(float x, CheckPoint first) {
		CheckPoint c = Add<CheckPoint>(Trigger("checkpoint", x));
		// The first checkpoint points at itself, and each later one points at the first.
		c.firstPt = first ?? c;
		return c;
	}

	[Fact]
	public void DyingLosesALifeShowsTheLivesScreenAndRestartsAtTheCheckpointWithTheLevelReset() {
		BuildLevel();
		CheckPoint first = CheckPt(0, null), second = CheckPt(20, first);
		GameObject crate = Box("crate", new Vector3(5, 0.5f, 5), Vector3.one);
		Add<ResetPosition>(crate);
		GameObject water = Trigger("water", 40, "water");
		Add<MeshRenderer>(water);
		Add<Water>(water);
		Load();
		Frames(2);
		Assert.Same(first, CheckPoint.activePoint);
		// The crate is moved away first so the respawn can show it put back at its start.
		crate.transform.position = new Vector3(8, 0.5f, 5);
		MoveTo(20);
		Assert.Same(second, CheckPoint.activePoint);

		MoveTo(30);
		Hit(40);
		Assert.Equal("60", healthTxt.text);
		// After 40 damage health is 60. The 0.6 s wait gets past the half-second guard, so the 70
		// hit lands and health stops at 0 rather than -10.
		Run(0.6f);
		Hit(70);
		Assert.Equal(0, ps.health);
		Run(2);
		Assert.True(pc.isDead);
		Assert.Equal(2, GAMESTATE.LIVES);
		Assert.Equal("2", livesTxt.text);
		Assert.True(sm.frogHead.activeInHierarchy);
		Assert.Equal("2", livesScreenTxt.text);
		Assert.True(cam.isPaused);

		// After 3.5 s more the player respawns at the second checkpoint, x 20, with full health,
		// the crate back and the lives screen gone.
		Run(3.5f);
		Assert.False(pc.isDead);
		Assert.True(pc.isControllable);
		Assert.Equal(20, pc.transform.position.x, 3);
		Assert.Equal("100", healthTxt.text);
		Assert.Equal(new Vector3(5, 0.5f, 5), crate.transform.position);
		Assert.False(sm.frogHead.activeInHierarchy);
		Assert.False(cam.isPaused);

		// The water at x 40 kills without a hit: after six seconds another life is gone and the
		// player is back at x 20, standing on the ground.
		MoveTo(40);
		Run(6);
		Assert.Equal(1, GAMESTATE.LIVES);
		Assert.Equal("1", livesScreenTxt.text);
		Assert.Equal(20, pc.transform.position.x, 3);
		Assert.InRange(pc.transform.position.y, 0, 1.5f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void DamageIsFlooredAndASecondHitWithinHalfASecondIsIgnored() {
		BuildLevel();
		Load();
		Frames(2);
		// Worked: 12.7 damage takes 12, leaving 88. A hit of 30 at 0.4 s is ignored, and a hit of
		// 5 at 0.6 s lands, leaving 83.
		Hit(12.7f);
		Assert.Equal(88, ps.health);
		Run(0.4f);
		Hit(30);
		Assert.Equal(88, ps.health);
		Run(0.2f);
		Hit(5);
		Assert.Equal(83, ps.health);
		Assert.Equal("83", healthTxt.text);
	}

	IceHeadSpawnPoint IceHeadSpawn(float x) {
		GameObject s = Obj("IceHeadSpawnPoint");
		s.transform.position = new Vector3(x, 0.5f, 0);
		// A turn of -90 degrees about y points the spawn's forward along negative x.
		s.transform.rotation = Quaternion.Euler(0, -90, 0);
		IceHeadSpawnPoint sp = Add<IceHeadSpawnPoint>(s);
		GameObject h = Prefab("icehead");
		h.tag = "enemyIcehead";
		Add<Collider>(h);
		Add<Rigidbody>(h);
		Add<Animation>(h);
		Add<AudioSource>(h);
		IceHead_AIController ai = Add<IceHead_AIController>(h);
		Add<IceHead_Status>(h);
		ai.iceheadMesh = Obj("mesh", null, h.transform);
		Add<MeshRenderer>(ai.iceheadMesh).materials = new[] { new Material(), new Material(), new Material() };
		ai.snowBreath = Add<ParticleEmitter>(Obj("breath", null, h.transform));
		ai.coinPrefab = Prefab("coin");
		GameObject container = Obj("coin container", null, ai.coinPrefab.transform);
		Add<Animation>(container);
		Add<DistanceTrigger>(ai.coinPrefab).childInstance = container;
		ai.healthPrefab = Prefab("health");
		sp.enemy = h;
		return sp;
	}

	[Fact]
	public void AnIceHeadSpawnsInRangeBitesAndDiesWithPointsAndDrops() {
		BuildLevel();
		IceHead_AIController ai = IceHeadSpawn(3).enemy.GetComponent<IceHead_AIController>();
		IceHeadSpawn(60);
		GameObject y = Obj("mini yeti");
		y.transform.position = new Vector3(-6, 0.5f, 0);
		Add<AudioSource>(y);
		MiniYetiAIController yeti = Add<MiniYetiAIController>(y);
		yeti.squeekSound = new AudioClip();
		yeti.explodeSound = new AudioClip();
		yeti.miniYetiExplostion = Add<ParticleEmitter>(y);
		Add<MeshRenderer>(yeti.miniYetiMesh = Obj("yeti mesh", null, y.transform));
		yeti.coinPrefab = ai.coinPrefab;
		yeti.healthPrefab = ai.healthPrefab;
		Load();
		Frames(2);
		// Right after Load no head exists yet; heads come only from spawn points.
		Assert.Empty(Object.FindObjectsOfType(typeof(IceHead_AIController)));
		// After 2.5 s only the spawn at x 3, near the player, has made a head, the one at x 60 has
		// not, and the head has bitten the player.
		Run(2.5f);
		Object[] heads = Object.FindObjectsOfType(typeof(IceHead_AIController));
		Assert.Single(heads);
		Assert.True(ps.health < 100);

		((Component)heads[0]).gameObject.SendMessage("ApplyDamage", 5f);
		// Five damage kills the head, giving 100 points, shown padded to four digits, and a
		// dropped coin.
		Run(2.5f);
		Assert.Equal(100, ps.score);
		Assert.Equal("SCORE 0100", scoreTxt.text);
		Assert.NotNull(GameObject.Find("coin(Clone)"));
		Assert.Empty(Object.FindObjectsOfType(typeof(IceHead_AIController)));

		// a dead mini yeti squeaks no more, so its explosion sound is not cut off
		yeti.applyDamage(5);
		Frames(25);
		// The mini yeti's death adds another 100.
		Assert.Equal(200, ps.score);
		Assert.Same(yeti.explodeSound, y.audio.clip);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ARollingRockHurtsOnceAFallingPlatformDropsAndAReArmedIcicleHurtsAgain() {
		BuildLevel();
		// Held at y 8 without gravity, above both the trigger at x 10 and its target on the
		// ground.
		GameObject rock = Box("rock", new Vector3(10, 8, 0), Vector3.one);
		Add<Rigidbody>(rock).useGravity = false;
		Add<AudioSource>(rock);
		RollingRock rr = Add<RollingRock>(rock);
		rr.RockMesh = Add<MeshRenderer>(rock);
		rr.TargetMesh = Add<MeshRenderer>(Obj("rock target mesh", null, rock.transform));
		rr.trailEmmiter = Add<ParticleEmitter>(rock);
		rr.resetScript = Add<ResetPosition>(rock);
		rr.target = Obj("rock target").transform;
		rr.target.position = new Vector3(10, 0.5f, 0);
		Add<TriggerRockDrop>(Trigger("rock trigger", 10)).rocks = new[] { rr };

		GameObject platform = Box("platform", new Vector3(20, 2, 0), new Vector3(2, 0.5f, 2));
		Add<Rigidbody>(platform).useGravity = false;
		Add<AudioSource>(platform);
		Add<PlatformFalling>(platform);

		GameObject ice = Box("icicle", new Vector3(30, 5, 0), new Vector3(0.5f, 1, 0.5f));
		Add<Rigidbody>(ice).useGravity = false;
		Add<Animation>(ice);
		Add<AudioSource>(ice);
		Add<MeshRenderer>(ice);
		StalagtiteFalling icicle = Add<StalagtiteFalling>(ice);
		icicle.playerStatus = ps;
		icicle.shadow = Add<Projector>(Obj("icicle shadow"));
		icicle.resetScript = Add<ResetPosition>(ice);
		icicle.doDestroy = true;
		GameObject iceTrigger = Trigger("icicle trigger", 26);
		Add<AudioSource>(iceTrigger);
		Add<TriggerIceCycleDrop>(iceTrigger).iceStalactites = new[] { icicle };
		GameObject raft = Box("floating platform", new Vector3(40, 2, 0), new Vector3(2, 0.5f, 2));
		Add<PlatformFloating>(raft);
		Add<TriggerPhysicsChange>(Trigger("physics zone", 50));
		Add<Rigidbody>(Box("falling block", new Vector3(50, 6, 0), Vector3.one));
		Load();
		Frames(2);

		MoveTo(10);
		Run(1);
		float health = ps.health;
		// Health after the rock is kept so the later hazards can be measured against it.
		Assert.InRange(health, 80, 97);

		// At y 2.4 the player is just above the platform's top at y 2.25.
		MoveTo(20, 2.4f);
		Run(1.5f);
		Assert.True(platform.transform.position.y < 1);

		// runs through the trigger and past the icicle, which lands behind and is cleared away
		MoveTo(26);
		MoveTo(34);
		Run(6);
		Assert.Equal(health, ps.health);

		// after a death the level reset re-arms the trigger; this time the icicle lands on the player
		lv.resetLevel();
		MoveTo(26);
		MoveTo(30);
		Run(3);
		// The re-armed icicle takes exactly 10.
		Assert.Equal(health - 10, ps.health);

		// a floating platform tilted under the player eases back once the player leaves
		MoveTo(40, 2.4f);
		raft.transform.rotation = Quaternion.Euler(30, 0, 0);
		MoveTo(44);
		Run(1.5f);
		Assert.True(raft.transform.rotation == Quaternion.identity);

		// the block fell through the physics zone without a change; the frog's entry doubles the jump
		Assert.Equal(10, pc.jumpPower);
		MoveTo(50);
		Assert.Equal(20, pc.jumpPower);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheMainCameraFollowsThePlayerAndAMountainTriggerArmsItsPartner() {
		BuildLevel();
		CameraTriggerIceMountian stop = Add<CameraTriggerIceMountian>(Trigger("two-in", 10));
		CameraTriggerIceMountian go = Add<CameraTriggerIceMountian>(Trigger("two-out", 20));
		stop.triggerNum = "two-in";
		go.triggerNum = "two-out";
		stop.coupledTrigger = go;
		go.coupledTrigger = stop;
		// The pair starts with only the entry trigger armed.
		go.isActive = false;
		GameObject pivot = Obj("camera pivot");
		pivot.transform.position = new Vector3(0, 0, 100);
		GameObject arenaCam = Obj("arena camera", null, pivot.transform);
		arenaCam.transform.position = new Vector3(0, 3, 195);
		CameraControllerCircle circle = Add<CameraControllerCircle>(arenaCam);
		circle.cameraPivot = pivot.transform;
		circle.target = Obj("arena centre").transform;
		circle.target.position = new Vector3(0, 0, 120);
		GameObject rig = Obj("follow rig");
		// Worked: the rig's height of 2.5 minus the player's 0.5 gives the 2 up checked below, and
		// its depth of -3 is the offset follower's back distance.
		rig.transform.position = new Vector3(0, 2.5f, -3);
		PlayerFollowController follow = Add<PlayerFollowController>(rig);
		follow.target = pc.transform;
		GameObject shade = Obj("shade"), mark = Obj("mark");
		follow.offsetObjects = new[] { shade };
		follow.simpleFollowObjects = new[] { mark };
		Load();
		Frames(2);

		MoveTo(5);
		// The camera follows the player's x and keeps its z of -10.
		Assert.Equal(5, cam.transform.position.x, 3);
		Assert.Equal(-10, cam.transform.position.z, 3);

		MoveTo(10);
		MoveTo(15);
		Assert.False(stop.isActive);
		Assert.True(go.isActive);
		// Between the triggers the camera holds at or behind x 10.
		Assert.True(cam.transform.position.x <= 10);

		MoveTo(20);
		Assert.True(stop.isActive);
		// Leaving at x 20 re-arms the entry trigger, and the camera catches up to the player.
		Assert.Equal(20, cam.transform.position.x, 3);

		// the arena camera eases back to where it started, with its damping
		circle.StartCoroutine(circle.arenaCameraActive());
		Run(6);
		circle.StartCoroutine(circle.arenaCameraInactive());
		Run(6);
		Assert.Equal(6, circle.damping);
		Assert.InRange(arenaCam.transform.position.y, 2.9f, 3.1f);

		// followers keep the rig's height and depth from the frog and turn with it
		pc.transform.rotation = Quaternion.Euler(0, 135, 0);
		MoveTo(25);
		Assert.True(Vector3.Distance(pc.transform.position + new Vector3(0, 2, -3), shade.transform.position) < 0.01f);
		Assert.Equal(135, shade.transform.eulerAngles.y, 1);
		// The simple follower keeps the height difference but not the depth, and the checks show
		// no turn for it.
		Assert.True(Vector3.Distance(pc.transform.position + new Vector3(0, 2, 0), mark.transform.position) < 0.01f);
		Assert.Empty(Engine.Errors);
	}
}
