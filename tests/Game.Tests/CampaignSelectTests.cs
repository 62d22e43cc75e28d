/*
 * Drives the campaign select screen with typed keys, clicks and waits, then checks the campaign
 * name and completion text, which scene is loaded and which campaign GlobalSettings holds. Each
 * test seeds progress or campaign flags first and then calls Enter before running any command.
 */
using UnityEngine;
using Xunit;

public class CampaignSelectTests : MenuTest {
	[Fact]
	public void EachCampaignShowsItsProgressAndATapOpensItsLevels() {
		Score(1, 0, 10f); // gold: 3 of the 80 points of Dusk
		Enter("CampaignSelect");
		Run("run 0.5");
		Assert.Equal("Sunny Skies", Text("Campaign Name"));
		Assert.Equal("0% complete", Text("Campaign Complete"));
		// Entering the screen opens the first bonus level by itself, while the sixth stays locked
		// because the second to fifth are not open yet.
		Assert.True(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[0]));
		Assert.False(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[5]));

		// Right, a click on the right arrow, then left: the three moves net one page on from the
		// first, which is Dusk.
		Run("key RightArrow", "click \"Arrow Right\"", "key LeftArrow");
		Assert.Equal("Dusk", Text("Campaign Name"));
		Assert.Equal("3% complete", Text("Campaign Complete"));

		// The 1.5 s wait lets the scene change finish before the loaded level and the chosen
		// campaign are read.
		Run("click \"Campaign Button 2\"", "run 1.5");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Assert.Same(Campaign(1), GlobalSettings.Instance.campaign);

		// Back from the levels: the pages open on the current campaign.
		Run("run 1.5", "click \"Back Button\"", "run 1.5");
		Assert.Equal("CampaignSelect", Application.loadedLevelName);
		Run("run 0.5");
		Assert.Equal("Dusk", Text("Campaign Name"));
		Run("key Escape", "run 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void AnInactiveCampaignIsComingSoonTakesNoTapAndReturnOnItOpensTheBonusCampaign() {
		Campaign(4).isActive = false;
		Enter("CampaignSelect");
		// Four right moves from the first page reach the fifth campaign, the one made inactive
		// above.
		Run("run 0.5", "key RightArrow", "key RightArrow", "key RightArrow", "key RightArrow");
		Assert.Equal(LangUtil.phrases[(int)Phrases.CAMPAIGN_COMINGSOON], Text("Campaign Name"));
		Assert.Equal("", Text("Campaign Complete"));

		Run("click \"Campaign Button 5\"", "run 1.5");
		Assert.Equal("CampaignSelect", Application.loadedLevelName);

		// Return on that page is not ignored like the tap and opens the bonus campaign's levels
		// instead.
		Run("key Return", "run 1.5");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Assert.Same(LevelManifestManager.Instance.bonusCampaign, GlobalSettings.Instance.campaign);
	}

	[Fact]
	public void EntryOpensTheSixthBonusLevelOnceTheFirstFiveAreOpenAndBackLeaves() {
		// Indices 1 to 4 are unlocked here, and index 0 is opened on entry, so all of the first
		// five are open.
		for (int i = 1; i < 5; i++) {
			UserData.Instance.UnlockBonusLevel(BonusLevels.BonusLevelIds[i]);
		}
		Enter("CampaignSelect");
		Run("run 0.1");
		Assert.True(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[0]));
		Assert.True(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[5]));
		Assert.Equal(LangUtil.phrases[(int)Phrases.BONUS_01_DESC], NotificationBar.Instance.bonusDescText.Text);

		Run("run 0.5", "click \"Back Button\"", "run 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
