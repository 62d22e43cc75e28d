/*
 * Starts the intro scenes of two build variants and checks the quality settings, the launch
 * options and the order of scenes each intro leads to.
 */
using UnityEngine;
using Xunit;

public class BuildVariantTests : Fresh {
	[Fact]
	public void TheIOSIntrosMoveOnWhenEachMovieEnds() {
		SystemInfo.deviceModel = "iPhone";
		iPhoneSettings.generation = iPhoneGeneration.iPhone3G;
		Host.Start("IntroIOS1");
		Run("run 0.1");
		Assert.Equal(1, QualitySettings.masterTextureLimit);
		Assert.Equal(1, UserData.Instance.GetIntOption("DISPLAY_QUALITY"));
		Run("run 2");
		Assert.Equal(new[] { "Scene: IntroIOS1", "Scene: IntroIOS2", "Scene: IntroSocialMedia", "Scene: MainMenu" },
			Output.FindAll(line => line.StartsWith("Scene: ")));
		// iPhoneUtils.PlayMovie records each path it plays, so the two entries mean two movies
		// played across the intro scenes.
		Assert.Equal(new[] { "BlankMovie.mp4", "BlankMovie.mp4" }, iPhoneUtils.PlayedMovies);
	}

	[Fact]
	public void TheQNXIntroLaunchesAsIntroDoes() {
		Host.Start("IntroQNX");
		Run("run 0.1");
		Assert.Equal(1, UserData.Instance.GetIntOption(UserData.PlayCount));
		Assert.True(UserData.Instance.GetBoolOption("OPTION_MUSIC"));
		Run("tap 10 10", "run 0.6", "tap 10 10", "tap 10 10", "run 0.1");
		Assert.Contains("Scene: IntroSocialMedia", Output);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
