/*
 * Holds one level's progress: best time, perfection, stars, completion, unlock and expert flags.
 * These are loaded from PlayerPrefs under UserData's static local prefixes, which must be set
 * before any instance is built. SetScore keeps the lowest time and can set perfection but never
 * clears it, and Update turns the time into stars. SyncLocalData copies better values from the
 * user-prefixed keys into the local ones before reloading.
 */
using UnityEngine;

public class UserDataLevel {
    public const float MAX_TIME = 99999f;

    private string _id;

    /// <summary>
    /// The constructor's LoadVariables replaces this with the stored time or MAX_TIME.
    /// </summary>
    public float time = 9999.9f;
    public bool perfection = false;
    public int starCount = 0;
    public bool isComplete = false;
    public bool isUnlocked = false;
    public bool isExpert = false;

    private float _goldTime;
    private float _silverTime;

    public UserDataLevel(string id, float goldTime, float silverTime) {
        _id = id;
        _goldTime = goldTime;
        _silverTime = silverTime;

        LoadVariables();
        Update();
    }

    public void Reset() {
        time = MAX_TIME;
        isComplete = false;
        isUnlocked = false;
        starCount = 0;
        isExpert = false;
    }

    public void LoadVariables() {
        // A level counts as complete exactly when a local time key exists; perfection and expert
        // are read only in that case.
        if(PlayerPrefs.HasKey(UserData.LevelTimePrefixLocal + _id)) {
            isComplete = true;
            time = PlayerPrefs.GetFloat(UserData.LevelTimePrefixLocal + _id);

            if(PlayerPrefs.HasKey(UserData.LevelPerfPrefixLocal + _id)) {
                perfection = PlayerPrefs.GetInt(UserData.LevelPerfPrefixLocal + _id) != 0;
            }
            if(PlayerPrefs.HasKey(UserData.LevelExpertPrefix + _id)) {
                isExpert = true;
            }

        } else {
            isComplete = false;
            time = MAX_TIME;
            perfection = false;
        }

        Update();
    }
    /// <summary>
    /// Marks the level complete even when the new time is slower; only a lower time is saved and
    /// returns true. Example: with 30.0 stored, 28.5 is saved and BonusLevels.UnlockBonus5 runs,
    /// while 31.0 returns false. Perfection only ever turns on.
    /// </summary>
    public bool SetScore(float newTime, bool newPerfection) {
        isComplete = true;

        bool newScore = false;

        if(newTime < time) {
            newScore = true;
            time = newTime;

            PlayerPrefs.SetFloat(UserData.LevelTimePrefixLocal + _id, time);
        }

        if(newPerfection) {
            perfection = newPerfection;
            PlayerPrefs.SetInt(UserData.LevelPerfPrefixLocal + _id, 1);
        }

        Update();

        if(newScore) {
            BonusLevels.UnlockBonus5();
        }

        // Unless the novice handling option is on, every score also records this level as played
        // with expert controls.
        if(!UserData.Instance.GetBoolOption("OPTION_NOVICEHANDLING")) {
            SetExpertControls();
        }

        return newScore;
    }

    public void SetExpertControls() {
        isExpert = true;
        PlayerPrefs.SetInt(UserData.LevelExpertPrefix + _id, 1);
    }

    /// <summary>
    /// Thresholds are inclusive. Example with gold 20 and silver 30: a time of 20 gives 3 stars, 25
    /// gives 2, 31 gives 1, and an incomplete level gives 0.
    /// </summary>
    public void Update() {
        if(isComplete) {
            if(time <= _goldTime) {
                starCount = 3;
            } else if(time <= _silverTime) {
                starCount = 2;
            } else {
                starCount = 1;
            }
        } else {
            starCount = 0;
        }
    }

    public void Clear() {
        // Removes the user-prefixed keys, then reloads from the local keys; for LocalUserName
        // these are the same keys.
        if(PlayerPrefs.HasKey(UserData.LevelTimePrefix + _id)) {
            PlayerPrefs.DeleteKey(UserData.LevelTimePrefix + _id);
        }
        if(PlayerPrefs.HasKey(UserData.LevelPerfPrefix + _id)) {
            PlayerPrefs.DeleteKey(UserData.LevelPerfPrefix + _id);
        }

        LoadVariables();
    }

    /// <summary>
    /// Keeps the better of the local and user values in the local keys and never removes a local
    /// value. Example: local time 50 and user time 45 saves 45 locally, and a nonzero user
    /// perfection replaces a different local one. LoadVariables then rebuilds the fields from the
    /// local keys.
    /// </summary>
    public void SyncLocalData() {
        Reset();

        //Perfect the time
        float localTime = MAX_TIME;
        float globalTime = MAX_TIME;

        //load score
        if(PlayerPrefs.HasKey(UserData.LevelTimePrefixLocal + _id)) {
            localTime = PlayerPrefs.GetFloat(UserData.LevelTimePrefixLocal + _id);
        }
        if(PlayerPrefs.HasKey(UserData.LevelTimePrefix + _id)) {
            globalTime = PlayerPrefs.GetFloat(UserData.LevelTimePrefix + _id);
        }

        //update local score based on better global data
        if(globalTime < localTime) {
            PlayerPrefs.SetFloat(UserData.LevelTimePrefixLocal + _id, globalTime);
        }

        //Perfect the perfection boolean
        int localPerfection = 0;
        int globalPerfection = 0;

        //load score
        if(PlayerPrefs.HasKey(UserData.LevelPerfPrefixLocal + _id)) {
            localPerfection = PlayerPrefs.GetInt(UserData.LevelPerfPrefixLocal + _id);
        }
        if(PlayerPrefs.HasKey(UserData.LevelPerfPrefix + _id)) {
            globalPerfection = PlayerPrefs.GetInt(UserData.LevelPerfPrefix + _id);
        }

        //update local score based on better global data
        if(globalPerfection != 0 && localPerfection != globalPerfection) {
            PlayerPrefs.SetInt(UserData.LevelPerfPrefixLocal + _id, globalPerfection);
        }

        LoadVariables();
    }
}
