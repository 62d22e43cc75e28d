/*
 * Runs the in-level pause overlay. Initialize builds the transitions, places the mute toggles and
 * sets localized fonts and texts once, then leaves the object inactive. Begin fills in the level
 * details, passes camera control from GameCamera to CameraPan and plays the intro, after which
 * OnBeginComplete sets RUNNING. Each button or key handler stores a NextAction and calls End,
 * whose out transition finishes in OnEndComplete, which loads a scene for RESTART or MENU and
 * disables the overlay. OnDeactivate, OnDeactivateEnd and Deactivate form a second exit path gated
 * by _active.
 */
using UnityEngine;

public class GamePaused : IGameGUI
{
    /// <summary>
    /// Chosen by a handler before End runs, then read again when the out transition finishes.
    /// </summary>
    public enum NextAction
    {
        MENU = 0,
        CONTINUE,
        RESTART,
    }

    public SpriteText pausedText;
    public SpriteText timeText;
    public SpriteText indexText;
    public SpriteText titleText;
    public SpriteText timeGoldText;
    public SpriteText timeSilverText;
    public SpriteText pinchDragText;
    public StarRating starRatingGold;
    public StarRating starRatingSilver;
    public GameStateGUI gui;
    public GUICamera guiCamera;

    public Fader fader;
    public UIStateToggleBtn musicButton;
    public UIStateToggleBtn sfxButton;
    public UIButton btnContinue;
    public UIButton btnRestart;
    public UIButton btnMenu;

    private GameCamera _gameCamera;
    private CameraPan _cameraPan;
    private AudioManager _audioManager;

    /// <summary>
    /// Set by the click handlers; End and OnDeactivate read it to pick which button gets the punch
    /// animation, and the end callbacks read it to pick the scene to load.
    /// </summary>
    private NextAction _nextAction;
    private bool _active = false;
    /// <summary>
    /// True while Update has hidden the GUI for panning, so the hide and show steps each run once
    /// per change rather than every frame.
    /// </summary>
    private bool _hidden = false;

    private EZTransition _pauseTransIn;
    private EZTransition _pauseTransInBtns;
    private EZTransition _pauseTransOut;
    private EZTransition _selectTrans;

	// Use this for initialization
    public override void Initialize()
    {
        // Only the first call does work. Begin calls this lazily when the state is still
        // UNINITIALIZED.
        if (currState != GameGUIState.UNINITIALIZED)
            return;

        // The hierarchy is active only while the transitions gather their sub-objects and the mute
        // buttons are placed; it is switched off again before the text setup.
        gameObject.SetActiveRecursively(true);
        
        CreateTransitions();
        ResetMuteElements();

        currState = GameGUIState.DISABLED;
        gameObject.SetActiveRecursively(false);

        pausedText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        pausedText.Text = LangUtil.phrases[(int)Phrases.PAUSED];
        pinchDragText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        pinchDragText.Text = LangUtil.phrases[(int)Phrases.INTRO_DRAGTOPREVIEW];
        timeText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        indexText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        titleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        btnContinue.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        btnMenu.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        btnRestart.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        btnContinue.Text = LangUtil.phrases[(int)Phrases.CONTINUE];
        btnMenu.Text = LangUtil.phrases[(int)Phrases.BACK_TO_MENU];
        btnRestart.Text = LangUtil.phrases[(int)Phrases.RESTART];

        base.Initialize();

        // Leaves the overlay hidden after base initialization, until Begin shows it.
        gameObject.SetActiveRecursively(false);
    }

