/*
 * Drives the Options screen through its Gameplay, Display and Language pages by clicks and keys.
 * It checks that each control shows the option stored before opening and writes a change straight
 * back to UserData. Music and effects also reach the AudioManager, and quality reaches
 * QualitySettings and survives a relaunch. A language choice retranslates texts and names and
 * swaps the font, and Clear Data wipes stored progress.
 */
using UnityEngine;
using Xunit;

public class OptionsTests : MenuTest {
	/// <summary>
	/// Opens Options and waits for its intro to end (it takes input then). stored runs after the
	/// launch's first-run defaults and before the screen reads the options.
	/// </summary>
	private void Open(System.Action stored = null) {
		Enter("Options");
		stored?.Invoke();
		Run("run 1.5");
	}

	private static UIStateToggleBtn Toggle(string name) {
		// Each toggle object is its option's name with " Toggle" appended, so "Music" finds "Music
		// Toggle".
		return Find<UIStateToggleBtn>(name + " Toggle");
	}

	[Fact]
	public void ThePagesTurnWithArrowsAndKeysUnderTheirTitlesAndBackLeaves() {
		Open();
		Assert.Equal("Gameplay", Text("Title Label"));
		// Gameplay is the first page, so its left arrow is disabled.
		Assert.False(Find<UIButton>("Arrow Left").controlIsEnabled);
		Run("key RightArrow");
		Assert.Equal("Display", Text("Title Label"));
		Run("click \"Arrow Right\"", "key RightArrow");
		Assert.Equal("Language", Text("Title Label"));
		Assert.False(Find<UIButton>("Arrow Right").controlIsEnabled);
		Assert.NotNull(GameObject.Find("Language fr"));
		// Two steps back reach Gameplay; the third has no page further left, so the title stays
		// Gameplay.
		Run("click \"Arrow Left\"", "key LeftArrow", "key LeftArrow");
		Assert.Equal("Gameplay", Text("Title Label"));
		Assert.NotNull(GameObject.Find("Music Toggle"));

		Run("click \"Back Button\"", "run 1.5");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheTogglesShowAndFlipTheStoredMusicEffectsAndInvertOptions() {
		Open(() => {
			UserData.Instance.SetBoolOption("OPTION_MUSIC", true);
			UserData.Instance.SetBoolOption("OPTION_SOUNDFX", false);
			UserData.Instance.SetBoolOption("OPTION_INVERTED", false);
		});
		// StateNum 0 shows a true option and 1 a false one: music on gives 0, effects and invert
		// off give 1.
		Assert.Equal(0, Toggle("Music").StateNum);
		Assert.Equal(1, Toggle("Sound Effects").StateNum);
		Assert.Equal(1, Toggle("Invert Thrusters").StateNum);

		Run("click \"Music Toggle\"", "click \"Sound Effects Toggle\"", "click \"Invert Thrusters Toggle\"");
		Assert.False(UserData.Instance.GetBoolOption("OPTION_MUSIC"));
		Assert.False(AudioManager.Instance.musicEnabled);
		Assert.True(UserData.Instance.GetBoolOption("OPTION_SOUNDFX"));
		Assert.True(AudioManager.Instance.sfxEnabled);
		Assert.True(UserData.Instance.GetBoolOption("OPTION_INVERTED"));
		Assert.Equal(1, Toggle("Music").StateNum);
		Assert.Equal(0, Toggle("Invert Thrusters").StateNum);
	}

	[Fact]
	public void HighQualityIsTheQualityOfTheNextLaunch() {
		// Quality 1 is stored first so the High click is a real change, which the second launch
		// must read back as Beautiful.
		Open(() => UserData.Instance.SetIntOption("DISPLAY_QUALITY", 1));
		Run("key RightArrow", "click \"High Quality\"");
		Relaunch();
		Run("run 0.1");
		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
	}

	[Fact]
	public void QualityAndHudPositionAreStoredAndAQualityOutsideLowAndHighOpensAsHigh() {
		Open(() => {
			// 3 lies outside 1 (low) and 2 (high); opening the screen stores it back as 2 and
			// applies Beautiful.
			UserData.Instance.SetIntOption("DISPLAY_QUALITY", 3);
			UserData.Instance.SetBoolOption("HUD_ON_TOP", true);
		});
		Assert.Equal(2, UserData.Instance.GetIntOption("DISPLAY_QUALITY"));
		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
		Run("key RightArrow");
		Assert.True(Find<UIRadioBtn>("High Quality").Value);
		Assert.Equal(0, Find<UIStateToggleBtn>("HUD On Top").StateNum);

		// Low stores 1 and applies Simple at once; the High click below restores 2 and Beautiful.
		Run("click \"Low Quality\"");
		Assert.Equal(1, UserData.Instance.GetIntOption("DISPLAY_QUALITY"));
		Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);
		Assert.False(Find<UIRadioBtn>("High Quality").Value);
		Run("click \"High Quality\"");
		Assert.Equal(2, UserData.Instance.GetIntOption("DISPLAY_QUALITY"));
		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);

