// A plain stand-in for the Unity engine's player loop: scenes, frames, messages, invokes,
// coroutines, physics and instantiation, as the game's scripts rely on them. It is not the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	internal class Timer {
		public MonoBehaviour target;
		public GameObject receiver;
		public string method;
		public float time, rate;
	}

	internal class Routine {
		public MonoBehaviour owner;
		public IEnumerator body;
		public int frame;
	}

	internal static class Player {
		internal const float FrameTime = 1f / 30f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Timer> timers = new List<Timer>();
		internal static List<Routine> routines = new List<Routine>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static HashSet<Tuple<Object, Object>> touching = new HashSet<Tuple<Object, Object>>();
		internal static Dictionary<string, object> prefs = new Dictionary<string, object>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static Touch[] touches = new Touch[0];
		internal static List<string> errors = new List<string>();
		internal static TextWriter log = Console.Error;
		internal static System.Random random = new System.Random(0);
		internal static int frame, loadedLevel = -1, pendingLevel = -1;
		internal static bool building, quit;
		internal static AsyncOperation pendingOperation;
		static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();

		internal static void Reset(int seed) {
			foreach (GameObject go in objects.ToArray()) DestroyNow(go);
			objects.Clear(); timers.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear();
			resources.Clear(); touching.Clear(); prefs.Clear(); keys.Clear(); errors.Clear();
			touches = new Touch[0];
			random = new System.Random(seed);
			frame = 0; loadedLevel = -1; pendingLevel = -1; quit = false; pendingOperation = null;
			Time.time = 0f; Time.timeScale = 1f;
			Physics.resting.Clear();
			Physics.gravity = new Vector3(0f, -9.81f, 0f);
			Social.Active = null;
		}

		// Finds a method by name whatever its access, in the class or its bases.
		static MethodInfo Method(Type type, string name) {
			Tuple<Type, string> key = Tuple.Create(type, name);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && m.GetParameters().Length <= 1)
					.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			}
			methods[key] = found;
			return found;
		}

		// Calls a script's method by name; an exception is printed as the engine's console does and
		// the frame goes on.
		internal static void Call(MonoBehaviour target, string name, object value = null, bool withValue = false) {
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			if (ps.Length == 1 && value != null) {
				Type pt = ps[0].ParameterType;
				args[0] = pt.IsInstanceOfType(value) ? value : Convert.ChangeType(value, pt);
			}
			try {
				m.Invoke(target, args);
			} catch (Exception e) {
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				string text = inner.GetType().Name + ": " + inner.Message + " (" + target.GetType().Name + "." + name + ")";
				errors.Add(text);
				log.WriteLine(text);
			}
		}

		static IEnumerable<MonoBehaviour> Scripts() {
			foreach (GameObject go in objects.ToArray()) {
				foreach (Component c in go.components.ToArray()) {
					if (c is MonoBehaviour mb && !mb.IsGone) yield return mb;
				}
			}
		}

		// Awake and OnEnable, once, when an object is first active; animators start their first state.
		// An object that a script activates also gets Start at once, so the script can use it.
		internal static void Wake(GameObject go, bool children, bool start = false) {
			if (building || go.prefab || go.IsGone || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && !mb.awoken) {
					mb.awoken = true;
					Call(mb, "Awake");
					if (mb.enabled && !mb.IsGone) Call(mb, "OnEnable");
					if (start && mb.enabled && !mb.IsGone) {
						mb.started = true;
						Call(mb, "Start");
					}
				} else if (c is Animator an && !an.started) {
					an.started = true;
					an.Fire(null, null);
				}
			}
			if (!children) return;
			foreach (Transform t in go.transform.children.ToArray()) Wake(t.gameObject, true, start);
		}

		internal static void Schedule(MonoBehaviour target, GameObject receiver, string method, float delay, float rate) {
			timers.Add(new Timer { target = target, receiver = receiver, method = method, time = Time.time + delay, rate = rate });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body) {
			Routine r = new Routine { owner = owner, body = body, frame = frame };
			if (Step(r)) routines.Add(r);
			return new Coroutine();
		}

		static bool Step(Routine r) {
			try {
				return r.body.MoveNext();
			} catch (Exception e) {
				string text = e.GetType().Name + ": " + e.Message + " (" + r.owner.GetType().Name + " coroutine)";
				errors.Add(text);
				log.WriteLine(text);
				return false;
			}
		}

		internal static Object Instantiate(Object original) {
			GameObject source = original as GameObject;
			// A component passed in comes back as itself, uncopied; Unity would clone its whole
			// object and return the copy's component.
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = source.transform.position;
			// A copied script receives its public and [SerializeField] fields only; references into
			// the copied hierarchy point at the copies.
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (!(pair.Key is MonoBehaviour)) continue;
				MonoBehaviour to = (MonoBehaviour)pair.Value;
				to.enabled = ((MonoBehaviour)pair.Key).enabled;
				for (Type t = pair.Key.GetType(); t != typeof(MonoBehaviour); t = t.BaseType) {
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) f.SetValue(to, Remap(f.GetValue(pair.Key), map));
					}
				}
			}
			Wake(copy, true);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map) {
			Object o = value as Object;
			Object mapped;
			if (!ReferenceEquals(o, null) && map.TryGetValue(o, out mapped)) return mapped;
			if (value is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType())) {
				Array b = (Array)a.Clone();
				for (int i = 0; i < b.Length; i++) b.SetValue(Remap(b.GetValue(i), map), i);
				return b;
			}
			return value;
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			if (!source.activeSelf) copy.SetActive(false);
			copy.transform.SetParent(parent);
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localScale = source.transform.localScale;
			copy.transform.rotation = source.transform.rotation;
			map[source] = copy;
			map[source.transform] = copy.transform;
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component made = c is MonoBehaviour ? (Component)Activator.CreateInstance(c.GetType()) : c.Copy();
				copy.Attach(made);
				map[c] = made;
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, copy.transform, map);
			return copy;
		}

		internal static void Destroy(Object obj, float delay) {
			if (delay > 0f) {
				// A delayed Destroy of a component rather than a GameObject leaves a timer with no
				// receiver, so nothing happens; Unity destroys the component after the delay.
				GameObject go = obj as GameObject;
				timers.Add(new Timer { receiver = go, method = null, time = Time.time + delay });
			} else if (!doomed.Contains(obj)) {
				doomed.Add(obj);
			}
		}

		static void DestroyNow(Object obj) {
			if (obj.IsGone) return;
			GameObject go = obj as GameObject;
			// A script removed on its own gets no OnDestroy here, unlike Unity, which calls
			// OnDestroy on a destroyed script that had been awoken.
			if (go == null) {
				Component c = (Component)obj;
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			// No OnDisable is called before OnDestroy, as Unity does for scripts that were
			// enabled.
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy");
			}
			go.destroyed = true;
			go.transform.SetParent(null);
			objects.Remove(go);
		}

		internal static void Prefab(GameObject go) {
			go.prefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children) Prefab(child.gameObject);
		}

		internal static void Load(int index) {
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && !go.kept) DestroyNow(go);
			}
			loadedLevel = index;
			building = true;
			try {
				scenes[index].Value();
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.ToArray()) Wake(go, false);
			if (pendingOperation != null) pendingOperation.isDone = true;
			pendingOperation = null;
		}

		internal static int SceneIndex(string name) {
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0) throw new ArgumentException("no scene named " + name);
			return index;
		}

		// One frame of 1/30 s: start, the host's input, physics, invokes, Update, coroutines,
		// LateUpdate; then destroyed objects go and a requested scene loads.
		internal static void Frame(Action input) {
			frame++;
			Time.time += Time.deltaTime;
			foreach (GameObject go in objects.ToArray()) Wake(go, false);
			foreach (MonoBehaviour mb in Scripts()) {
				if (mb.awoken && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy) {
					mb.started = true;
					Call(mb, "Start");
				}
			}
			if (input != null) input();
			if (Time.timeScale > 0f) {
				// Scripts get no FixedUpdate here, although Unity sends one with each physics
				// step.
				Physics.Step(Time.deltaTime);
				RunTimers();
			}
			Each("Update");
			foreach (Routine r in routines.ToArray()) {
				if (r.frame == frame) continue;
				if (r.owner.IsGone || !r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				AsyncOperation op = r.body.Current as AsyncOperation;
				if (op != null && !op.isDone) continue;
				if (!Step(r)) routines.Remove(r);
			}
			Each("LateUpdate");
			foreach (Object o in doomed.ToArray()) DestroyNow(o);
			doomed.Clear();
			if (pendingLevel >= 0) {
				int index = pendingLevel;
				pendingLevel = -1;
				Load(index);
			}
		}

		static void Each(string message) {
			foreach (MonoBehaviour mb in Scripts()) {
				if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message);
			}
		}

		// Invokes, delayed destroys and animation events, on scaled time, while time runs.
		static void RunTimers() {
			foreach (Timer t in timers.OrderBy(t => t.time).ToList()) {
				if (t.time > Time.time || !timers.Contains(t)) continue;
				if (t.rate > 0f) t.time += t.rate; else timers.Remove(t);
				if (t.target != null) {
					Call(t.target, t.method);
				} else if (t.receiver != null) {
					if (t.method == null) Destroy(t.receiver, 0f); else t.receiver.SendMessage(t.method);
				}
				if (!ReferenceEquals(t.target, null) && t.target.IsGone) timers.Remove(t);
			}
			timers.RemoveAll(t => !ReferenceEquals(t.target, null) && t.target.IsGone);
		}
	}
}
