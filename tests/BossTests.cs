/*
 * Plays the level bosses, their mini bosses and a backup narwhal controller through built scenes.
 * Every test first calls BuildLevel, which fills the shared fields, then wires a boss to the
 * player and boss bar, loads the scene, and moves the player or clicks the boss while advancing
 * time. Each hit goes through the boss's applyDamage with -5, so the first click plus the nineteen
 * hits from HitUntilDead make twenty, taking 100 health to 0. AssertLevelWon then checks the
 * player's health, the boss bar text, the firework, the level counter (static and saved) and the
 * engine's error list.
 */
using UnityEngine;
using Xunit;

/// <summary>The bosses of levels 1-3, from the arena trigger to the level won.</summary>
public class BossTests : GameTest {
	/// <summary>
	/// BuildLevel fills these. Prefab creates prefabs on first use.
	/// </summary>
	GameObject player, prefabs;
	PlayerStatus status;
	Camera cam;
	bgMusic music;
	HealthBossGUIController bossBar;
	TextMesh bossTxt;
	ParticleEmitter firework;

	GameObject Anim(string name, Transform parent = null) {
		GameObject go = Obj(name, null, parent);
		Add<Animation>(go);
		return go;
	}

	/// <summary>A prefab: a template the scene does not run (kept under an inactive holder).</summary>
	GameObject Prefab(string name) {
		// xUnit makes a new test class instance for each test, so each test gets its own inactive
		// holder.
		if (prefabs == null) { prefabs = new GameObject("prefabs"); prefabs.SetActive(false); }
		GameObject go = new GameObject(name);
		go.transform.parent = prefabs.transform;
		return go;
	}

	/// <summary>
	/// Gives a renderer n separate material slots: the player mesh gets 5 and the snowball mesh 3.
	/// </summary>
	static Material[] Mats(int n) {
		Material[] m = new Material[n];
		for (int i = 0; i < n; i++) m[i] = new Material();
		return m;
	}

