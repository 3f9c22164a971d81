// Stand-in for the game engine (not the engine): objects, game objects and components, with the
// engine's "fake null" for destroyed objects, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName;

		public string name {
			get { return this is Component ? ((Component)this).gameObject.name : objectName; }
			set { if (this is Component) ((Component)this).gameObject.name = value; else objectName = value; }
		}

		internal static bool Alive(Object o) { return (object)o != null && !o.destroyed; }

		public static implicit operator bool(Object o) { return Alive(o); }
		public static bool operator ==(Object a, Object b) {
			bool aa = Alive(a), ba = Alive(b);
			if (!aa || !ba) return !aa && !ba;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && !Alive(this); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// This uses the short type name, as "Player (Transform)", while Unity writes the full
		/// name, as "Player (UnityEngine.Transform)".
		/// </summary>
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.ScheduleDestroy(obj, t); }

		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)obj).gameObject : null);
			// This marks the root of whatever object is passed, while Unity keeps only root
			// objects or components on them, and for a child it warns and keeps nothing.
			if (Alive(go)) go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Engine.Clone(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.ActiveObjects()) {
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (type.IsInstanceOfType(c) && Alive(c)) found.Add(c);
			}
			Object[] result = (Object[])Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) result[i] = found[i];
			return result;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool keptOnLoad;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.go = this;
			components.Add(transform);
			Engine.objects.Add(this);
			Engine.Activate(this);
		}

		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy {
			get { return !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		// The old engine's flag: reads whether the object is active in the scene, writes like SetActive.
		public bool active {
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value) {
			if (destroyed || activeSelf == value) return;
			List<GameObject> wasActive = Engine.Subtree(this).Where(g => g.activeInHierarchy).ToList();
			activeSelf = value;
			Engine.ActivationChanged(this, wasActive);
		}

		public void SetActiveRecursively(bool value) {
			if (destroyed) return;
			List<GameObject> tree = Engine.Subtree(this);
			List<GameObject> wasActive = tree.Where(g => g.activeInHierarchy).ToList();
			foreach (GameObject g in tree) g.activeSelf = value;
			Engine.ActivationChanged(this, wasActive);
		}

		public Component AddComponent(Type type) {
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (type.IsInstanceOfType(c) && Alive(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(string type) {
			foreach (Component c in components)
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					if (t.Name == type && Alive(c)) return c;
			return null;
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public void SendMessage(string methodName) { SendMessage(methodName, null, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true); }
		void SendMessage(string methodName, object value, bool hasValue) {
			// This logs a plain message, while under Unity's default RequireReceiver option a
			// missing receiver is logged as an error.
			if (!Engine.SendToObject(this, methodName, value, hasValue))
				Debug.Log("SendMessage " + methodName + " has no receiver on " + name + "!");
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string first = name.TrimStart('/').Split('/')[0];
				foreach (GameObject go in Engine.ActiveObjects()) {
					if (go.transform.parent != null || go.name != first) continue;
					Transform t = first == name.TrimStart('/') ? go.transform : go.transform.Find(name.TrimStart('/').Substring(first.Length + 1));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.ActiveObjects().FirstOrDefault(go => go.tag == tag);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.ActiveObjects().Where(go => go.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }

		public AudioSource audio { get { return go.audio; } }
		public Animation animation { get { return go.animation; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.camera; } }
		public ParticleEmitter particleEmitter { get { return go.particleEmitter; } }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }

		// Called on the copy after Instantiate has copied the fields.
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component {
		internal bool isEnabled = true;
		public bool enabled {
			get { return isEnabled; }
			set {
				if (isEnabled == value) return;
				isEnabled = value;
				if (go != null && go.activeInHierarchy && this is MonoBehaviour && ((MonoBehaviour)this).awoken)
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
		public void CancelInvoke() { Engine.invokes.RemoveAll(i => i.target == this); }
		public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.target == this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }
	}

	public sealed class Coroutine {
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal float resumeAt;
		internal int resumeFrame;
		internal Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; stack.Push(routine); }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
