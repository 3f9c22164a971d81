/*
 * Drives the menu scenes through the mouse and checks the state the game keeps. Each test builds
 * its scene with GameTest's helpers, switches it on with Load and runs frames. It then clicks or
 * drags and checks GAMESTATE statics, texts, material offsets, saved prefs and the scene the game
 * asks for next. Common adds the game state, music and GUI camera that the builders and the
 * boss-intro test need, and sets the cam and bgm fields the checks read. The saved-progress test
 * restarts by hand, resetting the engine and GAMESTATE while keeping the same prefs file.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {
	Camera cam;
	bgMusic bgm;

	// the objects every menu scene holds: the game state, the music and an orthographic GUI camera
	void Common() {
		Add<GAMESTATE>(Obj("__GAMESTATE"));
		GameObject music = Obj("bgMusic", "bgMusic");
		Add<AudioSource>(music);
		bgm = Add<bgMusic>(music);
		// Both clips are set so the music object has something to switch to; later checks compare
		// bgm.audio.clip with them by reference.
		bgm.bossMusic = new AudioClip();
		bgm.tutorialMusic = new AudioClip();
		GameObject camObj = Obj("GUI Camera", "cameraGUI");
		// At z -5 the camera faces the buttons and boxes placed at z 0, which Click and MouseAt
		// map through it.
		camObj.transform.position = new Vector3(0, 0, -5);
		cam = Add<Camera>(camObj);
		cam.orthographic = true;
	}

	static GameObject Anim(GameObject go) {
		Add<Animation>(go);
		return go;
	}

	/// <summary>
	/// Moves the pointer without pressing: the world point goes to viewport space, then is scaled
	/// by the 960 by 640 screen that GameTest sets.
	/// </summary>
	void MouseAt(Vector3 world) {
		Vector3 v = cam.WorldToViewportPoint(world);
		Input.mousePosition = new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
	}

	// --- sound settings ---

	[Fact]
	public void SliderDragAndSoundToggleSetVolumes() {
		Common();
		// With this flag set, the test expects the tutorial clip rather than the boss clip to be
		// playing after start.
		bgm.playTutorialMusic = true;
		GameObject amb = Obj("bgAmbient");
		Add<AudioSource>(amb);
		Add<bgAmbient>(amb);
		AudioSource sfx = Add<AudioSource>(Obj("sfx"));
		GameObject touch = Obj("TouchMgr");
		Add<AudioSource>(touch);
		Add<TouchMgr>(touch).guiOnly = true;
		GameObject toggle = Box("sound toggle", new Vector3(0, 3, 0), new Vector3(1, 1, 0.1f), "audio-toggle");
		Add<SoundToggleBtns>(toggle).ToggleType = MyEnum.Sound;
		GameObject slider = Obj("music slider");
		slider.transform.position = new Vector3(-2.5f, -1, 0);
		Add<AudioSource>(slider);
		// The thumb starts at the slider's world x of -2.5, and after start it is expected at
		// local x 5, the full-volume end. Dropping it at world x 1.5 puts it at local 4, and 4 / 5
		// gives the expected volume of 0.8.
		GameObject thumb = Box("slider thumb", slider.transform.position, new Vector3(0.5f, 0.5f, 0.1f), null, slider.transform);
		Add<MeshRenderer>(Obj("slider color", null, slider.transform));
		SliderController sc = Add<SliderController>(slider);
		sc.theCamera = cam;
		Load();
		Frames(2);
		Assert.Same(bgm.tutorialMusic, bgm.audio.clip);
		Assert.Equal(5, thumb.transform.localPosition.x, 3);

		// drag the music thumb from the right end to 4/5 of the bar
		MouseAt(thumb.transform.position);
		// The press, the move and the release each get their own frame, so the slider sees the
		// grab, the drag and the drop separately.
		Input.SetMouseButton(0, true);
		Frames(1);
		MouseAt(new Vector3(1.5f, -1, 0));
		Frames(1);
		Input.SetMouseButton(0, false);
		Frames(1);
		Assert.Equal(0.8f, GAMESTATE.MUSICVOLUME, 3);
		Assert.Equal(0.8f, bgm.audio.volume, 3);

		// The sound toggle is expected to silence every effect source, the TouchMgr's included,
		// while the music and the ambient loop keep the 0.8 music volume.
		Click(cam, toggle);
		Assert.Equal(0, GAMESTATE.SFXVOLUME);
		Assert.Equal(0, sfx.volume);
		Assert.Equal(0, touch.audio.volume);
		Assert.Equal(0.8f, bgm.audio.volume, 3);
		Assert.Equal(0.8f, amb.audio.volume, 3);
		Assert.Empty(Engine.Errors);
	}

	// --- level select and menus ---

	GUI_LevelSelect_Screen select;
	/// <summary>
	/// Slot 0 of both arrays stays empty so the index equals the level number.
	/// </summary>
	GameObject[] btns = new GameObject[6];
	GUILevelIcon[] icons = new GUILevelIcon[6];

	void BuildLevelSelect() {
		Common();
		GameObject screen = Obj("GUI_LevelSelect_Screen");
		select = Add<GUI_LevelSelect_Screen>(screen);
		select.theCamera = cam;
		// The templates come from new GameObject rather than Obj, so Load never touches them; each
		// icon is expected to hold a clone of one of them.
		GameObject current = new GameObject("iconCurrent"), active = new GameObject("iconActive"), inactive = new GameObject("iconInactive");
		for (int i = 1; i <= 5; i++) {
			// x = i * 2 - 6 spaces the buttons 2 apart, from -4 for level 1 to 4 for level 5, so
			// each click lands on only one button.
			btns[i] = Box("level" + i + "Btn", new Vector3(i * 2 - 6, 0, 0), new Vector3(1.5f, 1.5f, 0.1f), null, screen.transform);
			Add<MeshRenderer>(Obj("GUI-level-plate-bg", null, btns[i].transform));
			Add<TextMesh>(Obj("Score txt", null, btns[i].transform));
			Add<TextMesh>(Obj("Time txt", null, btns[i].transform));
			for (int s = 1; s <= 5; s++) Add<MeshRenderer>(Obj("star" + s, null, btns[i].transform));
			icons[i] = Add<GUILevelIcon>(Obj("icon" + i, null, screen.transform));
			icons[i].iconCurrent = current;
			icons[i].iconActive = active;
			icons[i].iconInactive = inactive;
		}
		select.level1Btn = btns[1]; select.level2Btn = btns[2]; select.level3Btn = btns[3]; select.level4Btn = btns[4]; select.level5Btn = btns[5];
		select.icon1 = icons[1].gameObject; select.icon2 = icons[2].gameObject; select.icon3 = icons[3].gameObject;
		select.icon4 = icons[4].gameObject; select.icon5 = icons[5].gameObject;
		Load();
		Frames(2);
	}

	string Text(int level, string child) {
		return btns[level].transform.Find(child).GetComponent<TextMesh>().text;
	}

	/// <summary>
	/// Reads the horizontal texture offset of a child's first material, which the checks compare
	/// with the locked-plate and lit-star offsets.
	/// </summary>
	float Offset(int level, string child) {
		return btns[level].transform.Find(child).renderer.materials[0].mainTextureOffset.x;
	}

	[Fact]
	public void LevelSelectShowsProgressAndClickLoadsTheLevel() {
		GAMESTATE.LEVEL2ACTIVE = true;
		GAMESTATE.LEVEL1HIGHSCORE = 1200;
		GAMESTATE.LEVEL1TIME = 125.7f;
		GAMESTATE.CURRENTLEVEL = 2;
		BuildLevelSelect();
		Assert.Equal("iconActive(Clone)", icons[1].icon.name);
		Assert.Equal("iconCurrent(Clone)", icons[2].icon.name);
		Assert.Equal("iconInactive(Clone)", icons[3].icon.name);
		Assert.Equal(1, icons[2].transform.childCount);
		Assert.Equal("High Score: 1200", Text(1, "Score txt"));
		// 125.7 seconds is 2 minutes and 5 seconds, so it shows as 02:05 with the fraction
		// dropped. An open level with no time shows 00:00, and a locked one shows nothing.
		Assert.Equal("Best Time: 02:05", Text(1, "Time txt"));
		Assert.Equal("Best Time: 00:00", Text(2, "Time txt"));
		Assert.Equal("", Text(3, "Time txt"));
		// Clicking the locked level must not ask for any scene within a second, and it must leave
		// CURRENTLEVEL unchanged.
		Click(cam, btns[3]); // locked
		Assert.Null(NextScene(1));
		Assert.Equal(2, GAMESTATE.CURRENTLEVEL);
		Click(cam, btns[2]);
		// An open level loads its scene, and the choice is saved to the prefs as well as kept in
		// GAMESTATE.
		Assert.Equal("IceBergs", NextScene());
		Assert.Equal(2, GAMESTATE.CURRENTLEVEL);
		Assert.Equal(2, PlayerPrefs.GetInt("CURRENTLEVEL"));
		Assert.Empty(Engine.Errors);
	}

	// Locked levels get the locked plate frame; a level shows as many lit stars as it has earned.
	[Fact]
	public void LockedPlatesAndStars() {
		GAMESTATE.LEVEL2ACTIVE = true;
		GAMESTATE.LEVEL4ACTIVE = true;
		GAMESTATE.LEVEL1STARS = 3;
		GAMESTATE.LEVEL2STARS = 5;
		GAMESTATE.LEVEL6STARS = 1;
		BuildLevelSelect();
		// Entry i - 1 belongs to button i. The locked levels 3 and 5 show a plate offset of 0.193
		// and the open ones show 0. Lit stars sit at -0.044 and unlit ones at 0, and the fifth
		// button's single lit star matches LEVEL6STARS.
		float[] plates = { 0, 0, 0.193f, 0, 0.193f };
		int[] stars = { 3, 5, 0, 0, 1 };
		for (int i = 1; i <= 5; i++) {
			Assert.Equal(plates[i - 1], Offset(i, "GUI-level-plate-bg"), 3);
			for (int s = 1; s <= 5; s++)
				Assert.Equal(s <= stars[i - 1] ? -0.044f : 0, Offset(i, "star" + s), 3);
		}
	}

	// the simple level select goes through the boss intro; the menu's back button returns to the title
	GameObject BuildSimpleSelect() {
		Common();
		GameObject screen = Obj("GUI_LevelSelect_Screen_Simple");
		Add<AudioSource>(screen);
		GUI_LevelSelect_Screen_Simple simple = Add<GUI_LevelSelect_Screen_Simple>(screen);
		simple.theCamera = cam;
		simple.level3Btn = Box("level3Btn", new Vector3(0, 1, 0), new Vector3(1.5f, 1, 0.1f), null, screen.transform);
		GameObject menuObj = Obj("GUI_Menu");
		Add<AudioSource>(menuObj);
		GUI_Menu menu = Add<GUI_Menu>(menuObj);
		menu.theCamera = cam;
		menu.button1 = Anim(Box("back", new Vector3(0, -3, 0), new Vector3(1.5f, 1, 0.1f), "backBtn", menuObj.transform));
		Load();
		Frames(2);
		return simple.level3Btn;
	}

	[Fact]
	public void SimpleSelectLoadsTheBossIntroAndBackReturnsToTitle() {
		GameObject level3 = BuildSimpleSelect();
		Click(cam, level3);
		Assert.Equal("NextLevel", Application.loadedLevelName);
		Assert.Equal(3, PlayerPrefs.GetInt("CURRENTLEVEL"));
		BuildSimpleSelect();
		Click(cam, GameObject.FindWithTag("backBtn"));
		Assert.Equal("TitleScreen", NextScene());
		Assert.Empty(Engine.Errors);
	}

	// --- boss intro ---

	[Fact]
	public void BossIntroShowsTheLevelsBossAndPlayLoadsTheLevel() {
		// Level 3 is expected to show BROKEN ICE with the narwhal and its text, and to load
		// BrokenIce once play is pressed.
		GAMESTATE.CURRENTLEVEL = 3;
		Common();
		GameObject screen = Obj("Screen");
		Add<AudioSource>(screen);
		ScreenManager sm = Add<ScreenManager>(screen);
		sm.isNextScreen = true;
		Transform t = screen.transform;
		sm.loadingScreenObj = Obj("loading screen", null, t);
		sm.loadingScreenBG = Anim(Obj("loading bg", null, sm.loadingScreenObj.transform));
		sm.loader = Anim(Obj("loader", null, sm.loadingScreenObj.transform));
		sm.screenBG = Anim(Obj("screen bg", null, t));
		sm.topBar = Anim(Obj("top bar", null, t));
		sm.bottomBar = Anim(Obj("bottom bar", null, t));
		sm.levelText = Anim(Obj("level text", null, t));
		sm.bossObj = Anim(Obj("boss", null, t));
		sm.bossText = Anim(Obj("boss text", null, t));
		sm.nextLevelTxts = new[] { Add<TextMesh>(sm.levelText) };
		GameObject[] bosses = new GameObject[10];
		// Ten boss children start switched off: the first five are the bosses and the next five
		// are their texts. Only level 3's pair should be on after the intro starts.
		for (int i = 0; i < 10; i++) {
			bosses[i] = Obj("boss " + i, null, sm.bossObj.transform);
			bosses[i].SetActive(false);
		}
		sm.icehead = bosses[0]; sm.snowball = bosses[1]; sm.narwhal = bosses[2]; sm.yeti = bosses[3]; sm.wizard = bosses[4];
		sm.iceheadTxt = bosses[5]; sm.snowballTxt = bosses[6]; sm.narwhalTxt = bosses[7]; sm.yetiTxt = bosses[8]; sm.wizardTxt = bosses[9];
		sm.playNextBtn = Anim(Box("play", new Vector3(0, -3, 0), new Vector3(2, 1, 0.1f), "playBtnNext", t));
		GameObject touch = Obj("TouchMgr");
		Add<AudioSource>(touch);
		Add<TouchMgr>(touch).guiOnly = true;
		Load();
		Run(1);
		Assert.Equal("BROKEN ICE", sm.nextLevelTxts[0].text);
		Assert.True(sm.narwhal.active && sm.narwhalTxt.active);
		Assert.False(sm.icehead.active || sm.yeti.active);
		Assert.Same(bgm.bossMusic, bgm.audio.clip);
		Run(1.5f);
		Click(cam, sm.playNextBtn);
		Assert.Equal("BrokenIce", NextScene());
		Assert.Empty(Engine.Errors);
	}

	// --- saved progress ---

	static Dictionary<FieldInfo, object> Statics() {
		// Snapshots GAMESTATE's own static fields before the first run, so the restart can put
		// them back.
		Dictionary<FieldInfo, object> d = new Dictionary<FieldInfo, object>();
		foreach (FieldInfo f in typeof(GAMESTATE).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			d[f] = f.GetValue(null);
		return d;
	}

	/// <summary>
	/// Builds a scene holding only the game state and runs one frame; the checks expect saved
	/// progress to be read back by then.
	/// </summary>
	GAMESTATE StartRun() {
		GAMESTATE gs = Add<GAMESTATE>(Obj("__GAMESTATE"));
		Load();
		Frames(1);
		return gs;
	}

	[Fact]
	public void ProgressSurvivesARestart() {
		Dictionary<FieldInfo, object> atStart = Statics();
		GAMESTATE gs = StartRun();
		GAMESTATE.SFXVOLUME = 0.3f; GAMESTATE.MUSICVOLUME = 0;
		GAMESTATE.LIVES = 7; GAMESTATE.COINS = 250; GAMESTATE.CONTINUES = 2; GAMESTATE.HEALTH = 40;
		GAMESTATE.PUCANFLY = true; GAMESTATE.PUGOGGLENUM = 4;
		GAMESTATE.LEVEL3ACTIVE = true; GAMESTATE.LEVEL6ACTIVE = true;
		GAMESTATE.LEVEL3HIGHSCORE = 4321; GAMESTATE.LEVEL6TIME = 88.5f; GAMESTATE.LEVEL2STARS = 2;
		gs.savePlayerPrefs();

		// restart: a new engine, the statics as at start, the prefs read back from the same file
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> kv in atStart) kv.Key.SetValue(null, kv.Value);
		PlayerPrefs.path = prefsFile;
		StartRun();
		Assert.Equal(0.3f, GAMESTATE.SFXVOLUME);
		Assert.Equal(0, GAMESTATE.MUSICVOLUME);
		Assert.Equal(7, GAMESTATE.LIVES);
		Assert.Equal(250, GAMESTATE.COINS);
		Assert.Equal(2, GAMESTATE.CONTINUES);
		// Health comes back as 100 rather than the saved 40, and the flags and levels that were
		// never set stay at their defaults.
		Assert.Equal(100, GAMESTATE.HEALTH);
		Assert.True(GAMESTATE.PUCANFLY && !GAMESTATE.PUISATOMIC);
		Assert.Equal(4, GAMESTATE.PUGOGGLENUM);
		Assert.True(GAMESTATE.LEVEL1ACTIVE && GAMESTATE.LEVEL3ACTIVE && GAMESTATE.LEVEL6ACTIVE && !GAMESTATE.LEVEL2ACTIVE);
		Assert.Equal(4321, GAMESTATE.LEVEL3HIGHSCORE);
		Assert.Equal(88.5f, GAMESTATE.LEVEL6TIME);
		Assert.Equal(2, GAMESTATE.LEVEL2STARS);
		// After the second start, GAMESTATE.PLAYNUM is 1 while the prefs hold 2.
		Assert.Equal(1, GAMESTATE.PLAYNUM);
		Assert.Equal(2, PlayerPrefs.GetInt("PLAYNUM"));
	}
}
