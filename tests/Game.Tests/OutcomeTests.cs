using UnityEngine;
using Xunit;

/// <summary>
/// How an attempt ends: the win on the island and its score, and each kind of failure.
/// </summary>
public class OutcomeTests : InGame {
	[Fact]
	public void AWinRatesTheTimeKeepsOnlyABetterBestUnlocksLevelsAndGoesOn() {
		Launch();
		Run("run 0.1");
		CampaignData first = LevelManifestManager.Instance.GetCampaign(0);
		for (int i = 5; i < 8; i++) {
			first.levels[i].userDataLevel.SetScore(100f, false);
		}
		Open(0, 8);
		Play();
		Run("trigger Crate Island", "run 1.4");
		Assert.Equal(GameStateGUI.GameState.Play, State);
		Run("run 0.2");
		Assert.Equal(GameStateGUI.GameState.Success, State);
		float time = Gui.hud.GetTime();
		Assert.Equal(CommonFunctions.GenerateTimeString(time), Text("Success/Result/Time"));
		Assert.Equal(time, PlayerPrefs.GetFloat(UserData.LevelTimePrefixLocal + first.levels[8].id));
		Assert.Equal(3, Get("Success/Stars").GetComponent<StarRating>().level);
		Assert.Equal(3, UserData.Instance.GetIntOption(UserData.StarCount));
		Assert.True(first.levels[10].userDataLevel.isUnlocked);
		// The achievements wait for the panel: the platform never landed, and nothing was touched.
		Assert.Equal(0, Count("10"));
		Run("run 3");
		Assert.Equal(1, Count("10"));
		Assert.Equal(1, Count("22"));

		Run("click \"Success/Restart Button\"", "run 1");
		Assert.Equal(2, Lines("Scene: Game"));
		Play();
		Run("collide Crate Rock 5", "run 1", "trigger Crate Island", "run 1.6");
		Assert.Equal(GameStateGUI.GameState.Success, State);
		Assert.Equal(time, PlayerPrefs.GetFloat(UserData.LevelTimePrefixLocal + first.levels[8].id));
		Assert.False(Get("Success/Stars").GetComponent<StarRating>().perfection);
		Assert.Equal(6, UserData.Instance.GetIntOption(UserData.StarCount));

		Run("run 3", "click \"Next Button\"", "run 1");
		Assert.Equal(3, Lines("Scene: Game"));
		Assert.Same(first.levels[9], GlobalSettings.Instance.level);
		Assert.Equal("Level 1.10", Text("Intro/Level Index"));
	}

	[Fact]
	public void EachFailureShowsItsScreenOnceAndRestartsInPlace() {
		Enter(0, 1);
		GameObject crate = Get("/Crate");
		Vector3 start = crate.transform.position;
		Play();

		// Resting (the crate rides on the platform): the idle crate fails on every physics step, but
		// only the first one counts.
		Rigidbody platform = Get("/Platform").rigidbody;
		platform.useGravity = false;
		platform.velocity = Vector3.zero;
		Run("run 2.9");
		Assert.False(Level.failed);
		Run("run 0.2", "run 1");
		Assert.Equal(LevelManager.FailureType.TIME, Level.failType);
		Assert.Equal(GameStateGUI.GameState.Failure, State);
		Assert.Equal("Failed!", Text("Failure/Title"));
		Assert.Equal(1, Lines("Lift Off Failure"));
		float banked = PlayerPrefs.GetFloat(UserData.TotalPlayTime);
		Run("click \"Failure/Restart Button\"", "run 0.1");
		Run("run 3.6");
		Assert.Equal(GameStateGUI.GameState.Play, State);
		Assert.Equal(banked, PlayerPrefs.GetFloat(UserData.TotalPlayTime));
		Assert.False(Level.failed);
		Assert.Equal(start, crate.transform.position);

		Run("collide Crate Terrain 30", "run 1.5");
		Assert.Equal(LevelManager.FailureType.TERRAIN, Level.failType);
		// A second failure fades its texts in as the first did.
		Assert.Equal(1f, Get("Failure/Title").GetComponent<SpriteText>().color.a);
		Assert.True(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[6]));
		Run("key R", "run 3.7");

		// A crash breaks the crate; its screen waits a second so the break is seen.
		Run("collide Crate Rock 250", "run 0.5");
		Assert.Equal(LevelManager.FailureType.CRASH, Level.failType);
		Assert.False(crate.active);
		Assert.Equal(1, Count("20"));
		Assert.False(Gui.failure.failedText.gameObject.active);
		Run("run 1");
		Assert.True(Gui.failure.failedText.gameObject.active);
		Run("key R", "run 1");
		Assert.True(crate.active && Level.perfection);
		Assert.Equal(0f, Level.WeightlessTime);
		Run("run 2.7");

		crate.transform.position = new Vector3(22f, -8f, 0f);
		Run("collide Platform TNT", "run 0.1");
		Assert.Equal(LevelManager.FailureType.TNT, Level.failType);
		Assert.False(crate.active);
		Assert.Equal(4, Lines("Failure "));
		Run("run 2", "click \"Failure/Menu Button\"", "run 1");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}
}
