/*
 * Keeps player progress, options and unlock state in PlayerPrefs through a lazily created
 * singleton. Its constructor sets key prefixes, gives each level loaded by LevelManifestManager a
 * UserDataLevel, and computes unlocks. Level and achievement values use two key sets: local
 * prefixes ending in "0_", which UserDataLevel reads, and user prefixes built from userName, from
 * which local values are raised on a user change. Levels form volumes of five, and a volume
 * unlocks when four levels of the volume before it are complete. SyncLocalData loads one
 * leaderboard per level, waits until all are ready, merges best times and perfection both ways,
 * and recomputes unlocks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UserData {

    public static string LevelTimePrefixLocal;
    public static string LevelPerfPrefixLocal;
    public static string LevelExpertPrefixLocal;
    /// <summary>
    /// Set true when SyncLocalData starts a sync and set false only at the end of SyncLeaderboards,
    /// so it stays true while leaderboards are still loading.
    /// </summary>
    public bool isSyncingData;

    public static string AchievementPrefixLocal;
	private static string LevelTimePrefixBase = "BRATARA_BLOCKS_LEVEL_TIME_";
	private static string LevelPerfPrefixBase = "BRATARA_BLOCKS_LEVEL_PERF_";
    private static string LevelExpertPrefixBase = "BRATARA_BLOCKS_LEVEL_EXPERT_";
	private static string AchievementPrefixBase = "BRATARA_BLOCKS_ACHIEVEMENT_";
    private static string BonusPrefixBase = "BRATARA_BLOCKS_BONUS_";
    private const string OptionsPrefix = "BRATARA_BLOCKS_OPTION_";

    /// <summary>
    /// These defaults match the local prefixes. While userName is LocalUserName ("0"), UpdatePrefix
    /// keeps the time, perfection and achievement prefixes equal to the local ones, so user and
    /// local keys are then the same PlayerPrefs entries.
    /// </summary>
    public static string LevelTimePrefix = "BRATARA_BLOCKS_LEVEL_TIME_0_";
	public static string LevelPerfPrefix = "BRATARA_BLOCKS_LEVEL_PERF_0_";
    public static string LevelExpertPrefix = "BRATARA_BLOCKS_LEVEL_EXPERT_0_";
	public static string AchievementPrefix = "BRATARA_BLOCKS_ACHIEVEMENT_0_";
    public static string PlayCount = "PLAY_COUNT";
    public static string StarCount = "STAR_COUNT";
    public static string TotalPlayTime = "BRATARA_BLOCKS_TOTAL_PLAY_TIME";
    public static string LocalUserName = "0";
    public static string HasSeenHandlingMessage = "HAS_SEEN_HANDLING_MESSAGE";

    /// <summary>
    /// Unlock table indexed [campaign][volume], with four volumes per campaign; ResetUnlockedLevels
    /// builds it, and CalculateUnlockedLevels only ever switches entries to true.
    /// </summary>
    private List<List<bool>> _unlockedCampaigns;

    private static UserData _inst;
    public static UserData Instance {
        get {
            if(_inst == null) {
                _inst = new UserData();
            }

            return _inst;
        }
    }

    public UserData() {
        // UpdatePrefix must come first. LoadLevels builds UserDataLevel objects whose constructors
        // read the local prefixes, and those prefixes have no initializer. A null prefix
        // concatenates as empty, so the keys would otherwise be the bare level id.
        UpdatePrefix();

        LoadLevels();
        CalculateUnlockedLevels();
    }

    private void UpdatePrefix() {
        LevelTimePrefix = LevelTimePrefixBase + userName + "_";
        LevelPerfPrefix = LevelPerfPrefixBase + userName + "_";
        AchievementPrefix = AchievementPrefixBase + userName + "_";

        LevelTimePrefixLocal = LevelTimePrefixBase + "0_";
        LevelPerfPrefixLocal = LevelPerfPrefixBase + "0_";
        AchievementPrefixLocal = AchievementPrefixBase + "0_";
    }

    #region User Settings
    /// <summary>
    /// Reading stores LocalUserName when no name, or an empty one, is saved, so the result is never
    /// empty. Setting it changes only the key prefixes; level values already loaded stay as they
    /// are until OnUserChanged or a sync reloads them.
    /// </summary>
    public string userName {
        get {

            if(GetStringOption("USERNAME") == string.Empty) {
                //no username saved, default
                SetStringOption("USERNAME", LocalUserName);
            }

            return GetStringOption("USERNAME");
        }
        set {
            SetStringOption("USERNAME", value);
            UpdatePrefix();
        }
    }
    #endregion

    #region Option Setting Functions

    /// <summary>
    /// Every option key is OptionsPrefix plus the name. Missing keys read as false, 0, 0f or the
    /// empty string, and any nonzero stored int counts as true.
    /// </summary>
    public bool GetBoolOption(string name) { return PlayerPrefs.HasKey(OptionsPrefix + name) && PlayerPrefs.GetInt(OptionsPrefix + name) != 0; }
    public void SetBoolOption(string name, bool value) { PlayerPrefs.SetInt(OptionsPrefix + name, value ? 1 : 0); }
    public void ClearBoolOption(string name) { if(PlayerPrefs.HasKey(OptionsPrefix + name)) { PlayerPrefs.DeleteKey(OptionsPrefix + name); }}

    public void SetIntOption(string name, int value) { PlayerPrefs.SetInt(OptionsPrefix + name, value); }
    public int GetIntOption(string name) { return PlayerPrefs.HasKey(OptionsPrefix + name) ? PlayerPrefs.GetInt(OptionsPrefix + name) : 0; }
    
    public void SetFloatOption(string name, float value) { PlayerPrefs.SetFloat(OptionsPrefix + name, value); }
    public float GetFloatOption(string name) { return PlayerPrefs.HasKey(OptionsPrefix + name) ? PlayerPrefs.GetFloat(OptionsPrefix + name) : 0f; }

    public void SetStringOption(string name, string value) { PlayerPrefs.SetString(OptionsPrefix + name, value); }
    public string GetStringOption(string name) { return PlayerPrefs.HasKey(OptionsPrefix + name) ? PlayerPrefs.GetString(OptionsPrefix + name) : string.Empty; }

    /// <summary>
    /// Takes the larger of the user and local counts and writes it back to the local key when the
    /// user count is higher, so the local count is never lowered here. Missing keys count as 0.
    /// Example: user 5 and local 3 stores and returns 5; user 2 and local 3 returns 3 with no
    /// write.
    /// </summary>
    public int GetAchievementCount(string id) {
        int userCount = 0;
        int localCount = 0;

        if(PlayerPrefs.HasKey(AchievementPrefix + id)) {
            userCount = PlayerPrefs.GetInt(AchievementPrefix + id);
        }

        if(PlayerPrefs.HasKey(AchievementPrefixLocal + id)) {
            localCount = PlayerPrefs.GetInt(AchievementPrefixLocal + id);
        }

        if(userCount > localCount) {
            localCount = userCount;
            PlayerPrefs.SetInt(AchievementPrefixLocal + id, localCount);
        }

        return localCount;
    }

    public void SetAchievementCount(string id, int value) {
        PlayerPrefs.SetInt(AchievementPrefixLocal + id, value);
    }

    /// <summary>
    /// Keeps a running total under one key that is neither per user nor option prefixed. Example: a
    /// stored 120.5 plus 3 saves and returns 123.5; with no key the total starts at 0.
    /// </summary>
    public float AddTotalPlayTime(float time) {
        float totalTime = 0f;

        if(PlayerPrefs.HasKey(TotalPlayTime)) {
            totalTime = PlayerPrefs.GetFloat(TotalPlayTime);
        }
        totalTime += time;
        PlayerPrefs.SetFloat(TotalPlayTime, totalTime);

        return totalTime;
    }
    #endregion //Option Setting Functions

    /// <summary>
    /// The order matters. Each level first pulls better user-keyed values into its local keys, then
    /// achievements and points are refreshed. Last, the unlock table is rebuilt from its defaults,
    /// since CalculateUnlockedLevels alone can add unlocks but never remove the previous user's.
    /// </summary>
    public void OnUserChanged() {

        for(int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++) {
            CampaignData campaign = LevelManifestManager.Instance.GetCampaign(i);

            for(int j = 0; j < campaign.levels.Count; j++) {
                campaign.levels[j].userDataLevel.SyncLocalData();
            }
        }

        foreach(IAchievement a in AchievementManager.Instance.achievementList) {
            a.UserChanged();
        }

        AchievementManager.Instance.RecalculateUserPoints();

        ResetUnlockedLevels();

        CalculateUnlockedLevels();
    }

    private void LoadLevels() {

        LevelManifestManager.Instance.LoadLevelData();

        for(int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++) {
            CampaignData campaign = LevelManifestManager.Instance.GetCampaign(i);
            for(int j = 0; j < campaign.levels.Count; j++) {
                LevelData level = campaign.levels[j];
                // Only levels without a UserDataLevel get one, so calling this again keeps
                // existing objects and their loaded values.
                if(level.userDataLevel == null) {
                    level.userDataLevel = new UserDataLevel(level.id, level.goldTime, level.silverTime);
                }
            }
        }
    }

    /// <summary>
    /// Sets each campaign's percentComplete to score over maxScore, where each non-null level is
    /// worth up to 4: its 0 to 3 stars plus 1 for perfection. Example: five levels at 3 stars each,
    /// two of them perfect, give 17 / 20 = 0.85. A campaign with no non-null levels divides 0f by
    /// 0f and gets NaN.
    /// </summary>
    public void UpdateCampaigns() {
        for(int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++) {
            CampaignData campaign = LevelManifestManager.Instance.GetCampaign(i);
            float score = 0f;
            float maxScore = 0f;

            for(int j = 0; j < campaign.levels.Count; j++) {
                LevelData level = campaign.levels[j];

                if(level != null) {
                    maxScore += 4f;
                    score += level.userDataLevel.starCount;
                    if(level.userDataLevel.perfection) {
                        score += 1;
                    }
                }
            }

            campaign.percentComplete = score / maxScore;
        }
    }

    /// <summary>
    /// Returns true when this call unlocks any volume. Bonus campaigns are skipped, and for volumes
    /// 1 to 3 the code counts completed levels among the five of the volume before.
    /// </summary>
    public bool CalculateUnlockedLevels() {
        if(_unlockedCampaigns == null) {
            ResetUnlockedLevels();
        }

        bool returnValue = false;

        for(int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++) {
            CampaignData campaign = LevelManifestManager.Instance.GetCampaign(i);

            if(campaign.isBonus) continue;

            for(int j = 1; j < 4; j++) {
                int levelCounter = 0;

                for(int k = 0; k < 5; k++) {
                    int index = ((j - 1) * 5) + k;
                    if(index < campaign.levels.Count) {
                        // The first five levels of campaign 0 count as complete whether played or
                        // not, so campaign 0's volume 1 always qualifies; indexes past the
                        // campaign's length are not counted.
                        if(campaign.levels[index].userDataLevel.isComplete || (i == 0 && j == 1)) {
                            levelCounter++;
                        }
                    }
                }

                if(levelCounter >= 4) {
                    //unchanged or upgrade to unlock again
                    if(!_unlockedCampaigns[i][j]) {
                        returnValue = true;
                        _unlockedCampaigns[i][j] = true;
                    }
                } else {
                    // Stops at the first volume that does not qualify. Example: volume 0 with 4
                    // complete and volume 1 with 3 unlocks only volume 1; volume 0 with 3 leaves
                    // volume 2 locked even when volume 1 has all 5.
                    break;
                }
            }
        }

        for(int i = 0; i < _unlockedCampaigns.Count; i++) {
            CampaignData campaign = LevelManifestManager.Instance.GetCampaign(i);

            if(campaign.isBonus) continue;

            for(int j = 0; j < campaign.levels.Count; j++) {
				bool restrictAccess = true;
				// With restrictLevels on, every level is forced locked except the first ten of
				// campaign 0, which follow the table; with it off, every level follows the table.
				if(GlobalSettings.Instance.restrictLevels) {
					restrictAccess = false;
					if(i == 0 && j < 10) {
						restrictAccess = true;
					}
				}
                if(restrictAccess) {
                    // j / 5 maps levels 0 to 4 to volume 0 and levels 15 to 19 to volume 3; the
                    // table holds four volumes, so this covers up to 20 levels per campaign.
                    campaign.levels[j].userDataLevel.isUnlocked = _unlockedCampaigns[i][j / 5];
                } else {
                    campaign.levels[j].userDataLevel.isUnlocked = false;
                }
            }
        }

        // CalculateUnlockedBonusLevels always returns false, so the result depends only on the
        // volume loop.
        bool bonusUnlocked = CalculateUnlockedBonusLevels();

        returnValue = returnValue || bonusUnlocked;

        return returnValue;
    }

    /// <summary>
    /// Sets each bonus campaign level's isUnlocked from its stored flag, with a missing flag
    /// meaning locked. The flag is read through GetBoolOption, so its full key is OptionsPrefix,
    /// then BonusPrefixBase, then the level id.
    /// </summary>
    public bool CalculateUnlockedBonusLevels() {
        CampaignData campaign = LevelManifestManager.Instance.bonusCampaign;

        foreach(LevelData ld in campaign.levels) {
            if(GetBoolOption(BonusPrefixBase + ld.id)) {
                ld.userDataLevel.isUnlocked = true;
            } else {
                ld.userDataLevel.isUnlocked = false;
            }
        }

        return false;
    }

    //Returns true if the level has been unlocked
    public bool UnlockBonusLevel(string id) {

        LevelData level = LevelManifestManager.Instance.GetLevelById(id);

        if(level == null) {
            Debug.Log("Could not locate the bonus level");
            return false;
        }

        // Only the first unlock of a level stores the flag and returns true; an already unlocked
        // level returns false with no change.
        if(!GetBoolOption(BonusPrefixBase + level.id)) {
            Debug.Log("Unlocking the bonus level");

            SetBoolOption(BonusPrefixBase + level.id, true);
            CalculateUnlockedBonusLevels();
            return true;
        } else {
            return false;
        }

    }

    public bool IsBonusLevelUnlocked(string id) {
        return GetBoolOption(BonusPrefixBase + id);
    }

    //Synchronizes levelData based on the social network
    //must be called after leaderboard is loaded
    private List<ILeaderboard> _leaderboards;
    /// <summary>
    /// Needs a network connection, a logged-in user and a user other than LocalUserName; otherwise
    /// nothing happens and isSyncingData is not set. TrySubmitOfflineData runs before the
    /// leaderboards are gathered, one per level across every campaign.
    /// </summary>
    public void SyncLocalData() {

        if(!SocialMedia.Instance.isNetworkConnected() ||
           !SocialMedia.Instance.IsUserLoggedIn()) {
            return;
        }
        if(userName == LocalUserName) {
            return;
        }

        isSyncingData = true;
        SocialMedia.Instance.TrySubmitOfflineData();

        _leaderboards = new List<ILeaderboard>();

        for(int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++) {
            CampaignData campaign = LevelManifestManager.Instance.GetCampaign(i);

            for(int j = 0; j < campaign.levels.Count; j++) {
                _leaderboards.Add(SocialMedia.Instance.GetLeaderboard(campaign.levels[j].id));
            }
        }

        // The handler must be subscribed before Initialize is called, or a leaderboard that
        // becomes ready at once would be missed. It is removed first, so a second sync keeps one.
        ISocialMedia.OnLeaderboardReadyEvt -= OnLeaderboardReady;
        ISocialMedia.OnLeaderboardReadyEvt += OnLeaderboardReady;

        //Submit or load leaderboards containing online data
        for(int i = 0; i < _leaderboards.Count; i++) {
            _leaderboards[i].Initialize();
        }
    }

    //When all leaderboards are loaded
    //sync local data based on the leaderboard call
    private void OnLeaderboardReady() {
        //make sure all leaderboards are ready
        bool leaderboardsReady = true;
        // The event fires per leaderboard, so the sync waits until none is still loading. Only
        // then is the handler removed, which keeps SyncLeaderboards from running twice. With no
        // leaderboards the check passes at once.
        for(int i = 0; i < _leaderboards.Count; i++) {
            if(!_leaderboards[i].isReady) {
                leaderboardsReady = false;
                break;
            }
        }

        if(leaderboardsReady) {
            ISocialMedia.OnLeaderboardReadyEvt -= OnLeaderboardReady;
            SyncLeaderboards();
        }
    }

    //Given leaderboards are downloaded
    //Sync leaderboards with local level data
    //Will always send data to leaderboards if it is out of date
    public void SyncLeaderboards() {
        for(int i = 0; i < _leaderboards.Count; i++) {
            ILeaderboard leaderboard = _leaderboards[i];

            // Needs the list that SyncLocalData built. Leaderboards with no score for the user are
            // skipped, as are ids that match no level.
            if(leaderboard.userScore == null) continue;//->next leaderboard

            LevelData levelData = LevelManifestManager.Instance.GetLevelById(leaderboard.id);

            if(levelData == null) continue;//-> next leaderboard

            // Uploads when the local record beats the board, sending the lower time, with
            // perfection if either side has it. Example: local 38 not perfect against a perfect
            // board at 40 uploads 38 as perfect. The next check then saves perfection locally
            // through SetScore, which keeps 38 because it is not lower than itself.
            if(levelData.userDataLevel.time < leaderboard.userScore.timeFloat ||
                (levelData.userDataLevel.perfection && !leaderboard.userScore.perfection)) {

                //upload score
                float time = levelData.userDataLevel.time < leaderboard.userScore.timeFloat ?
                             levelData.userDataLevel.time : leaderboard.userScore.timeFloat;

                bool perfect = levelData.userDataLevel.perfection || leaderboard.userScore.perfection;

                SocialMedia.Instance.SubmitScore(levelData.id, time, perfect);
            }

            // Saves locally when the board beats the local record. Example: local 42 not perfect
            // against a perfect board at 40.5 stores 40.5 and perfection through SetScore, with no
            // upload.
            if(leaderboard.userScore.timeFloat < levelData.userDataLevel.time ||
               (leaderboard.userScore.perfection && !levelData.userDataLevel.perfection)) {

                //save new score locally
                float time = leaderboard.userScore.timeFloat < levelData.userDataLevel.time ?
                             leaderboard.userScore.timeFloat : levelData.userDataLevel.time;

                bool perfect = levelData.userDataLevel.perfection || leaderboard.userScore.perfection;

                levelData.userDataLevel.SetScore(time, perfect);
            }
        }


        // Once merged, every leaderboard is destroyed and the list dropped. The unlock table is
        // then rebuilt from its defaults, because merged scores can change which volumes qualify.
        for(int i = 0; i < _leaderboards.Count; i++) {
            _leaderboards[i].Destroy();
        }
        _leaderboards.Clear();
        _leaderboards = null;

        ResetUnlockedLevels();

        CalculateUnlockedLevels();

        isSyncingData = false;
    }

    /*
     * A campaign volume is unlocked with 4 completions in the previous volume
     * A level is unlocked if its campaign volume is unlocked
     */

    //Reset the bool table that stores if the next campaign upgrade is unlocked
    public void ResetUnlockedLevels() {
        // Each campaign, bonus ones included, gets four volume flags. Volume 0 is always open,
        // volume 1 starts open only in campaign 0, and the rest start locked.
        _unlockedCampaigns = new List<List<bool>>();

        for(int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++) {
            List<bool> vol = new List<bool>();

            for(int j = 0; j < 4; j++) {
                vol.Add(j == 0 || (j == 1 && i == 0));
            }

            _unlockedCampaigns.Add(vol);
        }
    }

    //Will reset your playerprefs
    public void ClearLevelData() {
        // Clear on each level removes its user-prefixed time and perfection keys and reloads it
        // from the local keys.
        for(int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++) {
            CampaignData campaign = LevelManifestManager.Instance.GetCampaign(i);
            for(int j = 0; j < campaign.levels.Count; j++) {
                if(campaign.levels[j].userDataLevel != null) {
                    campaign.levels[j].userDataLevel.Clear();
                }
            }
        }

        if(PlayerPrefs.HasKey(TotalPlayTime)) {
            PlayerPrefs.DeleteKey(TotalPlayTime);
        }

        Debug.Log("Trying to delete bonus levels");
        
        // Bonus flags are written as false rather than deleted; GetBoolOption reads both cases the
        // same way.
        for(int i = 0; i < BonusLevels.BonusLevelIds.Length; i++) {
            SetBoolOption(BonusPrefixBase + BonusLevels.BonusLevelIds[i], false);
        }
        
        ClearBoolOption("OPTION_NOVICEHANDLING");
        ClearBoolOption(HasSeenHandlingMessage);
        
        ResetUnlockedLevels();
        CalculateUnlockedLevels();
    }
    
    public void ClearAchievements() {
        foreach(IAchievement a in AchievementManager.Instance.achievementList) {
            PlayerPrefs.SetInt(AchievementPrefix + a.localId, 0);
            a.UserChanged();
        }
    }
}
