// Stand-in for the game engine (not the engine): looks, animation and sound. Nothing is drawn and
// no sound is made; a clip or an animation is a blank placeholder with a length.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Texture2D : Object { }

	public class Material : Object {
		public Color color = Color.white;
		public Vector2 mainTextureOffset;
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();

		public Material() { }
		public Material(Material source) {
			name = source.name; color = source.color; mainTextureOffset = source.mainTextureOffset;
			floats = new Dictionary<string, float>(source.floats);
			offsets = new Dictionary<string, Vector2>(source.offsets);
		}

		public void SetFloat(string propertyName, float value) { floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return floats.TryGetValue(propertyName, out v) ? v : 0; }
		public void SetTextureOffset(string propertyName, Vector2 offset) {
			offsets[propertyName] = offset;
			if (propertyName == "_MainTex") mainTextureOffset = offset;
		}
	}

	/// <summary>Holds its own Material instances (one by default).</summary>
	public class Renderer : Component {
		public bool enabled = true;
		Material[] mats = { new Material() };

		/// <summary>
		/// This returns the stored material itself, while in Unity the first read of material gives
		/// the renderer its own copy of a shared material.
		/// </summary>
		public Material material { get { return mats.Length > 0 ? mats[0] : null; } set { mats = new[] { value }; } }
		public Material[] materials { get { return mats; } set { mats = value; } }

		internal override void OnCloned() { mats = mats.Select(m => m == null ? null : new Material(m)).ToArray(); }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public sealed class TextMesh : Component {
		public string text = "";
	}

	public sealed class Light : Behaviour { }
	public sealed class Projector : Behaviour { }

	public struct Particle {
		public Vector3 position;
		public Color color;
		public float energy;
	}

	public sealed class ParticleEmitter : Component {
		public bool emit = true;
		public Particle[] particles = new Particle[0];

		public void Emit() { Emit(1); }
		public void Emit(int count) {
			List<Particle> list = particles.ToList();
			for (int i = 0; i < count; i++) list.Add(new Particle { position = transform.position, color = Color.white, energy = 1 });
			particles = list.ToArray();
		}
	}

	public sealed class AudioClip : Object {
		public float length = 1;
	}

	public static class AudioListener {
		public static float volume = 1;
	}

	public sealed class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1;
		public float pitch = 1;
		public bool loop;
		bool playing;
		float startedAt;
		/// <summary>The clips played, in order (there is no sound).</summary>
		public readonly List<AudioClip> played = new List<AudioClip>();

		public bool isPlaying {
			// Playback ends here by game time measured against clip.length, with pitch ignored,
			// while in Unity a pitch other than 1 changes how long a clip plays.
			get { return playing && (loop || clip == null || Time.time - startedAt < clip.length); }
		}

		public void Play() { playing = true; startedAt = Time.time; played.Add(clip); }
		/// <summary>
		/// This is the same as Stop here, while Unity's Pause keeps the play position so that
		/// UnPause can resume from it.
		/// </summary>
		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 5 }

	public sealed class AnimationClip : Object {
		public float length = 1;
	}

	public sealed class AnimationState {
		public string name;
		public float speed = 1;
		public float time;
		public float length = 1;
		public float weight = 1;
		public bool enabled;
		public WrapMode wrapMode;
	}

	/// <summary>States are made on first use with a length of one second.</summary>
	public sealed class Animation : Behaviour {
		public AnimationClip clip = new AnimationClip();
		public WrapMode wrapMode;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<string> queue = new List<string>();

		public AnimationState this[string name] {
			get {
				AnimationState s;
				// An unknown name makes a new state here, while Unity returns null for a name the
				// Animation does not hold.
				if (!states.TryGetValue(name, out s)) {
					s = new AnimationState { name = name, length = clip != null && clip.name == name ? clip.length : 1 };
					states[name] = s;
				}
				return s;
			}
		}

		public bool isPlaying { get { return states.Values.Any(s => s.enabled); } }

		public bool Play() { return Play(clip != null ? clip.name ?? "" : ""); }
		/// <summary>
		/// This always returns true, while Unity returns false when no state has that name.
		/// </summary>
		public bool Play(string name) {
			foreach (AnimationState s in states.Values) if (s.name != name) s.enabled = false;
			AnimationState st = this[name];
			if (!st.enabled && (st.speed >= 0 ? st.time >= st.length : st.time <= 0)) st.time = st.speed >= 0 ? 0 : st.length;
			st.enabled = true;
			st.wrapMode = wrapMode;
			return true;
		}

		public void PlayQueued(string name) { PlayQueued(name, QueueMode.CompleteOthers); }
		public void PlayQueued(string name, QueueMode mode) {
			if (mode == QueueMode.PlayNow || !isPlaying) Play(name);
			else queue.Add(name);
		}

		public void Stop() { foreach (AnimationState s in states.Values) { s.enabled = false; s.time = 0; } queue.Clear(); }
		public void Rewind() { foreach (AnimationState s in states.Values) s.time = 0; }

		internal override void OnCloned() {
			states = states.Values.ToDictionary(s => s.name, s => new AnimationState {
				name = s.name, speed = s.speed, time = s.time, length = s.length, weight = s.weight, enabled = s.enabled, wrapMode = s.wrapMode });
			queue = new List<string>(queue);
		}

		void Step(float dt) {
			foreach (AnimationState s in states.Values.Where(s => s.enabled).ToList()) {
				s.time += dt * s.speed;
				bool ended = s.speed >= 0 ? s.time >= s.length : s.time <= 0;
				if (!ended) continue;
				if (s.wrapMode == WrapMode.Loop) s.time = s.speed >= 0 ? s.time - s.length : s.time + s.length;
				else if (s.wrapMode == WrapMode.ClampForever) s.time = s.speed >= 0 ? s.length : 0;
				else {
					s.enabled = false;
					s.time = s.speed >= 0 ? 0 : s.length;
				}
			}
			if (queue.Count > 0 && !isPlaying) { string next = queue[0]; queue.RemoveAt(0); Play(next); }
		}

		internal static void StepAll(float dt) {
			foreach (GameObject go in Engine.ActiveObjects())
				foreach (Component c in go.components.ToList())
					if (c is Animation && ((Animation)c).enabled) ((Animation)c).Step(dt);
		}
	}
}
