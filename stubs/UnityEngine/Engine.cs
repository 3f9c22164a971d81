// Stand-in for the game engine (not the engine): the frame loop that a host (the example or a
// test) drives one frame at a time, in the engine's order, and the scene loading it is told of.
// Nothing is drawn and no sound is made.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();
		static float fixedTimeLeft;
		internal static string pendingLevel;

		/// <summary>Told the name of each scene that Application.LoadLevel loads, so that the host builds it.</summary>
		public static Action<string> LevelLoaded;

		/// <summary>Exceptions thrown by the game's code; the engine logs them and goes on.</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		/// <summary>Removes every object and restarts time, input and the loaded level.</summary>
		public static void Reset() {
			foreach (GameObject go in objects.ToList()) Kill(go);
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); Errors.Clear();
			pendingLevel = null; fixedTimeLeft = 0;
			Time.Reset(); Input.Reset(); Application.Reset(); Physics.Reset();
		}

		/// <summary>Runs one frame of dt seconds (before time scale).</summary>
		public static void Frame(float dt = 1f / 60f) {
			Input.BeginFrame();
			Time.BeginFrame(dt);
			RunStarts();
			fixedTimeLeft += Time.deltaTime;
			float frameDelta = Time.deltaTime;
			while (fixedTimeLeft >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0) {
				fixedTimeLeft -= Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				ForEachEnabled("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.deltaTime = frameDelta;
			}
			ForEachEnabled("Update");
			RunCoroutines();
			RunInvokes();
			Animation.StepAll(Time.deltaTime);
			ForEachEnabled("LateUpdate");
			RunDestroys();
			Input.EndFrame();
			if (pendingLevel != null) LoadPendingLevel();
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds, float dt = 1f / 60f) {
			for (float t = 0; t < seconds; t += dt) Frame(dt);
		}

		internal static IEnumerable<GameObject> ActiveObjects() {
			return objects.ToList().Where(go => go.activeInHierarchy);
		}

		internal static List<GameObject> Subtree(GameObject root) {
			List<GameObject> list = new List<GameObject> { root };
			for (int i = 0; i < list.Count; i++)
				foreach (Transform c in list[i].transform.children) list.Add(c.gameObject);
			return list;
		}

		// --- lifetime -------------------------------------------------------------------------------

		internal static void Activate(GameObject go) {
			if (!go.activeInHierarchy) return;
			foreach (GameObject g in Subtree(go).Where(g => g.activeInHierarchy).ToList()) Wake(g);
		}

		static void Wake(GameObject go) {
			foreach (Component c in go.components.ToList()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || c.destroyed || !go.activeInHierarchy) continue;
				if (!b.awoken) { b.awoken = true; Call(c, "Awake"); }
				if (b.enabled && go.activeInHierarchy) Call(c, "OnEnable");
			}
		}

		internal static void ActivationChanged(GameObject root, List<GameObject> wasActive) {
			foreach (GameObject g in Subtree(root)) {
				bool now = g.activeInHierarchy, before = wasActive.Contains(g);
				if (now && !before) Wake(g);
				else if (!now && before) {
					foreach (Component c in g.components.ToList())
						if (c is MonoBehaviour && ((Behaviour)c).enabled) Call(c, "OnDisable");
					coroutines.RemoveAll(co => co.owner.go == g);
				}
			}
		}

		internal static void ComponentAdded(Component c) {
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null || !c.go.activeInHierarchy) return;
			b.awoken = true;
			Call(c, "Awake");
			if (b.enabled) Call(c, "OnEnable");
		}

		internal static void ScheduleDestroy(Object obj, float t) {
			destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}

		/// <summary>
		/// Destroyed objects and components get OnDisable only; no OnDestroy is sent, unlike Unity,
		/// which sends it.
		/// </summary>
		static void RunDestroys() {
			foreach (KeyValuePair<Object, float> d in destroys.ToList()) {
				if (d.Value > Time.time) continue;
				destroys.Remove(d);
				if (!Object.Alive(d.Key)) continue;
				if (d.Key is GameObject) Kill((GameObject)d.Key);
				else if (d.Key is Component) {
					Component c = (Component)d.Key;
					if (c is MonoBehaviour && c.go.activeInHierarchy && ((Behaviour)c).enabled) Call(c, "OnDisable");
					c.destroyed = true;
					c.go.components.Remove(c);
					coroutines.RemoveAll(co => co.owner == c);
				}
			}
		}

		static void Kill(GameObject go) {
			if (go.destroyed) return;
			List<GameObject> tree = Subtree(go);
			foreach (GameObject g in tree)
				if (g.activeInHierarchy)
					foreach (Component c in g.components.ToList())
						if (c is MonoBehaviour && ((Behaviour)c).enabled) Call(c, "OnDisable");
			if (go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			foreach (GameObject g in tree) {
				g.destroyed = true;
				foreach (Component c in g.components) c.destroyed = true;
				objects.Remove(g);
			}
			coroutines.RemoveAll(co => co.owner.go.destroyed);
			invokes.RemoveAll(i => i.target.go.destroyed);
		}

		static void LoadPendingLevel() {
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToList())
				if (go.transform.parentT == null && !go.keptOnLoad) Kill(go);
			Application.SetLoaded(level);
			Time.timeSinceLevelLoad = 0;
			// Only the host hears of the new level; no OnLevelWasLoaded message is sent, unlike
			// Unity.
			if (LevelLoaded != null) LevelLoaded(level);
		}

		// --- instantiate -------------------------------------------------------------------------------

		internal static Object Clone(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).go;
			List<GameObject> tree = Subtree(source);
			Dictionary<object, object> map = new Dictionary<object, object>();
			List<GameObject> copies = new List<GameObject>();
			foreach (GameObject g in tree) {
				GameObject c = (GameObject)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(typeof(GameObject));
				typeof(GameObject).GetField("components", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(c, new List<Component>());
				c.name = g == source ? g.name + "(Clone)" : g.name;
				c.tag = g.tag;
				c.activeSelf = g.activeSelf;
				map[g] = c;
				copies.Add(c);
				foreach (Component comp in g.components) {
					Component cc = (Component)System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(comp.GetType());
					cc.go = c;
					c.components.Add(cc);
					map[comp] = cc;
				}
				typeof(GameObject).GetField("transform").SetValue(c, c.components[0]);
			}
			// Every field, private ones too, is copied, with arrays and generic lists rebuilt;
			// Unity's Instantiate copies only serialized fields.
			foreach (KeyValuePair<object, object> pair in map.ToList()) {
				if (!(pair.Key is Component)) continue;
				for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.Name != "go") f.SetValue(pair.Value, Remap(f.GetValue(pair.Key), map));
				if (pair.Value is MonoBehaviour) ((MonoBehaviour)pair.Value).awoken = ((MonoBehaviour)pair.Value).started = false;
				((Component)pair.Value).OnCloned();
			}
			GameObject root = (GameObject)map[source];
			root.transform.parentT = null;
			root.transform.localPosition = position;
			root.transform.localRotation = rotation;
			root.transform.localScale = source.transform.localScale;
			objects.AddRange(copies);
			Activate(root);
			return (Object)map[original];
		}

		static object Remap(object value, Dictionary<object, object> map) {
			if (value == null) return null;
			object mapped;
			if (map.TryGetValue(value, out mapped)) return mapped;
			if (value is Array && !(value is string)) {
				Array a = (Array)((Array)value).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (value is IList && value.GetType().IsGenericType) {
				IList l = (IList)Activator.CreateInstance(value.GetType());
				foreach (object o in (IList)value) l.Add(Remap(o, map));
				return l;
			}
			return value;
		}

		// --- messages ----------------------------------------------------------------------------------

		static MethodInfo[] Methods(Type type, string name) {
			string key = type.FullName + "::" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1));
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		/// <summary>Calls a message method on one component; false when it has none.</summary>
		internal static bool Call(Component c, string name, object value = null, bool hasValue = false) {
			if (!(c is MonoBehaviour)) return false;
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = ms.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? ms[0];
			object[] args = new object[0];
			if (m.GetParameters().Length == 1) {
				Type pt = m.GetParameters()[0].ParameterType;
				object arg = value;
				if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
				else if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
				args = new object[] { arg };
			}
			try {
				object result = m.Invoke(c, args);
				if (result is IEnumerator) StartCoroutine((MonoBehaviour)c, (IEnumerator)result);
			} catch (TargetInvocationException e) {
				Report(e.InnerException);
			}
			return true;
		}

		internal static bool SendToObject(GameObject go, string name, object value, bool hasValue) {
			bool any = false;
			foreach (Component c in go.components.ToList())
				if (!c.destroyed && Call(c, name, value, hasValue)) any = true;
			return any;
		}

		static void Report(Exception e) {
			Errors.Add(e);
			Console.Error.WriteLine("Exception: " + e);
		}

		static IEnumerable<MonoBehaviour> EnabledBehaviours() {
			foreach (GameObject go in objects.ToList())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToList())
						if (c is MonoBehaviour && ((Behaviour)c).enabled && !c.destroyed && go.activeInHierarchy)
							yield return (MonoBehaviour)c;
		}

		static void RunStarts() {
			foreach (MonoBehaviour b in EnabledBehaviours())
				if (!b.started) { b.started = true; Call(b, "Start"); }
		}

		static void ForEachEnabled(string message) {
			foreach (MonoBehaviour b in EnabledBehaviours()) {
				if (!b.started) { b.started = true; Call(b, "Start"); }
				Call(b, message);
			}
		}

		// --- coroutines and invokes ---------------------------------------------------------------------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co) {
			while (true) {
				IEnumerator e = co.stack.Peek();
				bool moved;
				try { moved = e.MoveNext(); } catch (Exception ex) { Report(ex); moved = false; co.stack.Clear(); }
				if (!moved) {
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); return; }
					continue;
				}
				object y = e.Current;
				co.waitFor = null;
				co.resumeAt = 0;
				co.resumeFrame = Time.frameCount + 1;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else if (y is Coroutine) co.waitFor = (Coroutine)y;
				return;
			}
		}

		static void RunCoroutines() {
			foreach (Coroutine co in coroutines.ToList()) {
				if (co.done || !coroutines.Contains(co)) continue;
				if (!Object.Alive(co.owner) || !co.owner.go.activeInHierarchy) { coroutines.Remove(co); continue; }
				if (co.waitFor != null && !co.waitFor.done) continue;
				if (Time.frameCount < co.resumeFrame || Time.time < co.resumeAt) continue;
				Advance(co);
			}
		}

		internal sealed class Invocation {
			internal MonoBehaviour target;
			internal string method;
			internal float time, repeat;
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat) {
			invokes.Add(new Invocation { target = target, method = method, time = Time.time + time, repeat = repeat });
		}

		static void RunInvokes() {
			foreach (Invocation i in invokes.ToList()) {
				if (!invokes.Contains(i) || Time.time < i.time) continue;
				if (!Object.Alive(i.target)) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				Call(i.target, i.method);
			}
		}
	}
}
