/*
 * Plain data holders for the level manifest: one LevelData per level and one CampaignData per
 * campaign, filled by LevelManifestManager.
 */
using System.Collections.Generic;

public class LevelData {
	//basic data
	public float goldTime = 0;
	public float silverTime = 0;
	public string levelName = string.Empty;
	public int levelIndex = 0;
	public string id = string.Empty;
	public string fileName = string.Empty;
	public int campaignIndex = 0;
	public string analyticId = string.Empty;
	
	/// <summary>
	/// Dereferenced by progress and bonus checks, so it must be set before they run.
	/// </summary>
	public UserDataLevel userDataLevel;
}

public class CampaignData {
	public string campaignName = string.Empty;
	public int campaignIndex = 0;
	public List<LevelData> levels = new List<LevelData>();
	public bool isBonus = false;
	public bool isActive = false;
	
	/// <summary>
	/// Stays 9999 until CalculateCampaignProgress stores a sum.
	/// </summary>
	public float totalTime = 9999;
	public float percentComplete = 0;
	public bool allLevelsComplete = false;
	public bool allPerfections = false;
	public bool allThreeStar = false;
	public int totalStars = 0;
	public int totalPerfections = 0;
}