    public void Begin(LevelData ld, string currTime)
    {
        // Calls during an intro or while running are ignored. An OUTTRO is allowed; its out
        // transition is stopped and OnEndComplete detached so it cannot load a scene or disable
        // the overlay mid-intro.
        if (currState == GameGUIState.RUNNING || currState == GameGUIState.INTRO)
            return;

        if (currState == GameGUIState.UNINITIALIZED)
            Initialize();

        if (currState == GameGUIState.OUTTRO)
        {
            _pauseTransOut.RemoveTransitionEndDelegate(OnEndComplete);
            _pauseTransOut.StopSafe();
        }

        // Toggles are only moved to state 1 for muted channels here, never back to 0.
        if (!AudioManager.Instance.sfxEnabled)
            sfxButton.SetToggleState(1);
        if (!AudioManager.Instance.musicEnabled)
            musicButton.SetToggleState(1);

        gameObject.SetActiveRecursively(true);
        currState = GameGUIState.INTRO;
        fader.FadeIn();
        
        // Indices are zero-based and shown one-based, e.g. campaignIndex 0 and levelIndex 4 give
        // the LEVEL phrase followed by " 1.5".
        indexText.Text = LangUtil.phrases[(int)Phrases.LEVEL] + " " + (ld.campaignIndex +1) + "." + (ld.levelIndex+1);
        titleText.Text = ld.levelName;
        timeText.Text = currTime;
        // Medal times come from GlobalSettings' current level, not from ld.
        timeGoldText.Text = CommonFunctions.GenerateTimeString(GlobalSettings.Instance.GetCurrentLevel().goldTime);
        timeSilverText.Text = CommonFunctions.GenerateTimeString(GlobalSettings.Instance.GetCurrentLevel().silverTime);

        _gameCamera = Camera.main.GetComponent<GameCamera>();
        _cameraPan = Camera.main.GetComponent<CameraPan>();

        // The focus is read before GameCamera is disabled, so panning starts from the current game
        // view and stays within the level bounds.
        Vector3 pos = _gameCamera.GetFocusPosition();
        _gameCamera.SetEnabled(false);
        _cameraPan.SetEnabled(true);
        _cameraPan.SetFocusPosition(pos);
        _cameraPan.SetLevelBounds(LevelManager.Instance.GetLevelBounds());

        // Only the panel transition carries the callback; the button-text fade runs alongside it
        // with none, so RUNNING is set when the panel finishes.
        _pauseTransIn.AddTransitionEndDelegate(OnBeginComplete);
        _pauseTransIn.Start();
        _pauseTransInBtns.Start();
    }

    public void OnBeginComplete(EZTransition trans)
    {
        // Detached so later starts of the same transition do not call this again.
        trans.RemoveTransitionEndDelegate(OnBeginComplete);
        currState = GameGUIState.RUNNING;
    }

