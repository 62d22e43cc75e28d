/*
 * Checks what a launch stores from the device: the play count, the language from the system
 * language, the audio and handling defaults, and a display quality picked from the graphics device
 * name. It also checks the logo intro and the move to the main menu. A second launch through
 * Relaunch keeps PlayerPrefs, and the stored choices must win over the new device values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LaunchTests : Fresh {
	[Fact]
	public void TheFirstLaunchSeedsTheOptionsShowsBothLogosAndReachesTheMainMenu() {
		Application.systemLanguage = SystemLanguage.French;
		SystemInfo.graphicsDeviceName = "Adreno 200";
		Launch();
		Run("run 0.1");
		UserData data = UserData.Instance;
		Assert.Equal(1, data.GetIntOption(UserData.PlayCount));
		Assert.Equal("fr", data.GetStringOption("LANGUAGE"));
		Assert.True(data.GetBoolOption("OPTION_MUSIC") && data.GetBoolOption("OPTION_SOUNDFX"));
		Assert.True(data.GetBoolOption("OPTION_NOVICEHANDLING") && data.GetBoolOption("HUD_ON_TOP"));
		Assert.Equal(1, data.GetIntOption("DISPLAY_QUALITY"));
		// Display quality 1 maps to the Simple quality level; the later test shows 2 mapping to
		// Beautiful.
		Assert.Equal(QualityLevel.Simple, QualitySettings.currentLevel);

		Intro intro = GameObject.Find("Intro").GetComponent<Intro>();
		Run("run 0.5");
		Assert.False(intro.indiePubSprite.IsHidden());
		// A tap ends the running fade and the next logo starts at once.
		Run("tap 500 400");
		Assert.True(intro.indiePubSprite.IsHidden());
		Assert.False(intro._dwmLogo.IsHidden());
		Run("tap 500 400", "run 0.1");
		Assert.Contains("Scene: IntroSocialMedia", Output);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal((int)SocialMedia.PlatformType.NONE, data.GetIntOption("SOCIAL_MEDIA_PLATFORM"));
	}

	[Fact]
	public void TheAndroidLaunchConnectsTapjoyWithTheGameSettings() {
		Launch();
		Run("run 0.1");
		// The Android call log must hold exactly this one call, with the app id and key taken from
		// GlobalSettings.
		Assert.Equal(new[] { "triggerTapJoyConnect(" + GlobalSettings.TAPJOY_APPID + ", " + GlobalSettings.TAPJOY_SECRETKEY + ")" },
			AndroidJavaObject.Calls);
	}

	[Fact]
	public void ALaterLaunchCountsThePlayAndKeepsTheStoredChoices() {
		Launch();
		Run("run 8");
		UserData.Instance.SetStringOption("LANGUAGE", "fr");
		UserData.Instance.SetBoolOption("HUD_ON_TOP", false);
		Application.systemLanguage = SystemLanguage.German;
		SystemInfo.graphicsDeviceName = "Adreno 200";
		Relaunch();
		Run("run 0.1");
		Assert.Equal(2, UserData.Instance.GetIntOption(UserData.PlayCount));
		Assert.Equal("fr", LangUtil.currentLang);
		Assert.False(UserData.Instance.GetBoolOption("HUD_ON_TOP"));
		// The quality stays 2 even though the new device name gave 1 on a first launch.
		Assert.Equal(2, UserData.Instance.GetIntOption("DISPLAY_QUALITY"));
		Assert.Equal(QualityLevel.Beautiful, QualitySettings.currentLevel);
	}

	[Theory]
	[InlineData("PowerVR SGX 535", 1)]
	[InlineData("PowerVR SGX 543MP2", 2)]
	[InlineData("Adreno (TM) 320", 2)]
	[InlineData("Some Other GPU", 2)]
	public void TheDisplayQualityComesFromTheGraphicsDevice(string gpu, int quality) {
		SystemInfo.graphicsDeviceName = gpu;
		Launch();
		Run("run 0.1");
		Assert.Equal(quality, UserData.Instance.GetIntOption("DISPLAY_QUALITY"));
	}
}
