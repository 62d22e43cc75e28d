/*
 * Runs a level's screen flow as a state machine over intro, countdown, play, pause, success and
 * failure. It switches which GUI panels (intro, HUD, paused, success, failure, countdown) are
 * active and records the state in _currentState. Start takes either the intro path or goes
 * straight to play, depending on startWithIntro. ActivateHUD moves to Countdown and requests a
 * banner ad, and GameStart moves to Play. PauseGame, OnSuccess and OnFailure end the HUD and
 * cancel and hide the ad. As the AdMobListener, the class shows a loaded ad and records whether
 * one is available on AdSystem.
 */
using System.Collections;
using UnityEngine;

public class GameStateGUI : MonoBehaviour, AdMobListener
{
	/// <summary>
	/// Only Countdown and Play count as live play: OnApplicationPause switches to Paused from those
	/// two states alone.
	/// </summary>
	public enum GameState
	{
		Intro,
		Countdown,
		Failure,
		Play,
		Success,
		Paused
	};
	
	public GameIntro intro;
    public GameHUD hud;
    public GamePaused paused;
    public GameSuccess success;
    public GameFailure failure;
    public GameCountdown countdown;
    public TikiMan tikiMan;
    public GameObject stupidFix;
	/// <summary>
	/// Written by every transition method and exposed read-only through currentState.
	/// </summary>
	private GameState _currentState;

    public FPSCounter fpsCounter;
	
	private LevelManager _levelManager;
	public Fader fader;
    private LevelData _currLevel;
    public bool startWithIntro;
    /// <summary>
    /// Counts RestartLevel calls in this scene and is reset in Start; it drives the restart
    /// achievement.
    /// </summary>
    private int _restartCount;
    private float _adTimer;
    private bool _adShown;
	
	public GameState currentState
	{
		get
		{
			return _currentState;
		}
	}

    private void Start()
    {
		// Started by name, so renaming Cleanup breaks this call. It forces a garbage collection at
		// the end of the first frame.
		StartCoroutine("Cleanup");
		
		Loading.DeactivateInstance();
        _restartCount = 0;
		
		UserData.Instance.UpdateCampaigns();

        _levelManager = LevelManager.Instance;
        // Supplies the analyticId for every analytics event in this class. Each event label joins
        // a Unix timestamp and a random integer from 0 to 99998. Most events carry HUD time times
        // 100, truncated, so 12.345 s is sent as 1234.
        _currLevel = GlobalSettings.Instance.GetCurrentLevel();
		
		//GA Analytics
		if(Google.analytics != null)
			Google.analytics.logEvent( "/Levels",
	                                      _currLevel.analyticId,
	                                      "LoadLevel",
	                                      (CommonFunctions.GetUnixTimestamp() + "_" + Random.Range(0,99999)),
	                                      (int)(hud.GetTime()*100));
		
		fader.gameObject.SetActiveRecursively(true);
        // Cleared here, so ActivateHUD skips the FPS counter reposition.
        fpsCounter = null;

        // Runs before either branch so the success and paused screens are ready whenever they are
        // activated later.
        success.InitAnimations();
        paused.Initialize();
        // With the intro, the HUD stays hidden and the state is Intro until ActivateHUD. Without
        // it, the HUD begins at once, the countdown is switched off and the state goes straight to
        // Play, skipping Countdown.
        if (startWithIntro)
        {
            intro.Activate(_currLevel);
            hud.gameObject.SetActiveRecursively(false);
            success.Deactivate();
            failure.Deactivate();
            _currentState = GameState.Intro;
        }
        else
        {
            intro.Deactivate();
            hud.Begin(true);
            success.Deactivate();
            failure.Deactivate();
            countdown.Deactivate();
            _currentState = GameState.Play;
        }
        // Runs on both paths. ActivateHUD, PauseGame and RestartLevel make the same call.
        _levelManager.OnPause();
        AdSystem.Instance.ListenerName = "Game HUD";

		// Ads follow the global requestAds setting, and test mode is always off here.
		AdSystem.Instance.Enabled = GlobalSettings.Instance.requestAds;
        AdSystem.Instance.Testing = false;
        tikiMan.ForceState(TikiMan.TikiState.Stretch);
    }

    /// <summary>
    /// Unity message. In any state other than Countdown or Play the screen is left as it is.
    /// </summary>
    private void OnApplicationPause()
    {
        if (_currentState == GameState.Countdown
            || _currentState == GameState.Play)
        {
            countdown.SkipCountdown();
            PauseGame();
        }
    }

    /// <summary>
    /// Leaves the intro for the countdown; state becomes Countdown.
    /// </summary>
    public void ActivateHUD()
    {
        countdown.Activate();
        intro.Deactivate();
        hud.Begin();
        if (fpsCounter != null)
            fpsCounter.UpdatePosition();
		_levelManager.OnPause();
        _currentState = GameState.Countdown;

        if (GlobalSettings.Instance.requestAds)
        {
            // HUD_ON_TOP true gives anchor 1, false gives 0. adAvailable stays false until
            // AdSucceeded sets it.
            AdSystem.Instance.Anchor = UserData.Instance.GetBoolOption("HUD_ON_TOP") ? 1 : 0;
            AdSystem.Instance.adAvailable = false;
            AdSystem.Instance.RequestAd();
        }
    }

    public void GameStart()
    {
        _currentState = GameState.Play;
    }

