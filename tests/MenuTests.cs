/*
 * Drives the menus as a player would and checks scene changes, the back key, sound settings,
 * tutorials, the stage and level menus and the outside links. Play.Start resets the game and loads
 * the splash scene before any named scene, and Play.Level walks the main, stage and level menus
 * into a game. The assertions then read scene names, found objects, saved preferences and the
 * shared manager singletons those steps leave behind. Music and Star are small readers shared by
 * several tests.
 */
using UnityEngine;
using Xunit;

public class MenuTests {
	/// <summary>
	/// The AudioSource whose volume and playing state the sound tests compare after each mute
	/// toggle.
	/// </summary>
	static AudioSource Music() {
		return SoundManager.SharedInstance.child.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Sprite shown by star i; an index past the array throws before any sprite is read.
	/// </summary>
	static Sprite Star(GameObject[] stars, int i) {
		return stars[i].GetComponent<SpriteRenderer>().sprite;
	}

	[Fact]
	public void SplashOpensMainMenuAfterTwoAndAHalfSeconds() {
		Play.Start();
		// At 2.4 s the splash is still loaded; the next 0.2 s passes the 2.5 s mark.
		Host.Run(2.4f);
		Assert.Equal("SplashScene", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal(3, Application.loadedLevel);
		Host.PressKey(KeyCode.Escape);
		Assert.Equal("SplashScene", Application.loadedLevelName);
	}

	[Fact]
	public void BackKeyHidesTheTutorialThenGoesBackThenQuits() {
		Play.Start("MainMenu");
		Play.Tap("ButtonEventsScript", "ShowTutorial");
		// With the tutorial open, the back key only removes it and the scene stays the main menu.
		Host.PressKey(KeyCode.Escape);
		Assert.Null(Play.Find("MainTutorial"));
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Play.Tap("ButtonEventsScript", "StartButtonClick");
		Assert.Equal("StageMenuScene", Application.loadedLevelName);
		// From the stage menu the back key returns to the main menu without quitting; only the
		// second press, in the main menu, sets HasQuit.
		Host.PressKey(KeyCode.Escape);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.False(Host.HasQuit);
		Host.PressKey(KeyCode.Escape);
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void BackKeyDestroysTheStoreInAGame() {
		Play.Level(1, 1);
		Play.Tap("ButtonEventsScript", "StoreButtonClicked");
		GameObject store = Play.Find("StoreUI(Clone)");
		Assert.NotNull(store);
		Host.PressKey(KeyCode.Escape);
		// Unity's overloaded == is true for a destroyed object even though the reference is still
		// held, which Assert.Null would not see.
		Assert.True(store == null, "the store is not destroyed");
		Assert.Equal("Stage1Scene", Application.loadedLevelName);
		// The second press leaves the game for the level menu with time scale back at 1, so the
		// store's pause does not carry over.
		Host.PressKey(KeyCode.Escape);
		Assert.Equal("LevelScene", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SoundButtonMutesAndUnmutesTheMenu() {
		Play.Start("MainMenu");
		// One frame lets the menu start its music before isPlaying is read.
		Host.Frame();
		Assert.True(Music().isPlaying);
		// The first tap mutes: the flag, the saved mute_ of 1, the mute icon and a music volume of
		// 0 change together; the second tap reverses each.
		Play.Tap("SettingsMenu", "soundClicked");
		Assert.True(GameManager.SharedInstance.IsMute);
		Assert.Equal(1, PlayerPrefs.GetInt("mute_"));
		Assert.NotNull(Play.Find("muteIcon"));
		Assert.Equal(0f, Music().volume);
		Play.Tap("SettingsMenu", "soundClicked");
		Assert.False(GameManager.SharedInstance.IsMute);
		// The default of -1 shows that 0 is really saved, not just missing.
		Assert.Equal(0, PlayerPrefs.GetInt("mute_", -1));
		Assert.Null(Play.Find("muteIcon"));
		Assert.Equal(1f, Music().volume);
	}

	[Fact]
	public void RadioMutesTheGameAndDismissesTheSoundHint() {
		Play.Level(1, 1);
		Assert.NotNull(Play.Find("soundTutorial"));
		// The radio mutes as the settings button does and also saves the hint as seen, removing
		// soundTutorial and animators1.
		Play.Tap("RadioScript", "RadioButtonClick");
		Assert.Equal(1, PlayerPrefs.GetInt("mute_"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound_tutorial"));
		Assert.Null(Play.Find("soundTutorial"));
		Assert.Null(Play.Find("animators1"));
		Assert.Equal(0f, Music().volume);
		// Reopened muted, with the hint gone.
		Play.Tap("ButtonEventsScript", "RetryButtonClick");
		Host.Frame();
		Assert.Null(Play.Find("soundTutorial"));
		Assert.Null(Play.Find("animators2"));
		// Unmuting from the radio brings both animator objects back and plays the music at 0.7,
		// not the 1 the menu uses.
		Play.Tap("RadioScript", "RadioButtonClick");
		Assert.Equal(0, PlayerPrefs.GetInt("mute_", -1));
		Assert.NotNull(Play.Find("animators1"));
		Assert.NotNull(Play.Find("animators2"));
		Assert.True(Music().isPlaying);
		Assert.Equal(0.7f, Music().volume);
		// A scene without the hint still toggles the sound.
		PlayerPrefs.SetInt("sound_tutorial", 0);
		// The script's hint reference is cleared, so the tap runs with no hint object at all.
		Play.Get<RadioScript>("RadioScript").soundTutorial = null;
		Play.Tap("RadioScript", "RadioButtonClick");
		Assert.Equal(1, PlayerPrefs.GetInt("mute_"));
	}

	[Fact]
	public void SoundHintHidesAfterFiveSecondsOfPlay() {
		Play.Level(1, 1);
		// At 4.8 s the hint is still up; by 5.2 s it is gone and saved as seen, with no tap.
		Host.Run(4.8f);
		Assert.NotNull(Play.Find("soundTutorial"));
		Host.Run(0.4f);
		Assert.Null(Play.Find("soundTutorial"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound_tutorial"));
	}

	[Fact]
	public void MainMenuTutorialPagesClosesAndSavesTheChoice() {
		Play.Start("MainMenu");
		Play.Tap("ButtonEventsScript", "ShowTutorial");
		Host.Frame();
		MainTutorial tutorial = Play.Get<MainTutorial>("MainTutorial");
		// The previous button is absent on page 0 and the next button on page 2; both show on page
		// 1.
		Assert.Same(tutorial.tutorialsSprite[0], tutorial.tutorialRenderer.sprite);
		Assert.Null(Play.Find("prvButton"));
		Play.Tap("MainTutorial", "NextButtonClick");
		Play.Tap("MainTutorial", "NextButtonClick");
		Assert.Same(tutorial.tutorialsSprite[2], tutorial.tutorialRenderer.sprite);
		Assert.Null(Play.Find("nextButton"));
		Play.Tap("MainTutorial", "PrevButtonClick");
		Assert.Same(tutorial.tutorialsSprite[1], tutorial.tutorialRenderer.sprite);
		Assert.NotNull(Play.Find("prvButton"));
		Assert.NotNull(Play.Find("nextButton"));
		// Closing the pages leaves the game paused until the dialog is answered; toggling the
		// check before Okay saves show_tutorial0 as 0.
		Play.Tap("MainTutorial", "OkButtonClick");
		Assert.Null(Play.Find("MainTutorial"));
		Assert.True(GameManager.SharedInstance.IsGamePaused);
		Play.Tap("ButtonEventsScript", "ToggleTutChk");
		Play.Tap("ButtonEventsScript", "OkayButtonClick");
		Assert.Equal(0, PlayerPrefs.GetInt("show_tutorial0", -1));
		Assert.False(GameManager.SharedInstance.IsGamePaused);
	}

	[Fact]
	public void StartOpensStageMenuWithStarsAndOneDotLitPerPage() {
		Play.Start();
		// Three seconds passes the splash's 2.5 s, so the start button is in the main menu.
		Host.Run(3f);
		// 2.5 points saved for stage 2 shows as starSprites[0] twice, then starSprites[1].
		PlayerPrefs.SetFloat("stage_detail1102", 2.5f);
		// With CurrentStage 3 the menu opens on page 3, as the loop's first checks expect.
		GameManager.SharedInstance.CurrentStage = 3;
		Play.Tap("ButtonEventsScript", "StartButtonClick");
		Assert.Equal(1, Application.loadedLevel);
		Host.Frame();
		StageController stages = Play.Get<StageController>("StageController");
		GameObject[] stars = Play.Get<StageButtonScript>("StageButtonScript2").boardStars;
		Assert.Equal(new[] { stages.starSprites[0], stages.starSprites[0], stages.starSprites[1] }, new[] { Star(stars, 0), Star(stars, 1), Star(stars, 2) });
		Assert.True(Play.Get<Collider>("StageButtonScript5").enabled);
		PageController pages = Play.Get<PageController>("PageController");
		for (int page = 3; page <= 4; page++) {
			for (int i = 0; i < 5; i++) {
				// Dot i uses sprite 0 only on the current page and sprite 1 elsewhere.
				Assert.Same(pages.pageinationSprites[i == page - 1 ? 0 : 1], Star(pages.pagination, i));
			}
			// Pages are 7.2 units apart: page 3 sits at x = -14.4 and page 4 at -21.6; the last
			// tap moves to page 5, where the next button is gone.
			Assert.Equal(-(page - 1) * 7.2f, pages.transform.position.x, 3);
			Play.Tap("PageController", "nextButtonClicked");
			// One second lets the slide finish before the position is read.
			Host.Run(1f);
		}
		Assert.Null(Play.Find("nextButton"));
		Play.Tap("PageController", "previousButtonClicked");
		Host.Run(1f);
		Assert.Equal(-21.6f, pages.transform.position.x, 3);
		Play.Tap("StageButtonScript2", "LoadLevel");
		Assert.Equal("LevelScene", Application.loadedLevelName);
		// Loading stage 2's button sets CurrentStage to 2, replacing the 3 set above.
		Assert.Equal(2, GameManager.SharedInstance.CurrentStage);
	}

	[Fact]
	public void LevelMenuUnlocksNumbersAndOpensTheGame() {
		Play.Start("StageMenuScene");
		// Three levels of stage 2 are unlocked, so buttons 1 to 3 are tappable and button 4 is
		// not.
		PlayerPrefs.SetInt("unlock_level402", 3);
		// Stage 2 level 1 saved at 1.5 points: sprite 0, then sprite 1, then no sprite on the
		// third star.
		PlayerPrefs.SetFloat("level_detail11021", 1.5f);
		Play.Tap("StageButtonScript2", "LoadLevel");
		Host.Frame();
		for (int i = 1; i <= 4; i++) {
			Assert.Equal(i <= 3, Play.Get<Collider>("LevelButtonScript" + i).enabled);
		}
		// Level numbers run across stages: stage 2's third button reads 15 + 3 = 18.
		Assert.Equal("18", Play.Get<LevelButtonScript>("LevelButtonScript3").GetComponentInChildren<TextMesh>().text);
		Sprite[] sprites = Play.Get<LevelController>("LevelController").starSprites;
		GameObject[] stars = Play.Get<LevelButtonScript>("LevelButtonScript1").boardStars;
		Assert.Equal(new[] { sprites[0], sprites[1], null }, new[] { Star(stars, 0), Star(stars, 1), Star(stars, 2) });
		Play.Tap("LevelButtonScript3", "LoadLevel");
		Assert.Equal("Stage1Scene", Application.loadedLevelName);
		// The loading popup shows at once and is hidden after one frame, with the music still
		// playing.
		Assert.True(SoundManager.SharedInstance.loadingPopup.activeSelf);
		Assert.True(Music().isPlaying);
		Host.Frame();
		Assert.False(SoundManager.SharedInstance.loadingPopup.activeSelf);
		Assert.Equal(3, GameManager.SharedInstance.CurrentLevel);
	}

	[Fact]
	public void LikeUsAndRateUsOpenTheirPages() {
		Play.Start("MainMenu");
		Play.Tap("ButtonEventsScript", "LikeUsClick");
		Play.Tap("ButtonEventsScript", "RateUsClick");
		// Opened links are checked by their lines in the captured log.
		Assert.Contains("Application.OpenURL https://www.facebook.com/", Play.Log.ToString());
		Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=", Play.Log.ToString());
	}

	[Fact]
	public void QuitButtonQuits() {
		Play.Start("MainMenu");
		Play.Tap("ButtonEventsScript", "QuitButtonClick");
		Assert.True(Host.HasQuit);
	}

	[Fact]
	public void BackgroundScrollsAndSeagullCallsUnlessMuted() {
		Play.Start("MainMenu");
		AudioSource call = Play.Get<AudioSource>("Seagull");
		Host.Run(0.9f);
		Assert.False(call.isPlaying);
		Host.Run(0.2f);
		Assert.True(call.isPlaying);
		// The seagull call starts between 0.9 s and 1.1 s, and the background's texture offset
		// moves 0.05 per second of Time.time.
		Assert.Equal(Time.time * 0.05f, Play.Get<Renderer>("ParallaxScroll").material.mainTextureOffset.x, 4);
		Play.Start("MainMenu");
		// Mute is saved and set after the menu loads, yet the seagull stays silent, the mute icon
		// shows and the music is stopped.
		PlayerPrefs.SetInt("mute_", 1);
		GameManager.SharedInstance.IsMute = true;
		Host.Run(1.5f);
		Assert.False(Play.Get<AudioSource>("Seagull").isPlaying);
		Assert.NotNull(Play.Find("muteIcon"));
		Assert.False(Music().isPlaying);
	}
}