	/// <summary>A level scene: state, music, cameras, ground, screens, HUD, boss bar, player, touch, level manager.</summary>
	void BuildLevel(int level, string managerName) {
		// Its static CURRENTLEVEL is what AssertLevelWon checks after the win.
		GAMESTATE gs = Add<GAMESTATE>(Obj("__GAMESTATE"));
		GameObject m = Obj("bgMusic");
		Add<AudioSource>(m);
		music = Add<bgMusic>(m);
		// Each clip is a separate object, so EnterArena can confirm by reference that the boss
		// clip is playing.
		music.levelMusic = new AudioClip();
		music.bossMusic = new AudioClip();
		music.winSound = new AudioClip();
		GameObject c = Obj("Main Camera", "MainCamera");
		c.transform.position = new Vector3(0, 10, -12);
		cam = Add<Camera>(c);
		Add<CameraControllerMain>(c);
		GameObject g = Obj("GUI Camera", "cameraGUI");
		g.transform.position = new Vector3(0, -1000, 0);
		Add<Camera>(g);
		Box("ground", new Vector3(0, -5, 0), new Vector3(60, 10, 60), "ground");
		firework = Add<ParticleEmitter>(Obj("firework", "fireworks"));
		// Off at the start, so AssertLevelWon finding it on shows that the win turned it on.
		firework.emit = false;

		GameObject s = Obj("Screen");
		Add<AudioSource>(s);
		ScreenManager sm = Add<ScreenManager>(s);
		// One object fills several manager fields at once, so every field is set without building
		// each screen part.
		sm.loadingScreenObj = sm.loadingScreenBG = sm.loader = Anim("loading", s.transform);
		sm.screenBG = sm.topBar = sm.bottomBar = sm.tallyLevelCompleteObj = Anim("bars", s.transform);
		sm.tallyScreenObj = Anim("tally", s.transform);
		Add<AudioSource>(sm.tallyScreenObj);
		TallyScreen ts = sm.tallyScreenScript = Add<TallyScreen>(sm.tallyScreenObj);
		// All six tally texts share one TextMesh.
		ts.scoreTxt = ts.timeTxt = ts.bossBonusTxt = ts.healthBonusTxt = ts.highScoreTxt = ts.bestTimeTxt = Add<TextMesh>(Obj("txt", null, sm.tallyScreenObj.transform));
		ts.awardScore = ts.awardTime = Obj("award", null, sm.tallyScreenObj.transform);

		GameObject h = Obj("HealthGUI");
		Add<HealthGUIController>(h);
		Add<MeshRenderer>(Obj("thermometer-color", null, h.transform));
		Add<TextMesh>(Obj("Health txt", null, h.transform));
		GameObject b = Anim("BossHealthGUI");
		bossBar = Add<HealthBossGUIController>(b);
		Add<MeshRenderer>(Obj("thermometer-color", null, b.transform));
		// Kept for the assertions on the boss bar's text, "0" after a win and "100" after a reset.
		bossTxt = Add<TextMesh>(Obj("Health txt", null, b.transform));

		player = Obj("Player", "Player");
		player.transform.position = new Vector3(0, 0.5f, -4);
		Add<Rigidbody>(player);
		Add<SphereCollider>(player);
		Add<Animation>(player);
		Add<AudioSource>(player);
		PlayerController pc = Add<PlayerController>(player);
		status = Add<PlayerStatus>(player);
		status.playerAchievements = new int[0];
		Add<SkinnedMeshRenderer>(Obj("player-plop-v21:mesh", null, player.transform)).materials = Mats(5);
		Obj("player-plop-v21:Layer3", null, player.transform);
		pc.tounge = Obj("tounge", null, player.transform).transform;
		pc.toungeMesh = Add<SkinnedMeshRenderer>(pc.tounge.gameObject);
		GameObject t = Obj("ToungeTarget");
		// Kinematic, so physics forces do not move the tongue target itself.
		Add<Rigidbody>(t).isKinematic = true;
		pc.springJoint = Add<SpringJoint>(t);
		Add<ToungeTargetController>(t);
		Add<MeshRenderer>(Obj("jumpBtn", "jumpBtn"));
		GameObject tm = Obj("TouchMgr");
		Add<AudioSource>(tm);
		Add<TouchMgr>(tm);

		GameObject l = Obj(managerName);
		Add<AudioSource>(l);
		LvManager lv = Add<LvManager>(l);
		lv.currentLevelIs = level;
		lv.playerController = pc;
		lv.playerStatus = status;
		lv.gameState = gs;
	}

	/// <summary>The arena's trigger box, around the spot the player walks to.</summary>
	T Arena<T>() where T : MonoBehaviour {
		// The box is centred at (0, 1.25, 0) and 4 by 2.5 by 2, so it spans x -2..2, y 0..2.5, z
		// -1..1. The player's start at (0, 0.5, -4) is outside it and EnterArena's (0, 0.5, 0) is
		// inside.
		GameObject a = Box("arena", new Vector3(0, 1.25f, 0), new Vector3(4, 2.5f, 2));
		a.collider.isTrigger = true;
		return Add<T>(a);
	}

	void EnterArena() {
		player.transform.position = new Vector3(0, 0.5f, 0);
		// Two frames let the move reach the trigger before the music clip is checked.
		Frames(2);
		Assert.Same(music.bossMusic, music.audio.clip);
	}

	/// <summary>Hits after the first tap, at the route's entry, with time between them for the boss's hit cooldown.</summary>
	static void HitUntilDead(System.Action hit, float gap) {
		// i runs from 1 to 19, giving nineteen hits. With the first click that makes twenty hits
		// of 5. Each wait of gap comes before its hit so the hit lands after the boss's cooldown.
		for (int i = 1; i < 20; i++) {
			Run(gap);
			hit();
		}
		// Four more seconds give the death and the win time to play out before the checks.
		Run(4);
	}

