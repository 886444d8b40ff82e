using UnityEngine;
using Xunit;

public class SmokeTests {
	[Fact]
	public void LevelOpens() {
		GamePlayManager game = Play.Level(1, 1);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Play.Until(() => Play.Boxes().Length > 0, 5f));
		boxMovement box = Play.Boxes()[0];
		Play.Drag(box.gameObject, -2.5f, 1f);
		Assert.Equal("100", game.scoreLabel_.text);
		Assert.All(Host.Errors, e => Assert.Contains("LevelButtonScript.LoadLevel", e));
	}
}
