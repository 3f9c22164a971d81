// Stand-in for the game engine (not the engine): time, input set by the host, the screen, the
// application with its scene loading, saved preferences and the log.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime;
		public static float time;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1;
		public static int frameCount;
		public static float timeSinceLevelLoad;

		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1; frameCount = 0; timeSinceLevelLoad = 0; fixedDeltaTime = 0.02f; }

		internal static void BeginFrame(float dt) {
			frameCount++;
			deltaTime = dt * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public enum KeyCode { None = 0, Space = 32, B = 98 }

	/// <summary>The host sets the state (mousePosition, SetMouseButton, SetKey, touches) before a frame.</summary>
	public static class Input {
		public static Vector3 mousePosition;
		public static Touch[] touches = new Touch[0];
		static readonly bool[] mouse = new bool[3], mouseBefore = new bool[3];
		static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), keysBefore = new HashSet<KeyCode>();
		static bool[] mouseFrame = new bool[3];
		static HashSet<KeyCode> keysFrame = new HashSet<KeyCode>();

		public static void SetMouseButton(int button, bool down) { mouse[button] = down; }
		public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }

		public static bool GetMouseButtonDown(int button) { return mouseFrame[button] && !mouseBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !mouseFrame[button] && mouseBefore[button]; }
		public static bool GetKeyDown(KeyCode key) { return keysFrame.Contains(key) && !keysBefore.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return !keysFrame.Contains(key) && keysBefore.Contains(key); }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }

		internal static void BeginFrame() {
			mouseFrame = (bool[])mouse.Clone();
			keysFrame = new HashSet<KeyCode>(keys);
		}

		internal static void EndFrame() {
			Array.Copy(mouseFrame, mouseBefore, 3);
			keysBefore.Clear();
			keysBefore.UnionWith(keysFrame);
		}

		internal static void Reset() {
			mousePosition = Vector3.zero;
			touches = new Touch[0];
			Array.Clear(mouse, 0, 3); Array.Clear(mouseBefore, 0, 3); Array.Clear(mouseFrame, 0, 3);
			keys.Clear(); keysBefore.Clear(); keysFrame.Clear();
		}
	}

	public static class Screen {
		/// <summary>
		/// Screen size is fixed at 960 by 640 and can be assigned, unlike Unity, where width and
		/// height are read-only and report the actual display.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
	}

	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static bool isEditor;
		public static string loadedLevelName = "";
		public static int loadedLevel = -1;
		/// <summary>The addresses OpenURL was asked to open (there is no browser).</summary>
		public static readonly List<string> openedURLs = new List<string>();
		static readonly List<string> levels = new List<string>();

		public static void LoadLevel(string name) { Engine.pendingLevel = name; }
		/// <summary>
		/// The index counts level names in the order SetLoaded first saw them, unlike Unity, which
		/// numbers scenes by the build settings; an index not loaded yet throws here.
		/// </summary>
		public static void LoadLevel(int index) { Engine.pendingLevel = levels[index]; }

		public static void OpenURL(string url) {
			openedURLs.Add(url);
			Console.WriteLine("OpenURL: " + url);
		}

		internal static void SetLoaded(string name) {
			if (!levels.Contains(name)) levels.Add(name);
			loadedLevel = levels.IndexOf(name);
			loadedLevelName = name;
		}

		internal static void Reset() {
			loadedLevelName = ""; loadedLevel = -1; openedURLs.Clear();
			platform = RuntimePlatform.LinuxPlayer;
		}
	}

	/// <summary>Values kept by key; Save writes them to a file that a later run reads back.</summary>
	public static class PlayerPrefs {
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "frog-game", "PlayerPrefs.txt");
		static Dictionary<string, object> values;

		/// <summary>Where the values are saved; setting it reads the values kept there.</summary>
		public static string path {
			get { return file; }
			set { file = value; values = null; }
		}

		static Dictionary<string, object> Values {
			get {
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file)) {
						string[] p = line.Split('\t');
						if (p.Length < 3) continue;
						if (p[1] == "i") values[p[0]] = int.Parse(p[2], CultureInfo.InvariantCulture);
						else if (p[1] == "f") values[p[0]] = float.Parse(p[2], CultureInfo.InvariantCulture);
						else values[p[0]] = p[2];
					}
				return values;
			}
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void SetFloat(string key, float value) { Values[key] = value; }

		public static void Save() {
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values) {
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				lines.Add(kv.Key + "\t" + kind + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(file, lines);
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// DrawLine draws nothing here; in Unity it draws the line in the Scene view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	/// <summary>Editor drawing: nothing happens.</summary>
	public static class Gizmos {
		public static Color color;
		public static void DrawIcon(Vector3 center, string name) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
