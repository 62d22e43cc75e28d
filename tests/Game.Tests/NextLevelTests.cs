/*
 * Checks GetNextLevel: the next level in the same campaign, null when that one is locked, and the
 * next campaign's first level after a campaign's last (index 19).
 */
using Xunit;

public class NextLevelTests : Fresh {
	[Fact]
	public void TheNextLevelIsTheNextUnlockedOneThenTheNextCampaignsFirst() {
		LevelManifestManager manifest = LevelManifestManager.Instance;
		UserData.Instance.CalculateUnlockedLevels();
		GlobalSettings settings = GlobalSettings.Instance;

		settings.level = manifest.GetCampaign(0).levels[3];
		Assert.Same(manifest.GetCampaign(0).levels[4], settings.GetNextLevel());

		// Level 10 of the first campaign is in a locked volume.
		settings.level = manifest.GetCampaign(0).levels[9];
		Assert.Null(settings.GetNextLevel());

		settings.level = manifest.GetCampaign(0).levels[19];
		Assert.Same(manifest.GetCampaign(1).levels[0], settings.GetNextLevel());
	}
}
