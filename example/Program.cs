// The start: does the engine's part for the title screen. It builds the scene's objects as the
// scene holds them, runs frames, clicks New Game through Input and prints what the game did.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Program {

	/// <summary>
	/// Adds the component by its type and casts the result back, so each call below gets the typed
	/// component in one step.
	/// </summary>
	static T Add<T>(GameObject go) where T : Component {
		return (T)go.AddComponent(typeof(T));
	}

	/// <summary>
	/// Each button is parented under the title screen's GUI object and given a Collider, so
	/// switching that GUI object on or off switches every button with it.
	/// </summary>
	static GameObject Button(string name, Vector3 position, Transform parent) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		go.transform.localScale = new Vector3(2, 0.5f, 0.1f);
		Add<Collider>(go);
		return go;
	}

	public static void Main() {
		// The platform is set before any object is switched on, so a component that reads it in
		// Awake or Start already sees the iPhone value.
		Application.platform = RuntimePlatform.IPhonePlayer;
		// The handler only prints the name. A scene that LoadLevel asks for is therefore named
		// here, but none of its objects are built.
		Engine.LevelLoaded = name => Console.WriteLine("Loaded scene: " + name);

		// the scene's objects are built switched off, then switched on together, as a scene load does
		List<GameObject> scene = new List<GameObject>();
		// Because each root starts switched off, the clips, cameras and buttons assigned below are
		// all in place before any Awake or OnEnable can read them.
		Func<string, GameObject> root = name => { GameObject go = new GameObject(name); go.SetActive(false); scene.Add(go); return go; };

		GameObject state = root("__GAMESTATE");
		Add<GAMESTATE>(state);
		Add<DoNotDestroy>(state);

		GameObject music = root("bgMusic");
		Add<AudioSource>(music);
		bgMusic bgm = Add<bgMusic>(music);
		bgm.titleMusic = new AudioClip { name = "title music", length = 60 };

		GameObject mainCamera = root("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.transform.position = new Vector3(0, 5, -20);
		Add<Camera>(mainCamera);

		GameObject gui = root("GUI_Title_Screen");
		Add<AudioSource>(gui);
		GUI_Title_Screen title = Add<GUI_Title_Screen>(gui);
		title.buttonClick = new AudioClip { name = "click", length = 0.2f };

		GameObject guiCamera = root("GUI Camera");
		guiCamera.transform.position = new Vector3(0, 100, -10);
		Camera cam = Add<Camera>(guiCamera);
		cam.orthographic = true;
		title.theCamera = cam;

		Vector3 center = new Vector3(0, 100, 0);
		GameObject newGame = Button("titleScreen:btn-newGame", center, gui.transform);
		Add<clickableBtn>(newGame);
		title.newGameBtn = newGame;
		GameObject training = Button("titleScreen:btn-training", center + new Vector3(0, -1, 0), gui.transform);
		Add<clickableBtn>(training);
		title.trainingBtn = training;
		Add<SoundToggleBtns>(Button("titleScreen:btn-sound", center + new Vector3(-4, -3, 0), gui.transform)).ToggleType = MyEnum.Sound;
		Add<SoundToggleBtns>(Button("titleScreen:btn-music", center + new Vector3(4, -3, 0), gui.transform)).ToggleType = MyEnum.Music;

		GameObject alert = root("Alert");
		Add<AudioSource>(alert);
		AlertController alertController = Add<AlertController>(alert);
		// The alert box is made as a child of Alert rather than as a root, so the activation loop
		// reaches it through its parent.
		alertController.alertBox = new GameObject("alert box");
		alertController.alertBox.transform.parent = alert.transform;
		alertController.alertTxt = Add<TextMesh>(alertController.alertBox);

		foreach (GameObject go in scene) go.SetActive(true);
		// The play number is printed after activation because GAMESTATE.Awake has by then read the
		// stored count.
		Console.WriteLine("Title screen built; play number " + GAMESTATE.PLAYNUM + ", lives " + GAMESTATE.LIVES);
		// Half a second at the default 1/60 step is about 30 frames, which is long enough for
		// every Start to run.
		Engine.Run(0.5f);
		Console.WriteLine("Training button shown: " + training.active);

		// click New Game where the GUI camera shows it
		Vector3 viewport = cam.WorldToViewportPoint(newGame.transform.position);
		// A viewport point runs from 0 to 1 across the camera's view, so scaling it by the screen
		// size gives a pixel position. The button lies straight ahead of the GUI camera, so the
		// click lands at about the middle of the screen.
		Input.mousePosition = new Vector3(viewport.x * Screen.width, viewport.y * Screen.height, 0);
		Console.WriteLine("Clicking New Game at " + Input.mousePosition);
		// The button is held down for one frame and then released.
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		// The loop stops as soon as a load changes the scene name, or after at most 120 frames,
		// which is two seconds at 60 frames a second.
		string before = Application.loadedLevelName;
		for (int i = 0; i < 120 && Application.loadedLevelName == before; i++) Engine.Frame();

		Console.WriteLine("New Game loaded: " + Application.loadedLevelName);
		// The stored PLAYNUM reads one more than GAMESTATE.PLAYNUM, because Awake stores the count
		// with this play included.
		Console.WriteLine("Saved: LIVES " + PlayerPrefs.GetFloat("LIVES") + ", CURRENTLEVEL " + PlayerPrefs.GetInt("CURRENTLEVEL")
			+ ", plays " + PlayerPrefs.GetInt("PLAYNUM") + " (in " + PlayerPrefs.path + ")");
		Console.WriteLine("Music playing: " + (bgm.audio.clip != null ? bgm.audio.clip.name : "none"));
	}
}
