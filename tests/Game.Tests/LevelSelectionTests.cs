/*
 * Opens the level grid for a campaign set in GlobalSettings. It checks the detail panel, the
 * icons, the campaign achievements and the level the grid starts on. Progress is seeded with Score
 * before Enter, and Icons gathers every LevelIcon under the list, inactive ones included.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelSelectionTests : MenuTest {
	private static LevelIcon[] Icons() {
		return Find<LevelList>("Level List").GetComponentsInChildren<LevelIcon>(true);
	}

	[Fact]
	public void AChosenLevelShowsItsTimesRecordAndStarsAndPlayOpensTheGame() {
		Score(1, 1, 20f); // silver on "Fading Light" (gold 18, silver 27)
		GlobalSettings.Instance.campaign = Campaign(1);
		Enter("LevelSelection");
		Run("run 0.1", "key Return");
		Assert.Equal("LevelSelection", Application.loadedLevelName); // input waits for the intro

		Run("run 1.5");
		Assert.Equal("Dusk", Text("Campaign Name"));
		Assert.Equal("1. Twilight", Text("Level Name"));
		Assert.Equal("0:15:00", Text("Gold Time"));
		Assert.Equal("0:22:00", Text("Silver Time"));
		Assert.Equal("No record set", Text("Best Time"));
		Assert.Equal(0, Find<StarRating>("Rating").level);
		// The first volume of Dusk is open; the other fifteen icons are locked and blank.
		LevelIcon[] icons = Icons();
		Assert.Equal(20, icons.Length);
		// Only five icons are enabled, and they read 1 to 5 in grid order.
		Assert.Equal(new[] { "1", "2", "3", "4", "5" }, icons.Where(i => i.button.controlIsEnabled).Select(i => i.button.Text));
		Assert.All(icons.Skip(5), i => Assert.Equal("", i.button.Text));

		Run("key RightArrow");
		Assert.Equal("2. Fading Light", Text("Level Name"));
		Assert.Equal("0:20:00", Text("Best Time"));
		// The 20 s run is under silver's 27 but over gold's 18, which gives two stars.
		Assert.Equal(2, Find<StarRating>("Rating").level);
		Run("key DownArrow"); // onto a locked level: no move
		Assert.Equal("2. Fading Light", Text("Level Name"));

		Run("click \"Play Button\"", "run 1.5");
		Assert.Equal("Game", Application.loadedLevelName);
		Assert.Same(Level(1, 1), GlobalSettings.Instance.level);
	}

	[Fact]
	public void TheCampaignAchievementsCountItsCompletePerfectAndThreeStarLevels() {
		Score(2, 0, 10f, perfect: true);
		Score(2, 1, 10f);
		Score(2, 2, 60f);
		GlobalSettings.Instance.campaign = Campaign(2);
		Enter("LevelSelection");
		Run("run 0.5");
		AchievementManager achievements = AchievementManager.Instance;
		// The counts follow the three seeded scores: 3 levels, 1 perfect run and 2 three-star
		// runs. The 60 s run gets only one star, as the icons show.
		Assert.Equal(3, achievements.GetAchievement("2").currCount);
		Assert.Equal(1, achievements.GetAchievement("8").currCount);
		Assert.Equal(2, achievements.GetAchievement("5").currCount);

		// The icons: vines only on the perfect run, stars by time.
		LevelIcon[] icons = Icons();
		Assert.True(icons[0].vines.gameObject.active);
		Assert.False(icons[1].vines.gameObject.active);
		// The fourth level has no score, so it shows no stars.
		Assert.Equal(new[] { 3, 3, 1, 0 }, icons.Take(4).Select(i => i.starRating.level));
	}

	[Fact]
	public void TheGridOpensOnTheLevelLastPlayedUnlessItIsLockedOrOfAnotherCampaign() {
		GlobalSettings.Instance.campaign = Campaign(1);
		GlobalSettings.Instance.level = Level(1, 3);
		Enter("LevelSelection");
		Run("run 0.2");
		Assert.Equal("4. Long Shadows", Text("Level Name"));

		// Level 7 of Dusk is locked here, so the grid falls back to the first level.
		GlobalSettings.Instance.level = Level(1, 7);
		Enter("LevelSelection");
		Run("run 0.2");
		Assert.Equal("1. Twilight", Text("Level Name"));

		// A level of the first campaign does not belong to Dusk, so again the first level is
		// chosen.
		GlobalSettings.Instance.level = Level(0, 3);
		Enter("LevelSelection");
		Run("run 0.2");
		Assert.Equal("1. Twilight", Text("Level Name"));
	}
}
