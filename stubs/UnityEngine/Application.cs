// A plain stand-in for the Unity engine's static services (time, scenes, resources, saved
// preferences, input, log, social platform) and for the calls its editor keeps for the host. It
// is not the engine.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	public static class Time {
		public static float timeScale = 1f;
		public static float time { get; internal set; }
		public static float deltaTime { get { return Player.FrameTime * timeScale; } }
	}

	public enum RuntimePlatform {
		Android = 11
	}

	public class AsyncOperation {
		public bool isDone { get; internal set; }
	}

	public static class Application {
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int loadedLevel { get { return Player.loadedLevel; } }
		public static string loadedLevelName { get { return Player.loadedLevel < 0 ? "" : Player.scenes[Player.loadedLevel].Key; } }
		// The scene loads at the end of the frame.
		public static void LoadLevel(int index) { Player.pendingLevel = index; }
		public static void LoadLevel(string name) { Player.pendingLevel = Player.SceneIndex(name); }
		public static AsyncOperation LoadLevelAsync(int index) {
			LoadLevel(index);
			return Player.pendingOperation = new AsyncOperation();
		}
		public static void Quit() { Player.quit = true; Debug.Log("Application.Quit"); }
		public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
	}

	public static class Resources {
		// A registered asset, else a text file under the Resources folder beside the program; the
		// art and sounds are not shipped, so they load as null.
		public static Object Load(string path) {
			Object asset;
			if (Player.resources.TryGetValue(path, out asset)) return asset;
			foreach (string ext in new[] { ".json", ".txt" }) {
				string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
				if (File.Exists(file)) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
			}
			return null;
		}
		public static Object Load(string path, Type systemTypeInstance) {
			Object asset = Load(path);
			return systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs {
		static T Get<T>(string key, T defaultValue) {
			object value;
			return Player.prefs.TryGetValue(key, out value) && value is T t ? t : defaultValue;
		}
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Player.prefs[key] = value; }
		public static void SetFloat(string key, float value) { Player.prefs[key] = value; }
		public static void SetString(string key, string value) { Player.prefs[key] = value; }
		public static bool HasKey(string key) { return Player.prefs.ContainsKey(key); }
	}

	public enum KeyCode {
		Escape = 27
	}

	public enum TouchPhase {
		Moved, Stationary
	}

	public struct Touch {
		public Vector2 position { get; set; }
		public Vector2 deltaPosition { get; set; }
		public TouchPhase phase { get; set; }
	}

	// Set by the host for one frame.
	public static class Input {
		public static bool GetKeyDown(KeyCode key) { return Player.keys.Contains(key); }
		public static int touchCount { get { return Player.touches.Length; } }
		public static Touch GetTouch(int index) { return Player.touches[index]; }
	}

	public static class Debug {
		public static void Log(object message) { Player.log.WriteLine(message); }
	}

	public static class GUI {
		public static void Label(Rect position, string text) { Debug.Log("GUI.Label " + text); }
	}

	// Hands each call to the platform the game activates.
	public static class Social {
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) {
			Active.ReportProgress(achievementID, progress, callback);
		}
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
	}

	// The host's side: the calls that the engine keeps inside its editor and player, for the
	// example host and the tests. Scripts never call these.
	public static class Host {
		// A fresh player: no scenes, objects, saved preferences or time; Random seeded.
		public static void Reset(int seed = 0) { Player.Reset(seed); }
		// Scenes in build order, each a name and the builder that creates its objects.
		public static void AddScene(string name, Action build) { Player.scenes.Add(new KeyValuePair<string, Action>(name, build)); }
		public static void AddResource(string path, Object asset) {
			if (asset is GameObject go) Prefab(go);
			Player.resources[path] = asset;
		}
		// Keeps an object out of the scene: never updated, only instantiated.
		public static GameObject Prefab(GameObject go) { Player.Prefab(go); return go; }
		public static void AddAnimationEvent(Animator animator, string parameter, object value, float delay, string message) {
			animator.events.Add(new Animator.Event { parameter = parameter, value = value, delay = delay, message = message });
		}
		public static void Load(string scene) {
			int index;
			Player.Load(int.TryParse(scene, out index) ? index : Player.SceneIndex(scene));
		}
		public static void Frame(Action input = null) { Player.Frame(input); }
		public static void Run(float seconds) {
			for (int i = 0; i < Math.Round(seconds / Player.FrameTime) && !Player.quit; i++) Player.Frame(null);
		}
		public static void PressKey(KeyCode key) {
			Player.keys.Add(key);
			Player.Frame(null);
			Player.keys.Clear();
		}
		public static void Touches(params Touch[] touches) {
			Player.touches = touches;
			Player.Frame(null);
			Player.touches = new Touch[0];
		}
		public static bool HasQuit { get { return Player.quit; } }
		public static IDictionary<string, object> Prefs { get { return Player.prefs; } }
		public static IEnumerable<GameObject> Objects { get { return Player.objects.FindAll(o => o.activeInHierarchy); } }
		public static IList<string> Errors { get { return Player.errors; } }
		public static TextWriter Log { get { return Player.log; } set { Player.log = value; } }
		// The parameters scripts have set, in the order first set.
		public static IDictionary<string, object> Parameters(Animator animator) { return animator.values; }
		// Null until a script asks for the renderer's material.
		public static Material Material(Renderer renderer) { return renderer.hasMaterial ? renderer.material : null; }
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowAchievementsUI();
	}
}
