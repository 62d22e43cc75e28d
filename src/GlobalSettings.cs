/*
 * Process-wide settings singleton holding build flags, the selected campaign and level, and
 * progression helpers. GetCurrentCampaign and GetCurrentLevel load the level manifest on first use
 * and fall back to campaign 0 and its first level. GetNextLevel builds on these to pick the level
 * that follows. IsEditor tells the game scene apart from any other by its name.
 */
using UnityEngine;

public class GlobalSettings {

	/// <summary>
	/// Compile-time switches; being const, they are fixed for each build.
	/// </summary>
	public const bool LITE_VERSION         = false;
	public const bool DEV_VERSION          = false;
	public const bool HD_VERSION           = false;
	public const bool AMAZON_VERSION       = false;
	public const bool REMOVE_OPENFEINT 	 = true;

	public const bool PELTETIX        	 = false;
	
	public const string  TAPJOY_APPID      = "YOUR_TAPJOY_APP_ID";
	public const string  TAPJOY_SECRETKEY  = "YOUR_TAPJOY_SECRET_KEY";
	public const string  TAPJOY_ACTIONID   = "?";
	
	public enum SKU {
		IPHONE,
		IPHONE_LITE,
		IPAD,
		IPAD_LITE,
		ANDROID,
		ANDROID_LITE,
		BROWSER_LITE,
		PC,
		PC_LITE,
		MAC,
		MAC_LITE,
		DEV,
		NOKIA,
		NOKIA_LITE,
		PLAYBOOK,
		PLAYBOOK_LITE,
		BLACKBERRY,
		BLACKBERRY_LITE,
		PELTETIX,
	}
	
	private static GlobalSettings _inst;

	public int               versionNumber = 301;
	public CampaignData 	 campaign = null;
	public LevelData    	 level = null;
	public int          	 playCount = 0;
	public int          	 starCount = 0;
	public bool			 	 requestAds = false;
	public bool				 restrictLevels = false;
	public bool			 	 restrictBonusLevels = false;
	public SKU               buildSKU = SKU.ANDROID;
	public bool				 useSocialMedia;
	public bool mainMenuLoaded = false;
	
	/// <summary>
	/// useSocialMedia gets its true default only here; the other assignments repeat the field
	/// initializers.
	/// </summary>
	public GlobalSettings(){
		requestAds = false;
		restrictLevels = false;
		useSocialMedia = true;
		buildSKU = SKU.ANDROID;
	}

	// Singleton accessor
	public static GlobalSettings Instance {
		// Created on first access and reused afterwards.
		get {
			if(_inst == null)
				_inst = new GlobalSettings();
			return _inst;
		}
	}

	public string PackageName {
		get {
			return "com.example.game";
		}
	}
	
	/// <summary>
	/// Loads the manifest if needed and defaults to campaign 0 when none has been chosen.
	/// </summary>
	public CampaignData GetCurrentCampaign(){
		if(campaign == null){
			LevelManifestManager.Instance.LoadLevelData();
			campaign = LevelManifestManager.Instance.GetCampaign(0);
		}
		return campaign;
	}
	
	public LevelData GetCurrentLevel(){
		if(level == null){
			LevelManifestManager.Instance.LoadLevelData();
			// Defaults to level 0 of campaign 0.
			level = LevelManifestManager.Instance.GetCampaign(0).levels[0];
		}
		return level;
	}
	
	/// <summary>
	/// Returns the level after the current one, or null. At the end of a campaign it moves to level
	/// 0 of the next campaign only if that campaign is active; inside a campaign it returns the
	/// next level only when that level is unlocked. For example, in an 8-level campaign level index
	/// 7 gives 7 + 1 = 8 &gt;= 8, so the next campaign is tried, and the last campaign's last level
	/// gives null.
	/// </summary>
	public LevelData GetNextLevel(){
		LevelData curLevel = GetCurrentLevel();
		CampaignData curCampaign = LevelManifestManager.Instance.GetCampaign(curLevel.campaignIndex);
		LevelData nextLevel = null;
		
		//end of campaign
		if(curCampaign.levels.Count <= level.levelIndex+1){
			//not end of campaigns
			if(curLevel.campaignIndex < LevelManifestManager.Instance.NumCampaigns()-1){
				CampaignData nextCampaign = LevelManifestManager.Instance.GetCampaign(curLevel.campaignIndex+1);
				if(nextCampaign.isActive) {
					nextLevel = LevelManifestManager.Instance.GetCampaign(curLevel.campaignIndex+1).levels[0];
				} else {
					//next campaign not active
					nextLevel = null;
				}
			}
		} else {
			nextLevel = curCampaign.levels[curLevel.levelIndex+1];
			if(nextLevel.userDataLevel.isUnlocked){ 
				return nextLevel;
			} else if(restrictLevels) {
				if(curCampaign.campaignIndex < LevelManifestManager.Instance.NumCampaigns()-1){
					nextLevel = null;
				} else {
					//end of campaigns
					nextLevel = null;
				}
			}else {
				nextLevel = null;
			}
		}
		return nextLevel;
	}
	
	/// <summary>
	/// Returns false only when the loaded scene is named "Game"; any other scene counts as the
	/// editor.
	/// </summary>
	public bool IsEditor(){
		if(Application.loadedLevelName == "Game") { return false; }
		
		return true;
	}
}
