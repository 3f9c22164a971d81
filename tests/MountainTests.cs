/*
 * Plays the cave, mountain and wizard levels frame by frame and checks their bosses, triggers and
 * level-end saves. Rig builds the frame that every level shares and keeps the player, its status,
 * the level manager, the cameras and the screen manager in fields. Each test then adds its boss or
 * triggers, calls Load, and drives the fight by moving the player, clicking, or calling
 * applyDamage between runs of frames while noting which attacks it saw. Prefab keeps templates
 * under one inactive root, and RunUntil steps frames until a condition holds.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Levels 4 to 6: the yeti's cave, the mountain and the wizard on top of it.</summary>
public class MountainTests : GameTest {
	GameObject player, prefabs;
	PlayerStatus status;
	LvManager level;
	Camera cam;
	CameraControllerMain camScript;
	ScreenManager screen;

	/// <summary>
	/// Adds each listed component in order and returns the object so that building can chain.
	/// </summary>
	static GameObject With(GameObject go, params Type[] types) {
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	static Material[] Mats(int n) {
		return Enumerable.Range(0, n).Select(i => new Material()).ToArray();
	}

	/// <summary>A prefab: kept off the scene, its copies wake switched on.</summary>
	GameObject Prefab(string name, string tag = null, params Type[] types) {
		// The root comes from new GameObject rather than Obj, so it stays out of Load's list and
		// remains switched off along with every template under it.
		if (prefabs == null) { prefabs = new GameObject("prefabs"); prefabs.SetActive(false); }
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		go.transform.parent = prefabs.transform;
		return With(go, types);
	}

	/// <summary>A thermometer gauge as the player's and the bosses' health bars are built.</summary>
	GameObject Gauge(string name, Type controller) {
		// The gauge root comes from Obj and switches on with Load; its children are given a
		// parent, so they follow it.
		GameObject g = With(Obj(name), typeof(Animation));
		With(Obj("thermometer-color", null, g.transform), typeof(MeshRenderer));
		With(Obj("Health txt", null, g.transform), typeof(TextMesh));
		return With(g, controller);
	}

	ScoreGUIController Score() {
		GameObject g = Obj("ScoreGUI");
		With(Obj("Score txt", null, g.transform), typeof(TextMesh), typeof(Animation));
		return Add<ScoreGUIController>(g);
	}

	/// <summary>The level's frame: game state, music, cameras, screens, level manager, player, touch and floor.</summary>
	void Rig(int levelNumber) {
		GAMESTATE gs = Add<GAMESTATE>(Obj("__GAMESTATE"));
		With(Obj("bgMusic"), typeof(AudioSource), typeof(bgMusic)).GetComponent<bgMusic>().winSound = new AudioClip();
		GameObject c = Obj("Main Camera", "MainCamera");
		c.transform.position = new Vector3(0, 6, -20);
		cam = Add<Camera>(c);
		camScript = Add<CameraControllerMain>(c);
		With(Obj("GUI Camera", "cameraGUI"), typeof(Camera)).transform.position = new Vector3(0, 1000, 0);
		GameObject s = With(Obj("Screen"), typeof(AudioSource));
		screen = Add<ScreenManager>(s);
		screen.loadingScreenObj = Obj("loading", null, s.transform);
		screen.loadingScreenBG = With(Obj("dark bg", null, s.transform), typeof(Animation));
		screen.loader = With(Obj("loader", null, s.transform), typeof(Animation));
		With(Obj("jump", "jumpBtn"), typeof(MeshRenderer));
		With(Obj("gui-splash"), typeof(Animation));
		With(Obj("gui-croak"), typeof(Animation));
		Gauge("HealthGUI", typeof(HealthGUIController));
		// The player starts at z -10, outside every trigger the tests place, and is moved into one
		// later to set it off.
		player = Box("Player", new Vector3(0, 1, -10), Vector3.one, "Player");
		With(player, typeof(Rigidbody), typeof(AudioSource), typeof(Animation));
		status = Add<PlayerStatus>(player);
		status.playerAchievements = new int[0];
		PlayerController pc = Add<PlayerController>(player);
		Add<SkinnedMeshRenderer>(Obj("player-plop-v21:mesh", null, player.transform)).materials = Mats(5);
		Obj("player-plop-v21:Layer3", null, player.transform);
		pc.tounge = Obj("tounge", null, player.transform).transform;
		pc.toungeMesh = Add<SkinnedMeshRenderer>(Obj("tounge mesh", null, player.transform));
		GameObject target = With(Obj("ToungeTarget"), typeof(Rigidbody), typeof(ToungeTargetController));
		// The tongue target floats without gravity and carries the spring joint that the
		// controller is given.
		target.rigidbody.useGravity = false;
		pc.springJoint = Add<SpringJoint>(target);
		// The level manager is wired to the same game state, controller and status that the tests
		// check, and is told which level it runs.
		level = Add<LvManager>(With(Obj("_LEVEL MGR"), typeof(AudioSource)));
		level.currentLevelIs = levelNumber;
		level.gameState = gs;
		level.playerController = pc;
		level.playerStatus = status;
		With(Obj("TouchMgr"), typeof(AudioSource), typeof(TouchMgr));
		// The 40 by 40 floor at y 0 is tagged ground; its top is at y 0.5, which is where the
		// unit-sized player box rests with its centre at y 1.
		Box("cave floor", Vector3.zero, new Vector3(40, 1, 40), "ground");
	}

	GameObject Trigger(string name, Vector3 at) {
		// Triggers are 6 wide, 4 high and 1 deep, so the unit player overlaps one when centred at
		// the same z but not when 2 or more away in z.
		GameObject t = Box(name, at, new Vector3(6, 4, 1));
		t.collider.isTrigger = true;
		return t;
	}

	static bool RunUntil(Func<bool> done, float seconds) {
		// Steps 1/60 s at a time, so 12 seconds allow up to 720 frames. It stops as soon as done
		// holds and returns done's final value.
		for (float t = 0; t < seconds && !done(); t += 1f / 60f) Engine.Frame();
		return done();
	}

	[Fact]
	public void YetiFightsWithItsMovesAndItsDeathEndsTheLevel() {
		Rig(4);
		// The arena trigger sits at z -6; moving the player there later is what wakes the yeti.
		ArenaTriggerCave arena = Add<ArenaTriggerCave>(Trigger("arena trigger", new Vector3(0, 1, -6)));
		GameObject b = With(Obj("yeti", "boss-yeti"), typeof(Collider), typeof(AudioSource));
		b.transform.position = new Vector3(0, 1.662912f, 8);
		BossYetiController yeti = arena.boss = Add<BossYetiController>(b);
		yeti.target = player;
		yeti.playerStatus = status;
		yeti.audioMain = Add<AudioSource>(Obj("voice", null, b.transform));
		yeti.healthController = Gauge("BossHealth", typeof(HealthBossGUIController)).GetComponent<HealthBossGUIController>();
		yeti.bossContainer = With(Obj("container", null, b.transform), typeof(Animation));
		yeti.bossMesh = Obj("mesh", null, yeti.bossContainer.transform);
		Add<MeshRenderer>(yeti.bossMesh).materials = Mats(2);
		yeti.rawrBreath = With(Obj("rawr", null, b.transform), typeof(Animation));
		GameObject breath = Box("breath", new Vector3(0, 1.66f, 5), new Vector3(2, 2, 3), null, yeti.rawrBreath.transform);
		breath.collider.isTrigger = true;
		Add<RawrBreathCollider>(breath);
		// The breath starts off, so seeing it active during the fight shows that the yeti
		// breathed.
		yeti.rawrBreath.SetActive(false);
		yeti.rawrEmitter = Add<ParticleEmitter>(Obj("rawr emitter", null, b.transform));
		With(Obj("boss-shell", null, b.transform), typeof(MeshRenderer));
		Add<ParticleEmitter>(Obj("BossDamageExplosion", null, b.transform)).gameObject.SetActive(false);
		Add<ParticleEmitter>(Obj("fireworks", "fireworks"));
		GameObject spawn = Obj("minion spawn");
		spawn.transform.position = new Vector3(6, 1, 8);
		YetiMinionSpawnPoint point = Add<YetiMinionSpawnPoint>(spawn);
		// The mini yeti template is tagged miniYeti; one is expected on the field once the yeti
		// wakes, and two by the end.
		point.enemy = Prefab("mini yeti", "miniYeti");
		point.miniYetiEmitter = Add<ParticleEmitter>(spawn);
		yeti.minions = new[] { point };
		GameObject ice = Box("stalactite", new Vector3(4, 8, 8), Vector3.one);
		With(ice, typeof(Rigidbody), typeof(AudioSource), typeof(Animation), typeof(MeshRenderer));
		// Without gravity the stalactite hangs at y 8; the test expects it below y 2 after the
		// fight, so the fight has to set it falling.
		ice.rigidbody.useGravity = false;
		StalagtiteFalling stalactite = Add<StalagtiteFalling>(ice);
		stalactite.resetScript = Add<ResetPosition>(ice);
		stalactite.shadow = Add<Projector>(ice);
		stalactite.playerStatus = status;
		yeti.iceStalactites = new[] { stalactite };
		screen.screenBG = With(Obj("screen bg", null, screen.transform), typeof(Animation));
		screen.topBar = With(Obj("top bar", null, screen.transform), typeof(Animation));
		screen.bottomBar = With(Obj("bottom bar", null, screen.transform), typeof(Animation));
		screen.tallyScreenObj = With(Obj("tally screen", null, screen.transform), typeof(Animation));
		screen.tallyLevelCompleteObj = With(Obj("level complete", null, screen.tallyScreenObj.transform), typeof(Animation));
		TallyScreen tally = screen.tallyScreenScript = Tally(screen.tallyScreenObj.transform);
		Load();
		Frames(2);

		player.transform.position = new Vector3(0, 1, -6);
		Frames(2);
		Assert.True(yeti.isActive);
		Assert.Single(GameObject.FindGameObjectsWithTag("miniYeti"));
		// A click is expected to cost the yeti 5 health, leaving 95.
		Click(cam, b);
		Assert.Equal(95, yeti.health);
		bool jumped = false, breathed = false;
		// Nineteen rounds of 1.2 s, 72 frames each, end with 5 damage apiece, giving 95 - 19 * 5 =
		// 0. Between hits, the loop notes any jump above y 5 and any breath.
		for (int hit = 1; hit < 20; hit++) {
			for (float t = 0; t < 1.2f; t += 1f / 60f) {
				Frames();
				jumped |= b.transform.position.y > 5;
				breathed |= yeti.rawrBreath.active;
			}
			yeti.applyDamage(-5);
		}
		Assert.True(jumped);
		Assert.True(breathed);
		Assert.True(ice.transform.position.y < 2);
		Assert.Equal(2, GameObject.FindGameObjectsWithTag("miniYeti").Length);
		Assert.Equal(0, yeti.health);
		// Defeat is checked by the next level, 5, being saved within 12 seconds.
		Assert.True(RunUntil(() => PlayerPrefs.GetInt("CURRENTLEVEL") == 5, 12));
		Assert.False(b.active);
		// The expected total is taken before the tally runs: the score, plus ten per health point,
		// plus the 1000 boss bonus. A score of 500 with 80 health gives 2300.
		float total = GAMESTATE.SCORE + GAMESTATE.HEALTH * 10 + 1000;
		Run(5);
		Assert.Equal("1000", tally.bossBonusTxt.text);
		Assert.Equal(total.ToString(), tally.scoreTxt.text);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void MountainSphereBreaksAndItsHoleLoadsTheArenaKeepingTheTime() {
		Rig(5);
		// The two camera triggers are coupled, and only the inner one is live at first. Entering
		// it should hand the live role to the outer one and set the camera's distanceX to 28.
		CameraTriggerIceMountian into = Add<CameraTriggerIceMountian>(Trigger("camera in", new Vector3(0, 1, -8)));
		CameraTriggerIceMountian outOf = Add<CameraTriggerIceMountian>(Trigger("camera out", new Vector3(0, 1, -12)));
		into.triggerNum = "one-in";
		outOf.triggerNum = "one-out";
		into.coupledTrigger = outOf;
		outOf.coupledTrigger = into;
		outOf.isActive = false;
		GameObject ball = Box("mountain sphere", new Vector3(0, 3, 6), new Vector3(4, 4, 4), "destructableMountianTrigger");
		With(ball, typeof(AudioSource), typeof(MeshRenderer));
		MountianSphereTrigger sphere = Add<MountianSphereTrigger>(ball);
		sphere.scoreController = Score();
		sphere.levelManager = level;
		sphere.frag = Prefab("ice fragment", null, typeof(Rigidbody), typeof(MeshRenderer));
		GameObject arenaObj = With(Obj("arena", null, Obj("mountain top").transform), typeof(Animation), typeof(ArenaMountian));
		arenaObj.SetActive(false);
		sphere.arenaGameObject = arenaObj;
		sphere.arena = arenaObj.GetComponent<ArenaMountian>();
		Add<MountianHoleTrigger>(Trigger("hole", new Vector3(0, 1, 6)));
		Load();
		Frames(2);

		// z -8 is inside the inner trigger and 4 short of the outer one.
		player.transform.position = new Vector3(0, 1, -8);
		Run(3.1f);
		Assert.Equal(28, camScript.distanceX, 2);
		Assert.False(into.isActive);
		Assert.True(outOf.isActive);

		// The first three clicks only count hits. The fourth breaks the sphere: it moves to y
		// -2000, a fragment spawns near its z of 6, and the arena switches on with its animation
		// playing.
		for (int i = 0; i < 3; i++) Click(cam, ball);
		Assert.Equal(3, sphere.hitCount);
		Assert.Equal(3, ball.transform.position.y);
		Click(cam, ball);
		Assert.Equal(-2000, ball.transform.position.y);
		Assert.InRange(GameObject.Find("ice fragment(Clone)").transform.position.z, 4.5f, 6.5f);
		Assert.True(arenaObj.active);
		Assert.True(arenaObj.animation.isPlaying);

		// Thirty frames later the time is noted and the player is placed in the hole at z 6. The
		// arena scene must follow within 3 s, with GAMESTATE.TIME within 0.1 s, about six frames,
		// of the noted time.
		Frames(30);
		float entered = Time.timeSinceLevelLoad;
		player.transform.position = new Vector3(0, 1, 6);
		Assert.Equal("IceMountianArena", NextScene(3));
		Assert.InRange(GAMESTATE.TIME, entered, entered + 0.1f);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WizardAttacksInTurnAndItsDeathSetsOffTheMountainAndWinsTheLevel() {
		// TIME starts at 100 and is expected to exceed 125 once the level is won, so the level
		// keeps adding to the given time.
		GAMESTATE.TIME = 100;
		Rig(6);
		GameObject w = With(Obj("wizard", "boss-wizard"), typeof(Collider), typeof(AudioSource), typeof(Animation));
		w.transform.position = new Vector3(0, 2, 8);
		BossWizardController wizard = Add<BossWizardController>(w);
		wizard.target = player;
		wizard.playerStatus = status;
		wizard.audioMain = Add<AudioSource>(Obj("voice", null, w.transform));
		wizard.scoreController = Score();
		wizard.healthController = Gauge("BossHealth", typeof(HealthBossGUIController)).GetComponent<HealthBossGUIController>();
		wizard.bossContainer = With(Obj("container", null, w.transform), typeof(Animation));
		wizard.bossMesh = Obj("mesh", null, w.transform);
		Add<MeshRenderer>(wizard.bossMesh).materials = Mats(2);
		wizard.shadow = Obj("shadow", null, w.transform);
		wizard.bossWand = Obj("wand", null, w.transform);
		wizard.particles = Obj("particles", null, w.transform);
		wizard.arggg = Obj("arggg", null, w.transform);
		wizard.arggg.SetActive(false);
		wizard.smokeParticles = Add<ParticleEmitter>(Obj("smoke", null, w.transform));
		GameObject bolt = With(Obj("lightning", null, w.transform), typeof(ParticleEmitter));
		wizard.lightning = Add<LightningBolt>(bolt);
		wizard.lightning.target = player.transform;
		wizard.lightning.lightningHit = Add<LightningHit>(Obj("lightning hit", null, bolt.transform));
		wizard.lightning.lightningHit.player = player;
		wizard.cameraMain = cam;
		wizard.cameraBoss = Add<Camera>(Obj("boss camera"));
		GameObject ring = Box("ring of fire", new Vector3(0, 1, 8), new Vector3(6, 1, 6));
		ring.collider.isTrigger = true;
		// The ring's renderer starts disabled, so seeing it enabled shows that the ring-of-fire
		// attack ran.
		With(ring, typeof(MeshRenderer), typeof(Animation), typeof(RingOfFire)).renderer.enabled = false;
		wizard.ringOfFire = ring;
		GameObject rockObj = Box("rock bomb", new Vector3(3, 10, 8), Vector3.one);
		rockObj.collider.isTrigger = true;
		// The rock bomb starts hanging at y 10 without gravity; the loop takes its rock mesh being
		// enabled as a sign of a rock attack.
		With(rockObj, typeof(Rigidbody), typeof(AudioSource), typeof(ResetPosition)).rigidbody.useGravity = false;
		RollingRock rock = Add<RollingRock>(rockObj);
		rock.TargetMesh = Add<MeshRenderer>(Obj("target mesh", null, rockObj.transform));
		rock.RockMesh = Add<MeshRenderer>(Obj("rock mesh", null, rockObj.transform));
		rock.target = Obj("rock target").transform;
		rock.trailEmmiter = Add<ParticleEmitter>(rockObj);
		rock.resetScript = rockObj.GetComponent<ResetPosition>();
		rock.frag = Prefab("rock fragment", null, typeof(Rigidbody), typeof(MeshRenderer));
		rock.health = Prefab("heart");
		wizard.rockBombs = new[] { rock };
		GameObject spawn = Obj("snowball spawn");
		SnowBallMinionSpawnPoint point = Add<SnowBallMinionSpawnPoint>(spawn);
		point.enemy = Prefab("snowball", "enemySnowball");
		point.minionEmitter = Add<ParticleEmitter>(spawn);
		wizard.snowBallMinions = new[] { point };
		// Empty spawn lists leave the snowball point as the wizard's only source of minions.
		wizard.iceHeadMinions = new IceHeadMinionSpawnPoint[0];
		wizard.yetiMinions = new YetiMinionSpawnPoint[0];
		status.cameraManager = Add<CameraManager>(Obj("cameras"));
		status.cameraManager.cameraMain = cam;
		status.cameraManager.cameraMountian = Add<Camera>(Obj("mountain camera"));
		GameObject m = With(Obj("mountain"), typeof(AudioSource), typeof(ParticleEmitter));
		MountianExplode mountain = Add<MountianExplode>(m);
		mountain.particles = m.particleEmitter;
		// Emission starts off on both the mountain and the firework, so the later checks show that
		// the wizard's death turned it on.
		mountain.particles.emit = false;
		mountain.audio2 = Add<AudioSource>(Obj("blast audio", null, m.transform));
		mountain.rocks = new[] { rock };
		mountain.fireworks = new[] { Add<ParticleEmitter>(Obj("firework")) };
		mountain.fireworks[0].emit = false;
		With(Obj("plopdummy"), typeof(Animation));
		// Console output is captured during the fight and restored before the checks; the captured
		// text must not contain has no receiver.
		TextWriter console = Console.Out;
		StringWriter log = new StringWriter();
		Console.SetOut(log);
		Load();
		Frames(1);

		Assert.True(wizard.isActive);
		Click(cam, w);
		Assert.Equal(95, wizard.health);
		bool rocked = false, lit = false, spawned = false, ringed = false;
		// As with the yeti, 19 rounds of 1.25 s with 5 damage each take health from 95 to 0.
		// Meanwhile the flags record rocks, lightning particles, snowballs and the ring.
		for (int hit = 1; hit < 20; hit++) {
			for (float t = 0; t < 1.25f; t += 1f / 60f) {
				Frames();
				rocked |= rock.RockMesh.enabled;
				lit |= bolt.particleEmitter.particles.Length > 0;
				spawned |= GameObject.FindGameObjectsWithTag("enemySnowball").Length > 0;
				ringed |= ring.renderer.enabled;
			}
			wizard.applyDamage(-5);
		}
		Assert.True(rocked && lit && spawned && ringed);
		// The win is checked by CURRENTLEVEL 7 being saved within 7 seconds.
		Assert.True(RunUntil(() => PlayerPrefs.GetInt("CURRENTLEVEL") == 7, 7));
		Assert.True(mountain.particles.emit);
		Assert.True(mountain.fireworks[0].emit);
		Assert.True(GAMESTATE.TIME > 125);
		// After a further 0.7 s, no snowball minions may be left.
		Run(0.7f);
		Console.SetOut(console);
		Assert.Empty(GameObject.FindGameObjectsWithTag("enemySnowball"));
		Assert.DoesNotContain("has no receiver", log.ToString());
		Assert.Empty(Engine.Errors);
	}
}
