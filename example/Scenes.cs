// The scenes the scripts live in. Scene files are engine assets and are not written: each scene
// is a builder that creates just the objects the scripts use and sets their fields, as the
// editor's inspector would. Art and sounds are blank placeholders.
using UnityEngine;

public static class Scenes {
	// Registers the scenes in build order and the Resources prefabs.
	public static void Setup() {
		// Registration order is build order: SplashScene first, then the menus, Stage1Scene, and
		// Level1 to Level15.
		Host.AddScene("SplashScene", Splash);
		Host.AddScene("StageMenuScene", StageMenu);
		Host.AddScene("LevelScene", LevelMenu);
		Host.AddScene("MainMenu", MainMenu);
		Host.AddScene("Stage1Scene", GameScene.Build);
		for (int i = 1; i <= 15; i++) {
			// All fifteen levels share one builder, so every level starts with the same objects.
			Host.AddScene("Level" + i, BallLevel);
		}
		GameObject store = Make("StoreUI");
		// StoreHandler is made a child, so it sits under the StoreUI resource.
		Make("StoreHandler", store).AddComponent<StoreHandler>();
		Host.AddResource("StoreUI", store);
		Host.AddResource("ShareUI", Make("ShareScript").AddComponent<ShareScript>().gameObject);
	}

	internal static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			// Parenting comes before the position, so x, y and z are local: a child at x 1 under a
			// parent at x 2 lands at 3.
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	internal static GameObject Hidden(GameObject go) {
		go.SetActive(false);
		return go;
	}

	internal static tk2dTextMesh Label(string name, GameObject parent) {
		return Make(name, parent).AddComponent<tk2dTextMesh>();
	}

	internal static BoxCollider Box(GameObject go, float width, float height, bool trigger, float depth = 1f) {
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = new Vector3(width, height, depth);
		box.isTrigger = trigger;
		return box;
	}

