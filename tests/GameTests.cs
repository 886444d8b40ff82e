// The truck game's level scene: level start, boxes, lives, special boxes, timer, results,
// power-ups and pause.
using System.Linq;
using LitJson;
using UnityEngine;
using Xunit;

public class GameTests {
	// A box of that type on the belt at that height, made from its prefab as GamePlayManager.addBox
	// makes it; the coloured specials and the plain box carry colour 0, for truck1.
	static boxMovement Spawn(BoxType type, float y) {
		GamePlayManager game = GamePlayManager.SharedInstance;
		// Every type before Chemical shares prefab 0; from Chemical on, each type has its own
		// prefab at its value minus 5.
		int prefab = type < BoxType.Chemical ? 0 : (int)type - 5;
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(game.boxesPrefabs[prefab]);
		boxMovement box = go.GetComponent<boxMovement>();
		// Timer through Damaged are drawn as a gray box marked with the type as its sub-sprite;
		// any other type is its own sprite with a gray sub-sprite.
		bool coloured = type >= BoxType.Timer && type <= BoxType.Damaged;
		box.spriteNumber = coloured ? BoxType.Gray : type;
		box.subSpriteNumber_ = coloured ? type : BoxType.Gray;
		go.transform.position = new Vector3(0f, y, 0f);
		Host.Frame();
		return box;
	}

	// A level started with no box on the belt, whose new boxes are all of colour 0.
	static GamePlayManager Quiet(int stage, int level) {
		GamePlayManager game = Play.Level(stage, level, false);
		UnityEngine.Object.Destroy(game.initialBox);
		GameManager.SharedInstance.levelData.unlock_boxes = 1;
		// Only some levels show a tutorial card (1-1 does, 1-3 does not), so it is closed only
		// when found.
		if (Play.Find("TutorialScreen") != null) {
			Play.Tap("TutorialScreen", "OkClick");
		}
		Play.Tap("ObjectiveScript", "StartGame");
		return game;
	}

	static Vector3 TruckOf(boxMovement box) {
		// Trucks are numbered from 1 by colour, so sprite number 0 goes to truck1.
		return Play.Find("truck" + ((int)box.spriteNumber + 1)).transform.position;
	}

	static int Count(int boxNumber) {
		// Goal counts are keyed by number as text; in these tests a delivered coloured box of
		// sprite number n is counted under n + 1.
		return GameManager.SharedInstance.levelData.GetBoxCount(boxNumber.ToString());
	}

	static bool Shown(GameObject go) {
		return go.activeInHierarchy;
	}

