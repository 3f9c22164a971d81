using UnityEngine;
using Xunit;

public class TitleTests : GameTest {
	GUI_Title_Screen title;
	Camera cam;
	GameObject newGame, training;

	void BuildTitle() {
		Add<GAMESTATE>(Obj("__GAMESTATE"));
		GameObject music = Obj("bgMusic");
		Add<AudioSource>(music);
		Add<bgMusic>(music).titleMusic = new AudioClip();
		Add<Camera>(Obj("Main Camera", "MainCamera"));
		GameObject gui = Obj("GUI_Title_Screen");
		Add<AudioSource>(gui);
		title = Add<GUI_Title_Screen>(gui);
		GameObject camObj = Obj("GUI Camera");
		camObj.transform.position = new Vector3(0, 0, -10);
		cam = Add<Camera>(camObj);
		cam.orthographic = true;
		title.theCamera = cam;
		newGame = Box("titleScreen:btn-newGame", new Vector3(0, 2, 0), new Vector3(2, 0.5f, 0.1f), null, gui.transform);
		Add<clickableBtn>(newGame);
		title.newGameBtn = newGame;
		training = Box("titleScreen:btn-training", new Vector3(0, 1, 0), new Vector3(2, 0.5f, 0.1f), null, gui.transform);
		Add<clickableBtn>(training);
		title.trainingBtn = training;
		GameObject alert = Obj("Alert");
		Add<AudioSource>(alert);
		AlertController a = Add<AlertController>(alert);
		a.alertBox = Obj("alert box", null, alert.transform);
		a.alertTxt = Add<TextMesh>(a.alertBox);
		Load();
		Frames(2);
	}

	[Fact]
	public void FirstPlayHidesTrainingAndNewGameLoadsTheTutorial() {
		GAMESTATE.LIVES = 1;
		BuildTitle();
		Assert.Equal(3, GAMESTATE.LIVES);
		Assert.Equal(3, PlayerPrefs.GetFloat("LIVES"));
		Assert.False(training.active);
		Click(cam, newGame);
		Assert.Equal("Tutorial0", NextScene());
	}
}
