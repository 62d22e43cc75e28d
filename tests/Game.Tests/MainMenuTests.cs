/*
 * Reaches the main menu through the launch logos and checks its buttons. It covers the first Play
 * prompt, input blocked by the intro and by an open prompt, the Menu and Escape keys, the audio
 * toggles, quitting, the promo links and the notification bar. Relaunch checks what PlayerPrefs
 * keep. The 9 s run in ToMainMenu covers the logos and the menu intro, while 6 s is still too
 * early for input.
 */
using UnityEngine;
using Xunit;

public class MainMenuTests : Fresh {
	private void ToMainMenu() {
		Launch();
		Run("run 9");
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheFirstPlayOffersTheInstructionsAndLaterPlaysGoStraightToTheCampaigns() {
		ToMainMenu();
		Run("click \"Play Button\"", "run 1");
		// The first Play stores that the instructions were offered and opens a prompt.
		Assert.Equal(1, UserData.Instance.GetIntOption("HAS_SEEN_INSTRUCTIONS"));
		// Escape during the box's fade-out keeps the choice made.
		Run("click " + Phrase(Phrases.MBOX_OKAY), "run 0.2", "key Escape", "run 2");
		Assert.Equal("Instructions", Application.loadedLevelName);

		Relaunch();
		// On a later launch the option is already stored, so Return goes straight to the campaigns
		// with no prompt.
		Run("run 9", "key Return", "run 2");
		Assert.Equal("CampaignSelect", Application.loadedLevelName);
	}

	[Fact]
	public void WhileThePromptIsOpenOnlyItTakesInputAndEscapeTakesItsFirstChoice() {
		ToMainMenu();
		// With the prompt open, the trophy click, Return and Menu are all ignored, so no scene
		// loads.
		Run("click \"Play Button\"", "run 1", "click \"Trophy Button\"", "key Return", "key Menu", "run 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Run("key Escape", "run 2");
		Assert.Equal("CampaignSelect", Application.loadedLevelName);
	}

	[Fact]
	public void InputWaitsForTheIntroThenEachButtonOpensItsScreen() {
		Launch();
		Run("run 6");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// At 6 s the menu is loaded but its intro still runs, so neither input takes effect.
		Run("click \"Trophy Button\"", "key Menu", "run 2");
		Assert.Equal("MainMenu", Application.loadedLevelName);

		Run("click \"Trophy Button\"", "run 2");
		Assert.Equal("Achievements", Application.loadedLevelName);
		Assert.Contains("Scene: Achievements", Output);
	}

	[Fact]
	public void TheMenuKeyOpensTheOptions() {
		ToMainMenu();
		Run("key Menu", "run 2");
		Assert.Equal("Options", Application.loadedLevelName);
	}

	[Fact]
	public void TheAudioTogglesAreKeptForTheNextLaunch() {
		ToMainMenu();
		AudioSource music = GameObject.Find("AudioManager").GetComponents<AudioSource>()[0];
		Assert.True(music.isPlaying);
		Assert.Equal("Menu Theme", music.clip.name);
		Run("click \"Music Button\"", "click \"Sfx Button\"");
		Assert.False(music.isPlaying);
		Assert.False(UserData.Instance.GetBoolOption("OPTION_SOUNDFX"));

		Relaunch();
		Run("run 9");
		// After Relaunch both toggles show state 1 for off, and the music stays silent until it is
		// toggled on again.
		Assert.Equal(1, GameObject.Find("Music Button").GetComponent<UIStateToggleBtn>().StateNum);
		Assert.Equal(1, GameObject.Find("Sfx Button").GetComponent<UIStateToggleBtn>().StateNum);
		music = GameObject.Find("AudioManager").GetComponents<AudioSource>()[0];
		Assert.False(music.isPlaying);
		Run("click \"Music Button\"");
		Assert.True(music.isPlaying);
	}

	[Fact]
	public void SoundEffectsOffMutesTheClickSoundsOfLaterScenesAndOnUnmutesThem() {
		ToMainMenu();
		Run("click \"Sfx Button\"", "key Menu", "run 2", "key RightArrow");
		AudioSource move = GameObject.Find("AudioSources/MoveForwardFast").GetComponent<AudioSource>();
		Assert.True(move.isPlaying);
		// Only the sounds of later scenes are muted; the AudioManager's music source stays
		// unmuted.
		Assert.True(move.mute);
		Assert.False(GameObject.Find("AudioManager").GetComponents<AudioSource>()[0].mute);

		// The Options toggle reaches the same setting and unmutes the click sound that is already
		// playing.
		Run("key LeftArrow", "click \"Sound Effects Toggle\"");
		Assert.False(move.mute);
	}

	[Fact]
	public void ExitAndEscapeQuitAfterTheExitTransitions() {
		ToMainMenu();
		Run("click \"Exit Button\"");
		// The quit is requested only once the exit transition is done, which the 1 s run covers.
		Assert.False(Engine.QuitRequested);
		Run("run 1");
		Assert.True(Engine.QuitRequested);

		Relaunch();
		Run("run 9", "key Escape", "run 0.3");
		Assert.False(Engine.QuitRequested);
		Run("run 1.5");
		Assert.True(Engine.QuitRequested);
		// Quitting also leaves the fullscreen pref at 0.
		Assert.Equal(0, PlayerPrefs.GetInt("Screenmanager Is Fullscreen mode"));
	}

	[Fact]
	public void ThePromoLinksOpenTheirPagesAndUnlockTheirBonuses() {
		ToMainMenu();
		Run("click \"Facebook Button\"", "run 0.5");
		Assert.Contains("OpenURL: http://www.facebook.com/examplegamepage", Output);
		Assert.True(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[1]));
		Assert.Equal(Phrase(Phrases.BONUS_02_DESC), GameObject.Find("Bonus Description").GetComponent<SpriteText>().Text);

		Run("click \"TalbeVel Button\"", "run 1", "click " + Phrase(Phrases.SM_PROMPT_IGNORE), "run 1");
		// Ignoring the prompt leaves the eighth bonus locked, while OK unlocks it and opens its
		// page.
		Assert.False(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[7]));
		Run("click \"TalbeVel Button\"", "run 1", "click " + Phrase(Phrases.MBOX_OKAY), "run 1");
		Assert.True(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[7]));
		Assert.Contains("OpenURL: http://www.publishergames.example/blocks_android/", Output);

		Run("click \"ValdeFen Button\"");
		Assert.Contains("OpenURL: http://www.gameportal.example/Games", Output);
	}

	[Fact]
	public void TheNotificationBarOutlivesScenesAndShowsOneNotificationAtATime() {
		ToMainMenu();
		NotificationBar bar = NotificationBar.Instance;
		bar.AddNotification(NotificationType.HIGH_SCORE, "first", 1);
		bar.AddNotification(NotificationType.ACHIEVEMENT_PROGRESS, "second", 40);
		Run("run 1");
		Assert.Equal("first", bar.labelText.Text);
		Run("run 2");
		// Notifications queue: the second shows only after the first's time on the bar, along with
		// its percentage.
		Assert.Equal("second", bar.labelText.Text);
		Assert.Equal("40%", bar.percText.Text);

		Run("run 3", "click \"Options Button\"", "run 2");
		Assert.Equal("Options", Application.loadedLevelName);
		// The same bar object outlives the scene load, and no second copy is created.
		Assert.Same(bar, NotificationBar.Instance);
		Assert.Single(Object.FindObjectsOfType(typeof(NotificationBar)));
	}
}