	[Fact]
	public void LevelStartShowsTrucksStickersPowersAndTheCardOrObjectives() {
		GamePlayManager game = Play.Level(1, 1, false);
		Assert.Equal(new[] { true, true, false, false, false, false }, game.trucks.Select(Shown));
		Assert.False(Shown(game.damagedSticker) || Shown(game.fragileSticker) || Shown(game.powerUps[0]));
		Assert.False(Shown(game.timeCounter.gameObject));
		Assert.True(Shown(Play.Find("TutorialScreen")));
		Assert.Equal("3", Play.Get<BoxScript>("BoxScript2").boxCount.text);
		// The level waits with time stopped until the objective screen's StartGame. The screen is
		// then removed, time runs at 1 and gravity is -2.
		Assert.Equal(0f, Time.timeScale);
		Play.Tap("TutorialScreen", "OkClick");
		Play.Tap("ObjectiveScript", "StartGame");
		Assert.Null(Play.Find("ObjectiveScript"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(-2f, Physics.gravity.y);

		game = Play.Level(1, 3, false);
		Assert.Null(Play.Find("TutorialScreen"));
		// From level 1-3 there is no tutorial, only the first power-up is shown, and the bar shows
		// a coin goal, here 1000.
		Assert.True(Shown(game.powerUps[0]) && !Shown(game.powerUps[1]));
		BarScript bar = Play.Get<BarScript>("BarScript");
		Assert.Equal("1000", bar.barText.text);
		Assert.True(bar.coinImage.activeSelf && !bar.timerImage.activeSelf);

		game = Play.Level(1, 5, false);
		bar = Play.Get<BarScript>("BarScript");
		// Level 1-5 is timed: 90 s shown as 01:30, with the timer bar shown, the third power-up
		// usable and the sixth truck out.
		Assert.Equal("01:30", bar.barText.text);
		Assert.True(bar.timerImage.activeSelf && !bar.coinImage.activeSelf);
		Assert.True(Shown(game.timerBar) && game.powerUps[2].GetComponent<BoxCollider>().enabled);
		Assert.True(Shown(game.trucks[5]));

		// Stickers arrive by level: none at 3-5, the damaged one from 3-6, and both at 4-1.
		game = Play.Level(3, 5, false);
		Assert.False(Shown(game.damagedSticker));
		game = Play.Level(3, 6, false);
		Assert.True(Shown(game.damagedSticker) && !Shown(game.fragileSticker));
		game = Play.Level(4, 1, false);
		Assert.True(Shown(game.damagedSticker) && Shown(game.fragileSticker));
	}

	[Fact]
	public void EveryLevelOpensWithItsGoalsOnTheObjectiveScreen() {
		// All 75 levels, five stages of fifteen, are opened in turn without starting play.
		for (int stage = 1; stage <= 5; stage++) {
			for (int level = 1; level <= 15; level++) {
				Play.Level(stage, level, false);
				JsonData goals = GameManager.SharedInstance.levelData.boxes_obj;
				string[] keys = ((System.Collections.IDictionary)goals).Keys.Cast<string>().ToArray();
				BoxScript[] slots = Play.Get<ObjectiveScript>("ObjectiveScript").boxes;
				Assert.True(keys.Length > 1, stage + "-" + level);
				// Key 0 is left out, and goal key i must show its count on objective slot i, which
				// is why at least two keys are required.
				for (int i = 1; i < keys.Length; i++) {
					Assert.Equal(((int)goals[keys[i]]).ToString(), slots[i].boxCount.text);
				}
				// Each error logged so far must name LevelButtonScript.LoadLevel; an error from
				// any other script in any level fails the test.
				Assert.All(Host.Errors, e => Assert.Contains("LevelButtonScript.LoadLevel", e));
			}
		}
	}

	[Fact]
	public void BoxDroppedOnItsTruckScoresElsewhereGoesBack() {
		GamePlayManager game = Play.Level(1, 1);
		Assert.True(Play.Until(() => Play.Boxes().Length > 0, 3f));
		boxMovement box = Play.Boxes()[0];
		int colour = (int)box.spriteNumber + 1;
		// A freshly spawned box appears as a clone at y 2 or above.
		Assert.Contains(Host.Objects, o => o.name.EndsWith("(Clone)") && o.transform.position.y >= 2f);
		// Dropped away from any truck, the box goes back to the belt at x 0.
		Play.Drag(box.gameObject, 1.5f, -1f);
		Assert.Equal(0f, box.transform.position.x);
		Play.Drag(box.gameObject, TruckOf(box).x, TruckOf(box).y);
		Assert.Equal("100", game.scoreLabel_.text);
		Assert.Equal(1, Count(colour));
		Assert.True(box == null);
		// One box in a five-box truck fills its bar to 0.2. The delivery also strengthens gravity
		// from -2 to -2.03 and sets the animator speed to 0.77.
		Assert.Equal(0.2f, Play.Get<tk2dUIProgressBar>("progressbarObj").Value, 3);
		Assert.Equal(-2.03f, Physics.gravity.y, 3);
		Assert.Equal(0.77f, game.anim.speed, 3);
		Assert.Equal("100", Play.Get<tk2dTextMesh>("FloatingCoinScripts(Clone)").text);
		// The floating coin label showing 100 is gone within 1.1 s.
		Host.Run(1.1f);
		Assert.Null(Play.Find("FloatingCoinScripts(Clone)"));
	}

	[Fact]
	public void LivesGoForLostTappedAndTimedBoxesAndAtZeroTheLevelFails() {
		GamePlayManager game = Quiet(2, 2);
		// A plain box left at y -7 costs one life within a second; a black box there is counted
		// under 7 and costs none.
		Spawn(BoxType.Gray, -7f);
		Host.Run(1f);
		Assert.Equal("5/6", game.livesLabel_.text);
		boxMovement black = Spawn(BoxType.Black, -7f);
		Host.Run(1f);
		Assert.True(black == null);
		Assert.Equal(1, Count(7));
		Assert.Equal(5, game.Lives);
		GameObject tapped = Spawn(BoxType.Black, 1f).gameObject;
		// Tapping a black box on the belt costs two lives, taking them from 5 to 3.
		Host.Frame(() => tapped.SendMessage("OnDown"));
		Assert.Equal(3, game.Lives);
		Spawn(BoxType.Timer, 1.5f);
		boxMovement bomb = Spawn(BoxType.Bomb, 1.8f);
		// Between the timer box and the bomb, one life goes within 5.1 s, and the bomb's explosion
		// shows.
		Host.Run(5.1f);
		Assert.Equal(2, game.Lives);
		Assert.True(bomb.explosion.activeSelf);
		// Two more lives lost reach 0 and open the level-failed pop-up.
		game.deductLive(2);
		Assert.Equal(0, game.Lives);
		Assert.True(game.levelFailedPopUp.activeSelf);
	}

	[Fact]
	public void SpecialBoxesOpenRefuseOrTakeStickers() {
		GamePlayManager game = Quiet(4, 1);
		boxMovement mystery = Spawn(BoxType.Mystery, 1.5f);
		// A tapped mystery box takes a colour sprite below 6 but keeps Mystery as its sub-sprite,
		// and within 0.6 s its own sprite is hidden. Delivered to its truck, it brings the score
		// to 5500.
		Host.Frame(() => mystery.gameObject.SendMessage("OnDown"));
		Assert.True((int)mystery.spriteNumber < 6 && mystery.subSpriteNumber_ == BoxType.Mystery);
		Host.Run(0.6f);
		Assert.False(mystery.GetComponent<SpriteRenderer>().enabled);
		Play.Drag(mystery.gameObject, TruckOf(mystery).x, TruckOf(mystery).y);
		Assert.Equal(5500, game.score_);

		boxMovement chemical = Spawn(BoxType.Chemical, 1.5f);
		// A chemical box dropped at (-2.5, 1) is refused and returns to x 0, and so is a fragile
		// box until it has its sticker.
		Play.Drag(chemical.gameObject, -2.5f, 1f);
		Assert.Equal(0f, chemical.transform.position.x);

		boxMovement fragile = Spawn(BoxType.Fragile, 1.5f);
		Play.Drag(fragile.gameObject, -2.5f, 1f);
		Assert.Equal(0f, fragile.transform.position.x);
		// The fragile sticker, dragged to the box's height at x 0, shows as the box's child
		// sprite. The box is then accepted and counted under 14.
		Play.Drag(game.fragileSticker, 0f, fragile.transform.position.y);
		Assert.True(fragile.childBox_.activeSelf);
		Assert.Equal("fragileSticker", fragile.childBox_.GetComponent<SpriteRenderer>().sprite.name);
		Play.Drag(fragile.gameObject, -2.5f, 1f);
		Assert.Equal(1, Count(14));

		game = Quiet(3, 6);
		boxMovement damaged = Spawn(BoxType.Damaged, 1f);
		Spawn(BoxType.Gray, 1.3f);
		// A damaged box refuses the fragile sticker but takes the damaged one, after which it is
		// accepted and counted under 15.
		Assert.False(damaged.applyFragile(null, true));
		Play.Drag(game.damagedSticker, 0f, damaged.transform.position.y);
		Assert.Equal("damagedSticker", damaged.childBox_.GetComponent<SpriteRenderer>().sprite.name);
		Play.Drag(damaged.gameObject, 0f, 2.5f);
		Assert.Equal(1, Count(15));

		// A woods box fails the level between 9.5 s and 10.1 s after it appears.
		Spawn(BoxType.Woods, 1.5f);
		Host.Run(9.5f);
		Assert.False(game.levelFailedPopUp.activeSelf);
		Host.Run(0.6f);
		Assert.True(game.levelFailedPopUp.activeSelf);
	}

	[Fact]
	public void TimerCountsDownAndTheLevelFailsAtZero() {
		GamePlayManager game = Play.Level(1, 5, false);
		UnityEngine.Object.Destroy(game.initialBox);
		Play.Tap("ObjectiveScript", "StartGame");
		// After 0.1 s, 89.9 s remain and show as 01:29, so seconds are rounded down. At 89.1 s
		// elapsed, 0.9 s remain, yet 00:00 shows and the level fails.
		Host.Run(0.1f);
		Assert.Equal("01:29", game.timeCounter.text);
		Host.Run(88f);
		Assert.False(game.levelFailedPopUp.activeSelf);
		Host.Run(1f);
		Assert.Equal("00:00", game.timeCounter.text);
		Assert.True(game.levelFailedPopUp.activeSelf);

		// A level completed before time runs out does not fail when the 90 s pass.
		game = Play.Level(1, 5);
		game.levelCompleted();
		Host.Run(91f);
		Assert.False(game.levelFailedPopUp.activeSelf);
	}

	[Fact]
	public void LastGoalMetCompletesTheLevelWithStarsSavesAndUnlocks() {
		GamePlayManager game = Play.Level(1, 1);
		int unlocked = PlayerPrefs.GetInt("unlock_level401");
		Assert.True(Play.Until(() => {
			foreach (boxMovement box in Play.Boxes()) {
				// Checked for each box, so no drag is made once the level is complete.
				if (!game.levelCompletePopUp.activeSelf) {
					Play.Drag(box.gameObject, TruckOf(box).x, TruckOf(box).y);
				}
			}
			return game.levelCompletePopUp.activeSelf;
		}));
		Host.Frame();
		LevelCompleteScript popUp = game.levelCompletePopUp.GetComponent<LevelCompleteScript>();
		Assert.Equal("1 - 1", popUp.LevelText.text);
		Assert.Equal(game.score_.ToString(), popUp.CoinsText.text);
		Assert.Equal("Total : " + game.score_, popUp.TotalCoins.text);
		Assert.Equal(game.score_, PlayerPrefs.GetInt("totalScore"));
		// Completing 1-1 raises unlock_level401 by one and stores 3 under level_detail11011.
		Assert.Equal(unlocked + 1, PlayerPrefs.GetInt("unlock_level401"));
		Assert.Equal(3f, PlayerPrefs.GetFloat("level_detail11011"));
		Assert.Equal(new long[] { 1 }, GooglePlayGames.PlayGamesPlatform.Scores["YOUR_LEADERBOARD_ID"]);
		Assert.Equal("3", popUp.boxes[1].boxCount.text);
		// The interstitial comes within 2.1 s of completion, and every star is up 1.5 s after
		// that.
		Host.Run(2.1f);
		Assert.Contains("interstitial shown", Play.Log.ToString());
		Host.Run(1.5f);
		Assert.True(popUp.starPrefb.All(s => s.activeSelf));
	}

	[Fact]
	public void LevelCompleteButtonsGoNextRetryAndToTheMenu() {
		Play.Level(1, 3);
		// Two achieved targets complete 1-3; level 1-4 below takes three: Boxes twice and Powers
		// once.
		GameManager.SharedInstance.levelData.achieveTarget("Coins");
		GameManager.SharedInstance.levelData.achieveTarget("Boxes");
		Play.Tap("LevelCompleteScript", "NextClick");
		Host.Frame();
		Assert.Equal(4, GameManager.SharedInstance.CurrentLevel);
		// Next moves on to level 4 and stays in Stage1Scene.
		Assert.Equal("Stage1Scene", Application.loadedLevelName);
		GameManager.SharedInstance.levelData.achieveTarget("Boxes");
		GameManager.SharedInstance.levelData.achieveTarget("Boxes");
		GameManager.SharedInstance.levelData.achieveTarget("Powers");
		Play.Tap("LevelCompleteScript", "RetryClick");
		Host.Frame();
		// Retry keeps level 4 and hides the complete pop-up.
		Assert.Equal(4, GameManager.SharedInstance.CurrentLevel);
		Assert.False(GamePlayManager.SharedInstance.levelCompletePopUp.activeSelf);
		GamePlayManager.SharedInstance.levelCompleted();
		Play.Tap("LevelCompleteScript", "MenuClick");
		Assert.Equal("LevelScene", Application.loadedLevelName);

		// Completing the level that Next reaches from 1-15 sets unlock_level402 to 2.
		Play.Level(1, 15).levelCompleted();
		Play.Tap("LevelCompleteScript", "NextClick");
		Host.Frame();
		GamePlayManager.SharedInstance.levelCompleted();
		Assert.Equal(2, PlayerPrefs.GetInt("unlock_level402"));

		// The last stage's last level has no next one and is played again.
		Play.Level(5, 15).levelCompleted();
		Play.Tap("LevelCompleteScript", "NextClick");
		Host.Frame();
		Assert.Equal(5, GameManager.SharedInstance.CurrentStage);
		Assert.Equal(15, GameManager.SharedInstance.CurrentLevel);
		// Stage 5's levels also run in Stage1Scene.
		Assert.Equal("Stage1Scene", Application.loadedLevelName);
	}

	[Fact]
	public void LevelFailedFreezesAndItsButtonsRetryGoToMenuOrNext() {
		GamePlayManager game = Play.Level(1, 2);
		Assert.True(Play.Until(() => Play.Boxes().Length > 0, 3f));
		boxMovement box = Play.Boxes()[0];
		Play.Drag(box.gameObject, TruckOf(box).x, TruckOf(box).y);
		// One delivery is made first, so the failed pop-up has 100 coins to show.
		game.gameOver();
		Host.Frame();
		Assert.Equal(0f, Time.timeScale);
		LevelFailedScript popUp = game.levelFailedPopUp.GetComponent<LevelFailedScript>();
		Assert.Equal("1 - 2", popUp.LevelText.text);
		Assert.Equal("100", popUp.CoinsText.text);
		Play.Tap("LevelFailedScript", "RetryClick");
		Host.Frame();
		// The delivered box counted under 1 or 2, depending on its colour; after the retry neither
		// count remains.
		Assert.Equal(0, Count(1) + Count(2));
		Assert.Equal(2, GameManager.SharedInstance.CurrentLevel);
		GamePlayManager.SharedInstance.gameOver();
		// Next from a failed level still moves on, here from level 2 to 3.
		Play.Tap("LevelFailedScript", "NextClick");
		Host.Frame();
		Assert.Equal(3, GameManager.SharedInstance.CurrentLevel);
		GamePlayManager.SharedInstance.gameOver();
		Host.Frame();
		Play.Tap("LevelFailedScript", "MenuClick");
		Assert.Equal("LevelScene", Application.loadedLevelName);
		// Leaving by the menu restores time to 1 after the failure froze it.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PowerUpsArePaidFromCoinsAndCountTowardPowerGoals() {
		Play.Start("MainMenu");
		PlayerPrefs.SetInt("totalScore", 200000);
		GamePlayManager game = Quiet(2, 12);
		// Five purchases follow: the upgrade (25000, truck level 2), the money plant, the sand
		// watch and two extra lives. The final total shows only four charges, 185000 of the
		// 200000.
		Play.Tap("SldieHorizontal", "upgradeClicked");
		Assert.Equal(2, GameManager.SharedInstance.TruckLevel);
		Assert.Equal(175000, PlayerPrefs.GetInt("totalScore"));
		Play.Tap("SldieHorizontal", "moneyPlantClicked");
		// The money plant brings power goal 2 to 0, and the sand watch weakens gravity to -0.5.
		Assert.Equal(0, (int)GameManager.SharedInstance.levelData.power_obj["2"]);
		Play.Tap("SldieHorizontal", "SandWatchClicked");
		Assert.Equal(-0.5f, Physics.gravity.y, 3);
		boxMovement box = Spawn(BoxType.Gray, 1f);
		Play.Drag(box.gameObject, TruckOf(box).x, TruckOf(box).y);
		// With these powers a delivery scores 4000. A level-2 truck holds ten boxes, so its bar
		// reads 0.1.
		Assert.Equal("4000", game.scoreLabel_.text);
		Assert.Equal(0.1f, game.trucks[(int)box.spriteNumber].GetComponent<Truck>().progressbarObj.GetComponent<tk2dUIProgressBar>().Value, 3);
		game.deductLive(1);
		Play.Tap("SldieHorizontal", "addLiveClicked");
		Play.Tap("SldieHorizontal", "addLiveClicked");
		// One life lost and two bought leave 6.
		Assert.Equal(6, game.Lives);
		Assert.Equal(200000 - 25000 - 10000 - 50000 - 100000, PlayerPrefs.GetInt("totalScore"));
		// Within 15 s the sand watch ends: gravity is back to -2.03 (-2 strengthened by the one
		// delivery), and its progress bar is hidden.
		Host.Run(15f);
		Assert.Equal(-2.03f, Physics.gravity.y, 3);
		Assert.False(Play.Get<SldieHorizontal>("SldieHorizontal").progressBar_.activeSelf);
	}

	[Fact]
	public void NotEnoughCoinsOpensThePopupAndPausesUntilClosed() {
		Play.Start("MainMenu");
		PlayerPrefs.SetInt("totalScore", 50);
		GamePlayManager game = Play.Level(1, 14);
		// A goal of one use is set for power 1 so the test can show that a refused purchase does
		// not count toward it.
		GameManager.SharedInstance.levelData.power_obj["1"] = 1;
		foreach (string power in new[] { "moneyPlantClicked", "robotClicked", "upgradeClicked" }) {
			Play.Tap("SldieHorizontal", power);
			// Each refused purchase opens the pop-up and stops time; hiding the pop-up restarts
			// time.
			Assert.True(game.notEnoughPopUp.activeSelf);
			Assert.Equal(0f, Time.timeScale);
			Play.Tap("GamePlayManager", "HideNotEnoughPopup");
			Assert.Equal(1f, Time.timeScale);
		}
		// Dragging a paid power-up is refused the same way, and nothing is charged or granted.
		Play.Drag(game.powerUps[3], 0f, 0f);
		Assert.True(game.notEnoughPopUp.activeSelf);
		Assert.Equal(50, PlayerPrefs.GetInt("totalScore"));
		Assert.Equal(1, game.moneyPlant);
		Assert.False(game.isRobotActive);
		Assert.Equal(1, (int)GameManager.SharedInstance.levelData.power_obj["1"]);
		Play.Tap("GamePlayManager", "HideNotEnoughPopup");
		// A magnet dragged onto truck1's spot without enough coins leaves the truck unmagnetised
		// and unscaled.
		Play.Drag(game.powerUps[5], -2.5f, 1f);
		Play.Tap("GamePlayManager", "HideNotEnoughPopup");
		Play.Tap("Magnet", "OnDown");
		Play.Tap("Magnet", "OnUp");
		Assert.False(game.trucks[0].GetComponent<Truck>().isMagnet_);
		Assert.Equal(1f, game.trucks[0].transform.localScale.y);
	}

	[Fact]
	public void MagnetBubbleAndRobotPullCatchAndDeliver() {
		Play.Start("MainMenu");
		PlayerPrefs.SetInt("totalScore", 200000);
		GamePlayManager game = Quiet(2, 5);
		// (-2.5, 1) is truck1's spot, and the magnet wears off within 15.1 s.
		Play.Drag(Play.Find("Magnet"), -2.5f, 1f);
		Truck truck1 = game.trucks[0].GetComponent<Truck>();
		Assert.True(truck1.isMagnet_ && truck1.magnet_.activeSelf);
		Assert.NotNull(Play.Find("Magnet(Clone)"));
		Host.Run(15.1f);
		Assert.False(truck1.isMagnet_);

		boxMovement chemical = Spawn(BoxType.Chemical, 0f);
		GameObject bubble = Play.Find("Bubble");
		Play.Drag(bubble, 0f, 0f);
		Host.Frame(() => bubble.SendMessage("OnDown"));
		// Magnet and bubble together cost 60000. The bubble catches the chemical box, counts it
		// under 8, brings power goal 4 to 0, and is gone within 3 s.
		Assert.Equal(200000 - 50000 - 10000, PlayerPrefs.GetInt("totalScore"));
		Assert.True(chemical == null);
		Assert.Equal(1, Count(8));
		Assert.Equal(0, (int)GameManager.SharedInstance.levelData.power_obj["4"]);
		Assert.True(Play.Until(() => bubble == null, 3f));

		Play.Tap("SldieHorizontal", "robotClicked");
		Assert.True(game.isRobotActive && game.robotNode.activeSelf);
		// The robot strengthens gravity to -10.5, clears the damaged and black boxes within a
		// second and earns score within 5 s. About 30 s in it has stopped, and gravity is back to
		// GameConstants.gameGravity.
		Assert.Equal(-10.5f, Physics.gravity.y);
		boxMovement damaged = Spawn(BoxType.Damaged, 1f);
		boxMovement black = Spawn(BoxType.Black, 1.8f);
		Host.Run(1f);
		Assert.True(damaged == null && black == null);
		Assert.True(Play.Until(() => game.score_ > 0, 5f));
		Host.Run(29f);
		Assert.False(game.isRobotActive);
		Assert.Equal(GameConstants.gameGravity, Physics.gravity.y);
	}

	[Fact]
	public void PowerMenuSlidesOutAndBackAndTheSlotGivesAnItem() {
		Play.Level(1, 14);
		GameObject menu = Play.Find("popupMenu");
		Play.Tap("SldieHorizontal", "settingButtonClicked");
		// One second is enough for each slide: out to x -5.7 and hidden, then back to 0 and shown.
		Host.Run(1f);
		Assert.False(menu.activeSelf);
		Assert.Equal(-5.7f, menu.transform.position.x, 3);
		Play.Tap("SldieHorizontal", "settingButtonClicked");
		Host.Run(1f);
		Assert.True(menu.activeSelf);
		Assert.Equal(0f, menu.transform.position.x);
		Play.Tap("PowerUps", "OnDown");
		// The slot's item is a Magnet copy at local z -1.
		Assert.Equal(-1f, Play.Find("Magnet(Clone)").transform.localPosition.z);
	}

	// Level 1-2 of a game whose player has turned the main menu's tutorial off.
	static void Open() {
		Play.Start("MainMenu");
		Play.Tap("ButtonEventsScript", "ToggleTutChk");
		Play.Tap("ButtonEventsScript", "OkayButtonClick");
		Play.Level(1, 2);
	}

	[Fact]
	public void PauseStopsGravityThenTimeAndTheSettingsWindowLeavesWithTimeRunning() {
		Open();
		// Pausing takes two steps: gravity stops at once and time within 0.6 s. Resuming restarts
		// time at once and restores gravity within 0.6 s.
		Play.Tap("PausedSetting", "pausedClicked");
		Assert.Equal(0f, Physics.gravity.y);
		Assert.Equal(1f, Time.timeScale);
		Host.Run(0.6f);
		Assert.Equal(0f, Time.timeScale);
		Play.Tap("PausedSetting", "pausedClicked");
		Assert.Equal(1f, Time.timeScale);
		Host.Run(0.6f);
		Assert.Equal(-2f, Physics.gravity.y);
		Play.Tap("ButtonEventsScript", "SettingButtonClick");
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Play.Find("settingWindow") != null && GameManager.SharedInstance.IsGamePaused);
		Play.Tap("ButtonEventsScript", "ResumeButtonClick");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Play.Find("settingWindow"));
		foreach (string button in new[] { "RetryButtonClick", "MenuButtonClick", "LevelButtonClick" }) {
			string scene = button == "RetryButtonClick" ? "Stage1Scene" : button == "MenuButtonClick" ? "LevelScene" : "StageMenuScene";
			// Retry leaves the player in the level, but the other two buttons leave it, so the
			// level is opened again first.
			if (button != "RetryButtonClick") {
				Open();
			}
			Play.Tap("ButtonEventsScript", "SettingButtonClick");
			Play.Tap("ButtonEventsScript", button);
			Assert.Equal(scene, Application.loadedLevelName);
			Assert.Equal(1f, Time.timeScale);
		}
	}

