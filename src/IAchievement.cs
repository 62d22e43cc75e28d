/*
 * Holds one achievement's definition and its progress count, which only rises and is capped at
 * totalCount. Each increase is saved to user data and may be passed to the social layer as a
 * notification. UserChanged reloads the count directly, bypassing the setter.
 */
using UnityEngine;

public class IAchievement
{
	public string title = string.Empty;

	public string englishTitle = string.Empty;

	public string description = string.Empty;

	public string localId = string.Empty;

	public string ofId = string.Empty;

	public int totalCount = 1;

	public int value;

	public bool notifyProgress = true;

	private int _currCount;

	public bool isOnline;

	public bool isDownloaded;

	/// <summary>
	/// With 3 of 4 counted this gives 0.75.
	/// </summary>
	public float percentage => (float)currCount / (float)totalCount;

	public bool isAchieved
	{
		get
		{
			return currCount >= totalCount;
		}
		set
		{
		}
	}

	public virtual int currCount
	{
		get
		{
			return _currCount;
		}
		set
		{
			// Lower or equal values are ignored. Setting 7 when totalCount is 5 stores 5 and calls
			// Unlock before progression handling.
			if (value > _currCount)
			{
				_currCount = value;
				if (_currCount > totalCount)
				{
					_currCount = totalCount;
					Unlock();
				}
				UpdateProgression();
			}
		}
	}

	public virtual void Initialize()
	{
	}

	public virtual void DownloadFromOnline()
	{
	}

	public virtual void OnDownloadFromOnlineSuccess()
	{
	}

	public virtual void OnDownloadFromOnlineFail()
	{
	}

	public virtual void SetProgression(int progression)
	{
		currCount = progression;
	}

	public virtual void UpdateProgression()
	{
		// Compares against the saved count before it is overwritten below, so notification fires
		// only when the stored progress differs.
		if (SocialMedia.Instance.isInitialized && (!SocialMedia.Instance.capabilities.autoNotificationSupport || !SocialMedia.Instance.isNetworkConnected() || !SocialMedia.Instance.IsUserLoggedIn()) && UserData.Instance.GetAchievementCount(localId) != _currCount)
		{
			SocialMedia.Instance.OnAchievementNotification(this);
		}
		UserData.Instance.SetAchievementCount(localId, _currCount);
	}

	public virtual void Unlock()
	{
		BonusLevels.UnlockBonus3();
	}

	public void UserChanged()
	{
		_currCount = UserData.Instance.GetAchievementCount(localId);
	}
}
