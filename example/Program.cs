// The example host: starts the game at the splash scene and plays the commands read from standard
// input, one a line, printing what each did or read. The README lists the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	// Ids stay the same for the whole run: an object gets one the first time it is listed or named.
	static readonly List<GameObject> objects = new List<GameObject>();
	static readonly Dictionary<GameObject, int> ids = new Dictionary<GameObject, int>();
	static readonly CultureInfo invariant = CultureInfo.InvariantCulture;

	public static void Main() {
		// The invariant culture makes every float printed or parsed use a point, such as the time
		// printed as 1.50, whatever the machine's locale.
		CultureInfo.CurrentCulture = invariant;
		Host.Reset();
		// Setup registers the scenes, so it must run before the first Load.
		Scenes.Setup();
		Host.Load("SplashScene");
		Console.WriteLine("scene: " + Application.loadedLevelName);
		string line;
		while (!Host.HasQuit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			// The scene is remembered before the command, so a scene change is reported even when
			// the command throws.
			string scene = Application.loadedLevelName;
			try {
				Run(words);
			} catch (Exception e) {
				Console.WriteLine("error: " + e.Message);
			}
			if (Application.loadedLevelName != scene) Console.WriteLine("scene: " + Application.loadedLevelName);
			if (Host.HasQuit) Console.WriteLine("quit");
		}
	}

	static void Run(string[] words) {
		string command = words[0];
		if (command == "wait" && words.Length == 2) {
			Host.Run(Number(words[1]));
			Console.WriteLine("waited " + words[1] + " s, time " + Time.time.ToString("F2"));
		} else if (command == "tap" && (words.Length == 3 || words.Length == 4)) {
			GameObject go = Find(words[1]);
			Collider collider = go.GetComponent<Collider>();
			Collider2D collider2D = go.GetComponent<Collider2D>();
			// A disabled collider, 3D or 2D, makes the object not tappable, and the message is not
			// sent.
			if (collider != null && !collider.enabled || collider2D != null && !collider2D.enabled) {
				Console.WriteLine(Name(go) + " is locked");
				return;
			}
			object value = words.Length == 4 ? Value(words[3]) : null;
			Host.Frame(() => go.SendMessage(words[2], value));
			Console.WriteLine("tapped " + Name(go) + ": " + words[2] + (value == null ? "" : " " + Format(value)));
		} else if (command == "drag" && (words.Length == 4 || words.Length == 5)) {
			GameObject go = Find(words[1]);
			Vector3 to = new Vector3(Number(words[2]), Number(words[3]), words.Length == 5 ? Number(words[4]) : go.transform.position.z);
			// The drag item can sit on a parent, as with the ball level's shapes, so the search
			// goes up the hierarchy.
			tk2dUIDragItem item = go.GetComponentInParent<tk2dUIDragItem>();
			if (item != null) {
				// Press and move share one frame and the lift comes in the next, so the scripts
				// see the item held for a frame before release.
				Host.Frame(() => { item.Press(go); item.Move(to); });
				Host.Frame(() => item.Lift(go));
			} else {
				// Without a drag item the object gets OnDown and OnUp in two frames, and this path
				// moves nothing itself.
				Host.Frame(() => go.SendMessage("OnDown"));
				Host.Frame(() => go.SendMessage("OnUp"));
			}
			Console.WriteLine("dragged " + Name(go) + ", now at " + go.transform.position);
		} else if (command == "key" && words.Length == 2 && words[1] == "escape") {
			Host.PressKey(KeyCode.Escape);
			Console.WriteLine("pressed escape");
		} else if (command == "twist" && words.Length == 2) {
			// The first touch stays at the origin while the second swings around it from (100, 0)
			// by the angle: 90 degrees ends at (0, 100) with delta (-100, 100).
			double angle = Number(words[1]) * Math.PI / 180.0;
			Vector2 start = new Vector2(100f, 0f);
			Vector2 end = new Vector2((float)(100.0 * Math.Cos(angle)), (float)(100.0 * Math.Sin(angle)));
			Host.Touches(
				new Touch { position = Vector2.zero, deltaPosition = Vector2.zero, phase = TouchPhase.Stationary },
				new Touch { position = end, deltaPosition = end - start, phase = TouchPhase.Moved });
			Console.WriteLine("twisted " + words[1] + " degrees");
		} else if (command == "show" && words.Length == 1) {
			// Listing gives ids, in order, to objects not yet named.
			List<GameObject> active = Host.Objects.ToList();
			Console.WriteLine(Application.loadedLevelName + ", " + active.Count + " active objects:");
			foreach (GameObject go in active) {
				string scripts = string.Join(", ", Scripts(go).Select(s => s.GetType().Name));
				Console.WriteLine("  " + Name(go) + " " + go.transform.position + (scripts == "" ? "" : " " + scripts));
			}
		} else if (command == "show" && words.Length == 2) {
			Show(Find(words[1]));
		} else if (command == "prefs" && words.Length == 1) {
			if (Host.Prefs.Count == 0) Console.WriteLine("no prefs");
			// Ordinal order keeps the listing the same from run to run.
			foreach (KeyValuePair<string, object> pref in Host.Prefs.OrderBy(p => p.Key, StringComparer.Ordinal)) {
				Console.WriteLine(pref.Key + " = " + Format(pref.Value));
			}
		} else if (command == "load" && words.Length == 2) {
			Host.Load(words[1]);
			Console.WriteLine("loaded " + Application.loadedLevelName);
		} else {
			throw new ArgumentException("unknown command or wrong arguments: " + string.Join(" ", words));
		}
	}

	static void Show(GameObject go) {
		Transform t = go.transform;
		// "inactive (parent)" means the object is active itself but an ancestor is not.
		Console.WriteLine(Name(go) + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent)" : "inactive")
			+ (t.parent == null ? "" : ", parent " + Name(t.parent.gameObject)));
		Console.WriteLine("  position " + t.position + " scale " + t.localScale + " rotation " + t.rotation);
		tk2dTextMesh label = go.GetComponent<tk2dTextMesh>();
		TextMesh text = go.GetComponent<TextMesh>();
		if (label != null) Console.WriteLine("  text " + Format(label.text));
		else if (text != null) Console.WriteLine("  text " + Format(text.text));
		foreach (Renderer r in go.GetComponents<Renderer>()) {
			SpriteRenderer sprite = r as SpriteRenderer;
			Material material = Host.Material(r);
			Line(r, (sprite == null ? "" : " sprite " + Asset(sprite.sprite)) + (material == null ? "" : " texture offset " + material.mainTextureOffset));
		}
		foreach (AudioSource a in go.GetComponents<AudioSource>()) {
			Line(a, " clip " + Asset(a.clip) + ", volume " + Format(a.volume) + (a.isPlaying ? ", playing" : ", not playing")
				+ ", played [" + a.played.Count + "]" + (a.played.Count == 0 ? "" : " " + string.Join(", ", a.played.Select(Asset))));
		}
		foreach (Animator a in go.GetComponents<Animator>()) {
			Line(a, string.Join(",", Host.Parameters(a).Select(p => " " + p.Key + " = " + Format(p.Value))));
		}
		foreach (Behaviour c in go.GetComponents<Collider>().Concat<Behaviour>(go.GetComponents<Collider2D>())) Line(c, "");
		foreach (MonoBehaviour script in Scripts(go)) {
			Line(script, "");
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public)) {
				// Only fields declared by MonoBehaviour subclasses are listed, not those declared
				// on MonoBehaviour or its bases.
				if (f.DeclaringType.IsSubclassOf(typeof(MonoBehaviour))) Console.WriteLine("    " + f.Name + " = " + Format(f.GetValue(script)));
			}
		}
	}

	// A component's line: its type, what it shows or plays, and whether it is disabled.
	static void Line(Behaviour component, string state) {
		Console.WriteLine("  " + component.GetType().Name + state + (component.enabled ? "" : " (disabled)"));
	}

	// An asset's name, or none: the art and sounds the game loads are not shipped.
	static string Asset(UnityEngine.Object asset) {
		return asset == null ? "none" : asset.name;
	}

	// #ID as show prints it, else the first active object of that name.
	static GameObject Find(string word) {
		int id;
		// Ids are 1-based, and "#" followed by a non-number falls through to the name search.
		if (word.StartsWith("#") && int.TryParse(word.Substring(1), out id)) {
			if (id < 1 || id > objects.Count) throw new ArgumentException("no object " + word);
			// Unity's == reports a destroyed object as null, so a listed id can go stale.
			if (objects[id - 1] == null) throw new ArgumentException("object " + word + " is destroyed");
			return objects[id - 1];
		}
		// Only active objects are searched by name, and the first match wins.
		GameObject found = Host.Objects.FirstOrDefault(o => o.name == word);
		if (found == null) throw new ArgumentException("no active object named " + word);
		return found;
	}

	static string Name(GameObject go) {
		int id;
		if (!ids.TryGetValue(go, out id)) {
			objects.Add(go);
			// Ids grow by one per new object and are never reused, even after the object is
			// destroyed.
			ids[go] = id = objects.Count;
		}
		return "#" + id + " " + go.name;
	}

	static IEnumerable<MonoBehaviour> Scripts(GameObject go) {
		return go.GetComponents<MonoBehaviour>();
	}

	static float Number(string word) {
		// This throws on text that is not a number, and Main reports it as an error.
		return float.Parse(word, NumberStyles.Float, invariant);
	}

	// A number as an int when it is whole, else a double; anything else stays a string.
	static object Value(string word) {
		double d;
		if (!double.TryParse(word, NumberStyles.Float, invariant, out d) || !double.IsFinite(d)) return word;
		// "3" and "2.0" become int 3 and 2, "2.5" and "1e10" stay double, and "NaN" stays a
		// string.
		return d == Math.Floor(d) && Math.Abs(d) <= int.MaxValue ? (object)(int)d : d;
	}

	static string Format(object value) {
		// This is checked before null because a destroyed object is not a C# null but compares
		// equal to null, and it prints as null.
		if (value is UnityEngine.Object o) return o == null ? "null" : o.name;
		if (value == null) return "null";
		if (value is string s) return "\"" + s + "\"";
		// Arrays print their length and then each element, e.g. [2] star1, star2.
		if (value is Array a) return "[" + a.Length + "]" + (a.Length == 0 ? "" : " " + string.Join(", ", a.Cast<object>().Select(Format)));
		if (value is IFormattable f) return f.ToString(null, invariant);
		return value.ToString();
	}
}
