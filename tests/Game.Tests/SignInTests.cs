using UnityEngine;
using Xunit;

/// <summary>
/// The sign-in panel of the options is taken out of the pages on this build; the tests show it
/// again to reach its handlers.
/// </summary>
public class SignInTests : MenuTest {
	private void EnterSignInPanel() {
		Enter("Options");
		Options options = (Options)Object.FindObjectsOfType(typeof(Options))[0];
		options.panelOFGC.gameObject.SetActiveRecursively(true);
		Run("run 2");
	}

	[Fact]
	public void GameCenterSignInFailsShowsWhyAndFallsBackToNone() {
		EnterSignInPanel();
		Run("click \"Social Game Center\"");
		Assert.Equal(LangUtil.phrases[(int)Phrases.OP_OFGC_GCLOGINFAILED], Text("Login Status"));
		Assert.False(Find<SpriteText>("Login Status").IsHidden());
		Assert.Equal(SocialMedia.PlatformType.NONE, SocialMedia.Instance.capabilities.platformType);
		Assert.True(Find<UIRadioBtn>("Social None").Value);
		Assert.False(Find<UIRadioBtn>("Social Game Center").Value);
	}

	[Fact]
	public void OpenFeintNeverStartsSoItsChoiceKeepsWaiting() {
		EnterSignInPanel();
		SocialMedia.PlatformType before = SocialMedia.Instance.capabilities.platformType;
		Run("click \"Social OpenFeint\"", "run 2");
		Assert.Contains("OpenFeint: the service is unavailable", Output);
		Assert.True(GameObject.Find("Loading").active);
		Assert.Equal(before, SocialMedia.Instance.capabilities.platformType);
	}
}
