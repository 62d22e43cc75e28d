/*
 * Checks a level's save record and the unlock rules built on it. SetScore keeps only a better
 * time, rates it against two thresholds and stores keys that a new record reads back. A campaign's
 * next volume unlocks once four levels of the previous one are complete, and a bonus level unlocks
 * only once and only by a known id.
 */
using UnityEngine;
using Xunit;

public class SaveDataTests : Fresh {
	[Fact]
	public void SetScoreKeepsOnlyABetterTimeAndRatesItAgainstGoldAndSilver() {
		UserDataLevel level = new UserDataLevel("x", 30f, 45f);
		Assert.Equal(0, level.starCount);

		// With 30 and 45 as thresholds, 50 gives one star, 45 two and 30 with perfect three; 60 is
		// worse than the best 45, so SetScore returns false and the stored key keeps 45.
		Assert.True(level.SetScore(50f, false));
		Assert.Equal(1, level.starCount);
		Assert.True(level.SetScore(45f, false));
		Assert.Equal(2, level.starCount);
		Assert.False(level.SetScore(60f, false));
		Assert.Equal(45f, PlayerPrefs.GetFloat(UserData.LevelTimePrefixLocal + "x"));
		Assert.True(level.SetScore(30f, true));
		Assert.Equal(3, level.starCount);

		// Read back from the stored keys, as the next launch does.
		UserDataLevel reloaded = new UserDataLevel("x", 30f, 45f);
		Assert.True(reloaded.isComplete);
		Assert.True(reloaded.perfection);
		Assert.Equal(30f, reloaded.time);
	}

	[Fact]
	public void AVolumeUnlocksWhenFourLevelsOfThePreviousOneAreComplete() {
		UserData data = UserData.Instance;
		CampaignData second = LevelManifestManager.Instance.GetCampaign(1);
		Assert.True(second.levels[4].userDataLevel.isUnlocked);
		// A fresh save opens the second campaign's first five levels (indices 0 to 4).
		Assert.False(second.levels[5].userDataLevel.isUnlocked);
		// The first campaign starts with its second volume open.
		Assert.True(LevelManifestManager.Instance.GetCampaign(0).levels[9].userDataLevel.isUnlocked);
		Assert.False(LevelManifestManager.Instance.GetCampaign(0).levels[10].userDataLevel.isUnlocked);

		for (int i = 0; i < 3; i++) {
			second.levels[i].userDataLevel.SetScore(100f, false);
		}
		// Three completions are not enough to open the next volume.
		data.CalculateUnlockedLevels();
		Assert.False(second.levels[5].userDataLevel.isUnlocked);

		second.levels[3].userDataLevel.SetScore(100f, false);
		// A new best time recalculates the unlocks itself (through the bonus 5 check).
		Assert.True(second.levels[9].userDataLevel.isUnlocked);
		Assert.False(second.levels[10].userDataLevel.isUnlocked);
	}

	[Fact]
	public void BonusLevelsUnlockOnlyOnceAndOnlyByKnownId() {
		string id = BonusLevels.BonusLevelIds[0];
		Assert.False(UserData.Instance.IsBonusLevelUnlocked(id));
		// The first unlock returns true; a repeat or an unknown id returns false.
		Assert.True(UserData.Instance.UnlockBonusLevel(id));
		Assert.True(LevelManifestManager.Instance.GetLevelById(id).userDataLevel.isUnlocked);
		Assert.False(UserData.Instance.UnlockBonusLevel(id));
		Assert.False(UserData.Instance.UnlockBonusLevel("no such level"));
	}
}
