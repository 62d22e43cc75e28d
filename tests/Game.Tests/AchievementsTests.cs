/*
 * Drives the achievements menu from seeded achievement counts and checks the listed items, the
 * points line, the icon colours and atlas cells, the unlock of the third bonus level, and both
 * ways back to the main menu.
 */
using UnityEngine;
using Xunit;

public class AchievementsTests : MenuTest {
	private static AchievementIcon Icon(int index) {
		return Find<Achievements>("GUI Components").list.GetItem(index).gameObject.GetComponent<AchievementIcon>();
	}

	[Fact]
	public void EachAchievementIsListedWithItsProgressPointsAndEarnedState() {
		// Achievement "0" gets a partial count and "21" a count of one; the assertions below
		// expect only "21" to count as earned, so the header reads one of 31.
		UserData.Instance.SetAchievementCount("0", 10);
		UserData.Instance.SetAchievementCount("21", 1);
		Enter("Achievements");
		Run("run 1.5");
		Assert.Equal(31, Find<Achievements>("GUI Components").list.Count);
		Assert.Equal("Earned 1 of 31 - 5 points", Text("Points Total"));

		AchievementIcon halfway = Icon(0);
		Assert.Equal("Sunny Skies Completed (50%)", halfway.titleText.Text);
		Assert.Equal("25", halfway.pointsText.Text);
		Assert.Equal(AchievementIcon.inactiveTextColor, halfway.bgSprite.color);
		AchievementIcon earned = Icon(21);
		Assert.Equal("Top of the Class", earned.titleText.Text);
		Assert.Equal(AchievementIcon.activeTextColor, earned.bgSprite.color);
		// Cells of 0.125 by 0.25 make the atlas eight columns by four rows: x 0.625 / 0.125 = 5
		// and y 0.5 / 0.25 = 2.
		Assert.Equal(new Rect(0.625f, 0.5f, 0.125f, 0.25f), earned.icon.uvCoords); // cell 5 of row 2
		// One earned achievement leaves the third bonus level locked; the next test earns ten to
		// open it.
		Assert.False(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[2]));

		Run("click \"Back Button\"", "run 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TenEarnedAchievementsOpenTheThirdBonusLevelAndEscapeLeaves() {
		foreach (string id in new[] { "9", "10", "11", "13", "14", "15", "16", "17", "18", "19" }) {
			UserData.Instance.SetAchievementCount(id, 1);
		}
		Enter("Achievements");
		Run("run 1.5");
		Assert.True(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[2]));

		Run("key Escape", "run 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
