using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The host's part for a test: a fresh engine, the game's static fields as at start, saved
/// progress in the test's own file, and scenes built in code as a scene load builds them.
/// </summary>
public abstract class GameTest : IDisposable {
	static readonly Dictionary<FieldInfo, object> startValues = new Dictionary<FieldInfo, object>();
	readonly List<GameObject> scene = new List<GameObject>();
	protected readonly string prefsFile = Path.Combine(Path.GetTempPath(), "frog-test-" + Guid.NewGuid().ToString("N") + ".txt");

	static GameTest() {
		foreach (Type t in typeof(GAMESTATE).Assembly.GetTypes()) {
			if (t.ContainsGenericParameters) continue;
			RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) startValues[f] = f.GetValue(null);
		}
	}

	protected GameTest() {
		Engine.Reset();
		foreach (KeyValuePair<FieldInfo, object> kv in startValues) kv.Key.SetValue(null, kv.Value);
		PlayerPrefs.path = prefsFile;
		Screen.width = 960;
		Screen.height = 640;
	}

	public void Dispose() {
		Engine.Reset();
		if (File.Exists(prefsFile)) File.Delete(prefsFile);
	}

	protected static T Add<T>(GameObject go) where T : Component {
		return (T)go.AddComponent(typeof(T));
	}

	/// <summary>A scene object, switched on with the rest by Load.</summary>
	protected GameObject Obj(string name, string tag = null, Transform parent = null) {
		GameObject go = new GameObject(name);
		if (tag != null) go.tag = tag;
		if (parent != null) go.transform.parent = parent;
		else { go.SetActive(false); scene.Add(go); }
		return go;
	}

	/// <summary>Switches the built objects on, as the engine does when a scene has loaded.</summary>
	protected void Load() {
		foreach (GameObject go in scene) go.SetActive(true);
		scene.Clear();
	}

	protected static void Frames(int n = 1) {
		for (int i = 0; i < n; i++) Engine.Frame();
	}

	protected static void Run(float seconds) {
		Engine.Run(seconds);
	}

	/// <summary>Presses and releases the mouse where the camera shows the object.</summary>
	protected static void Click(Camera cam, GameObject target) {
		Vector3 v = cam.WorldToViewportPoint(target.transform.position);
		Input.mousePosition = new Vector3(v.x * Screen.width, v.y * Screen.height, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame();
		Input.SetMouseButton(0, false);
		Engine.Frame();
	}

	/// <summary>The tally screen's script with its texts and awards, on its own or under a screen.</summary>
	protected TallyScreen Tally(Transform parent) {
		GameObject go = parent == null ? Obj("tally") : Obj("tally script", null, parent);
		Add<AudioSource>(go);
		TallyScreen t = Add<TallyScreen>(go);
		TextMesh[] txt = new TextMesh[6];
		for (int i = 0; i < 6; i++) txt[i] = Add<TextMesh>(Obj("txt" + i, null, go.transform));
		t.scoreTxt = txt[0]; t.timeTxt = txt[1]; t.bossBonusTxt = txt[2];
		t.healthBonusTxt = txt[3]; t.highScoreTxt = txt[4]; t.bestTimeTxt = txt[5];
		t.awardScore = Obj("award score", null, go.transform);
		t.awardTime = Obj("award time", null, go.transform);
		return t;
	}

	/// <summary>A box collider of the given size at a position.</summary>
	protected GameObject Box(string name, Vector3 position, Vector3 size, string tag = null, Transform parent = null) {
		GameObject go = Obj(name, tag, parent);
		go.transform.position = position;
		go.transform.localScale = size;
		Add<Collider>(go);
		return go;
	}

	/// <summary>The scene that the game loads next, after running until it asks for one.</summary>
	protected static string NextScene(float seconds = 5) {
		string loaded = null;
		Engine.LevelLoaded = name => loaded = name;
		for (float t = 0; t < seconds && loaded == null; t += 1f / 60f) Engine.Frame();
		Engine.LevelLoaded = null;
		return loaded;
	}
}
