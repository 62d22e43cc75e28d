/*
 * Walks the four instruction pages with arrow keys and clicks. It checks the title shown, which
 * arrows are enabled, the seen-instructions option and achievement 21 on the last page. Escape and
 * the back button each return to the main menu.
 */
using UnityEngine;
using Xunit;

public class InstructionsTests : MenuTest {
	[Fact]
	public void TheLastOfFourPagesEarnsTopOfTheClassOnTheBar() {
		Enter("Instructions");
		Run("run 0.2", "key RightArrow");
		Assert.Equal("The Goal", Text("Title Label")); // input waits for the intro
		Assert.Equal(1, UserData.Instance.GetIntOption("HAS_SEEN_INSTRUCTIONS"));
		Assert.Null(GameObject.Find("Instructions 2/Instructions Text")); // only the first page starts shown

		// After 1.5 s the intro is over, so this right arrow now moves to page two.
		Run("run 1.5", "key RightArrow");
		Assert.Equal(LangUtil.phrases[(int)Phrases.INSTRUCTIONS_2_MOBILE_DESC], Text("Instructions 2/Instructions Text"));
		Run("click \"Arrow Right\"");
		Assert.Equal("Hazards", Text("Title Label"));
		Assert.False(AchievementManager.Instance.GetAchievement("21").isAchieved);

		Run("key RightArrow", "run 0.1");
		Assert.Equal("Stars and Times", Text("Title Label"));
		// On the fourth page the right arrow is disabled, and the achievement is granted by that
		// same move.
		Assert.False(Find<UIButton>("Arrow Right").controlIsEnabled);
		Assert.True(AchievementManager.Instance.GetAchievement("21").isAchieved);
		Assert.Equal("Top of the Class", NotificationBar.Instance.labelText.Text);

		Run("key Escape", "run 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void LeftOnTheFirstPageStaysThereAndTheBackButtonLeaves() {
		Enter("Instructions");
		Run("run 1.5", "key LeftArrow");
		Assert.Equal("The Goal", Text("Title Label"));
		Assert.False(Find<UIButton>("Arrow Left").controlIsEnabled);
		Assert.True(Find<UIButton>("Arrow Right").controlIsEnabled);
		Assert.NotNull(GameObject.Find("Instructions 1/Instructions Text"));

		Run("click \"Back Button\"", "run 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