	void AssertLevelWon(int level) {
		// Below 100 shows that the boss hurt the player during the fight.
		Assert.True(status.health < 100);
		Assert.Equal("0", bossTxt.text);
		Assert.True(firework.emit);
		// The level has moved on both in memory and in the saved preferences.
		Assert.Equal(level + 1, GAMESTATE.CURRENTLEVEL);
		Assert.Equal(level + 1, PlayerPrefs.GetInt("CURRENTLEVEL"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void IceHeadFightIsWonWithTwentyTongueHits() {
		BuildLevel(1, "_LEVEL MGR");
		// Eight units in front of the player's start, outside the arena box.
		GameObject b = Box("iceHead", new Vector3(0, 1.5f, 8), new Vector3(2, 3, 2), "boss-icehead");
		Add<Animation>(b);
		Add<AudioSource>(b);
		BossIceHeadController boss = Add<BossIceHeadController>(b);
		boss.target = player;
		boss.playerStatus = status;
		boss.audioMain = b.audio;
		boss.bossMesh = Obj("mesh", null, b.transform);
		Add<MeshRenderer>(boss.bossMesh);
		GameObject mouth = Obj("mouth", null, b.transform);
		boss.snowBreathEmitter = Add<ParticleEmitter>(mouth);
		boss.snowBreathCollider = Box("breath", Vector3.zero, new Vector3(1, 0.5f, 1.5f), null, mouth.transform);
		// The breath trigger sits just below and ahead of the mouth, at local (0, -0.2, 1.2).
		boss.snowBreathCollider.transform.localPosition = new Vector3(0, -0.2f, 1.2f);
		boss.snowBreathCollider.collider.isTrigger = true;
		Add<Animation>(boss.snowBreathCollider);
		Add<SnowBreathCollider>(boss.snowBreathCollider);
		boss.bossDestroyedParticle = Prefab("blast");
		// An empty minion list leaves only the boss in the fight.
		boss.minions = new IceHeadMinionSpawnPoint[0];
		Arena<ArenaTriggerOpenIce>().boss = boss;
		Load();
		Frames(3);

		EnterArena();
		Click(cam, b);
		Assert.Equal(95, boss.health);
		boss.applyDamage(-5); // within the half-second hit cooldown: ignored
		Assert.Equal(95, boss.health);
		// 0.55 s between hits is just over the half-second cooldown shown above.
		HitUntilDead(() => boss.applyDamage(-5), 0.55f);
		// The boss object tests false once it has been destroyed.
		Assert.False(b);
		AssertLevelWon(1);
	}

	[Fact]
	public void SnowBallFightIsWonWithTwentyTongueHits() {
		BuildLevel(2, "_LEVEL MGR");
		GameObject b = Obj("snowBall", "boss-snowball");
		b.transform.position = new Vector3(0, 1, 8);
		b.transform.localScale = new Vector3(2, 2, 2);
		Add<SphereCollider>(b);
		Add<Rigidbody>(b);
		Add<Animation>(b);
		Add<AudioSource>(b);
		BossSnowBallController boss = Add<BossSnowBallController>(b);
		boss.target = player;
		boss.healthController = bossBar;
		boss.audioMain = b.audio;
		boss.snowBallContainer = Anim("container", b.transform);
		boss.bossMesh = Obj("mesh", null, boss.snowBallContainer.transform);
		Add<MeshRenderer>(boss.bossMesh).materials = Mats(3);
		boss.shadow = Obj("shadow", null, b.transform);
		boss.spitBlast = Add<ParticleEmitter>(boss.shadow);
		boss.bossDestroyedParticle = Prefab("blast");
		boss.snowBallProjectile = Prefab("snowBallProjectile");
		Add<Rigidbody>(boss.snowBallProjectile);
		Add<SphereCollider>(boss.snowBallProjectile);
		Add<projectileSnowBallController>(boss.snowBallProjectile).snowCrash = Add<ParticleEmitter>(boss.snowBallProjectile);
		boss.minions = new SnowBallMinionSpawnPoint[0];
		Arena<ArenaTriggerIceBerg>().boss = boss;
		Load();
		Frames(3);

		EnterArena();
		Click(cam, b);
		Assert.Equal(95, boss.health);
		Run(3.5f); // a second's laugh, then most of the spin, which turns the boss away from the player
		// A dot product under 0.9995 means the boss faces more than about 1.8 degrees away from
		// the player.
		Assert.True(Vector3.Dot(b.transform.forward, (player.transform.position - b.transform.position).normalized) < 0.9995f);
		HitUntilDead(() => boss.applyDamage(-5), 0.55f);
		Assert.False(b);
		AssertLevelWon(2);
	}

	/// <summary>The narwhal: a moving parent and the creature (controller, trigger collider, horn) under it.</summary>
	NarwhalController Narwhal(string tag, Vector3 position) {
		// The body is a child, so a trigger can move the whole narwhal through this parent.
		GameObject root = Anim("narwhal");
		root.transform.position = position;
		GameObject n = Box("narwhal body", position, Vector3.one, tag, root.transform);
		n.collider.isTrigger = true;
		Add<Animation>(n);
		Add<AudioSource>(n);
		return Add<NarwhalController>(n);
	}

	[Fact]
	public void NarwhalFollowsItsTriggersAndIsBeatenWithTwentyTongueHits() {
		BuildLevel(3, "_LEVELMANAGER");
		NarwhalController boss = Narwhal("boss-narwhal", new Vector3(10, -0.5f, 10));
		GameObject n = boss.gameObject;
		Add<NarwhalHorn>(n);
		boss.target = player;
		boss.healthController = bossBar;
		boss.audioMain = n.audio;
		boss.bossMesh = n;
		Add<MeshRenderer>(n);
		boss.shadow = Add<Projector>(n);
		// The first spot is the narwhal's own transform and the second is at (0, 0, 8).
		boss.arenaLocations = new[] { n.transform, Obj("arena spot").transform };
		boss.arenaLocations[1].position = new Vector3(0, 0, 8);
		// The zone spans x -2..2, y 0..1.5, z -2.5..-1.5. The player moved to (0, 0.5, -2) below
		// is inside it but still short of the arena.
		GameObject z = Box("narwhal zone", new Vector3(0, 0.75f, -2), new Vector3(4, 1.5f, 1));
		z.collider.isTrigger = true;
		TriggerNarwhal tn = Add<TriggerNarwhal>(z);
		tn.narwhal = n.transform.parent.gameObject;
		tn.narwhalController = boss;
		tn.location = Obj("dive spot").transform;
		tn.location.position = new Vector3(3, -0.5f, 4);
		tn.triggerNum = 1;
		Arena<ArenaTriggerBrokenIce>().boss = boss;
		Load();
		Frames(3);

		player.transform.position = new Vector3(0, 0.5f, -2);
		Frames(2);
		// The trigger moved the parent to the dive spot and set the narwhal to follow the player's
		// x.
		Assert.Equal(new Vector3(3, -0.5f, 4), tn.narwhal.transform.position);
		Assert.True(boss.followPlayerX);
		EnterArena();
		Assert.True(boss.isBOSS);
		Click(cam, n);
		Assert.Equal(95, boss.health);
		// Three seconds give the narwhal time to hurt the player.
		Run(3);
		Assert.True(status.health < 100);
		// Hits one second apart, the same spacing the next test uses for the narwhal.
		HitUntilDead(() => boss.applyDamage(-5), 1f);
		Assert.True(boss.isDead);
		AssertLevelWon(3);
	}

	[Fact]
	public void NarwhalKilledAsTheLevelResetsIsSetUpAgainAtFullHealth() {
		BuildLevel(3, "_LEVELMANAGER");
		NarwhalController boss = Narwhal("boss-narwhal", new Vector3(0, -0.5f, 8));
		boss.target = player;
		boss.healthController = bossBar;
		boss.audioMain = boss.audio;
		boss.bossMesh = boss.gameObject;
		Add<MeshRenderer>(boss.gameObject);
		boss.shadow = Add<Projector>(boss.gameObject);
		// Both spots are the same transform, so the narwhal has nowhere to move between them.
		boss.arenaLocations = new[] { boss.transform, boss.transform };
		Load();
		Frames(3);
		// Set up directly, without the arena trigger. Twenty hits of 5, one second apart, take it
		// from 100 to 0.
		boss.setupBoss();
		for (int i = 0; i < 20; i++) { Run(1); boss.applyDamage(-5); }
		Assert.True(boss.isDead);
		boss.reSetup(); // as the level manager's reset after the player's death
		Assert.False(boss.isDead);
		Assert.Equal(100, boss.health);
		Assert.Equal("100", bossTxt.text);
	}

	[Fact]
	public void BackupNarwhalHitIntoHidingDuringItsAttackPauseStaysHidden() {
		BuildLevel(3, "_LEVELMANAGER");
		GameObject n = Anim("narwhal body", Anim("narwhal").transform);
		Add<AudioSource>(n);
		Add<MeshRenderer>(n);
		NarwhalControllerBAK boss = Add<NarwhalControllerBAK>(n);
		boss.target = player;
		boss.healthController = bossBar;
		// One object serves as both mesh and horn, so the animation states asserted below all
		// belong to n.
		boss.bossMesh = boss.horn = n;
		boss.blastProjectile = Prefab("blast");
		boss.arenaLocations = new[] { n.transform, n.transform };
		Load();
		Frames(3);
		boss.setupBoss();
		// Two hits a second apart come before the attack, so the hit below is the third.
		boss.applyDamage(-5);
		Run(1);
		boss.applyDamage(-5);
		Run(1);
		boss.StartCoroutine(boss.attack());
		Run(1); // fired, now in the second's pause before the next pass
		boss.applyDamage(-5); // the third hit: hides
		Run(1);
		// Hiding has taken over and the horn attack has not started again.
		Assert.True(n.animation["hide"].enabled);
		Assert.False(n.animation["attackHornStart"].enabled);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>A mini boss as its level places it: the player touching it (the mini narwhal pulled in by the tongue) wins the level.</summary>
	[Theory]
	[InlineData(1)]
	[InlineData(2)]
	[InlineData(3)]
	public void MiniBossPickupWinsTheLevel(int level) {
		// Level 3's manager object has another name than levels 1 and 2.
		BuildLevel(level, level == 3 ? "_LEVELMANAGER" : "_LEVEL MGR");
		GameObject mini;
		if (level == 3) {
			// On level 3 the mini boss is a narwhal tagged as the mini one, which the tongue
			// reaches by a click. On the other levels it is a box the player walks into.
			mini = Narwhal("boss-mini-narwhal", new Vector3(0, 0.5f, 6)).gameObject;
		} else {
			mini = Box("mini boss", new Vector3(0, 0.5f, 6), Vector3.one);
			Add<AudioSource>(mini);
			if (level == 1) {
				Add<Animation>(mini);
				Add<BossMiniIceHead>(mini).target = player;
			} else {
				BossMiniSnowBall s = Add<BossMiniSnowBall>(mini);
				s.target = player;
				s.mesh = Anim("mesh", mini.transform);
			}
		}
		// NONE, so the pickup carries no inventory item.
		Add<PickupItems>(mini).itemType = InventoryItem.NONE;
		Load();
		Frames(3);

		// Levels 1 and 2 put the player straight onto the mini boss.
		if (level == 3) Click(cam, mini);
		else player.transform.position = mini.transform.position;
		// Two seconds give the pull or touch time to destroy the mini boss and win the level.
		Run(2);
		Assert.False(mini);
		Assert.Equal(level + 1, GAMESTATE.CURRENTLEVEL);
		Assert.Equal(level + 1, PlayerPrefs.GetInt("CURRENTLEVEL"));
		Assert.Empty(Engine.Errors);
	}
}