	[Fact]
	public void LevelDataGoalsCountExactlyAndCompleteOnTheLast() {
		Play.Level(1, 1);
		LevelData data = JsonMapper.ToObject<LevelData>("{\"coins\":2,\"boxes_obj\":{\"0\":0,\"1\":2,\"3\":1},\"power_obj\":{\"0\":0,\"2\":2}}");
		GameManager.SharedInstance.levelData = data;
		data.populateTargets();
		// The JSON's coins value of 2 becomes a goal of 2000 once targets are populated, reached
		// here by 1500 and then 500.
		Assert.Equal(2000, data.coins);
		data.coinsCollected(1500);
		data.boxInsert("1", 1);
		data.boxInsert("1", 2);
		data.boxInsert("0", 5);
		data.powerUsed("2", 1);
		data.boxInsert("3", 1);
		Assert.False(GamePlayManager.SharedInstance.levelCompletePopUp.activeSelf);
		data.powerUsed("2", 1);
		data.powerUsed("2", 1);
		data.coinsCollected(500);
		// With coins at 2000, box 1 at 3 of 2, box 3 at 1 of 1 and power 2 at 3 of 2, the level is
		// still not complete; one achieveTarget("Boxes") then completes it.
		Assert.False(GamePlayManager.SharedInstance.levelCompletePopUp.activeSelf);
		data.achieveTarget("Boxes");
		Assert.True(GamePlayManager.SharedInstance.levelCompletePopUp.activeSelf);
		LevelData none = JsonMapper.ToObject<LevelData>("{\"boxes_obj\":{\"0\":0},\"power_obj\":{\"0\":0}}");
		none.populateTargets();
		none.boxInsert("0", 0);
		Assert.Equal(0, none.GetBoxCount("0"));
	}

