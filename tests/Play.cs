// The tests' player: a fresh game at the splash scene on the engine stand-in, driven as a player
// drives it.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

// The game keeps static singletons and saved preferences, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Play {
	public static StringWriter Log;
	static bool inMenu;

	// Cleared preferences, the game's and the services' static state as at start-up, the splash
	// scene loaded (its managers are kept), then the scene asked for.
	public static void Start(string scene = null) {
		Host.Reset();
		Host.Log = Log = new StringWriter();
		foreach (Type t in typeof(Unibiller).Assembly.GetTypes().Where(t => t.Namespace == null || !t.Namespace.StartsWith("UnityEngine")).Concat(typeof(GameManager).Assembly.GetTypes())) {
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly)) {
				f.SetValue(null, null);
			}
		}
		Renew<GameManager>();
		Renew<AchievementsManager>();
		GameConstants.gameGravity = -2f;
		Scenes.Setup();
		Host.Load("SplashScene");
		if (scene != null) {
			Host.Load(scene);
		}
		inMenu = scene == "MainMenu";
	}

	// A singleton made anew, as at start-up, reading what is saved.
	public static T Renew<T>() {
		T made = (T)Activator.CreateInstance(typeof(T), true);
		typeof(T).GetField("sharedInstance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, made);
		return made;
	}

	// The game scene of that level, opened from the main menu (a fresh game's, unless the test has
	// just started at the main menu) through the stage and level menus, that level unlocked.
	public static GamePlayManager Level(int stage, int level, bool start = true) {
		if (!inMenu) {
			Start("MainMenu");
		}
		inMenu = false;
		if (PlayerPrefs.GetInt("unlock_level40" + stage, 0) < level) {
			PlayerPrefs.SetInt("unlock_level40" + stage, level);
		}
		Host.Frame();
		Tap("ButtonEventsScript", "StartButtonClick");
		Host.Frame();
		Tap("StageButtonScript" + stage, "LoadLevel");
		Host.Frame();
		Tap("LevelButtonScript" + level, "LoadLevel");
		Host.Frame();
		if (start) {
			if (Find("TutorialScreen") != null) {
				Tap("TutorialScreen", "OkClick");
			}
			Tap("ObjectiveScript", "StartGame");
		}
		return GamePlayManager.SharedInstance;
	}

	public static GameObject Find(string name) {
		return Host.Objects.FirstOrDefault(o => o.name == name);
	}

	public static T Get<T>(string name) {
		return Find(name).GetComponent<T>();
	}

	// A touch on a button: the message sent within one frame.
	public static void Tap(string name, string message, object value = null) {
		GameObject go = Find(name);
		Assert.True(go != null, name + " is not there");
		Host.Frame(() => go.SendMessage(message, value));
	}

	// A touch down on the object, its drag item moved there, a frame, the touch lifted.
	public static void Drag(GameObject go, float x, float y) {
		tk2dUIDragItem item = go.GetComponentInParent<tk2dUIDragItem>();
		Vector3 to = new Vector3(x, y, go.transform.position.z);
		Host.Frame(() => { item.Press(go); item.Move(to); });
		Host.Frame(() => item.Lift(go));
	}

	// The boxes on the belt that a player can see.
	public static boxMovement[] Boxes() {
		return Host.Objects.Select(o => o.GetComponent<boxMovement>()).Where(b => b != null && b.transform.position.y < 2f).ToArray();
	}

	// Runs frames until the condition holds, at most that long.
	public static bool Until(Func<bool> done, float seconds = 30f) {
		for (float t = 0f; t < seconds; t += 0.1f) {
			if (done()) {
				return true;
			}
			Host.Run(0.1f);
		}
		return done();
	}
}
