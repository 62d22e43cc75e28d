/*
 * Checks that the language tables follow LangUtil.currentLang. The first test takes the language
 * from the system language and then switches it. The second sets each offered language and looks
 * for placeholder text in phrases, level names and achievement titles. LoadLevelData runs first so
 * the level and campaign names exist.
 */
using UnityEngine;
using Xunit;

public class LanguageTests : Fresh {
	[Fact]
	public void TheSystemLanguageIsStoredAndEveryTableFollowsALanguageSwitch() {
		Application.systemLanguage = SystemLanguage.French;
		LevelManifestManager.Instance.LoadLevelData();
		LangUtil.Initialize();
		Assert.Equal("fr", UserData.Instance.GetStringOption("LANGUAGE"));
		string frenchPlay = LangUtil.phrases[(int)Phrases.PLAY_BUTTON];
		string frenchLevel = LevelManifestManager.Instance.GetCampaign(0).levels[0].levelName;

		// Setting currentLang alone, with no second Initialize, changes the phrases, level names,
		// campaign names and achievement titles.
		LangUtil.currentLang = "en";
		Assert.Equal("Play", LangUtil.phrases[(int)Phrases.PLAY_BUTTON]);
		Assert.NotEqual(frenchPlay, LangUtil.phrases[(int)Phrases.PLAY_BUTTON]);
		Assert.NotEqual(frenchLevel, LevelManifestManager.Instance.GetCampaign(0).levels[0].levelName);
		Assert.Equal(LangUtil.campaignNames[0], LevelManifestManager.Instance.GetCampaign(0).campaignName);
		IAchievement achievement = AchievementManager.Instance.achievementList[0];
		Assert.Equal(LangUtil.achievementNames[achievement.localId][0], achievement.title);
		Assert.DoesNotContain(LangUtil.phrases, p => p.StartsWith("Default phrase"));
	}

	[Theory]
	[InlineData("en")] [InlineData("fr")] [InlineData("it")] [InlineData("de")] [InlineData("es")]
	[InlineData("pt")] [InlineData("ja")] [InlineData("ko")] [InlineData("zh")] [InlineData("ru")]
	public void EveryLanguageTheGameOffersHasEachPhraseCampaignLevelAndAchievement(string lang) {
		LevelManifestManager.Instance.LoadLevelData();
		LangUtil.currentLang = lang;
		Assert.DoesNotContain(LangUtil.phrases, p => p.StartsWith("Default phrase"));
		// Every campaign must have a name in this language, not just no placeholders.
		Assert.Equal(LevelManifestManager.Instance.NumCampaigns(), LangUtil.campaignNames.Count);
		for (int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++) {
			Assert.DoesNotContain(LevelManifestManager.Instance.GetCampaign(i).levels, l => l.levelName == "No Language Data");
		}
		Assert.DoesNotContain(AchievementManager.Instance.achievementList, a => a.title == "No Language Data");
	}
}