    public void PauseGame()
    {
        // Receives the level and the formatted time before hud.End runs.
        paused.Begin(_currLevel,hud.GetTimeString());
		intro.Deactivate();
        hud.End();
        countdown.Deactivate();
        _levelManager.OnPause();
        _currentState = GameState.Paused;
        
		//GA Analytics
		if(Google.analytics != null)
	        Google.analytics.logEvent( "/Levels",
                                      _currLevel.analyticId,
                                      "Pause",
                                      (CommonFunctions.GetUnixTimestamp() + "_" + Random.Range(0,99999)),
                                      (int)(hud.GetTime()*100));
		
        // Runs whether or not requestAds is set, unlike in OnSuccess and OnFailure.
        AdSystem.Instance.CancelAd();
        AdSystem.Instance.HideAd();
    }

    public void OnSuccess()
    {
        // Deactivated on success and reactivated at the start of RestartLevel.
        stupidFix.SetActiveRecursively(false);
        success.Activate(_currLevel,hud.GetTime());
        // AddTotalPlayTime returns the new running total, which is what UnlockBonus4 checks.
        float totalTime = UserData.Instance.AddTotalPlayTime(hud.GetTime());
        BonusLevels.UnlockBonus4(totalTime);
        hud.End();
        countdown.Deactivate();
        failure.Deactivate();
        _currentState = GameState.Success;
        tikiMan.ChangeState(TikiMan.TikiState.SuccessJump);
        
        
        if (GlobalSettings.Instance.requestAds)
        {
            AdSystem.Instance.CancelAd();
            AdSystem.Instance.HideAd();    
        }
    }

    /// <summary>
    /// Plain overload that fails without a delay.
    /// </summary>
    public void OnFailure()
    {
        OnFailure(false);
    }
    public void OnFailure(bool delay)
    {
        float totalTime = UserData.Instance.AddTotalPlayTime(hud.GetTime());
        BonusLevels.UnlockBonus4(totalTime);
        // The delay flag is passed through to the failure screen.
        failure.Begin(_currLevel, delay);
        hud.End();
        countdown.Deactivate();
        _currentState = GameState.Failure;
        tikiMan.ChangeState(TikiMan.TikiState.Fail);
		
        if (GlobalSettings.Instance.requestAds)
        {
            AdSystem.Instance.CancelAd();
            AdSystem.Instance.HideAd();
        }
        
		//GA Analytics
		if(Google.analytics != null)
			Google.analytics.logEvent( "/Levels",
	                                      _currLevel.analyticId,
	                                      "Failure",
	                                      (CommonFunctions.GetUnixTimestamp() + "_" + Random.Range(0,99999)),
	                                      (int)LevelManager.Instance.failType);
		
    }

    /// <summary>
    /// Banks time, logs, resets the timer and the level, then sets Intro. ActivateHUD at the end
    /// moves the state to Countdown, so Intro lasts only within this call.
    /// </summary>
    public void RestartLevel()
    {
        stupidFix.SetActiveRecursively(true);
        // Time is banked before the timer resets; after RestartTimer the HUD time no longer holds
        // this attempt. A failed attempt was already banked by OnFailure.
        float totalTime = UserData.Instance.AddTotalPlayTime(_currentState == GameState.Failure ? 0f : hud.GetTime());
        BonusLevels.UnlockBonus4(totalTime);
        intro.Deactivate();
		
		//GA Analytics
		if(Google.analytics != null)
			Google.analytics.logEvent( "/Levels",
	                                      _currLevel.analyticId,
	                                      "Restart",
	                                      (CommonFunctions.GetUnixTimestamp() + "_" + Random.Range(0,99999)),
	                                      (int)(hud.GetTime()*100));
		
		// Reset only after the analytics call, so that event still carries the ended attempt's
		// time.
		hud.RestartTimer();
        countdown.Deactivate();
        success.Deactivate();
		
        _levelManager.ResetLevel();
		_levelManager.OnPause();
		_currentState = GameState.Intro;
        tikiMan.ForceState(TikiMan.TikiState.Stretch);
		
        if (GlobalSettings.Instance.requestAds)
        {
            AdSystem.Instance.CancelAd();
            AdSystem.Instance.HideAd();
        }
		
		// Alpha 0 makes the fader fully transparent for the new attempt.
		fader.SetAlpha(0.0f);
        _restartCount++;
        // The 20th restart and every later one each send achievement progress again.
        if (_restartCount >= 20)
            CommonFunctions.SetAchievementProgress(AchievementConstants.PracticeMakesPerfect, 1);
        ActivateHUD();
    }

    private void Update()
    {
    }

    /** AdMobListener **/
    public void AdFailed(string errorMessage)
    {
        // Marks no ad ready; ActivateHUD also clears this flag before each request.
        AdSystem.Instance.adAvailable = false;
    }

    /// <summary>
    /// Shows the loaded banner and marks an ad as available.
    /// </summary>
    public void AdSucceeded()
    {
        AdSystem.Instance.ShowAd();
        AdSystem.Instance.adAvailable = true;
    }

    public void adViewDidChange(bool success)
    {
    }

    public void adDisplayDidChange(bool success)
    {
    }

    /// <summary>
    /// The yield delays the collection until the end of the frame the coroutine began in.
    /// </summary>
    private IEnumerator Cleanup()
    {
        yield return new WaitForEndOfFrame();
        System.GC.Collect();
    }
}
