/*
 * Base leaderboard that holds score lists and paging state for one board id. Its own methods do no
 * remote work: updating only tells the GUI objects that leaders were loaded, and rebuilding fills
 * a fixed set of generated scores.
 */
using System.Collections.Generic;
using UnityEngine;

public class ILeaderboard
{
	/// <summary>
	/// Numbering starts at 1, so no value is 0.
	/// </summary>
	public enum PageType
	{
		ALL_TIME = 1,
		WEEK,
		DAY,
		FRIENDS,
		USER
	}

	public string title;

	public string description;

	public PageType currPageType;

	protected string _id;

	protected List<ScoreMetaData> _allScores;

	protected List<ScoreMetaData> _friendScores;

	protected ScoreMetaData _userScore;

	public static int PAGE_SIZE = 25;

	public int page;

	public bool friendsOnly;

	public bool hasUser;

	public bool hasUserScore;

	public bool isReady;

	public string err;

	public int numResults;

	public LeaderboardCapabilities capabilities = new LeaderboardCapabilities();

	public List<ScoreMetaData> allScores => _allScores;

	public List<ScoreMetaData> friendScores => _friendScores;

	public virtual ScoreMetaData userScore => _userScore;

	public virtual string id => _id;

	public ILeaderboard(string id)
	{
		_id = id;
	}

	public virtual void Initialize()
	{
		isReady = true;
	}

	public virtual void UpdateLeaderboard(PageType pt, int page)
	{
		GameObject guiComponents = GameObject.Find("GUI Components");
		// Without a GameObject named "GUI Components", nothing is broadcast.
		if (guiComponents == null)
		{
			return;
		}
		guiComponents.BroadcastMessage("OnLeadersLoaded", string.Empty);
	}

	public virtual void RebuildScores()
	{
		// Builds 200 entries ranked 0 to 199 with the same time, marks index 20 as the user, and
		// leaves the friend list empty.
		_allScores = new List<ScoreMetaData>();
		for (int i = 0; i < 200; i++)
		{
			ScoreMetaData scoreMetaData = new ScoreMetaData();
			scoreMetaData.rank = i + string.Empty;
			scoreMetaData.name = "Test User" + i;
			scoreMetaData.time = "0:10:00";
			scoreMetaData.profileImage = "null";
			scoreMetaData.isUser = false;
			_allScores.Add(scoreMetaData);
		}
		_allScores[20].isUser = true;
		_friendScores = new List<ScoreMetaData>();
	}

	public virtual ScoreMetaData GetUserScore()
	{
		return _userScore;
	}

	public virtual void Destroy()
	{
	}
}