		Run("click \"HUD On Top\"");
		Assert.False(UserData.Instance.GetBoolOption("HUD_ON_TOP"));
		Run("click \"HUD On Top\"");
		Assert.True(UserData.Instance.GetBoolOption("HUD_ON_TOP"));
	}

	[Fact]
	public void ALanguageChangesEveryTextAndNameAtOnceAndPicksItsFont() {
		Open();
		// Two presses from Gameplay reach the Language page, where a fresh launch has English
		// chosen.
		Run("key RightArrow", "key RightArrow");
		Assert.True(Find<UIRadioBtn>("Language en").Value);

		Run("click \"Language fr\"");
		Assert.Equal("fr", UserData.Instance.GetStringOption("LANGUAGE"));
		Assert.Equal("Langue", Text("Title Label"));
		Assert.Equal("Retour", Find<UIButton>("Back Button").Text);
		Assert.Equal("Ciel radieux", Campaign(0).campaignName);
		Assert.Equal("Entre chien et loup", Level(1, 0).levelName);
		// French keeps the default font; Japanese below gets its own, used by this screen's labels
		// and the notification bar.
		Assert.Equal("Default Font", LanguageReferences.currFont.name);

		Run("click \"Language ja\"");
		Assert.Equal("ja", UserData.Instance.GetStringOption("LANGUAGE"));
		Assert.Equal("Japanese Font", LanguageReferences.currFont.name);
		Assert.Same(LanguageReferences.currFont, Find<SpriteText>("Title Label").font);
		Assert.Same(LanguageReferences.currFont, NotificationBar.Instance.labelText.font);
		Assert.False(Find<UIRadioBtn>("Language fr").Value);
	}

	[Fact]
	public void ClearDataForgetsTimesPlayTimeBonusesAndAchievementsAndLocksTheVolumesAgain() {
		// Completing the second campaign's first four levels opens its next volume, so level 5 is
		// unlocked before clearing.
		for (int i = 0; i < 4; i++) {
			Score(1, i, 10f);
		}
		UserData.Instance.AddTotalPlayTime(100f);
		UserData.Instance.UnlockBonusLevel(BonusLevels.BonusLevelIds[1]);
		// A count of 1 for achievement "9" makes it read as achieved once the screen is open.
		UserData.Instance.SetAchievementCount("9", 1);
		Assert.True(Level(1, 5).userDataLevel.isUnlocked);
		Open();
		Assert.True(AchievementManager.Instance.GetAchievement("9").isAchieved);

		Run("click \"Clear Data\"");
		UserDataLevel first = Level(1, 0).userDataLevel;
		Assert.False(first.isComplete);
		Assert.Equal(0, first.starCount);
		Assert.False(PlayerPrefs.HasKey(UserData.LevelTimePrefixLocal + Level(1, 0).id));
		Assert.False(PlayerPrefs.HasKey(UserData.TotalPlayTime));
		Assert.False(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[1]));
		Assert.False(AchievementManager.Instance.GetAchievement("9").isAchieved);
		Assert.Equal(0, UserData.Instance.GetAchievementCount("9"));
		// With the four completions gone, that volume locks again.
		Assert.False(Level(1, 5).userDataLevel.isUnlocked);
	}
}