	[Fact]
	public void FullTruckLeavesAndComesBackAndCapacityGrowsWithItsLevel() {
		GamePlayManager game = Quiet(1, 1);
		Truck truck = game.trucks[0].GetComponent<Truck>();
		for (int i = 0; i < 4; i++) {
			truck.addBoxInTruck();
		}
		// At truck level 1, five boxes fill the truck: after four it stays, and the fifth sends it
		// off and empties its bar.
		Assert.False(truck.isLeaving_);
		truck.addBoxInTruck();
		Assert.True(truck.isLeaving_);
		Assert.Equal(0f, truck.progressbarObj.GetComponent<tk2dUIProgressBar>().Value);
		// The truck drives out past x -5 within 30 s and comes back to exactly -2.5 within 60 s
		// more.
		Assert.True(Play.Until(() => truck.transform.position.x < -5f, 30f));
		Assert.True(Play.Until(() => truck.transform.position.x == -2.5f, 60f));
		Assert.False(truck.isLeaving_);
		GameManager.SharedInstance.TruckLevel = 2;
		// At truck level 2 it holds ten, so nine boxes leave it parked with the bar at 0.9.
		for (int i = 0; i < 9; i++) {
			truck.addBoxInTruck();
		}
		Assert.False(truck.isLeaving_);
		Assert.Equal(0.9f, truck.progressbarObj.GetComponent<tk2dUIProgressBar>().Value, 3);
	}
}
