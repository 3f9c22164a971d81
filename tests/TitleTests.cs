/*
 * Builds the promo screen and the title screen in code and checks where they lead: first and later
 * plays, the New Game and Training buttons, the sound and music toggles, the two link buttons and
 * when the rating alert shows. BuildTitle makes one title scene per test. The PlayerPrefs keys
 * that decide what it shows are set before BuildTitle is called. Clicks go through the title's own
 * orthographic camera, and NextScene gives the scene asked for.
 */
using UnityEngine;
using Xunit;

public class TitleTests : GameTest {
	GUI_Title_Screen title;
	Camera cam;
	GameObject newGame, training, sound, music;
	bgMusic bgm;
	AlertController alert;

	void BuildTitle() {
		Add<GAMESTATE>(Obj("__GAMESTATE"));
		GameObject musicObj = Obj("bgMusic");
		Add<AudioSource>(musicObj);
		bgm = Add<bgMusic>(musicObj);
		bgm.titleMusic = new AudioClip();
		Add<Camera>(Obj("Main Camera", "MainCamera"));
		GameObject gui = Obj("GUI_Title_Screen");
		Add<AudioSource>(gui);
		title = Add<GUI_Title_Screen>(gui);
		GameObject camObj = Obj("GUI Camera");
		camObj.transform.position = new Vector3(0, 0, -10);
		// The GUI camera sits at the origin looking along z, so buttons placed at small x and y in
		// front of it can be clicked.
		cam = Add<Camera>(camObj);
		cam.orthographic = true;
		title.theCamera = cam;
		newGame = Button("titleScreen:btn-newGame", 0, 2, gui);
		Add<clickableBtn>(newGame);
		title.newGameBtn = newGame;
		training = Button("titleScreen:btn-training", 0, 1, gui);
		Add<clickableBtn>(training);
		title.trainingBtn = training;
		sound = Button("titleScreen:btn-sound", -4, -3, gui);
		Add<SoundToggleBtns>(sound).ToggleType = MyEnum.Sound;
		music = Button("titleScreen:btn-music", 4, -3, gui);
		Add<SoundToggleBtns>(music).ToggleType = MyEnum.Music;
		Button("titleScreen:btn-facebook", -4, -1, gui);
		Button("titleScreen:btn-twitter", 4, -1, gui);
		GameObject alertObj = Obj("Alert");
		Add<AudioSource>(alertObj);
		alert = Add<AlertController>(alertObj);
		alert.alertBox = Obj("alert box", null, alertObj.transform);
		alert.alertTxt = Add<TextMesh>(alert.alertBox);
		Load();
		Frames(2);
	}

	GameObject Button(string name, float x, float y, GameObject gui) {
		// Takes x as well as y and a parent, so buttons can spread across the title; all are 2 by
		// 0.5.
		return Box(name, new Vector3(x, y, 0), new Vector3(2, 0.5f, 0.1f), null, gui.transform);
	}

	[Fact]
	public void PromoFadesTheLogoAndLeavesForTheTitle() {
		GameObject promo = Obj("Promo");
		PromoScreen p = Add<PromoScreen>(promo);
		p.spinFallLogo = Obj("logo", null, promo.transform);
		Material logo = Add<MeshRenderer>(p.spinFallLogo).materials[0];
		GameObject splash = Obj("splash");
		Add<Splash>(splash);
		Load();
		Run(1.2f);
		// After 1.2 s the splash has been destroyed, which Unity's overloaded == reports as null,
		// and the logo has faded nearly out.
		Assert.True(splash == null);
		Assert.Equal("TitleScreen", NextScene());
		Assert.True(logo.color.a < 0.1f);
	}

	[Fact]
	public void FirstPlayHidesTrainingAndNewGameLoadsTheTutorial() {
		GAMESTATE.LIVES = 1;
		BuildTitle();
		Assert.Equal(3, GAMESTATE.LIVES);
		Assert.Equal(3, PlayerPrefs.GetFloat("LIVES"));
		// With no PLAYNUM saved, the training button is hidden and New Game goes to the first
		// tutorial.
		Assert.False(training.active);
		Click(cam, newGame);
		Assert.Equal("Tutorial0", NextScene());
	}

	[Fact]
	public void LaterPlayTogglesSoundOpensLinksAndNewGameLoadsTheBossIntro() {
		PlayerPrefs.SetInt("PLAYNUM", 3);
		PlayerPrefs.SetInt("CURRENTLEVEL", 2);
		BuildTitle();
		Assert.Equal(0, GAMESTATE.CURRENTLEVEL);
		// The default of 9 tells a stored 0 apart from a missing key, so this shows CURRENTLEVEL
		// was written back as 0.
		Assert.Equal(0, PlayerPrefs.GetInt("CURRENTLEVEL", 9));
		Assert.True(training.active);
		Assert.Same(bgm.titleMusic, bgm.audio.clip);
		// Sound is clicked once to turn it off; music is clicked twice to show it toggles back on.
		Click(cam, sound);
		Click(cam, music);
		Assert.Equal(0, GAMESTATE.SFXVOLUME);
		Assert.Equal(0, GAMESTATE.MUSICVOLUME);
		Click(cam, music);
		Assert.Equal(1, GAMESTATE.MUSICVOLUME);
		Click(cam, GameObject.Find("titleScreen:btn-facebook"));
		Click(cam, GameObject.Find("titleScreen:btn-twitter"));
		// One click on each link button opens two pages, the second from the twitter button.
		Assert.Equal(2, Application.openedURLs.Count);
		Assert.Contains("twitter.com", Application.openedURLs[1]);
		Click(cam, newGame);
		// On later plays New Game skips the tutorial and goes to NextLevel.
		Assert.Equal("NextLevel", NextScene());
	}

	[Fact]
	public void TrainingLoadsTheTutorial() {
		PlayerPrefs.SetInt("PLAYNUM", 1);
		BuildTitle();
		Click(cam, training);
		Assert.Equal("Tutorial0", NextScene());
	}

	// The rating prompt comes on every fifth play (not the first), until rated, on iPhone only.
	[Theory]
	[InlineData(5, false, RuntimePlatform.IPhonePlayer, true)]
	[InlineData(10, false, RuntimePlatform.IPhonePlayer, true)]
	[InlineData(0, false, RuntimePlatform.IPhonePlayer, false)]
	[InlineData(4, false, RuntimePlatform.IPhonePlayer, false)]
	[InlineData(5, true, RuntimePlatform.IPhonePlayer, false)]
	[InlineData(5, false, RuntimePlatform.Android, false)]
	public void RatingPromptOnEveryFifthPlayOnIPhone(int plays, bool rated, RuntimePlatform platform, bool asks) {
		// Worked cases: 5 and 10 plays ask; 0 or 4 plays, an earlier rating, or Android do not.
		PlayerPrefs.SetInt("PLAYNUM", plays);
		PlayerPrefs.SetInt("HASRATED", rated ? 1 : 0);
		Application.platform = platform;
		BuildTitle();
		Assert.Equal(asks, alert.alertBox.active);
		Assert.Equal(asks, alert.alertTxt.text.Contains("rate"));
		Assert.Empty(Engine.Errors);
	}
}
