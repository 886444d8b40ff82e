// A plain stand-in for the Unity engine's built-in components and its physics: plain state, a
// body that falls and slows by its drag, and box overlaps that send the trigger and collision
// messages. It draws nothing and plays no sound. It is not the engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Sprite : Object {
	}

	public class AudioClip : Object {
	}

	public class TextAsset : Object {
		public string text;
	}

	public class Material {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Behaviour {
		Material material_;
		public Material material { get { return material_ ?? (material_ = new Material()); } }
		internal override Component Copy() {
			Renderer copy = (Renderer)base.Copy();
			copy.material_ = null;
			return copy;
		}
		internal bool hasMaterial { get { return material_ != null; } }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public int sortingOrder;
	}

	public class TextMesh : Component {
		public string text;
	}

	// Records what plays and makes no sound.
	public class AudioSource : Behaviour {
		float volume_ = 1f;
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public List<AudioClip> played = new List<AudioClip>();
		public float volume { get { return volume_; } set { volume_ = Mathf.Clamp01(value); } }
		public void Play() { isPlaying = true; played.Add(clip); }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
		internal override Component Copy() {
			AudioSource copy = (AudioSource)base.Copy();
			copy.played = new List<AudioClip>();
			return copy;
		}
	}

	// Keeps its parameters; the clips are engine assets, but their events, given by the host, are
	// sent to the animator's object when a script sets their parameter to their value.
	public class Animator : Behaviour {
		internal class Event {
			public string parameter, message;
			public object value;
			public float delay;
		}
		internal List<Event> events = new List<Event>();
		internal Dictionary<string, object> values = new Dictionary<string, object>();
		internal bool started;
		public float speed = 1f;

		public void SetBool(string name, bool value) { Set(name, value); }
		public void SetInteger(string name, int value) { Set(name, value); }
		public int GetInteger(string name) {
			object value;
			return values.TryGetValue(name, out value) ? (int)value : 0;
		}
		void Set(string name, object value) {
			values[name] = value;
			Fire(name, value);
		}
		internal void Fire(string name, object value) {
			foreach (Event e in events) {
				if (e.parameter == name && Equals(e.value, value)) Player.Schedule(null, gameObject, e.message, e.delay, 0f);
			}
		}
		internal override Component Copy() {
			Animator copy = (Animator)base.Copy();
			copy.values = new Dictionary<string, object>();
			copy.started = false;
			return copy;
		}
	}

	public enum RigidbodyConstraints {
		None
	}

	public class Rigidbody : Component {
		public float mass = 1f;
		public float drag;
		public Vector3 velocity;
		public bool isKinematic;
		public bool useGravity = true;
		public RigidbodyConstraints constraints;
	}

	public class Rigidbody2D : Component {
		public float mass = 1f;
		public Vector2 velocity;
		public float angularVelocity;
		public bool isKinematic;
		public float gravityScale = 1f;
	}

	public class Collider : Behaviour {
		public bool isTrigger;
		internal virtual Vector3 Size { get { return new Vector3(1f, 1f, 1f); } }
	}

	public class BoxCollider : Collider {
		public Vector3 size = new Vector3(1f, 1f, 1f);
		internal override Vector3 Size { get { return size; } }
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
		public Vector2 size = new Vector2(1f, 1f);
	}

	public class Collision2D {
		public GameObject gameObject;
	}

	public static class Physics {
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		internal static HashSet<Rigidbody2D> resting = new HashSet<Rigidbody2D>();

		// Bodies move by their velocity, which grows by the gravity and shrinks by the drag; then
		// every pair of enabled colliders with a body on one side is tested for overlap.
		internal static void Step(float dt) {
			foreach (GameObject go in Player.objects.Where(o => o.activeInHierarchy).ToArray()) {
				Rigidbody rb = go.GetComponent<Rigidbody>();
				if (rb != null && !rb.isKinematic) {
					if (rb.useGravity) rb.velocity += gravity * dt;
					rb.velocity = rb.velocity * Math.Max(0f, 1f - rb.drag * dt);
					go.transform.position += rb.velocity * dt;
				}
				Rigidbody2D rb2 = go.GetComponent<Rigidbody2D>();
				if (rb2 != null && !rb2.isKinematic && !resting.Contains(rb2)) {
					rb2.velocity += new Vector2(0f, -9.81f) * rb2.gravityScale * dt;
					go.transform.position += (Vector3)(rb2.velocity * dt);
				}
			}
			HashSet<Tuple<Object, Object>> seen = new HashSet<Tuple<Object, Object>>();
			Collider[] colliders = Live<Collider>();
			for (int i = 0; i < colliders.Length; i++) {
				for (int j = i + 1; j < colliders.Length; j++) {
					Collider a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody>() == null && b.GetComponent<Rigidbody>() == null)) continue;
					bool trigger = a.isTrigger || b.isTrigger;
					Touching(seen, a, b, Overlap(a.transform, a.Size, b.transform, b.Size, false),
						() => { if (trigger) Both(a, b, "OnTriggerEnter"); },
						() => { if (trigger) Both(a, b, "OnTriggerExit"); });
				}
			}
			HashSet<Rigidbody2D> touched = new HashSet<Rigidbody2D>();
			Collider2D[] flat = Live<Collider2D>();
			for (int i = 0; i < flat.Length; i++) {
				for (int j = i + 1; j < flat.Length; j++) {
					Collider2D a = flat[i], b = flat[j];
					if (a.gameObject == b.gameObject || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null)) continue;
					bool overlap = Overlap(a.transform, a.size, b.transform, b.size, true);
					if (overlap && !a.isTrigger && !b.isTrigger) {
						Stop(a, touched); Stop(b, touched);
					}
					Touching(seen, a, b, overlap, () => {
						if (a.isTrigger || b.isTrigger) {
							Both(a, b, "OnTriggerEnter2D");
							return;
						}
						a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
						b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
					}, () => { });
				}
			}
			// A pair left out this frame (a collider disabled or gone) is forgotten without a message.
			Player.touching.IntersectWith(seen);
			resting = touched;
		}

		static void Touching(HashSet<Tuple<Object, Object>> seen, Object a, Object b, bool now, Action enter, Action exit) {
			Tuple<Object, Object> key = Tuple.Create(a, b);
			seen.Add(key);
			if (now && Player.touching.Add(key)) enter();
			else if (!now && Player.touching.Remove(key)) exit();
		}

		static T[] Live<T>() where T : Behaviour {
			return Player.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).Where(c => c.enabled).ToArray();
		}

		static void Both(Object a, Object b, string message) {
			((Component)a).gameObject.SendMessage(message, b);
			((Component)b).gameObject.SendMessage(message, a);
		}

		// A plain stand-in for a bounce: a moving body that touches a solid collider stops, and rests
		// there while they touch.
		static void Stop(Collider2D c, HashSet<Rigidbody2D> touched) {
			Rigidbody2D rb = c.GetComponent<Rigidbody2D>();
			if (rb != null && !rb.isKinematic) {
				rb.velocity = Vector2.zero;
				touched.Add(rb);
			}
		}

		// The boxes are the collider's size times the object's scale, centred on its position.
		// In 2D the depth is left out.
		static bool Overlap(Transform a, Vector3 sizeA, Transform b, Vector3 sizeB, bool flat) {
			Vector3 pa = a.position, pb = b.position;
			Vector3 ha = Scale(sizeA, a.localScale), hb = Scale(sizeB, b.localScale);
			return Math.Abs(pa.x - pb.x) < ha.x + hb.x && Math.Abs(pa.y - pb.y) < ha.y + hb.y && (flat || Math.Abs(pa.z - pb.z) < ha.z + hb.z);
		}

		static Vector3 Scale(Vector3 size, Vector3 scale) {
			return new Vector3(Math.Abs(size.x * scale.x) / 2f, Math.Abs(size.y * scale.y) / 2f, Math.Abs(size.z * scale.z) / 2f);
		}
	}
}
