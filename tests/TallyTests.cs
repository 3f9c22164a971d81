/*
 * Builds Unity scenes in code and drives them frame by frame to check winning a level, the tally,
 * the credits and the tutorial lessons. Shared helpers assemble each scene: Common makes the
 * state, music, both cameras, touch input and screens; Player makes the body; BuildLevel makes a
 * finished level with its tally screen; RunTally runs the tally alone; Lesson makes one tutorial
 * step. Scene changes are checked by running the action inside Loads, which returns the name of
 * the scene asked for next. The static GAMESTATE fields and PlayerPrefs carry scores, times and
 * progress between the level manager, the tally screen and the asserts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Winning a level and the tally, the credits, the tutorial.</summary>
public class TallyTests : GameTest {
	Camera gui;
	GAMESTATE gs;
	TouchMgr touch;
	GameObject player;
	/// <summary>
	/// The one clip given to the music object in Common, so the first test can check by reference
	/// that the tally clip ends up set and played.
	/// </summary>
	AudioClip tallySound = new AudioClip();

	/// <summary>
	/// Returns the same object it was given, so the call can be nested inside the assignments that
	/// wire up the screen manager's parts.
	/// </summary>
	static GameObject Anim(GameObject go) { Add<Animation>(go); return go; }

	/// <summary>The scene that loads next, after the action, within a few seconds.</summary>
	static string Loads(Action act) {
		string loaded = null;
		// The hook is set before the action runs, so a load requested at once inside act is still
		// caught.
		Engine.LevelLoaded = n => loaded = n;
		act();
		// Steps at most 300 frames and stops at the first load. If none comes, the result stays
		// null, and an Assert.Equal on a scene name then fails.
		for (int i = 0; i < 300 && loaded == null; i++) Engine.Frame();
		// The hook is cleared so that later frames in the same test cannot write into this call's
		// captured variable.
		Engine.LevelLoaded = null;
		return loaded;
	}

	GameObject Button(string name, string tag, float y, Transform parent = null) {
		// Every button is placed at x 100, on the axis of the GUI camera that Common puts at x
		// 100, so Click through that camera can hit it; y keeps the buttons apart.
		return Box(name, new Vector3(100, y, 0), new Vector3(3, 0.5f, 0.1f), tag, parent);
	}

	/// <summary>What every game scene here has: state, music, both cameras, touch input and the screens.</summary>
	ScreenManager Common() {
		gs = Add<GAMESTATE>(Obj("__GAMESTATE"));
		GameObject m = Obj("bgMusic");
		Add<AudioSource>(m);
		bgMusic music = Add<bgMusic>(m);
		music.winSound = new AudioClip();
		music.tallySound = tallySound;
		Add<Camera>(Obj("Main Camera", "MainCamera"));
		GameObject camObj = Obj("GUI Camera", "cameraGUI");
		// Placed far from the main camera at the origin, so the buttons at x 100 are seen only
		// through this camera.
		camObj.transform.position = new Vector3(100, 0, -10);
		gui = Add<Camera>(camObj);
		gui.orthographic = true;
		GameObject touchObj = Obj("TouchMgr");
		Add<AudioSource>(touchObj);
		touch = Add<TouchMgr>(touchObj);
		GameObject screen = Obj("Screen");
		Add<AudioSource>(screen);
		ScreenManager sm = Add<ScreenManager>(screen);
		sm.loadingScreenObj = Obj("loading", null, screen.transform);
		sm.loadingScreenBG = Anim(Obj("loading bg", null, sm.loadingScreenObj.transform));
		sm.loader = Anim(Obj("loader", null, sm.loadingScreenObj.transform));
		sm.screenBG = Anim(Obj("screen bg", null, screen.transform));
		sm.topBar = Anim(Obj("top bar", null, screen.transform));
		sm.bottomBar = Anim(Obj("bottom bar", null, screen.transform));
		return sm;
	}

	/// <summary>The player's body; its PlayerController is off, as only its win, pause and sound parts are used here.</summary>
	PlayerStatus Player() {
		player = Box("Player", Vector3.zero, Vector3.one, "Player");
		Add<AudioSource>(player);
		// Without gravity the body stays where it was made, unless a test gives it a velocity, as
		// the target lesson does.
		Add<Rigidbody>(player).useGravity = false;
		Add<PlayerController>(player).enabled = false;
		PlayerStatus status = Add<PlayerStatus>(player);
		status.playerAchievements = new int[0];
		return status;
	}

	LvManager lv;
	TallyScreen tally;
	GameObject nextBtn;

	/// <summary>A level at its end: the level manager, the player, the screens with the tally screen and its next button.</summary>
	PlayerStatus BuildLevel(int level) {
		ScreenManager sm = Common();
		// The tally screen and its level-complete part are parented under the screen manager. The
		// script made by Tally is then given to the manager here and to the level manager below.
		sm.tallyScreenObj = Anim(Obj("tally screen", null, sm.transform));
		sm.tallyLevelCompleteObj = Anim(Obj("level complete", null, sm.tallyScreenObj.transform));
		tally = sm.tallyScreenScript = Tally(sm.tallyScreenObj.transform);
		nextBtn = Button("tally:next", "tallyNextBtn", -3, sm.tallyScreenObj.transform);
		PlayerStatus status = Player();
		GameObject lvObj = Obj("LevelManager");
		Add<AudioSource>(lvObj);
		lv = tally.levelManager = Add<LvManager>(lvObj);
		lv.currentLevelIs = level;
		lv.gameState = gs;
		// Taken from the player so the win test can read isControllable through the level manager.
		lv.playerController = player.GetComponent<PlayerController>();
		lv.playerStatus = status;
		Load();
		Frames(2);
		return status;
	}

	[Fact]
	public void WinningLevel1SavesProgressTalliesAndLeadsToTheNextLevel() {
		GAMESTATE.SCORE = 1000;
		GAMESTATE.TIME = 300; // left from an earlier run; level 1 counts only its own time
		GAMESTATE.LEVEL1BOSSBONUS = 500;
		PlayerStatus status = BuildLevel(1);
		// Worked tally: score 1000, plus 750 health bonus for 75 health, plus the 500 boss bonus,
		// gives the 2250 asserted below.
		status.health = 75;
		status.coins = 12;
		// Ten seconds of play become the level time shown as "00:10".
		Run(10);
		lv.StartCoroutine(lv.winLevel()); // as the boss does on its death
		// One frame is enough for the win to save and unlock level 2, store the 12 coins and take
		// control away from the player.
		Frames(1);
		Assert.Equal(2, PlayerPrefs.GetInt("CURRENTLEVEL"));
		Assert.Equal(1, PlayerPrefs.GetInt("LEVEL2ACTIVE"));
		Assert.Equal(12, PlayerPrefs.GetFloat("COINS"));
		Assert.False(lv.playerController.isControllable);
		// Five more seconds let the tally finish counting before its texts are read.
		Run(5);
		Assert.Equal("2250", tally.scoreTxt.text);
		Assert.Equal("750", tally.healthBonusTxt.text);
		Assert.Equal("500", tally.bossBonusTxt.text);
		Assert.Equal("00:10", tally.timeTxt.text);
		Assert.Equal("HIGHSCORE 2250", tally.highScoreTxt.text);
		Assert.Equal("BEST TIME 00:10", tally.bestTimeTxt.text);
		Assert.True(tally.awardScore.active);
		Assert.True(tally.awardTime.active);
		Assert.Equal(100, GAMESTATE.HEALTH);
		bgMusic music = (bgMusic)UnityEngine.Object.FindObjectOfType(typeof(bgMusic));
		// The win clip plays first and then the tally clip, which stays set on the music source.
		Assert.Equal(tallySound, music.audio.clip);
		Assert.Equal(new[] { music.winSound, tallySound }, music.audio.played);
		Assert.Equal("NextLevel", Loads(() => Click(gui, nextBtn)));
		// Checked after the next button is clicked, by which time the level's high score and time
		// are in PlayerPrefs.
		Assert.Equal(2250, PlayerPrefs.GetFloat("LEVEL1HIGHSCORE"));
		Assert.Equal(10, PlayerPrefs.GetFloat("LEVEL1TIME"), 0);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void WinningTheWizardLevelAddsTheMountainTimeAndLeadsToTheCredits() {
		GAMESTATE.TIME = 300; // kept by the mountain's hole (level 5)
		BuildLevel(6);
		// The 300 seconds carried from the mountain plus 20 seconds of play make 320, shown as
		// "05:20" and saved as LEVEL6TIME.
		Run(20);
		lv.StartCoroutine(lv.winLevel());
		Run(5);
		Assert.Equal("05:20", tally.timeTxt.text);
		// Level 6 is the last: its next button loads the credits, and the saved level moves on to
		// 7.
		Assert.Equal("Credits", Loads(() => Click(gui, nextBtn)));
		Assert.Equal(7, PlayerPrefs.GetInt("CURRENTLEVEL"));
		Assert.Equal(320, PlayerPrefs.GetFloat("LEVEL6TIME"), 0);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Runs the tally of a level on its own, as the tally screen starts it; the score text of every frame.</summary>
	List<string> RunTally(int level, float score, float health, float time) {
		GAMESTATE.SCORE = score;
		GAMESTATE.HEALTH = health;
		GAMESTATE.TIME = time;
		tally = Tally(null);
		GameObject lvObj = Obj("level " + level);
		lv = tally.levelManager = Add<LvManager>(lvObj);
		// Disabled so Unity calls none of its Start or Update methods; here it serves for its
		// level number.
		lv.enabled = false;
		lv.currentLevelIs = level;
		Load();
		tally.StartCoroutine(tally.activate());
		List<string> seen = new List<string>();
		// Records the score text after each of 200 frames, so the caller can check that the
		// count-up moves one step per frame.
		for (int i = 0; i < 200; i++) { Frames(); seen.Add(tally.scoreTxt.text); }
		return seen;
	}

	[Fact]
	public void TallyKeepsTheHigherScoreAndShorterTimeAndCountsUpOneStepAFrame() {
		// higher score: award and kept; longer time: no award, the old best stays
		GAMESTATE.LEVEL2HIGHSCORE = 1000;
		GAMESTATE.LEVEL2TIME = 100;
		GAMESTATE.LEVEL2BOSSBONUS = 30;
		List<string> seen = RunTally(2, 1000, 50, 120);
		// Worked count-up: health 50 gives a 500 bonus added in five steps of 100. The boss bonus
		// of 30 follows in three steps of 10, ending at 1530 and holding there.
		Assert.Equal(new[] { "1100", "1200", "1300", "1400", "1500", "1510", "1520", "1530", "1530" },
			seen.SkipWhile(s => s == "1000").Take(9));
		Assert.Equal(1530, GAMESTATE.SCORE);
		Assert.Equal(1530, GAMESTATE.LEVEL2HIGHSCORE);
		Assert.Equal("HIGHSCORE 1530", tally.highScoreTxt.text);
		Assert.True(tally.awardScore.active);
		// The new time 120 is longer than the best 100, so the best stays at 100 and shows as
		// "01:40".
		Assert.Equal(100, GAMESTATE.LEVEL2TIME);
		Assert.Equal("BEST TIME 01:40", tally.bestTimeTxt.text);
		Assert.False(tally.awardTime.active);
		// Stored health began this tally at 50 and ends it back at 100.
		Assert.Equal(100, GAMESTATE.HEALTH);

		// the fifth level's results: lower score kept out, shorter time kept with its award
		GAMESTATE.LEVEL6HIGHSCORE = 5000;
		GAMESTATE.LEVEL6TIME = 100;
		// A score of 1000 is below the best 5000, while a time of 80 beats the best of 100.
		RunTally(6, 1000, 0, 80);
		Assert.Equal(5000, GAMESTATE.LEVEL6HIGHSCORE);
		Assert.Equal("HIGHSCORE 5000", tally.highScoreTxt.text);
		Assert.False(tally.awardScore.active);
		Assert.Equal(80, GAMESTATE.LEVEL6TIME);
		Assert.Equal("BEST TIME 01:20", tally.bestTimeTxt.text);
		Assert.True(tally.awardTime.active);

		// equal score and time win no award
		GAMESTATE.LEVEL3HIGHSCORE = 1000;
		GAMESTATE.LEVEL3TIME = 90;
		RunTally(3, 1000, 0, 90);
		// Equal values win no award, so both comparisons are strict.
		Assert.False(tally.awardScore.active);
		Assert.False(tally.awardTime.active);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void FormatTimeGivesMinutesAndWholeSeconds() {
		TallyScreen t = Add<TallyScreen>(new GameObject("tally"));
		Assert.Equal("00:00", t.formatTime(0));
		// Seconds are truncated, not rounded: 59.9 stays "00:59", and 125.7 is 2 minutes and 5.7
		// seconds, shown as "02:05".
		Assert.Equal("00:59", t.formatTime(59.9f));
		Assert.Equal("02:05", t.formatTime(125.7f));
		Assert.Equal("10:00", t.formatTime(600));
		// Minutes keep at least two digits and are not capped: 6000 seconds is "100:00".
		Assert.Equal("100:00", t.formatTime(6000));
	}

	[Fact]
	public void CreditsFireworksButtonsAndLinks() {
		// Starting with one life lets the assert after Load show that the credits set lives back
		// to 3.
		GAMESTATE.LIVES = 1;
		GameObject m = Obj("bgMusic");
		Add<AudioSource>(m);
		bgMusic music = Add<bgMusic>(m);
		music.titleMusic = new AudioClip();
		GameObject c = Obj("Credits");
		Add<AudioSource>(c);
		CreditsScreen credits = Add<CreditsScreen>(c);
		// All three emitters start off. The asserts show the first is on after one frame and the
		// last only later, with all of them on by 0.7 s.
		credits.fireworks = new ParticleEmitter[3];
		for (int i = 0; i < 3; i++) {
			credits.fireworks[i] = Add<ParticleEmitter>(Obj("fireworks" + i, null, c.transform));
			credits.fireworks[i].emit = false;
		}
		GameObject world = Obj("Main Camera", "MainCamera");
		world.transform.position = new Vector3(0, 0, -10);
		credits.theCamera = Add<Camera>(world);
		GameObject guiObj = Obj("GUI Camera");
		guiObj.transform.position = new Vector3(100, 0, -10);
		credits.guiCamera = Add<Camera>(guiObj);
		credits.guiCamera.orthographic = true;
		// This button sits at x 0 in front of the main camera, so it is clicked through theCamera.
		// The link and music buttons use Button at x 100 and the GUI camera.
		GameObject training = Box("titleScreen:btn-training", new Vector3(0, 2, 0), new Vector3(2, 0.5f, 0.1f), null, c.transform);
		GameObject twitter = Button("titleScreen:btn-twitter", null, -2, c.transform);
		GameObject musicBtn = Button("titleScreen:btn-music", null, -3, c.transform);
		Add<SoundToggleBtns>(musicBtn).ToggleType = MyEnum.Music;
		Load();
		Frames(1);
		Assert.Equal(3, GAMESTATE.LIVES);
		Assert.Equal(music.titleMusic, m.GetComponent<AudioSource>().clip);
		Assert.True(credits.fireworks[0].emit);
		Assert.False(credits.fireworks[2].emit);
		Run(0.7f);
		Assert.True(credits.fireworks.All(f => f.emit));
		Click(credits.guiCamera, twitter);
		Assert.Contains("http://twitter.com/examplestudio", Application.openedURLs);
		Click(credits.guiCamera, musicBtn);
		// A single click on the music toggle takes music volume from its start to 0.
		Assert.Equal(0, GAMESTATE.MUSICVOLUME);
		Assert.Equal("Tutorial0", Loads(() => Click(credits.theCamera, training)));
		Assert.Empty(Engine.Errors);
	}

	TutorialController Lesson(int n, params GameObject[] collectables) {
		// Each call adds a fresh set of state, cameras, touch input and screens. Collectables are
		// the objects lesson 4 waits on.
		Common();
		GameObject go = Obj("Tutorial");
		TutorialController tc = Add<TutorialController>(go);
		tc.tutorialNumber = n;
		tc.collectables = collectables;
		return tc;
	}

	[Fact]
	public void EachTutorialLessonLeadsToTheNextAndTheLastToNextLevel() {
		// 0: the start button, on a screen without the player
		Lesson(0);
		touch.guiOnly = true;
		GameObject tunes = Obj("tutorialMusic");
		Add<AudioSource>(tunes);
		// Made once in lesson 0; the final check reads the volume of this same object after the
		// tutorial's end.
		tutorialMusicController tutorialMusic = Add<tutorialMusicController>(tunes);
		GameObject start = Button("tutorial:start", "tutorial-start", -3);
		Load();
		Frames(2);
		Assert.Equal("Tutorial1", Loads(() => Click(gui, start)));

		// 1: the player reaches the target
		Lesson(1);
		Player();
		GameObject target = Box("target", new Vector3(5, 0, 0), new Vector3(2, 2, 2));
		target.collider.isTrigger = true;
		Add<TutorialTarget>(target);
		Load();
		Frames(2);
		// A speed of 10 along x carries the player from x 0 to the target's near edge at x 4 in
		// about 0.4 s.
		Assert.Equal("Tutorial2", Loads(() => player.rigidbody.velocity = new Vector3(10, 0, 0)));

		// 3: the dummy ice head dies to the tongue
		Lesson(3);
		Player();
		GameObject head = Box("dummy", new Vector3(0, 0, 8), Vector3.one, "enemyIcehead");
		Add<Animation>(head);
		Add<AudioSource>(head);
		Add<Rigidbody>(head).useGravity = false;
		IceHead_AIController ai = Add<IceHead_AIController>(head);
		ai.isDummy = true;
		// No treasures, so the dead dummy drops nothing into the lesson.
		ai.minTreasures = ai.maxTreasures = 0;
		ai.iceheadMesh = Obj("mesh", null, head.transform);
		Add<MeshRenderer>(ai.iceheadMesh).materials = new[] { new Material(), new Material(), new Material() };
		ai.snowBreath = Add<ParticleEmitter>(Obj("breath", null, head.transform));
		IceHead_Status headStatus = Add<IceHead_Status>(head);
		Load();
		Frames(2);
		// Five damage is enough for the dummy's death to bring the next lesson.
		Assert.Equal("Tutorial4", Loads(() => headStatus.ApplyDamage(5)));

		// 4: every collectable is gone (picked up)
		GameObject coin1 = Obj("coin1"), coin2 = Obj("coin2");
		Lesson(4, coin1, coin2);
		Load();
		Run(1.5f);
		// Both collectables are destroyed after 1.5 s. The empty action shows that the load comes
		// from the lesson seeing them gone, not from any click.
		UnityEngine.Object.Destroy(coin1);
		UnityEngine.Object.Destroy(coin2);
		Assert.Equal("Tutorial5", Loads(() => { }));

		// 6: the store lesson's store is closed with its icon
		Lesson(6);
		Player();
		GameObject store = Obj("storeGUI");
		Add<AudioSource>(store);
		StoreController sc = Add<StoreController>(store);
		// The store starts open, so the icon click is what closes it.
		sc.storeIsOpen = true;
		Obj("storeGUI:storeBtnIconClose", null, store.transform);
		GameObject icon = Button("storeGUI:storeBtnIcon", "storeBtnIcon", -3);
		StoreBtnIcon si = Add<StoreBtnIcon>(icon);
		si.isTutorial = true;
		si.isGlowing = false;
		Load();
		Frames(2);
		Assert.Equal("Tutorial7", Loads(() => Click(gui, icon)));

		// 7: the finish button
		Lesson(7);
		touch.guiOnly = true;
		GameObject finish = Button("tutorial:finish", "tutorial-finish", -3);
		Load();
		Frames(2);
		Assert.Equal("NextLevel", Loads(() => Click(gui, finish)));

		// the tutorial's end: Complete silences the tutorial music and loads NextLevel
		TutorialController end = Lesson(7);
		Load();
		Frames(2);
		Assert.Equal("NextLevel", Loads(() => end.StartCoroutine(end.Complete())));
		Assert.Equal(0, tutorialMusic.audio.volume);
		Assert.Empty(Engine.Errors);
	}
}
