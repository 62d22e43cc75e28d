/*
 * Checks that ads and the restricted-build store prompts stay off until a test sets the
 * GlobalSettings flags. It then follows each restricted path to the buy-now box and the store page
 * it opens, and checks the reload keys of a level started on its own.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The build's flags, shipped off: ads, and the store prompts of a restricted (demo) build.
/// </summary>
public class BuildFlagTests : InGame {
	/// <summary>
	/// Application.OpenURL only prints "OpenURL: " with the url, so this line in Output proves each
	/// store prompt.
	/// </summary>
	private const string StorePage = "OpenURL: market://details?id=com.bratara.konascrate";

	[Fact]
	public void AdsAreRequestedOnlyWhenTheBuildAsksAndTheAnswerReachesTheHud() {
		Enter(0, 0);
		Play();
		Assert.DoesNotContain("AdSystem: no ad available", Output);

		// The flag is set between the two plays, so the first play is the baseline with no ad
		// request.
		GlobalSettings.Instance.requestAds = true;
		Open(0, 0);
		Play();
		Assert.Contains("AdSystem: no ad available", Output);
		Assert.Equal(1, AdSystem.Instance.Anchor);

		// The service's answer reaches the HUD, whose AdFailed clears the flag.
		AdSystem.Instance.adAvailable = true;
		AdSystem.Instance.RequestAd();
		Assert.False(AdSystem.Instance.adAvailable);
	}

	[Fact]
	public void ARestrictedBuildOffersTheFullGameForTheBonusCampaign() {
		GlobalSettings.Instance.restrictBonusLevels = true;
		Launch();
		Run("run 9");
		Application.LoadLevel("CampaignSelect");
		Run("run 1");
		for (int i = 0; i < 5; i++) {
			Run("key RightArrow", "run 0.5");
		}
		// The five RightArrow presses, half a second apart, come before Campaign Button 6 is
		// clicked; the scene stays CampaignSelect because the click opens the buy-now prompt
		// instead of a campaign.
		Run("click \"Campaign Button 6\"", "run 1");
		Assert.Equal("CampaignSelect", Application.loadedLevelName);
		Run("click \"" + Phrase(Phrases.MBOX_BUYNOW) + "\"", "run 1");
		Assert.Contains(StorePage, Output);
	}

	[Fact]
	public void ARestrictedBuildOffersTheFullGameForTheLeaderboards() {
		GlobalSettings.Instance.restrictLevels = true;
		Launch();
		Run("run 9");
		Application.LoadLevel("CampaignSelect");
		Run("run 1", "key Return", "run 2");
		// The leaderboard button stays hidden (LevelSelection hides it); its handler runs by name.
		UIButton leaderboard = GameObject.Find("Leaderboard Button").GetComponent<UIButton>();
		leaderboard.scriptWithMethodToInvoke.SendMessage(leaderboard.methodToInvoke);
		Run("run 1", "click \"" + Phrase(Phrases.MBOX_BUYNOW) + "\"", "run 1");
		Assert.Contains(StorePage, Output);
	}

	[Fact]
	public void ARestrictedBuildOffersTheFullGameAfterItsLastLevel() {
		GlobalSettings.Instance.restrictLevels = true;
		Enter(0, 9);
		Play();
		Run("trigger Crate Island", "run 5");
		Assert.Equal(GameStateGUI.GameState.Success, State);
		Run("click \"Next Button\"", "run 1");
		// After the success screen, Next shows the demo box in place of a further level, and
		// buying leaves for LevelSelection.
		Assert.Equal(Phrase(Phrases.DEMO_LEVELS), Text("Demo Box/Label"));
		Run("click \"" + Phrase(Phrases.MBOX_BUYNOW) + "\"", "run 2");
		Assert.Contains(StorePage, Output);
		Assert.Equal("LevelSelection", Application.loadedLevelName);
	}

	[Fact]
	public void ALevelOpenedOnItsOwnReloadsWithRorEscapeOrItsExitButton() {
		Host.Start("Level_1_02");
		Run("run 0.5", "key R", "run 0.1");
		// The start and each reload add one "Scene: Level_1_02" line, so the count rises by one
		// for R, for Escape and for the tap at x 1000 on the default 1024-wide screen.
		Assert.Equal(2, Lines("Scene: Level_1_02"));
		Run("key Escape", "run 0.1");
		Assert.Equal(3, Lines("Scene: Level_1_02"));
		Run("tap 1000 20", "run 0.1");
		Assert.Equal(4, Lines("Scene: Level_1_02"));
	}
}
