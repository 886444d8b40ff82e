// A plain stand-in for the Unity engine: its objects, components and scripts' base classes,
// with the engine rules the game's scripts rely on. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		public virtual string name { get; set; }
		internal virtual bool IsGone { get { return destroyed; } }

		static bool Gone(Object o) { return ReferenceEquals(o, null) || o.IsGone; }
		// A destroyed object compares equal to null and converts to false, as in the engine.
		public static bool operator ==(Object a, Object b) {
			bool x = Gone(a), y = Gone(b);
			return x || y ? x && y : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Gone(o); }
		public override bool Equals(object o) { return base.Equals(o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Player.Instantiate(original); }
		public static void Destroy(Object obj, float t = 0f) { Player.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.kept = true;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool kept, prefab;
		bool active = true;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject") {
			this.name = name;
			transform = new Transform();
			Attach(transform);
			Player.objects.Add(this);
		}

		internal void Attach(Component c) { c.gameObject = this; components.Add(c); }
		public T AddComponent<T>() where T : Component, new() { T c = new T(); Attach(c); return c; }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		/// <summary>
		/// Turning an object on wakes it only the first time, and turning it off calls no
		/// OnDisable; Unity calls OnEnable on each activation and OnDisable on each deactivation.
		/// </summary>
		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			if (value) Player.Wake(this, true, true);
		}

		public T GetComponent<T>() {
			foreach (Component c in components) {
				if (c is T t && !c.destroyed) return t;
			}
			return default(T);
		}
		public T[] GetComponents<T>() {
			return components.FindAll(c => c is T && !c.destroyed).ConvertAll(c => (T)(object)c).ToArray();
		}
		// The object itself first, then its parents.
		public T GetComponentInParent<T>() {
			T found = GetComponent<T>();
			return found != null || transform.parent == null ? found : transform.parent.gameObject.GetComponentInParent<T>();
		}
		// The object itself first, then its active children.
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			if (found != null) return found;
			foreach (Transform child in transform.children) {
				if (!child.gameObject.activeSelf) continue;
				found = child.gameObject.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		// Calls the method of that name, whatever its access, on every script of an active object,
		// disabled scripts included.
		public void SendMessage(string methodName, object value = null) {
			if (!activeInHierarchy) return;
			// A method that no script has is skipped silently here, whereas Unity's default
			// SendMessage logs an error when a message has no receiver.
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour mb) Player.Call(mb, methodName, value, true);
			}
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			return Player.objects.Find(o => o.activeInHierarchy && o.tag == tag);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Player.objects.FindAll(o => o.activeInHierarchy && o.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		/// <summary>
		/// Only a setter here; Unity's Component.tag can also be read.
		/// </summary>
		public string tag { set { gameObject.tag = value; } }
		internal override bool IsGone { get { return destroyed || gameObject == null || gameObject.destroyed; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		// The copy Instantiate makes of an engine component: its state, with fresh collections.
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	// Position is the parent's position plus localPosition: parents neither rotate nor scale.
	public class Transform : Component {
		Transform parent_;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1f, 1f, 1f);
		public Quaternion rotation = Quaternion.identity;

		public Vector3 position {
			get { return parent_ == null ? localPosition : parent_.position + localPosition; }
			set { localPosition = parent_ == null ? value : value - parent_.position; }
		}
		// Setting the parent keeps the world position.
		public Transform parent {
			get { return parent_; }
			set {
				Vector3 p = position;
				SetParent(value);
				position = p;
			}
		}
		internal void SetParent(Transform value) {
			if (parent_ != null) parent_.children.Remove(this);
			parent_ = value;
			if (value != null) value.children.Add(this);
		}
		public Transform GetChild(int index) { return children[index]; }
		public void Rotate(Vector3 eulers) { rotation = rotation * Quaternion.Euler(eulers); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;

		public void Invoke(string methodName, float time) { Player.Schedule(this, null, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			Player.Schedule(this, null, methodName, time, repeatRate);
		}
		public void CancelInvoke() { Player.timers.RemoveAll(t => ReferenceEquals(t.target, this)); }
		public void CancelInvoke(string methodName) {
			Player.timers.RemoveAll(t => ReferenceEquals(t.target, this) && t.method == methodName);
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
	}

	public class Coroutine {
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute {
	}
}
