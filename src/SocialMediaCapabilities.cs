/// <summary>
/// Feature flags for a social platform, all false until set. ISocialMedia sets its platform type to
/// NONE.
/// </summary>
public class SocialMediaCapabilities
{
	public bool requiresApproval;

	public bool requiresLogin;

	public SocialMedia.PlatformType platformType;

	public bool twitterSupport;

	public bool facebookSupport;

	public bool leaderboardSupport;

	public bool achievementSupport;

	public bool autoNotificationSupport;
}
