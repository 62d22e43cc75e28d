using UnityEngine;
using Xunit;

public class LeaderboardTests : MenuTest {
	[Fact]
	public void ALevelsBoardSaysItIsOfflineAndBackReturnsToTheLevels() {
		GlobalSettings.Instance.campaign = Campaign(0);
		GlobalSettings.Instance.level = Level(0, 2);
		Enter("Leaderboard");
		Run("run 0.5");
		Assert.Equal(LangUtil.phrases[(int)Phrases.LB_OFFLINE], Text("Status"));
		Assert.Equal(Level(0, 2).levelName, Text("Level Name"));
		Assert.Equal("Leaderboard", Text("Title Label"));
		// No board loads offline: no tab or page button is shown, and they take no tap.
		Assert.Null(GameObject.Find("Tab All Time"));
		Assert.Null(GameObject.Find("Next"));

		Run("click \"Back Button\"", "run 1.5");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}
}