	/// <summary>
	/// Names are 1-based: Sprites("star", 2) gives star1 and star2.
	/// </summary>
	internal static Sprite[] Sprites(string name, int count) {
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) {
			sprites[i] = new Sprite { name = name + (i + 1) };
		}
		return sprites;
	}

	internal static GameObject[] Stars(GameObject parent, string name = "boardStars") {
		GameObject[] stars = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			stars[i] = Make(name + (i + 1), parent, i - 1f, 0f);
			stars[i].AddComponent<SpriteRenderer>();
		}
		return stars;
	}

	// A button's touch reaches the scripts by SendMessage; the collider takes the touch.
	internal static ButtonEventsScript Buttons(GameObject parent = null) {
		ButtonEventsScript buttons = Make("ButtonEventsScript", parent).AddComponent<ButtonEventsScript>();
		buttons.settingWindow = Hidden(Make("settingWindow", buttons.gameObject));
		return buttons;
	}

	static void Splash() {
		Make("SplashScreenScript").AddComponent<SplashScreenScript>();
		// All the managers share one object named SoundManager, built in the first scene.
		GameObject managers = Make("SoundManager");
		managers.AddComponent<AudioSource>();
		SoundManager sound = managers.AddComponent<SoundManager>();
		sound.child = Make("child", managers);
		sound.child.AddComponent<AudioSource>().loop = true;
		sound.loadingPopup = Hidden(Make("loadingPopup", managers));
		managers.AddComponent<GooglePlayServicesManager>();
		managers.AddComponent<InappManager>();
		managers.AddComponent<SocialManager>();
		managers.AddComponent<UnityAdsManager>();
		managers.AddComponent<PreviousSceneLoader>();
	}

	static void MainMenu() {
		ButtonEventsScript buttons = Buttons();
		MainTutorial tutorial = Hidden(Make("MainTutorial", buttons.gameObject)).AddComponent<MainTutorial>();
		buttons.tutorialWindow = tutorial.gameObject;
		tutorial.tutorialsSprite = Sprites("tutorial", 3);
		tutorial.tutorialRenderer = tutorial.gameObject.AddComponent<SpriteRenderer>();
		tutorial.prvButton = Make("prvButton", tutorial.gameObject, -2f);
		tutorial.nextButton = Make("nextButton", tutorial.gameObject, 2f);
		SettingsMenu settings = Make("SettingsMenu").AddComponent<SettingsMenu>();
		settings.muteIcon = Make("muteIcon", settings.gameObject);
		GameObject background = Make("ParallaxScroll", null, 0f, 0f, 5f);
		background.AddComponent<Renderer>();
		// z 5 keeps the scrolling background behind the menu at z 0.
		background.AddComponent<ParallaxScroll>().scrollSpeed = 0.05f;
		GameObject seagull = Make("Seagull", null, 2f, 3f);
		seagull.AddComponent<AudioSource>().clip = new AudioClip { name = "seagull" };
		Host.AddAnimationEvent(seagull.AddComponent<Animator>(), null, null, 1f, "onAnimStart");
		seagull.AddComponent<Seagull>();
	}

	static void StageMenu() {
		StageController stages = Make("StageController").AddComponent<StageController>();
		stages.starSprites = Sprites("star", 2);
		stages.StageButtons = new GameObject[5];
		PageController pages = Make("PageController").AddComponent<PageController>();
		pages.animatorObject = pages.gameObject.AddComponent<Animator>();
		pages.totalPages = 5;
		pages.pageinationSprites = Sprites("dot", 2);
		pages.prvAndNextButtons = new[] { Make("prvButton", null, -3f, -4f), Make("nextButton", null, 3f, -4f) };
		pages.pagination = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Pages are laid pageSize apart along x, with page 1 at 0.
			GameObject page = Make("page" + (i + 1), pages.gameObject, i * pages.pageSize);
			StageButtonScript stage = Make("StageButtonScript" + (i + 1), page).AddComponent<StageButtonScript>();
			stage.stageNo = i + 1;
			// Disabled colliders leave every stage button untappable until a script enables them,
			// and the example's tap reports such buttons as locked.
			Box(stage.gameObject, 3f, 3f, false).enabled = false;
			stage.starBoard = Make("starBoard", stage.gameObject, 0f, -1.5f);
			stage.boardStars = Stars(stage.starBoard);
			stages.StageButtons[i] = stage.gameObject;
			pages.pagination[i] = Make("pagination" + (i + 1), null, i * 0.5f - 1f, -5f);
			// Every dot starts on the second pagination sprite, dot2.
			pages.pagination[i].AddComponent<SpriteRenderer>().sprite = pages.pageinationSprites[1];
		}
		Buttons();
	}

	static void LevelMenu() {
		LevelController levels = Make("LevelController").AddComponent<LevelController>();
		levels.starSprites = Sprites("star", 2);
		levels.levelButtons = new GameObject[15];
		for (int i = 0; i < 15; i++) {
			// Five buttons go in a row from x -3 in steps of 1.5. i / 5 is integer division, so
			// the rows sit at y 3, 1 and -1, and Level 7 is at (-1.5, 1).
			LevelButtonScript level = Make("LevelButtonScript" + (i + 1), levels.gameObject, i % 5 * 1.5f - 3f, 3f - i / 5 * 2f).AddComponent<LevelButtonScript>();
			level.levelNo = i + 1;
			// These are disabled like the stage buttons, so the levels start locked.
			Box(level.gameObject, 1f, 1f, false).enabled = false;
			level.starBoard = Hidden(Make("starBoard", level.gameObject, 0f, -0.6f));
			level.boardStars = Stars(level.starBoard);
			Make("levelText", level.gameObject).AddComponent<TextMesh>().text = "";
			Make("slicedSprite", level.gameObject).AddComponent<tk2dSlicedSprite>();
			levels.levelButtons[i] = level.gameObject;
		}
		Buttons();
	}

	// The ball puzzle: the ball drops straight into the bin unless a shape is put in between.
	static void BallLevel() {
		Buttons();
		BallScripts ball = Make("BallScripts", null, 0f, 4f).AddComponent<BallScripts>();
		// The ball starts at (0, 4), straight above the bin at (0, -4), with the ground below both
		// at -6.
		ball.gameObject.AddComponent<Rigidbody2D>();
		ball.gameObject.AddComponent<Collider2D>().size = new Vector2(0.5f, 0.5f);
		ball.gameObject.AddComponent<AudioSource>();
		ball.clapSound = new AudioClip { name = "clapSound" };
		ball.resetSound = new AudioClip { name = "resetSound" };
		ball.bounceSound = new AudioClip { name = "bounceSound" };
		ball.garbageSound = new AudioClip { name = "garbageSound" };
		ball.lifeBalls = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			// Six life balls sit in a row at y 5, from x -4 in steps of 0.5.
			ball.lifeBalls[i] = Make("lifeBalls" + (i + 1), null, i * 0.5f - 4f, 5f);
		}
		ball.winnerPopUp = PopUp(1);
		ball.gameOverPopUp = PopUp(2);
		GameObject ground = Make("Ground", null, 0f, -6f);
		ground.tag = "Ground";
		ground.AddComponent<Collider2D>().size = new Vector2(20f, 1f);
		GameObject bin = Make("bin", null, 0f, -4f);
		bin.tag = "Garbage";
		// The bin's mouth is a trigger, so the ball passes into it, and the inner collider starts
		// disabled.
		Collider2D mouth = bin.AddComponent<Collider2D>();
		mouth.size = new Vector2(1.5f, 1f);
		mouth.isTrigger = true;
		Make("binInner", bin).AddComponent<Collider2D>().enabled = false;
		ShapesController shapes = Make("ShapesController").AddComponent<ShapesController>();
		shapes.tag = "ShapeController";
		shapes.rotationSpeed = 90f;
		shapes.allShapeScript = new BigObjectScript[2];
		for (int i = 0; i < 2; i++) {
			GameObject big = Hidden(Make("bigObject" + (i + 1)));
			// The drag item sits on bigObject and the script on its child, so a drag aimed at the
			// child reaches the item through its parent.
			big.AddComponent<tk2dUIDragItem>();
			BigObjectScript script = Make("BigObjectScript" + (i + 1), big).AddComponent<BigObjectScript>();
			// Kinematic, so the shape stays where it is dropped rather than falling.
			script.gameObject.AddComponent<Rigidbody2D>().isKinematic = true;
			script.gameObject.AddComponent<Collider2D>().size = new Vector2(2f, 0.5f);
			script.parentObject = big;
			script.lowerLimit = -3f;
			Hidden(Make("glow", script.gameObject));
			shapes.allShapeScript[i] = script;
			// The icons sit along the bottom at x -3 and -1, y -5.
			ShapeScript icon = Make("ShapeScript" + (i + 1), null, i * 2f - 3f, -5f).AddComponent<ShapeScript>();
			icon.gameObject.AddComponent<tk2dUIDragItem>();
			Box(icon.gameObject, 1f, 1f, false);
			icon.bigObject = big;
			icon.shapeController = shapes;
		}
		StarBoardScript board = Make("StarBoardScript", null, 0f, 5f).AddComponent<StarBoardScript>();
		board.fullStarSprite = new Sprite { name = "fullStar" };
		board.halfStarSprite = new Sprite { name = "halfStar" };
		board.boardStars = Stars(board.gameObject);
	}

	static PopUPAnim PopUp(int number) {
		PopUPAnim popUp = Make("PopUPAnim" + number).AddComponent<PopUPAnim>();
		popUp.gameObject.AddComponent<Animator>();
		popUp.starSprite = Sprites("star", 2);
		popUp.boardStars = Stars(popUp.gameObject);
		return popUp;
	}
}
