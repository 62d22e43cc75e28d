/*
 * Each test enters a level through InGame, steers it with typed commands and timed waits, and
 * reads the state from the HUD's GameStateGUI, the HUD timer, LevelManager and the saved user
 * data. The waits match the screens' timings: about 0.6 s for the hint to close and just over 3 s
 * for the countdown.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The level's screens: intro, countdown, play, pause, and the time and restarts banked.
/// </summary>
public class GameFlowTests : InGame {
	[Fact]
	public void TheIntroShowsTheCardTheHintOnceAndTheChosenHandlingThenCountsDownIntoPlay() {
		Launch();
		Run("run 0.1");
		LevelData ld = LevelManifestManager.Instance.GetCampaign(0).levels[2];
		// A saved best of 14 s, under the 15 s gold time, with the flag set, makes the best-stars
		// widget show three stars with perfection.
		ld.userDataLevel.SetScore(14f, true);
		Open(0, 2);
		Assert.Equal(GameStateGUI.GameState.Intro, State);
		Assert.Equal("Level 1.3", Text("Intro/Level Index"));
		Assert.Equal(ld.levelName, Text("Intro/Level Title"));
		Assert.Equal("0:15:00", Text("Intro/Gold Time"));
		Assert.Equal("0:14:00", Text("Intro/Best Time"));
		StarRating best = Get("Best Stars").GetComponent<StarRating>();
		Assert.True(best.level == 3 && best.perfection);

		// The hint is stored as seen when it opens; the preview waits until it is closed.
		MessageBox hint = Get("Handling Box").GetComponent<MessageBox>();
		CameraPan pan = Camera.main.GetComponent<CameraPan>();
		Assert.True(hint.isActive && pan.paused);
		Assert.True(UserData.Instance.GetBoolOption(UserData.HasSeenHandlingMessage));
		// Escape closes the hint, and 0.6 s lets the close finish so the preview's camera pan
		// resumes, while the state stays Intro.
		Run("key Escape", "run 0.6");
		Assert.False(hint.isActive || pan.paused);
		Assert.Equal(GameStateGUI.GameState.Intro, State);

		// Choosing expert stores novice handling as false and changes the platform's drag and the
		// crate's pull force at once, with no reload.
		Run("click \"Expert Button\"");
		Assert.False(UserData.Instance.GetBoolOption("OPTION_NOVICEHANDLING"));
		Assert.Equal(0.025f, Get("/Platform").rigidbody.drag);
		Assert.Equal(35f, Get("/Crate").GetComponent<Attraction>().pullForce);

		// A drag pans the preview, held within the level's bounds.
		Vector3 before = Camera.main.transform.position;
		Run("drag 500 400 100 -50");
		// A drag of 100 pixels to the right moves the camera x back by 10 units.
		Assert.Equal(before.x - 10f, Camera.main.transform.position.x, 3);
		// A drag far past the edge is clamped, so x stops at the level bounds' max x.
		Run("drag 500 400 -5000 0");
		Assert.Equal(Level.GetLevelBounds().max.x, Camera.main.transform.position.x, 3);

		Run("key Return", "run 0.1");
		Assert.Equal(GameStateGUI.GameState.Countdown, State);
		Assert.Equal("3", Text("Countdown/Count"));
		Assert.True(Level.paused);
		// The three seconds of countdown end in play with the level unpaused.
		Run("run 3");
		Assert.Equal(GameStateGUI.GameState.Play, State);
		Assert.False(Level.paused);

		// Opened again: no hint, and the stored expert handling is applied to the crate.
		Open(0, 2);
		Assert.False(Get("Handling Box").GetComponent<MessageBox>().isActive);
		Assert.True(Get("Expert Button").GetComponent<UIRadioBtn>().Value);
		Assert.Equal(35f, Get("/Crate").GetComponent<Attraction>().pullForce);
		Run("key Escape", "run 1");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void TheTimerCountsOnlyInPlayThePlatformFliesAndPauseContinuesRestartsOrLeaves() {
		Enter(0, 0);
		GameHUD hud = Gui.hud;
		// Escape closes the hint and Return starts the countdown. Two seconds into it the timer
		// still reads 0, and the extra 1.1 s ends the count.
		Run("key Escape", "run 0.6", "key Return", "run 2");
		Assert.Equal(0f, hud.GetTime());
		Run("run 1.1");
		Assert.Equal(GameStateGUI.GameState.Play, State);
		Run("run 1");
		Assert.InRange(hud.GetTime(), 0.95f, 1.2f);

		Rigidbody platform = Get("/Platform").rigidbody;
		float falling = platform.velocity.y;
		// Holding right spins the platform and its thrust slows the fall, so the vertical speed
		// drops by less than 1.5.
		Run("key RightArrow 0.5");
		Assert.True(platform.angularVelocity.z > 0f);
		Assert.True(platform.velocity.y > falling - 1.5f);

		// Each fire gets its own colours back after the pause's dim.
		ParticleAnimator[] fires = { new GameObject("Fire").AddComponent<ParticleAnimator>(), new GameObject("Fire").AddComponent<ParticleAnimator>() };
		fires[1].colorAnimation = new[] { Color.black, Color.gray };
		Gui.fader.fireAnimators = fires;
		Run("click \"Pause Button\"", "run 1");
		Assert.Equal(GameStateGUI.GameState.Paused, State);
		float paused = hud.GetTime();
		Run("click \"Sfx Button\"", "click \"Music Button\"", "run 1");
		// Toggling sound and music while paused does not advance the timer.
		Assert.Equal(paused, hud.GetTime());
		Assert.False(AudioManager.Instance.sfxEnabled || AudioManager.Instance.musicEnabled);
		Run("key Escape", "run 0.1");
		Assert.Equal(GameStateGUI.GameState.Countdown, State);
		Run("run 3.1", "run 0.5");
		Assert.Equal(GameStateGUI.GameState.Play, State);
		Assert.Equal(Color.white, fires[0].colorAnimation[0]);
		Assert.Equal(new[] { Color.black, Color.gray }, fires[1].colorAnimation);

		// Restart from the HUD resets the timer and puts the platform back at the origin,
		// returning to the countdown without a scene load. Restart from the pause menu reloads
		// Game, so the scene line is logged twice and the level is back at its intro.
		Run("click \"HUD/Restart Button\"", "run 0.1");
		Assert.Equal(GameStateGUI.GameState.Countdown, State);
		Assert.Equal(0f, hud.GetTime());
		Assert.Equal(Vector3.zero, platform.transform.position);
		Run("run 3.1", "click \"Pause Button\"", "run 1", "click \"Paused/Restart Button\"", "run 1");
		Assert.Equal(2, Lines("Scene: Game"));
		Assert.Equal(GameStateGUI.GameState.Intro, State);

		Play();
		Run("key Escape", "run 1", "click \"Paused/Menu Button\"", "run 1");
		Assert.Equal("LevelSelection", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PlayTimeAndRestartsAreBankedForTheirBonusAndAchievement() {
		Enter(0, 0);
		PlayerPrefs.SetFloat(UserData.TotalPlayTime, 598f);
		Play();
		Run("run 2", "key R", "run 0.1");
		// The 598 s banked before, plus about 2 s of play, reach 600 s when R restarts, and that
		// total opens the fourth bonus level.
		Assert.InRange(PlayerPrefs.GetFloat(UserData.TotalPlayTime), 600f, 600.2f);
		Assert.True(UserData.Instance.IsBonusLevelUnlocked(BonusLevels.BonusLevelIds[3]));

		for (int i = 2; i <= 20; i++) {
			Run("run 3.6", "key R", "run 0.1");
			// Achievement 13 counts only on the twentieth restart. The first restart was made
			// above, and each loop waits 3.6 s so the countdown ends before the next R.
			Assert.Equal(i < 20 ? 0 : 1, Count("13"));
		}
	}
}
