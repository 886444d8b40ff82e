// The truck game's scene, Stage1Scene: the belt runs down x = 0 from above y 2 to y -7.5, three
// trucks on each side of it. Built in code as the editor's inspector would set it up; art and
// sounds are blank placeholders.
using UnityEngine;

public static class GameScene {
	// A box's drag keeps it, even under the robot's gravity of -10.5, slower than a magnet's pull.
	const float BoxDrag = 2.5f;

	public static void Build() {
		GamePlayManager game = Scenes.Make("GamePlayManager").AddComponent<GamePlayManager>();
		GameObject hud = Scenes.Make("hud", null, 0f, 4.5f);
		game.scoreLabel_ = Scenes.Label("scoreLabel_", hud);
		game.livesLabel_ = Scenes.Label("livesLabel_", hud);
		game.livesLabel_.text = "6/6";
		game.totalScoreLabel_ = Scenes.Label("totalScoreLabel_", hud);
		game.timeCounter = Scenes.Label("timeCounter", hud);
		game.timerBar = Scenes.Hidden(Scenes.Make("timerBar", hud));
		game.anim = Scenes.Make("anim").AddComponent<Animator>();
		game.treadMillSound = Scenes.Make("treadMillSound").AddComponent<AudioSource>();
		// z 5 keeps the background behind the belt, boxes and trucks, which sit at z 0.
		game.background = Scenes.Make("background", null, 0f, 0f, 5f);
		game.background.AddComponent<SpriteRenderer>();
		game.child = Scenes.Make("child");
		game.robotNode = Scenes.Hidden(Scenes.Make("robotNode"));
		game.boxSprites = Scenes.Sprites("boxSprites", 16);
		// Vector3 is a struct, so initialPosTemp is a separate copy of the box start at y 2.5 and
		// can change without moving initialPos.
		game.initialPos = new Vector3(0f, 2.5f, 0f);
		game.initialPosTemp = game.initialPos;
		game.initialPosForDistance = new Vector3(0f, 4f, 0f);
		game.stagesObject = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			game.stagesObject[i] = Scenes.Hidden(Scenes.Make("stagesObject" + (i + 1)));
		}
		game.trucks = new GameObject[6];
		for (int i = 0; i < 6; i++) {
			game.trucks[i] = Truck(i + 1);
		}
		// Slot 0 holds BoxType 0 and slot i holds type i + 5, so slots 1 to 10 hold types 6 to 15
		// and types 1 to 5 get no prefab.
		game.boxesPrefabs = new GameObject[11];
		for (int i = 0; i < 11; i++) {
			game.boxesPrefabs[i] = Host.Prefab(Box("boxMovement" + i, i == 0 ? (BoxType)0 : (BoxType)(i + 5)));
		}
		// This is the box already on the belt at the start, named apart from the prefabs
		// boxMovement0 to boxMovement10. Box() leaves it at the origin, so it is moved to
		// initialPos afterwards.
		game.initialBox = Box("boxMovement", 0);
		game.initialBox.transform.position = game.initialPos;
		GameObject coin = Scenes.Make("FloatingCoinScripts");
		coin.AddComponent<tk2dTextMesh>();
		coin.AddComponent<FloatingCoinScripts>();
		game.floatCoinPreb = Host.Prefab(coin);
		// Stickers sit right of the belt at x 5 and y -1 - 1.5 n: the damaged one at -2.5, the
		// fragile one at -4.
		game.damagedSticker = Sticker(1, false);
		game.fragileSticker = Sticker(2, true);
		// A 20-wide trigger at y 5, above the box start at 2.5 and across the whole scene.
		GameObject upper = Scenes.Make("upperTriger", null, 0f, 5f);
		upper.tag = "upperTriger";
		Scenes.Box(upper, 20f, 0.5f, true, 10f);
		game.notEnoughPopUp = Scenes.Hidden(Scenes.Make("notEnoughPopUp"));
		game.powerUps = PowerMenu();
		game.levelCompletePopUp = LevelComplete();
		game.levelFailedPopUp = LevelFailed();
		Objectives();
		PausedSetting paused = Scenes.Make("PausedSetting", null, 4f, 4.5f).AddComponent<PausedSetting>();
		Animator pause = paused.gameObject.AddComponent<Animator>();
		// Events by stateNumber value: 1 gets the pause sound at 0 s and the pause completion at
		// 0.5 s; 2 gets only the resume completion at 0.5 s.
		Host.AddAnimationEvent(pause, "stateNumber", 1, 0f, "pausedAnimationSound");
		Host.AddAnimationEvent(pause, "stateNumber", 1, 0.5f, "pausedAnimationComplete");
		Host.AddAnimationEvent(pause, "stateNumber", 2, 0.5f, "resumedAnimationComplete");
		RadioScript radio = Scenes.Make("RadioScript", null, -4f, 4.5f).AddComponent<RadioScript>();
		radio.animators = new[] { Scenes.Make("animators1", radio.gameObject).AddComponent<Animator>(), Scenes.Make("animators2", radio.gameObject).AddComponent<Animator>() };
		radio.soundTutorial = Scenes.Make("soundTutorial", radio.gameObject);
		Scenes.Buttons();
	}

	// Trucks 1, 3, 5 on the left of the belt, 2, 4, 6 on the right; each with its back collider
	// lying across the belt at its height.
	static GameObject Truck(int number) {
		// Odd numbers stand at x -2.5 and even ones at 2.5. (number - 1) / 2 is integer division,
		// so pairs share a row: trucks 1 and 2 at y 1, 3 and 4 at -1.5, and 5 and 6 at -4.
		float x = number % 2 == 1 ? -2.5f : 2.5f;
		GameObject go = Scenes.Make("truck" + number, null, x, 1f - (number - 1) / 2 * 2.5f);
		go.tag = "truck";
		// The sorting order follows the truck number, so a lower row draws over a higher one.
		go.AddComponent<SpriteRenderer>().sortingOrder = number;
		Scenes.Box(go, 2f, 1.5f, true, 4f);
		Truck truck = go.AddComponent<Truck>();
		truck.truckNumber_ = number;
		truck.initialX_ = x;
		truck.magnet_ = Scenes.Hidden(Scenes.Make("magnet_", go));
		truck.progressbarObj = Scenes.Make("progressbarObj", go, 0f, 1f);
		truck.progressbarObj.AddComponent<tk2dUIProgressBar>();
		// Local x -x cancels the truck's own x, so the back collider centres on the belt at x = 0
		// from either side.
		GameObject back = Scenes.Make("BackCollider" + number, go, -x, 0f);
		Scenes.Box(back, 1.5f, 0.3f, true, 4f);
		back.AddComponent<truckBack>().parentTruck = truck;
		return go;
	}

	// A box of the belt, with its sticker, timer label and explosion; the chemical, tar and
	// wooden boxes fly.
	static GameObject Box(string name, BoxType type) {
		GameObject go = Scenes.Make(name);
		go.tag = type == BoxType.Chemical || type == BoxType.TarBox || type == BoxType.Woods ? "Flyable" : "Box";
		go.AddComponent<SpriteRenderer>();
		go.AddComponent<Rigidbody>().drag = BoxDrag;
		// A solid 1 by 1 collider, where the trucks and stickers use triggers.
		Scenes.Box(go, 1f, 1f, false);
		Animator animator = go.AddComponent<Animator>();
		// The isOpen event fires the open callback at 0.5 s, and isActive runs the wooden sequence
		// from its start at 0 s to its completion at 10 s.
		Host.AddAnimationEvent(animator, "isOpen", true, 0.5f, "animationCallBack");
		Host.AddAnimationEvent(animator, "isActive", true, 0f, "woodenAnimationStart");
		Host.AddAnimationEvent(animator, "isActive", true, 0.5f, "woodenAnimationCallBack");
		Host.AddAnimationEvent(animator, "isActive", true, 10f, "woodenAnimationComplete");
		go.AddComponent<AudioSource>();
		go.AddComponent<tk2dUIDragItem>();
		boxMovement box = go.AddComponent<boxMovement>();
		box.spriteNumber = type;
		box.childBox_ = Scenes.Make("childBox_", go);
		box.childBox_.AddComponent<SpriteRenderer>();
		box.timerText = Scenes.Label("timerText", go);
		box.explosion = Scenes.Hidden(Scenes.Make("explosion", go));
		return go;
	}

	static GameObject Sticker(int number, bool fragile) {
		GameObject go = Scenes.Hidden(Scenes.Make("Sticker" + number, null, 5f, -1f - number * 1.5f));
		go.AddComponent<SpriteRenderer>().sprite = new Sprite { name = fragile ? "fragileSticker" : "damagedSticker" };
		// Kinematic, so gravity leaves the sticker where it waits.
		go.AddComponent<Rigidbody>().isKinematic = true;
		Scenes.Box(go, 0.5f, 0.5f, true);
		go.AddComponent<tk2dUIDragItem>();
		go.AddComponent<Sticker>().isFragile = fragile;
		return go;
	}

	// The power menu on the left edge, in powerUps order: upgrade, money plant, sand watch,
	// bubble, extra life, magnet, robot.
	static GameObject[] PowerMenu() {
		SldieHorizontal menu = Scenes.Make("SldieHorizontal").AddComponent<SldieHorizontal>();
		menu.popupMenu = Scenes.Make("popupMenu");
		menu.depthMask = Scenes.Hidden(Scenes.Make("depthMask"));
		menu.upgradeCost = Scenes.Label("upgradeCost", menu.popupMenu);
		menu.progressBar_ = Scenes.Hidden(Scenes.Make("progressBar_", menu.popupMenu));
		menu.sandWatchProgressBar_ = menu.progressBar_.AddComponent<tk2dUIProgressBar>();
		GameObject[] powers = new GameObject[7];
		for (int i = 0; i < 7; i++) {
			// The slots run down the left edge from y 3 in steps of 1.2: powerUps1 at 3, powerUps7
			// at -4.2.
			powers[i] = Scenes.Make("powerUps" + (i + 1), menu.popupMenu, -5.5f, 3f - i * 1.2f);
		}
		// Only the sand watch gets a solid collider. The bubble and the magnet get Item's trigger,
		// and the other slots get none.
		Scenes.Box(powers[2], 1f, 1f, false);
		// Item renames the slot, so from here on powerUps4 is found as Bubble and powerUps6 as
		// Magnet.
		Bubble bubble = Item(powers[3], "Bubble").AddComponent<Bubble>();
		// Without gravity the bubble stays in its slot instead of falling.
		bubble.GetComponent<Rigidbody>().useGravity = false;
		bubble.childBox_ = Scenes.Hidden(Scenes.Make("childBox_", bubble.gameObject));
		bubble.childBox_.AddComponent<SpriteRenderer>();
		bubble.specialBoxes = Scenes.Sprites("specialBoxes", 3);
		powers[3] = bubble.gameObject;
		GameObject magnet = Item(powers[5], "Magnet");
		// Kinematic like the spare below, so only dragging moves the magnet, not physics.
		magnet.GetComponent<Rigidbody>().isKinematic = true;
		magnet.AddComponent<Magnet>();
		powers[5] = magnet;
		PowerUps slot = Scenes.Make("PowerUps", menu.popupMenu, -4.5f, -5f).AddComponent<PowerUps>();
		// A second magnet built the same way, kept as PowerUps' prefab.
		GameObject spare = Item(Scenes.Make("spare"), "Magnet");
		spare.GetComponent<Rigidbody>().isKinematic = true;
		spare.AddComponent<Magnet>();
		slot.powerPrefab_ = Host.Prefab(spare);
		return powers;
	}

	// A drag item in its slot, named after its script.
	static GameObject Item(GameObject slot, string name) {
		slot.name = name;
		slot.AddComponent<SpriteRenderer>().enabled = false;
		slot.AddComponent<Rigidbody>();
		Scenes.Box(slot, 0.5f, 0.5f, true);
		slot.AddComponent<tk2dUIDragItem>();
		return slot;
	}

	static BoxScript[] Slots(GameObject parent, int first) {
		BoxScript[] slots = new BoxScript[4];
		for (int i = 0; i < 4; i++) {
			// Four hidden slots sit at x -1.5 to 1.5. They are numbered from first, so the
			// objective, complete and failed panels get BoxScript1-4, 5-8 and 9-12, and the names
			// stay distinct.
			slots[i] = Scenes.Hidden(Scenes.Make("BoxScript" + (first + i), parent, i - 1.5f, 0f)).AddComponent<BoxScript>();
			slots[i].tickObj = Scenes.Make("tickObj", slots[i].gameObject);
			slots[i].boxCount = Scenes.Label("boxCount", slots[i].gameObject);
			slots[i].boxSprite = slots[i].gameObject.AddComponent<SpriteRenderer>();
		}
		return slots;
	}

	static GameObject LevelComplete() {
		LevelCompleteScript popUp = Scenes.Hidden(Scenes.Make("LevelCompleteScript")).AddComponent<LevelCompleteScript>();
		popUp.LevelText = Scenes.Label("LevelText", popUp.gameObject);
		popUp.TotalCoins = Scenes.Label("TotalCoins", popUp.gameObject);
		popUp.CoinsText = Scenes.Label("CoinsText", popUp.gameObject);
		popUp.stars = Scenes.Sprites("stars", 2);
		popUp.boxes = Slots(popUp.gameObject, 5);
		popUp.starsRank = Scenes.Make("starsRank", popUp.gameObject);
		popUp.starPrefb = new GameObject[3];
		for (int i = 0; i < 3; i++) {
			// Three hidden stars at x -1, 0 and 1, one unit above the slot row.
			StarAnimScript star = Scenes.Hidden(Scenes.Make("StarAnimScript" + (i + 1), popUp.starsRank, i - 1f, 1f)).AddComponent<StarAnimScript>();
			star.animator = star.gameObject.AddComponent<Animator>();
			star.spriteRnder = star.gameObject.AddComponent<SpriteRenderer>();
			popUp.starPrefb[i] = star.gameObject;
		}
		return popUp.gameObject;
	}

	static GameObject LevelFailed() {
		LevelFailedScript popUp = Scenes.Hidden(Scenes.Make("LevelFailedScript")).AddComponent<LevelFailedScript>();
		popUp.LevelText = Scenes.Label("LevelText", popUp.gameObject);
		popUp.TotalCoins = Scenes.Label("TotalCoins", popUp.gameObject);
		popUp.CoinsText = Scenes.Label("CoinsText", popUp.gameObject);
		popUp.boxes = Slots(popUp.gameObject, 9);
		return popUp.gameObject;
	}

	// The tutorial card over the objective panel, both shown when the level opens.
	static void Objectives() {
		ObjectiveScript objective = Scenes.Make("ObjectiveScript").AddComponent<ObjectiveScript>();
		objective.boxes = Slots(objective.gameObject, 1);
		// The bar sits 1.5 below the objective and starts hidden.
		BarScript bar = Scenes.Hidden(Scenes.Make("BarScript", objective.gameObject, 0f, -1.5f)).AddComponent<BarScript>();
		bar.barText = Scenes.Label("barText", bar.gameObject);
		bar.timerImage = Scenes.Hidden(Scenes.Make("timerImage", bar.gameObject));
		bar.coinImage = Scenes.Hidden(Scenes.Make("coinImage", bar.gameObject));
		objective.bar = bar;
		TutorialScreen tutorial = Scenes.Make("TutorialScreen").AddComponent<TutorialScreen>();
		tutorial.spriteRenderer = tutorial.gameObject.AddComponent<SpriteRenderer>();
		tutorial.objective = objective.gameObject;
	}
}
