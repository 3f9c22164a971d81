// Stand-in for the game engine (not the engine): cameras, colliders, raycasts, rigid bodies, the
// spring joint and trigger and collision contacts, with plain geometry (boxes and spheres).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public sealed class Camera : Behaviour {
		public float fieldOfView = 60;
		const float nearClipPlane = 0.3f;
		public bool orthographic;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		/// <summary>The enabled camera tagged MainCamera.</summary>
		public static Camera main {
			get {
				GameObject go = Engine.ActiveObjects().FirstOrDefault(g => g.tag == "MainCamera" && g.camera != null && g.camera.enabled);
				return go != null ? go.camera : null;
			}
		}

		float aspect { get { return Screen.width * rect.width / (Screen.height * rect.height); } }

		Vector3 ScreenToViewport(Vector3 p) {
			return new Vector3((p.x / Screen.width - rect.x) / rect.width, (p.y / Screen.height - rect.y) / rect.height, p.z);
		}

		// A point at the given viewport coordinates and depth, in the camera's own frame.
		Vector3 LocalPoint(float vx, float vy, float depth) {
			float nx = vx * 2 - 1, ny = vy * 2 - 1;
			if (orthographic) return new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, depth);
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3(nx * t * aspect * depth, ny * t * depth, depth);
		}

		Vector3 ToWorld(Vector3 local) { return transform.position + transform.rotation * local; }

		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 v = ScreenToViewport(position);
			Vector3 near = ToWorld(LocalPoint(v.x, v.y, nearClipPlane));
			Vector3 far = ToWorld(LocalPoint(v.x, v.y, nearClipPlane + 1));
			return new Ray(near, far - near);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			Vector3 v = ScreenToViewport(position);
			return ToWorld(LocalPoint(v.x, v.y, position.z));
		}

		public Vector3 ViewportToWorldPoint(Vector3 position) { return ToWorld(LocalPoint(position.x, position.y, position.z)); }

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (orthographic)
				return new Vector3((l.x / (orthographicSize * aspect) + 1) / 2, (l.y / orthographicSize + 1) / 2, l.z);
			float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2);
			return new Vector3((l.x / (l.z * t * aspect) + 1) / 2, (l.y / (l.z * t) + 1) / 2, l.z);
		}
	}

	/// <summary>A box of its transform's size (unit box, scaled and turned with the object).</summary>
	public class Collider : Component {
		public bool enabled = true;
		public bool isTrigger;

		internal Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) if (t.gameObject.rigidbody != null) return t.gameObject.rigidbody;
				return null;
			}
		}

		internal virtual bool Raycast(Ray ray, out float distance, out Vector3 normal) {
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
			int axis = 0; float sign = 1;
			distance = 0; normal = Vector3.zero;
			for (int i = 0; i < 3; i++) {
				if (Math.Abs(d[i]) < 1e-9f) { if (o[i] < -0.5f || o[i] > 0.5f) return false; continue; }
				float t1 = (-0.5f - o[i]) / d[i], t2 = (0.5f - o[i]) / d[i];
				float s = -1;
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; s = 1; }
				if (t1 > tmin) { tmin = t1; axis = i; sign = s; }
				if (t2 < tmax) tmax = t2;
			}
			// a ray that starts inside the box does not hit it
			if (tmin > tmax || tmin < 0) return false;
			distance = tmin;
			Vector3 n = Vector3.zero;
			n[axis] = sign;
			Vector3 sc = transform.lossyScale;
			normal = (transform.rotation * new Vector3(n.x / sc.x, n.y / sc.y, n.z / sc.z)).normalized;
			return true;
		}

		// The world box around the collider.
		internal virtual void Bounds(out Vector3 min, out Vector3 max) {
			min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			max = -min;
			for (int i = 0; i < 8; i++) {
				Vector3 c = transform.TransformPoint(new Vector3((i & 1) - 0.5f, ((i >> 1) & 1) - 0.5f, ((i >> 2) & 1) - 0.5f));
				for (int k = 0; k < 3; k++) { min[k] = Math.Min(min[k], c[k]); max[k] = Math.Max(max[k], c[k]); }
			}
		}

		internal virtual bool IsSphere { get { return false; } }
	}

	public sealed class SphereCollider : Collider {
		public float radius = 0.5f;
		public Vector3 center;

		internal Vector3 worldCenter { get { return transform.TransformPoint(center); } }
		internal float worldRadius {
			get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); }
		}

		internal override bool IsSphere { get { return true; } }

		internal override bool Raycast(Ray ray, out float distance, out Vector3 normal) {
			Vector3 m = ray.origin - worldCenter;
			float r = worldRadius, b = Vector3.Dot(m, ray.direction), c = m.sqrMagnitude - r * r;
			distance = 0; normal = Vector3.zero;
			if (c <= 0 || b > 0) return false;
			float disc = b * b - c;
			if (disc < 0) return false;
			distance = -b - (float)Math.Sqrt(disc);
			normal = (ray.GetPoint(distance) - worldCenter).normalized;
			return true;
		}

		internal override void Bounds(out Vector3 min, out Vector3 max) {
			Vector3 r = Vector3.one * worldRadius;
			min = worldCenter - r;
			max = worldCenter + r;
		}
	}

	/// <summary>Moves with SimpleMove; for contacts it is a box of its transform's size.</summary>
	public sealed class CharacterController : Collider {
		public bool SimpleMove(Vector3 speed) {
			// This moves by speed times deltaTime with y dropped and no collision, and it always
			// reports true, while Unity's SimpleMove also applies gravity, is stopped by colliders
			// and returns whether the controller is grounded.
			transform.position += new Vector3(speed.x, 0, speed.z) * Time.deltaTime;
			return true;
		}
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public Vector3 normal;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public class Collision {
		public GameObject gameObject;
		public Collider collider;
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
		public Transform transform { get { return gameObject.transform; } }
	}

	public enum ForceMode { Force, Impulse }

	[Flags]
	public enum RigidbodyConstraints {
		None = 0,
		FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
		FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
	}

	public sealed class Rigidbody : Component {
		public Vector3 velocity;
		Vector3 angularVelocity;
		public float mass = 1;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public RigidbodyConstraints constraints;
		Vector3 force, torque;

		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }

		public void AddForce(Vector3 f) { AddForce(f, ForceMode.Force); }
		public void AddForce(Vector3 f, ForceMode mode) {
			if (mode == ForceMode.Impulse) velocity += f / mass; else force += f;
		}
		public void AddRelativeForce(Vector3 f) { AddForce(transform.TransformDirection(f), ForceMode.Force); }
		public void AddRelativeForce(Vector3 f, ForceMode mode) { AddForce(transform.TransformDirection(f), mode); }
		/// <summary>
		/// Torque is divided by mass here, while Unity turns torque into angular change through the
		/// body's inertia tensor.
		/// </summary>
		public void AddRelativeTorque(Vector3 t, ForceMode mode) {
			if (mode == ForceMode.Impulse) angularVelocity += transform.TransformDirection(t) / mass;
			else torque += transform.TransformDirection(t);
		}
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier) {
			Vector3 d = position - (explosionPosition - Vector3.up * upwardsModifier);
			float dist = d.magnitude;
			if (dist > explosionRadius) return;
			float falloff = explosionRadius > 0 ? 1 - dist / explosionRadius : 1;
			AddForce((dist > 0 ? d / dist : Vector3.up) * explosionForce * falloff);
		}
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }

		internal void Integrate(float dt) {
			if (isKinematic) { force = torque = Vector3.zero; return; }
			if (useGravity) velocity += Physics.gravity * dt;
			velocity += force / mass * dt;
			angularVelocity += torque / mass * dt;
			force = torque = Vector3.zero;
			velocity *= Mathf.Clamp01(1 - drag * dt);
			angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
			if ((constraints & RigidbodyConstraints.FreezePositionX) != 0) velocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionY) != 0) velocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezePositionZ) != 0) velocity.z = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationX) != 0) angularVelocity.x = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationY) != 0) angularVelocity.y = 0;
			if ((constraints & RigidbodyConstraints.FreezeRotationZ) != 0) angularVelocity.z = 0;
			transform.position += velocity * dt;
			float w = angularVelocity.magnitude;
			if (w > 1e-6f) transform.rotation = Quaternion.AngleAxis(w * dt * Mathf.Rad2Deg, angularVelocity / w) * transform.rotation;
		}
	}

	/// <summary>Pulls its connected body toward its own object with force spring × distance.</summary>
	public sealed class SpringJoint : Component {
		public float spring = 10;
		public Rigidbody connectedBody;

		internal void Pull(float dt) {
			if (connectedBody == null || spring == 0) return;
			// Only the connected body is pulled, with a rest length of zero and no damping, while
			// a Unity SpringJoint acts on both bodies and has a damper and distance limits.
			Vector3 f = (transform.position - connectedBody.position) * spring;
			connectedBody.velocity += f / connectedBody.mass * dt;
		}
	}

	public static class Physics {
		internal static Vector3 gravity = new Vector3(0, -9.81f, 0);
		static readonly HashSet<KeyValuePair<Collider, Collider>> ignored = new HashSet<KeyValuePair<Collider, Collider>>();
		static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); gravity = new Vector3(0, -9.81f, 0); }

		public static void IgnoreCollision(Collider a, Collider b) { IgnoreCollision(a, b, true); }
		public static void IgnoreCollision(Collider a, Collider b, bool ignore) {
			if (ignore) { ignored.Add(Pair(a, b)); ignored.Add(Pair(b, a)); }
			else { ignored.Remove(Pair(a, b)); ignored.Remove(Pair(b, a)); }
		}

		static KeyValuePair<Collider, Collider> Pair(Collider a, Collider b) { return new KeyValuePair<Collider, Collider>(a, b); }

		static List<Collider> Colliders() {
			List<Collider> list = new List<Collider>();
			foreach (GameObject go in Engine.ActiveObjects())
				foreach (Component c in go.components)
					if (c is Collider && ((Collider)c).enabled && !c.destroyed) list.Add((Collider)c);
			return list;
		}

		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray.origin, ray.direction, out hit, float.PositiveInfinity); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float distance) { return Raycast(ray.origin, ray.direction, out hit, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float distance) {
			Ray ray = new Ray(origin, direction);
			hit = new RaycastHit();
			bool found = false;
			float best = distance;
			foreach (Collider c in Colliders()) {
				float d; Vector3 n;
				if (c.Raycast(ray, out d, out n) && d <= best) {
					best = d; found = true;
					hit.collider = c; hit.normal = n; hit.point = ray.GetPoint(d);
				}
			}
			return found;
		}

		static bool Overlap(Collider a, Collider b, out Vector3 push) {
			push = Vector3.zero;
			Vector3 amin, amax, bmin, bmax;
			// Boxes are compared here by their world axis-aligned bounds, so a turned box reaches
			// out into its corners, while Unity tests the turned box itself and can find no
			// contact there.
			a.Bounds(out amin, out amax);
			b.Bounds(out bmin, out bmax);
			if (a.IsSphere && b.IsSphere) {
				SphereCollider sa = (SphereCollider)a, sb = (SphereCollider)b;
				Vector3 d = sa.worldCenter - sb.worldCenter;
				float depth = sa.worldRadius + sb.worldRadius - d.magnitude;
				if (depth <= 0) return false;
				push = (d.sqrMagnitude > 0 ? d.normalized : Vector3.up) * depth;
				return true;
			}
			if (a.IsSphere || b.IsSphere) {
				SphereCollider s = (SphereCollider)(a.IsSphere ? a : b);
				Vector3 bmn = a.IsSphere ? bmin : amin, bmx = a.IsSphere ? bmax : amax;
				Vector3 c = s.worldCenter, q = new Vector3(Mathf.Clamp(c.x, bmn.x, bmx.x), Mathf.Clamp(c.y, bmn.y, bmx.y), Mathf.Clamp(c.z, bmn.z, bmx.z));
				if ((c - q).sqrMagnitude > s.worldRadius * s.worldRadius) return false;
			}
			float bestDepth = float.MaxValue;
			for (int k = 0; k < 3; k++) {
				if (amax[k] <= bmin[k] || bmax[k] <= amin[k]) return false;
				float up = bmax[k] - amin[k], down = amax[k] - bmin[k];
				if (Math.Min(up, down) < bestDepth) {
					bestDepth = Math.Min(up, down);
					push = Vector3.zero;
					push[k] = up < down ? up : -down;
				}
			}
			return true;
		}

		internal static void Step(float dt) {
			foreach (GameObject go in Engine.ActiveObjects().ToList()) {
				foreach (Component c in go.components.ToList()) if (c is SpringJoint) ((SpringJoint)c).Pull(dt);
			}
			foreach (GameObject go in Engine.ActiveObjects().ToList())
				if (go.rigidbody != null) go.rigidbody.Integrate(dt);

			List<Collider> cs = Colliders();
			HashSet<KeyValuePair<Collider, Collider>> now = new HashSet<KeyValuePair<Collider, Collider>>();
			List<KeyValuePair<Collider, Collider>> entered = new List<KeyValuePair<Collider, Collider>>();
			for (int i = 0; i < cs.Count; i++)
				for (int j = i + 1; j < cs.Count; j++) {
					Collider a = cs[i], b = cs[j];
					Rigidbody ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// A CharacterController counts as a body here, so it gets OnCollisionEnter and
					// OnCollisionExit, while in Unity a controller reports solid hits through
					// OnControllerColliderHit instead.
					bool bodyA = ra != null || a is CharacterController, bodyB = rb != null || b is CharacterController;
					if (!bodyA && !bodyB || ra != null && ra == rb || ignored.Contains(Pair(a, b))) continue;
					Vector3 push;
					if (!Overlap(a, b, out push)) continue;
					KeyValuePair<Collider, Collider> p = Pair(a, b);
					now.Add(p);
					if (!touching.Contains(p)) entered.Add(p);
					// Two kinematic bodies, or a kinematic body and a static collider, still get
					// collision messages here, while Unity sends collision messages only when a
					// non-kinematic Rigidbody takes part.
					if (a.isTrigger || b.isTrigger) continue;
					// a moving body is pushed out of what it hits and stops going into it
					if (ra != null && !ra.isKinematic && (rb == null || rb.isKinematic)) Separate(ra, push);
					else if (rb != null && !rb.isKinematic && (ra == null || ra.isKinematic)) Separate(rb, -push);
				}
			// Only enter and exit messages are sent here, while Unity also sends OnTriggerStay and
			// OnCollisionStay on each physics step for as long as a pair keeps touching.
			foreach (KeyValuePair<Collider, Collider> p in entered) Contact(p.Key, p.Value, true);
			foreach (KeyValuePair<Collider, Collider> p in touching.Where(p => !now.Contains(p)).ToList()) Contact(p.Key, p.Value, false);
			touching = now;
		}

		static void Separate(Rigidbody body, Vector3 push) {
			body.transform.position += push;
			for (int k = 0; k < 3; k++)
				if (push[k] != 0 && body.velocity[k] * push[k] < 0) { Vector3 v = body.velocity; v[k] = 0; body.velocity = v; }
		}

		static void Contact(Collider a, Collider b, bool enter) {
			if (!Object.Alive(a) || !Object.Alive(b)) return;
			bool trigger = a.isTrigger || b.isTrigger;
			string message = trigger ? (enter ? "OnTriggerEnter" : "OnTriggerExit") : (enter ? "OnCollisionEnter" : "OnCollisionExit");
			Deliver(a, b, message, trigger);
			Deliver(b, a, message, trigger);
		}

		static void Deliver(Collider self, Collider other, string message, bool trigger) {
			object arg = trigger ? (object)other : new Collision { gameObject = other.gameObject, collider = other };
			Engine.SendToObject(self.gameObject, message, arg, true);
			Rigidbody body = self.attachedRigidbody;
			if (body != null && body.gameObject != self.gameObject) Engine.SendToObject(body.gameObject, message, arg, true);
		}
	}
}
