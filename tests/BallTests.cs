/*
 * Drives the ball-and-shapes puzzle through the Play and Host helpers: a level is started, shapes
 * are dragged into place and turned, the ball is rolled, and the result is read back from the
 * scene. The two pop-ups are told apart by the Animator integer StatNo. In these tests a win sets
 * it to 1 on PopUPAnim1 and a loss sets it to 1 on PopUPAnim2. Positions are compared to one
 * decimal and angles are recovered from the z rotation, so small drift in the simulation does not
 * fail a test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BallTests {
	static int StatNo(string popUp) {
		return Play.Get<Animator>(popUp).GetInteger("StatNo");
	}

	/// <summary>
	/// For a turn about z alone the quaternion is (0, 0, sin(θ/2), cos(θ/2)), so twice atan2(z, w)
	/// gives θ. A -90° turn has z ≈ -0.707 and w ≈ 0.707, giving atan2 of -45°, doubled to -90.
	/// </summary>
	static float Angle(GameObject go) {
		return 2f * Mathf.Atan2(go.transform.rotation.z, go.transform.rotation.w) * Mathf.Rad2Deg;
	}

	// A two-finger twist of that angle, for one frame.
	static void Twist(float degrees) {
		// The first finger rests at the origin, and the second goes from (100, 0) to 100 units out
		// at the given angle, so its delta is end minus (100, 0). For 30° it ends near (86.6, 50)
		// with delta (-13.4, 50): a counter-clockwise turn of 30° about the first finger.
		double a = degrees * Math.PI / 180.0;
		Vector2 end = new Vector2((float)(100.0 * Math.Cos(a)), (float)(100.0 * Math.Sin(a)));
		Host.Touches(new Touch { phase = TouchPhase.Stationary }, new Touch { position = end, deltaPosition = end - new Vector2(100f, 0f), phase = TouchPhase.Moved });
	}

	/// <summary>
	/// xUnit rounds both values to one decimal before comparing, so 3.96 passes for 4, but 3.94,
	/// which rounds to 3.9, does not.
	/// </summary>
	static void Near(float x, float y, GameObject go) {
		Assert.Equal(x, go.transform.position.x, 1);
		Assert.Equal(y, go.transform.position.y, 1);
	}

	// Level 1 of the puzzle, started with its tutorial's OK.
	static void Open() {
		Play.Start("Level1");
		Host.Frame();
		Play.Tap("ButtonEventsScript", "OkayButtonClick");
	}

	[Fact]
	public void ShapeInTheWayStopsTheBallUntilNoLivesAreLeft() {
		Open();
		Play.Drag(Play.Find("ShapeScript1"), 0f, 0f);
		GameObject ball = Play.Find("BallScripts");
		// Lives count down from 6, and each roll must remove the life ball of the current count
		// within 3 s: lifeBalls6 on the first roll, lifeBalls1 on the sixth.
		for (int life = 6; life >= 1; life--) {
			Play.Tap("BallScripts", "RollBall");
			Assert.True(Play.Until(() => Play.Find("lifeBalls" + life) == null, 3f), "life " + life);
			// Only while lives remain does the ball come back to rest at its start, (0, 4); after
			// the sixth roll the level has ended.
			if (life > 1) {
				Near(0f, 4f, ball);
				Assert.False(GameManager.SharedInstance.IsBallMoving);
			}
		}
		Assert.Equal(1, StatNo("PopUPAnim2"));
		Assert.Equal(0, StatNo("PopUPAnim1"));
		Assert.True(GameManager.SharedInstance.IsGamePaused);
	}

	[Fact]
	public void BallInTheBinWinsOnceWithStarsSavedAndAClap() {
		Play.Start("StageMenuScene");
		// Set to 1 before the level opens, so the win can be seen raising it to 2.
		PlayerPrefs.SetInt("unlock_level401", 1);
		Play.Tap("StageButtonScript1", "LoadLevel");
		Host.Load("Level1");
		Play.Tap("BallScripts", "RollBall");
		Assert.True(Play.Until(() => StatNo("PopUPAnim1") == 1, 3f));
		PopUPAnim winner = Play.Get<PopUPAnim>("PopUPAnim1");
		Assert.All(winner.boardStars, s => Assert.Same(winner.starSprite[0], s.GetComponent<SpriteRenderer>().sprite));
		Assert.Equal(3f, PlayerPrefs.GetFloat("level_detail11011"));
		Assert.Equal(2, PlayerPrefs.GetInt("unlock_level401"));
		Assert.True(Play.Get<Collider2D>("binInner").enabled);
		BallScripts ball = Play.Get<BallScripts>("BallScripts");
		AudioSource audio = ball.GetComponent<AudioSource>();
		Assert.DoesNotContain(ball.clapSound, audio.played);
		// The clap comes only after the win, within 1.1 s. The further 3 s show that neither the
		// clap nor the bin sound repeats and that the lose pop-up never appears.
		Host.Run(1.1f);
		Assert.Contains(ball.clapSound, audio.played);
		Host.Run(3f);
		Assert.Single(audio.played, c => c == ball.clapSound);
		Assert.Single(audio.played, c => c == ball.garbageSound);
		Assert.Equal(0, StatNo("PopUPAnim2"));
	}

	[Fact]
	public void ShapesPlaceDragAndRotateButNotWhilePausedOrRolling() {
		Open();
		GameObject icon = Play.Find("ShapeScript1");
		// Dropped at (1, -3), the icon is not placed and goes back to (-3, -5). Dropped at (1, 1),
		// it becomes bigObject1 with a glow, and the icon is gone.
		Play.Drag(icon, 1f, -3f);
		Near(-3f, -5f, icon);
		Assert.Null(Play.Find("bigObject1"));
		Play.Drag(icon, 1f, 1f);
		GameObject big = Play.Find("bigObject1");
		Assert.NotNull(big);
		Near(1f, 1f, big);
		Assert.NotNull(Play.Find("glow"));
		Assert.Null(Play.Find("ShapeScript1"));
		// Dragged to y -5, the placed shape stops at y -3 in this level.
		Play.Drag(Play.Find("BigObjectScript1"), 2f, -5f);
		Near(2f, -3f, big);
		Play.Tap("ShapesController", "StartRotationRight");
		// A second of turning right gives about -90°, so right is clockwise; the 30° twist then
		// brings the shape to about -60°.
		Host.Run(1f);
		Play.Tap("ShapesController", "EndRotation");
		Assert.InRange(Angle(big), -95f, -88f);
		Twist(30f);
		Assert.InRange(Angle(big), -65f, -58f);
		// The angle here and the (2, -3) position are the reference that each refusal must leave
		// unchanged, to one decimal.
		float angle = Angle(big);
		void Refused(bool buttons) {
			Play.Drag(Play.Find("ShapeScript2"), 0f, 2f);
			Near(-1f, -5f, Play.Find("ShapeScript2"));
			Play.Drag(Play.Find("BigObjectScript1"), -2f, 1f);
			Near(2f, -3f, big);
			Twist(30f);
			if (buttons) {
				Play.Tap("ShapesController", "StartRotationRight");
				Host.Frame();
				Play.Tap("ShapesController", "EndRotation");
			}
			Assert.Equal(angle, Angle(big), 1);
		}
		Play.Tap("ButtonEventsScript", "SettingButtonClick");
		Refused(true);
		Play.Tap("ButtonEventsScript", "ResumeButtonClick");
		// While the ball rolls, only the drags and the twist are tried, not the rotation buttons.
		Play.Tap("BallScripts", "RollBall");
		Refused(false);
	}

	[Fact]
	public void LevelButtonsGoNextRetryPauseAndResume() {
		Open();
		Play.Tap("ButtonEventsScript", "SettingButtonClick");
		Assert.Equal(0f, Time.timeScale);
		Assert.NotNull(Play.Find("settingWindow"));
		Assert.True(GameManager.SharedInstance.IsGamePaused);
		Play.Tap("ButtonEventsScript", "ResumeButtonClick");
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(Play.Find("settingWindow"));
		Assert.False(GameManager.SharedInstance.IsGamePaused);
		Play.Tap("ButtonEventsScript", "SettingButtonClick");
		GameObject ball = Play.Find("BallScripts");
		Play.Tap("ButtonEventsScript", "RetryButtonClick");
		Assert.Equal("Level1", Application.loadedLevelName);
		Assert.NotSame(ball, Play.Find("BallScripts"));
		Assert.Equal(1f, Time.timeScale);
		Play.Tap("ButtonEventsScript", "NextButtonClick");
		Assert.Equal("Level2", Application.loadedLevelName);
		// Past level 15, Next loads scene index 1 rather than a further level.
		GameManager.SharedInstance.CurrentLevel = 15;
		Play.Tap("ButtonEventsScript", "NextButtonClick");
		Assert.Equal(1, Application.loadedLevel);
	}

	[Fact]
	public void StarBoardsShowFullAndHalfStars() {
		Play.Start("Level1");
		Host.Frame();
		StarBoardScript board = Play.Get<StarBoardScript>("StarBoardScript");
		// 2.5 gives two full stars and a half. On the pop-up, 1.5 gives its first and second
		// sprites and leaves the third star with no sprite.
		board.UpdateStarsSprite(2.5f);
		Assert.Equal(new[] { board.fullStarSprite, board.fullStarSprite, board.halfStarSprite }, board.boardStars.Select(s => s.GetComponent<SpriteRenderer>().sprite));
		PopUPAnim popUp = Play.Get<PopUPAnim>("PopUPAnim2");
		popUp.UpdateStarsSprite(1.5f);
		Assert.Equal(new[] { popUp.starSprite[0], popUp.starSprite[1], null }, popUp.boardStars.Select(s => s.GetComponent<SpriteRenderer>().sprite));
	}
}
