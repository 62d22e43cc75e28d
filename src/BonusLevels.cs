/*
 * Tracks ten bonus levels and unlocks each one when its own condition is met, keeping a lazily
 * filled BonusLevelMetaData per slot. Each UnlockBonusN method works on a fixed slot index. It
 * first asks NeedsCheck whether the slot is still locked, then tests its condition and calls
 * UnlockBonusLevel, which passes the id to UserData and may post a notification. Unlocks of slots
 * 0 to 4 then call UnlockBonus6, so slot 5, which depends on bonus-campaign progress, is checked
 * again after each of them. The three arrays are parallel: slot i uses BonusLevelIds[i] and
 * BonusLevelDesc[i].
 */
using UnityEngine;

public class BonusLevels {
	
	/// <summary>
	/// Ids passed to UserData, indexed by slot; must keep the same length and order as
	/// BonusLevelDesc.
	/// </summary>
	public static string[] BonusLevelIds = new string[] { "837546", "837556", "837586", "837576", "837646", "911127", "911137", "911147", "911157", "911167" };
	public static Phrases[] BonusLevelDesc = new Phrases[] { Phrases.BONUS_01_DESC, Phrases.BONUS_02_DESC, Phrases.BONUS_03_DESC, Phrases.BONUS_04_DESC, Phrases.BONUS_05_DESC, Phrases.BONUS_06_DESC, Phrases.BONUS_07_DESC, Phrases.BONUS_08_DESC, Phrases.BONUS_09_DESC, Phrases.BONUS_10_DESC };
	
	/// <summary>
	/// Entries start null and are created on the first NeedsCheck for that slot.
	/// </summary>
	public static BonusLevelMetaData[] bonusLevels = new BonusLevelMetaData[10];
	
	/// <summary>
	/// Returns true only while the slot is still locked. An id at or past the array length returns
	/// false, so such a slot never unlocks. Once UserData reports the slot unlocked, isUnlocked is
	/// cached and later calls skip the UserData lookup.
	/// </summary>
	public static bool NeedsCheck(int id){
		if(bonusLevels.Length <= id){
			return false;
		}
		if(bonusLevels[id] == null){ bonusLevels[id] = new BonusLevelMetaData(); }
		BonusLevelMetaData blmd = bonusLevels[id];
		if(blmd.isUnlocked){ return false; }
		// Copies id and phrase once per slot, on first use.
		if(blmd.isInitialized == false){
			blmd.isInitialized = true;
			blmd.id = BonusLevelIds[id];
			blmd.phrase =  BonusLevelDesc[id];
		}
		
		if(UserData.Instance.IsBonusLevelUnlocked(blmd.id)) {
			blmd.isUnlocked = true;
			return false;
		}
		return true;
	}
	
	/// <summary>
	/// isUnlocked is set even when UserData.UnlockBonusLevel returns false or no NotificationBar
	/// exists; the notification appears only when both conditions hold.
	/// </summary>
	public static void UnlockBonusLevel(BonusLevelMetaData bl){
		if (UserData.Instance.UnlockBonusLevel(bl.id) && NotificationBar.Instance != null) {
			NotificationBar.Instance.AddNotification(NotificationType.BONUS_UNLOCKED, LangUtil.phrases[(int)Phrases.NOTIFY_BONUSUNLOCKED], LangUtil.phrases[(int)bl.phrase] );
		}
		bl.isUnlocked = true;
	}
 
	public static void UnlockBonus1(){
		int curId = 0;
		if(!NeedsCheck(curId)){ return; }
		UnlockBonusLevel(bonusLevels[curId]);
		UnlockBonus6();
	}
	
	public static void UnlockBonus2(){
		int curId = 1;
		if(!NeedsCheck(curId)){ return; }
		UnlockBonusLevel(bonusLevels[curId]);
		UnlockBonus6();
	}
	
	public static void UnlockBonus3(){
		int curId = 2;
		
		// Returns before touching the slot when no AchievementManager exists, so a later call can
		// still unlock it.
		if(AchievementManager.Instance == null){ return; }
		
		if(!NeedsCheck(curId)){ return; }
		int target = 10;
			
		AchievementManager.Instance.RecalculateUserPoints();
		// Points are recalculated before reading earnedCount; unlocking needs at least 10 earned.
		if(AchievementManager.Instance.earnedCount >= target){
			UnlockBonusLevel(bonusLevels[curId]);
			UnlockBonus6();
		}
	}
	
