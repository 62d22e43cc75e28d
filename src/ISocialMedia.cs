/*
 * Default social-platform layer with platform type NONE: it reports no network or approval,
 * returns a fixed user name and creates plain leaderboards. Its On methods update login and
 * initialization flags and raise static events, so handlers stay subscribed whichever instance
 * raises them. Login changes also update the user name in UserData and tell it the user changed.
 */
using UnityEngine;

public class ISocialMedia
{
	public delegate void SocialHandler();

	public delegate void SocialAchievementNotificationHandler(IAchievement a);

	public delegate void SocialLeaderboardHandler(string boardId);

	/// <summary>
	/// Set up in the constructor with platform type NONE and every flag false.
	/// </summary>
	public SocialMediaCapabilities capabilities;

	public bool userWantsLogin;

	public bool userApprovedSocialMedia;

	public bool isUserLoggedIn;

	public bool isInitialized;

	public string userName = string.Empty;

	public static event SocialHandler OnInitializedEvt;

	public static event SocialHandler OnProfileLoggedInEvt;

	public static event SocialHandler OnProfileLoggedOutEvt;

	public static event SocialHandler OnDashboardOpenedEvt;

	public static event SocialHandler OnDashboardClosedEvt;

	public static event SocialHandler OnLeaderboardReadyEvt;

	public static event SocialHandler OnLeaderboardLoadedEvt;

	public static event SocialHandler OnFacebookLoginEvt;

	public static event SocialHandler OnFacebookLogoutEvt;

	public static event SocialHandler OnFacebookPostEvt;

	public static event SocialHandler OnFacebookPostCancelEvt;

	public static event SocialHandler OnHighScoreNotificationEvt;

	public static event SocialAchievementNotificationHandler OnAchievementNotificationEvt;

	public static event SocialLeaderboardHandler OnLeaderboardUserLoadedEvt;

	public ISocialMedia()
	{
		capabilities = new SocialMediaCapabilities();
		capabilities.platformType = SocialMedia.PlatformType.NONE;
	}

	public virtual void Init(bool login)
	{
		// Login is marked as wanted as the caller asks, and setup finishes at once.
		userWantsLogin = login;
		OnInitialized();
	}

	public virtual void SubmitScore(string leaderboard, float score, bool perfection)
	{
	}

	public virtual bool isNetworkConnected()
	{
		return false;
	}

	public virtual bool IsUserApproved()
	{
		return false;
	}

	public virtual bool IsUserLoggedIn()
	{
		return isUserLoggedIn;
	}

	/// <summary>
	/// Called from Init and from the listener once setup finishes. The flag is set before the event
	/// so handlers see it set.
	/// </summary>
	public virtual void OnInitialized()
	{
		isInitialized = true;
		if (ISocialMedia.OnInitializedEvt != null)
		{
			ISocialMedia.OnInitializedEvt();
		}
	}

	/// <summary>
	/// The name is read from SocialMedia.Instance rather than from this object, so the shared
	/// instance's GetUserName decides it. OnUserChanged is called before the login event is raised.
	/// </summary>
	public virtual void OnUserLoggedIn()
	{
		isUserLoggedIn = true;
		UserData.Instance.userName = SocialMedia.Instance.GetUserName();
		UserData.Instance.OnUserChanged();
		if (ISocialMedia.OnProfileLoggedInEvt != null)
		{
			ISocialMedia.OnProfileLoggedInEvt();
		}
	}

	public virtual void OnUserLoggedOut()
	{
		isUserLoggedIn = false;
		// Falls back to UserData's local user name on logout.
		UserData.Instance.userName = UserData.LocalUserName;
		UserData.Instance.OnUserChanged();
		if (ISocialMedia.OnProfileLoggedOutEvt != null)
		{
			ISocialMedia.OnProfileLoggedOutEvt();
		}
	}

	public virtual void OnLeaderboardReady()
	{
		if (ISocialMedia.OnLeaderboardReadyEvt != null)
		{
			ISocialMedia.OnLeaderboardReadyEvt();
		}
	}

	public virtual void OnLeaderboardLoaded()
	{
		if (ISocialMedia.OnLeaderboardLoadedEvt != null)
		{
			ISocialMedia.OnLeaderboardLoadedEvt();
		}
	}

	public virtual void OnLeaderboardUserLoaded()
	{
		// Forwards with an empty board id.
		OnLeaderboardUserLoaded(string.Empty);
	}

	public virtual void OnLeaderboardUserLoaded(string boardId)
	{
		if (ISocialMedia.OnLeaderboardUserLoadedEvt != null)
		{
			ISocialMedia.OnLeaderboardUserLoadedEvt(boardId);
		}
	}

	public virtual void OnFacebookLogin()
	{
		if (ISocialMedia.OnFacebookLoginEvt != null)
		{
			ISocialMedia.OnFacebookLoginEvt();
		}
	}

	public virtual void OnFacebookLogout()
	{
		if (ISocialMedia.OnFacebookLogoutEvt != null)
		{
			ISocialMedia.OnFacebookLogoutEvt();
		}
	}

	public virtual void OnFacebookPost()
	{
		if (ISocialMedia.OnFacebookPostEvt != null)
		{
			ISocialMedia.OnFacebookPostEvt();
		}
	}

	public virtual void OnFacebookPostCancel()
	{
		if (ISocialMedia.OnFacebookPostCancelEvt != null)
		{
			ISocialMedia.OnFacebookPostCancelEvt();
		}
	}

	public virtual void OnHighScoreNotification()
	{
		Debug.Log("ISocialMedia - OnHighScoreNotification");
		if (ISocialMedia.OnHighScoreNotificationEvt != null)
		{
			ISocialMedia.OnHighScoreNotificationEvt();
		}
	}

	public virtual void OnAchievementNotification(IAchievement a)
	{
		Debug.Log("ISocialMedia - OnAchievementNotification");
		// Progress updates pass only when the achievement wants progress notices, and a completed
		// one passes regardless. For example, with notifyProgress false, 2 of 5 is dropped but 5
		// of 5 is raised.
		if (a.notifyProgress || a.isAchieved)
		{
			if (ISocialMedia.OnAchievementNotificationEvt != null)
			{
				ISocialMedia.OnAchievementNotificationEvt(a);
			}
		}
	}

	public virtual ILeaderboard GetLeaderboard(string id)
	{
		// Each call creates a new leaderboard object, and none are cached.
		return new ILeaderboard(id);
	}

	public virtual string GetUserName()
	{
		// The base version returns a fixed name, which OnUserLoggedIn stores in UserData.
		return "0";
	}

	public virtual void OpenDashboard()
	{
	}

	/// <summary>
	/// Only records the choice and starts no login.
	/// </summary>
	public virtual void UserApprovedSocialMedia()
	{
		userApprovedSocialMedia = true;
	}

	public virtual void UserDeclinedSocialMedia()
	{
		userApprovedSocialMedia = false;
	}

	public virtual void LogIn()
	{
	}

	public virtual void LogOut()
	{
	}

	public virtual void TrySubmitOfflineData()
	{
	}
}
