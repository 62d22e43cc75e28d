/*
 * Receives string messages on a persistent GameObject and forwards each to the shared social layer
 * or achievement manager. Only the first instance survives, and later copies destroy their own
 * GameObject. Several handlers ignore their argument, and dashboard and Facebook error messages
 * are accepted but do nothing.
 */
using System;
using UnityEngine;

public class SocialMediaListener : MonoBehaviour
{
	private static SocialMediaListener _inst;

	private void Awake()
	{
		// A duplicate destroys itself and returns, so the first instance stays registered.
		if (_inst != null && _inst != this)
		{
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		_inst = this;
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public void OnInitialize(string error)
	{
		SocialMedia.Instance.OnInitialized();
	}

	public void OnUserLoginEvent(string isLoggedIn)
	{
		// Convert.ToBoolean accepts "true" or "false" in any case and treats null as false. Other
		// text throws FormatException.
		if (Convert.ToBoolean(isLoggedIn))
		{
			SocialMedia.Instance.OnUserLoggedIn();
		}
		else
		{
			SocialMedia.Instance.OnUserLoggedOut();
		}
	}

	public void OnDashboardEvent(string isOpened)
	{
	}

	public void OnLeaderboardLoaded(string boardId)
	{
		SocialMedia.Instance.OnLeaderboardLoaded();
	}

	public void OnLeaderboardUserLoaded(string args)
	{
		SocialMedia.Instance.OnLeaderboardUserLoaded(args);
	}

	public void OnAchievementLoadSucceeded(string id)
	{
		IAchievement achievement = AchievementManager.Instance.GetAchievement(id);
		achievement.OnDownloadFromOnlineSuccess();
	}

	public void OnAchievementLoadFailed(string id)
	{
		IAchievement achievement = AchievementManager.Instance.GetAchievement(id);
		achievement.OnDownloadFromOnlineFail();
	}

	public void OnAchievementNotification(string info)
	{
		// Looked up by online id, and unknown ids are ignored.
		IAchievement achievementFromOFID = AchievementManager.Instance.GetAchievementFromOFID(info);
		if (achievementFromOFID != null)
		{
			SocialMedia.Instance.OnAchievementNotification(achievementFromOFID);
		}
	}

	public void OnHighScoreNotification(string info)
	{
		SocialMedia.Instance.OnHighScoreNotification();
	}

	public void FacebookLogin(string args)
	{
		SocialMedia.Instance.OnFacebookLogin();
	}

	public void FacebookLogout(string args)
	{
		SocialMedia.Instance.OnFacebookLogout();
	}

	public void FacebookPost(string postID)
	{
		SocialMedia.Instance.OnFacebookPost();
	}

	public void FacebookPostCancel(string args)
	{
		SocialMedia.Instance.OnFacebookPostCancel();
	}

	public void FacebookError(string err)
	{
	}
}