	public static void UnlockBonus4(float time){
		int curId = 3;
		if(!NeedsCheck(curId)){ return; }
		// target is 10 × 60 = 600, so a time of 599.9 returns and 600 unlocks.
		float target = 10.0f * 60;
		if(time < target){ return; }
		
		UnlockBonusLevel(bonusLevels[curId]);
		UnlockBonus6();
	}
	
	public static void UnlockBonus5(){
		int curId = 4;
		
		if(!NeedsCheck(curId)){ return; }
		
		// Every level in each active, non-bonus campaign must be unlocked with at least one star;
		// the first level that fails this ends the check without unlocking.
		UserData.Instance.CalculateUnlockedLevels();
		
		int n = LevelManifestManager.Instance.NumCampaigns();
		for(int i = 0; i < n; i++) {
			CampaignData cd = LevelManifestManager.Instance.GetCampaign(i);
			if(cd.isActive == false || cd.isBonus == true){ continue; }
			for(int g = 0; g < cd.levels.Count; g++) {
	            if(cd.levels[g].userDataLevel.isUnlocked == false 
                || cd.levels[g].userDataLevel.starCount == 0) {
					return; //haven't unlocked all levels
				}
			}
		}
		UnlockBonusLevel(bonusLevels[curId]);
		UnlockBonus6();
	}
	
	public static void UnlockBonus6(){
		int curId = 5;
		if(!NeedsCheck(curId)){ return; }
		
		// Needs a bonus campaign with at least five levels, and its first five must all be
		// unlocked.
		UserData.Instance.CalculateUnlockedBonusLevels();
		if(LevelManifestManager.Instance.bonusCampaign == null){ return; }
		
		CampaignData cd = LevelManifestManager.Instance.bonusCampaign;
		
		if(cd.levels.Count < 5){ return; }
		for(int i=0; i<5; i++){
			if(cd.levels[i].userDataLevel.isUnlocked == false){ return; }
		}
		
		UnlockBonusLevel(bonusLevels[curId]);
		// This nested call returns at once, because UnlockBonusLevel has just set isUnlocked, so
		// NeedsCheck now returns false.
		UnlockBonus6();
	}
	
	public static void UnlockBonus7() {
		int curId = 6;
		if(!NeedsCheck(curId)) { return; }
		UnlockBonusLevel(bonusLevels[curId]);
	}
	
	public static void UnlockBonus8() {
		int curId = 7;
		if(!NeedsCheck(curId)) { return; }
		UnlockBonusLevel(bonusLevels[curId]);
	}
	
	public static void UnlockBonus9() {
		int curId = 8;
		if(!NeedsCheck(curId)){ return; }
		if(GlobalSettings.Instance.GetCurrentCampaign() == null){ return; }
	
		// Unlocks only while the current campaign has campaignIndex 4 and the OPTION_INVERTED bool
		// option is true.
		int invertCampaign = 4;
		
		if(GlobalSettings.Instance.GetCurrentCampaign().campaignIndex == invertCampaign 
        && UserData.Instance.GetBoolOption("OPTION_INVERTED") == true) {
			UnlockBonusLevel(bonusLevels[curId]);
		}
	}
	
	public static void UnlockBonus10() {
		int curId = 9;
		int invertCampaign = 4;
		// The campaign test runs before NeedsCheck, so slot 9's metadata is not created until
		// every level of campaign index 4 is both complete and expert.
		if(GlobalSettings.Instance.GetCurrentCampaign().campaignIndex == invertCampaign){
			CampaignData cd = GlobalSettings.Instance.GetCurrentCampaign();
			for(int i=0; i<cd.levels.Count; i++){
				if(cd.levels[i].userDataLevel.isComplete == false || cd.levels[i].userDataLevel.isExpert == false) { return; }
			}
		} else {
			return;
		}
		if(!NeedsCheck(curId)) { return; }
		UnlockBonusLevel(bonusLevels[curId]);	
	}
}

/// <summary>
/// Per-slot cache filled by NeedsCheck; id stays empty and phrase stays BONUS_01_DESC until it is
/// initialized.
/// </summary>
public class BonusLevelMetaData {
	public string id = string.Empty;
	public bool isUnlocked = false;
	public bool isInitialized = false;
	public LevelData ld = null;
	public Phrases phrase = Phrases.BONUS_01_DESC;
}
