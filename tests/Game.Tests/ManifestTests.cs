/*
 * Checks the loaded level manifest: six campaigns with the bonus one last, each level's campaign
 * and level index, lookup by id, analytic labels, and medal times that parse correctly under a
 * comma-decimal culture.
 */
using System.Globalization;
using System.Threading;
using Xunit;

public class ManifestTests : Fresh {
	[Fact]
	public void CampaignsAndLevelsAreIndexedInFileOrderWithTheBonusCampaignMarked() {
		CultureInfo culture = Thread.CurrentThread.CurrentCulture;
		// fr-FR writes decimals with a comma; the finally restores the thread's culture for later
		// tests.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
		try {
			LevelManifestManager.Instance.LoadLevelData();
		} finally {
			Thread.CurrentThread.CurrentCulture = culture;
		}
		LevelManifestManager manifest = LevelManifestManager.Instance;

		Assert.Equal(6, manifest.NumCampaigns());
		CampaignData bonus = manifest.bonusCampaign;
		Assert.Same(bonus, manifest.GetCampaign(5));
		Assert.True(bonus.isBonus);
		Assert.Equal(BonusLevels.BonusLevelIds.Length, bonus.levels.Count);

		LevelData level = manifest.GetCampaign(1).levels[12];
		Assert.Equal(1, level.campaignIndex);
		Assert.Equal(12, level.levelIndex);
		Assert.Same(level, manifest.GetLevelById(level.id));
		// Campaign index 1, level 12 gives "2.12 "; campaign 0, level 3 gives "1.03 ".
		Assert.StartsWith("2.12 ", level.analyticId);
		Assert.StartsWith("1.03 ", manifest.GetCampaign(0).levels[3].analyticId);
		Assert.True(level.goldTime > 0 && level.goldTime < level.silverTime);
		Assert.True(manifest.GetCampaign(0).isActive);
	}
}