    void Update()
    {
        
        if (currState != GameGUIState.INTRO && currState != GameGUIState.RUNNING)
           return;

        // Escape and Return fire on press, but holding LeftControl or LeftAlt also continues.
        // After End the state is OUTTRO, so later frames return early above.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftAlt))
        {
            OnContinueBtnClick();
        }
        else if (Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.F1))
        {
            OnRestartBtnClick();
        }
        else if (Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.F4))
        {
            OnMenuBtnClick();
        }

        // While the player pans, the fader goes fully clear and the GUI camera stops rendering;
        // when panning stops, alpha returns to 0.5 and rendering resumes.
        if (currState == GameGUIState.RUNNING && _cameraPan != null)
        {
            if (_cameraPan.IsPanning() && _hidden == false)
            {
                Debug.Log("Pause: Enable Rendering");
                fader.SetAlpha(0.0f);
                guiCamera.EnableRendering(false);
                _hidden = true;
            }
            else if (_cameraPan.IsPanning() == false && _hidden == true)
            {
                Debug.Log("Pause: Disable Rendering");
                fader.SetAlpha(0.5f);
                guiCamera.EnableRendering(true);
                _hidden = false;	
            }
        }
    }

    public override void End() 
    { 
        // base.End runs before the AcceptInput check, so it is reached even when the rest of End
        // is skipped.
        base.End();

        if (!AcceptInput())
            return;
        
        // Stopping the intro and removing OnBeginComplete keeps that callback from setting RUNNING
        // after OUTTRO.
        if (currState == GameGUIState.INTRO)
        {
            _pauseTransIn.RemoveTransitionEndDelegate(OnBeginComplete);
            _pauseTransIn.StopSafe();
            _pauseTransInBtns.StopSafe();
        }

        

        // Restored here so the out transition is visible even when End arrives mid-pan.
        guiCamera.EnableRendering(true);
        currState = GameGUIState.OUTTRO;
        _hidden = false;

        if(_nextAction == NextAction.CONTINUE)
            _selectTrans.MainSubject = btnContinue.gameObject;
        else if(_nextAction == NextAction.MENU)
            _selectTrans.MainSubject = btnMenu.gameObject;
        else if(_nextAction == NextAction.RESTART)
            _selectTrans.MainSubject = btnRestart.gameObject;
        _selectTrans.Start();

        // RESTART skips the fade-out, since the scene is reloaded when the out transition ends.
        if(_nextAction != NextAction.RESTART)
            fader.FadeOut();

        _pauseTransOut.AddTransitionEndDelegate(OnEndComplete);
        _pauseTransOut.Start();
        _selectTrans.Start();
    }

    public void OnEndComplete(EZTransition trans)
    {
        trans.RemoveTransitionEndDelegate(OnEndComplete);
        // CONTINUE loads nothing; the overlay is only disabled and play resumes.
        if (_nextAction == NextAction.RESTART)
            Application.LoadLevel("Game");
        else if (_nextAction == NextAction.MENU)
            Application.LoadLevel("LevelSelection");
        currState = GameGUIState.DISABLED;
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Stops any intro and fades out. The out transition, and the scene load in OnDeactivateEnd,
    /// run only when _active is true, and _active is false afterwards.
    /// </summary>
    public void OnDeactivate()
    {
        if (_pauseTransIn.IsRunningAtAll())
            _pauseTransIn.StopSafe();

        if (_nextAction == NextAction.CONTINUE)
            _selectTrans.MainSubject = btnContinue.gameObject;
        else if (_nextAction == NextAction.MENU)
            _selectTrans.MainSubject = btnMenu.gameObject;
        else if (_nextAction == NextAction.RESTART)
            _selectTrans.MainSubject = btnRestart.gameObject;

        fader.FadeOut();
        if (_active)
        {
            _pauseTransOut.AddTransitionEndDelegate(OnDeactivateEnd);
            _pauseTransOut.Start();
            _selectTrans.Start();
        }

        _active = false;
    }

    /// <summary>
    /// Loads the same scenes as OnEndComplete but finishes through Deactivate, which leaves
    /// currState unchanged.
    /// </summary>
    private void OnDeactivateEnd(EZTransition trans)
    {
        trans.RemoveTransitionEndDelegate(OnDeactivateEnd);

        if (_nextAction == NextAction.MENU)
            Application.LoadLevel("LevelSelection");
        else if (_nextAction == NextAction.RESTART)
            Application.LoadLevel("Game");

        Deactivate();
    }

    public void Deactivate()
    {
        _active = false;
        gameObject.SetActiveRecursively(false);
    }

    #region Button_Press

    public void OnContinueBtnClick()
    {
        // The check comes before _nextAction is written, so a rejected click cannot overwrite a
        // pending action.
        if (!AcceptInput())
            return;

        _nextAction = NextAction.CONTINUE;
        End();
        // The HUD is activated at once, without waiting for the out transition.
        gui.ActivateHUD();
    }

    public void OnRestartBtnClick()
    {
        if (!AcceptInput())
            return;

        _nextAction = NextAction.RESTART;
        End();
    }

    public void OnMenuBtnClick()
    {
        if (!AcceptInput())
            return;

        _nextAction = NextAction.MENU;
        End();

    }

    /// <summary>
    /// Flips AudioManager's music flag; the toggle button's own state is not set here.
    /// </summary>
    public void OnMusicBtnClick()
    {
        if (!AcceptInput())
            return;
        _selectTrans.MainSubject = musicButton.gameObject;
        _selectTrans.Start();
        if (AudioManager.Instance.musicEnabled)
        {
            AudioManager.Instance.musicEnabled = false;
        }
        else
        {
            AudioManager.Instance.musicEnabled = true;
        }
    }

    public void OnSfxBtnClick()
    {
        if (!AcceptInput())
            return;
        _selectTrans.MainSubject = sfxButton.gameObject;
        _selectTrans.Start();
        if (AudioManager.Instance.sfxEnabled)
        {
            AudioManager.Instance.sfxEnabled = false;
        }
        else
        {
            AudioManager.Instance.sfxEnabled = true;
        }
    }

    #endregion

    /// <summary>
    /// Places both toggles at the GUI camera's top-left. With CamWidth 1024 and CamHeight 768,
    /// music lands at (-427, 299, -500) and sfx at (-277, 299, -500).
    /// </summary>
    private void ResetMuteElements()
    {
        if (!AudioManager.Instance.sfxEnabled)
            sfxButton.SetToggleState(1);

        if (!AudioManager.Instance.musicEnabled)
            musicButton.SetToggleState(1);

        musicButton.gameObject.transform.position = new Vector3(-(guiCamera.CamWidth / 2f) + 85f, (guiCamera.CamHeight / 2f) - 85f, -500f);
        sfxButton.gameObject.transform.position = new Vector3(-(guiCamera.CamWidth / 2f) + 235f, (guiCamera.CamHeight / 2f) - 85f, -500f);
    }

    /// <summary>
    /// Each transition is built only when its field is null, so repeated calls reuse the existing
    /// ones.
    /// </summary>
    private void CreateTransitions()
    {
        if (_selectTrans == null)
        {
            _selectTrans = new EZTransition("SelectTrans");
            AnimParams aParams = _selectTrans.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
            aParams.Copy(EZAnimationTools.punchScaleButtonSelect);
        }

        if (_pauseTransIn == null)
        {
            _pauseTransIn = new EZTransition("PauseTransIn");
            AnimParams aParams = _pauseTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
            aParams.Copy(EZAnimationTools.scaleInQuarter);
            aParams = _pauseTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
            aParams.Copy(EZAnimationTools.fadeSpriteToWhite);
            aParams = _pauseTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
            aParams.Copy(EZAnimationTools.fadeTextToWhite);

            _pauseTransIn.MainSubject = gameObject;
            CommonFunctions.AssignSubObjectsToTransition(ref _pauseTransIn, gameObject);
            // Button labels are taken out of the panel fade so _pauseTransInBtns can fade them on
            // their own, with black as color2.
            _pauseTransIn.RemoveSubSubject(btnMenu.spriteText.gameObject);
            _pauseTransIn.RemoveSubSubject(btnContinue.spriteText.gameObject);
            _pauseTransIn.RemoveSubSubject(btnRestart.spriteText.gameObject);
        }

        if (_pauseTransInBtns == null)
        {
            _pauseTransInBtns = new EZTransition("PauseTransInBtns");
            AnimParams aParams = _pauseTransInBtns.AddElement(EZAnimation.ANIM_TYPE.FadeText);
            aParams.Copy(EZAnimationTools.fadeTextToWhite);
            aParams.color2 = Color.black;

            _pauseTransInBtns.MainSubject = btnMenu.gameObject;
            _pauseTransInBtns.AddSubSubject(btnMenu.spriteText.gameObject);
            _pauseTransInBtns.AddSubSubject(btnContinue.spriteText.gameObject);
            _pauseTransInBtns.AddSubSubject(btnRestart.spriteText.gameObject);
        }

        if (_pauseTransOut == null)
        {
            _pauseTransOut = new EZTransition("PauseTransOut");
            AnimParams aParams = _pauseTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
            aParams.Copy(EZAnimationTools.scaleOutQuarter);
            // All three out elements share ExponentialOut easing and a 0.5 second duration.
            aParams.easing = EZAnimation.EASING_TYPE.ExponentialOut;
            aParams.duration = 0.5f;
            aParams = _pauseTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
            aParams.Copy(EZAnimationTools.fadeTextToClear);
            aParams.easing = EZAnimation.EASING_TYPE.ExponentialOut;
            aParams.duration = 0.5f;
            aParams = _pauseTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
            aParams.Copy(EZAnimationTools.fadeSpriteToClear);
            aParams.easing = EZAnimation.EASING_TYPE.ExponentialOut;
            aParams.duration = 0.5f;

            _pauseTransOut.MainSubject = gameObject;
            CommonFunctions.AssignSubObjectsToTransition(ref _pauseTransOut, gameObject);
        }

        // A leftover out transition is stopped and OnDeactivateEnd detached, so it cannot load a
        // scene or deactivate the overlay afterwards; OnEndComplete is not detached here.
        if (_pauseTransOut.IsRunningAtAll())
        {
            _pauseTransOut.RemoveTransitionEndDelegate(OnDeactivateEnd);
            _pauseTransOut.StopSafe();
        }
    }

}
