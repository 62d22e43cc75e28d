/*
 * Runs the achievements screen: it blocks input, builds enter and exit EZTransitions for the
 * background, title, back button and scrolling list, fills the list from AchievementManager, and
 * returns to the main menu on back. Start prepares everything and parks the back button
 * off-screen. LateUpdate waits a frame and then starts the enter transitions and the first list
 * build, and input is released only when the back button's enter transition ends. The list is
 * rebuilt whenever online achievements finish downloading. Escape, Backspace or the menu button
 * run the exit transitions, and the end of the background's exit loads MainMenu asynchronously.
 */
using UnityEngine;
using System.Collections.Generic;

public class Achievements : MonoBehaviour {
    public SimpleSprite background;
    public GameObject title;
    public SpriteText TitleLabel;
    public UIButton backButton;
    public GUICamera guiCamera;
    
    public UIManager uiMan;
    public UIScrollList list;
    public UISlider slider;
    
    public AchievementIcon icon;

    public SpriteText pointsText;
    
    private EZTransition _bgTransIn;
    private EZTransition _titleTransIn;
    private EZTransition _backBtnTransIn;
    private EZTransition _listTransIn;
    private EZTransition _listMoveTransIn;
    
    private EZTransition _bgTransOut;
    private EZTransition _titleTransOut;
    private EZTransition _backBtnTransOut;
    private EZTransition _listTransOut;
    
    private AudioSource _moveBackSound;
    /// <summary>
    /// Counts up from -2 in LateUpdate so that the enter transitions start on the second
    /// LateUpdate, not the first.
    /// </summary>
    private int _updateCount = -2;
    
    void Start() {
        // Input stays blocked until OnStartTransitionEnd clears it, so no click lands while the
        // screen is animating in.
        UIManager.instance.blockInput = true;
        Loading.DeactivateInstance();
        
        // Points are recalculated before any list build reads userPoints for the earned label.
        AchievementManager.Instance.RecalculateUserPoints();
        // Subscribed before the download starts so that a completed download rebuilds the list;
        // OnDisable removes the subscription again.
        AchievementManager.OnAchievementsDownloadedOnlineEvt += OnAchievementsDownloaded;
        AchievementManager.Instance.DownloadFromOnline();
        
        TitleLabel.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        TitleLabel.Text = LangUtil.phrases[(int)Phrases.ACH_TITLE];
        backButton.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        backButton.Text = LangUtil.phrases[(int)Phrases.BACK];

        _listTransIn = new EZTransition("ListTransIn");
        AnimParams animParams = _listTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
        animParams.duration = 0.7f;
        animParams.delay    = 0.3f;
        animParams.mode     = EZAnimation.ANIM_MODE.FromTo;
        animParams.vec      = new Vector3(0.3f, 0.3f, 0.3f);
        animParams.vec2     = new Vector3(1, 1, 1);
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialOut;
        _listTransIn.MainSubject = list.gameObject;
        
        // Only text and sprite children that exist at this moment become sub-subjects; items added
        // to the list later are not animated by this transition.
        Object[] sTexts = list.GetComponentsInChildren(typeof(SpriteText));
        for (int i = 0; i < sTexts.Length; i++) {
            _listTransIn.AddSubSubject(((SpriteText)sTexts[i]).gameObject);
        }
        Object[] uvSprites = list.GetComponentsInChildren(typeof(UVSprite));
        for (int i = 0; i < uvSprites.Length; i++) {
            _listTransIn.AddSubSubject(((UVSprite)uvSprites[i]).gameObject);
        }
        
        // This translation is to position our event area
        // from the start of the animation
        _listMoveTransIn = new EZTransition("listMoveTransIn");
        animParams = _listMoveTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
        animParams.duration = 0.1f;
        animParams.delay    = 0.2f;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialOut;
        // Moves the list in z as well as y, starting after 0.2 s; it finishes at 0.3 s, just as
        // the list's scale-in begins after its own 0.3 s delay.
        animParams.vec      = new Vector3(0, -33.40867f, -100.0f);
        _listMoveTransIn.MainSubject = list.gameObject;
        
        _bgTransIn = new EZTransition("BgTransIn");
        animParams = _bgTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
        animParams.duration = 1.0f;
        animParams.mode     = EZAnimation.ANIM_MODE.FromTo;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialOut;
        // Fades the background from transparent black to opaque white while the Scale element
        // grows it from 0.3 to full size, both over one second.
        animParams.color    = new Color(0,0,0,0);
        animParams.color2   = new Color(1,1,1,1);
        
        animParams          = _bgTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
        animParams.duration = 1.0f;
        animParams.mode     = EZAnimation.ANIM_MODE.FromTo;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialOut;
        animParams.vec      = new Vector3(0.3f, 0.3f, 0.3f);
        animParams.vec2     = new Vector3(1, 1, 1);
        _bgTransIn.MainSubject = background.gameObject;
        
        _titleTransIn = new EZTransition("TitleTransIn");
        animParams = _titleTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
        animParams.duration = 1.0f;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialOut;
        // Slides the title to y 475 from wherever the scene placed it.
        animParams.vec      = new Vector3(0, 475, 90);
        _titleTransIn.MainSubject = title;
        
        _backBtnTransIn = new EZTransition("BackBtnTransIn");
        animParams = _backBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
        animParams.duration = 1.0f;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialOut;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        // Lands the button 180 units right of the camera's left edge and 100 up from its bottom;
        // with a 1024×768 camera that is (-332, -284), rising from the (-332, -584) set by
        // PositionElements.
        animParams.vec      = new Vector3((-guiCamera.CamWidth/2) + 180, (-guiCamera.CamHeight/2) + 100, 0);
        _backBtnTransIn.MainSubject = backButton.gameObject;

        // Fades the background out and shrinks it to zero; its end handler, attached in
        // StartExitTransitions, is what leaves the scene.
        _bgTransOut = new EZTransition("BgTransOut");
        animParams = _bgTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
        animParams.duration = 1.0f;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialIn;
        animParams.color    = new Color(0, 0, 0, 0);
        _bgTransOut.MainSubject = background.gameObject;
        
        animParams = _bgTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
        animParams.duration = 1.0f;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialIn;
        animParams.vec      = new Vector3(0, 0, 0);
        
        _titleTransOut = new EZTransition("TitleTransOut");
        animParams = _titleTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
        animParams.duration  = 1.0f;
        animParams.mode      = EZAnimation.ANIM_MODE.To;
        animParams.easing    = EZAnimation.EASING_TYPE.ExponentialIn;
        // Pushes the title up to y 1000, off the top of the screen.
        animParams.vec       = new Vector3(0, 1000, 90);
        _titleTransOut.MainSubject = title;
        
        _backBtnTransOut = new EZTransition("BackBtnTransOut");
        animParams = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
        animParams.duration = 1.0f;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialIn;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        // Returns the button to the off-screen spot used by PositionElements, with a punch-scale
        // pop added on the way.
        animParams.vec      = new Vector3((-guiCamera.CamWidth/2) + 180, (-guiCamera.CamHeight/2) - 200, 0);
        
        animParams = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
        animParams.duration = 1.0f;
        animParams.vec      = new Vector3(0.5f,0.5f,0.5f);
        _backBtnTransOut.MainSubject = backButton.gameObject;
        
        _listTransOut = new EZTransition("ListTransOut");
        animParams = _listTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
        animParams.duration = 0.7f;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialIn;
        animParams.vec      = new Vector3(0, 0, 0);
        
        animParams = _listTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
        animParams.duration = 0.7f;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialIn;
        animParams.color    = new Color(0, 0, 0, 0);
        animParams = _listTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
        animParams.duration = 0.7f;
        animParams.mode     = EZAnimation.ANIM_MODE.To;
        animParams.color    = new Color(0,0,0,0);
        animParams.easing   = EZAnimation.EASING_TYPE.ExponentialIn;
        _listTransOut.MainSubject = list.gameObject;
        
        // The exit transition gets the same set of list children as the enter transition, gathered
        // again at this point in Start.
        sTexts = list.GetComponentsInChildren(typeof(SpriteText));
        for (int i = 0; i < sTexts.Length; i++) {
            _listTransOut.AddSubSubject(((SpriteText)sTexts[i]).gameObject);
        }
        uvSprites = list.GetComponentsInChildren(typeof(UVSprite));
        for (int i = 0; i < uvSprites.Length; i++) {
            _listTransOut.AddSubSubject(((UVSprite)uvSprites[i]).gameObject);
        }
        
        // Puts the back button 200 units below the camera's bottom edge so that its enter
        // transition can slide it up into view.
        PositionElements();
    }

    void LateUpdate() {
    	// Trace: -2 becomes -1 and nothing happens, -1 becomes 0 and the transitions start, 0
    	// becomes 1, and after that the check fails for good.
    	if (_updateCount <= 0) {
    		_updateCount++;
    		if (_updateCount == 0) {
    			StartTransitions();
    		}
    	}
    }
    
    private void PositionElements() {
        
        // Back button
        backButton.transform.position = new Vector3((-guiCamera.CamWidth/2) + 180, (-guiCamera.CamHeight/2) - 200, 0);
        
    }
    
    private void StartTransitions() {
        _bgTransIn.Start();
        _titleTransIn.Start();
        _backBtnTransIn.Start();
        // Only the back button's transition end releases input; the other enter transitions run
        // without a handler.
        _backBtnTransIn.AddTransitionEndDelegate(OnStartTransitionEnd);
        _listTransIn.Start();
        _listMoveTransIn.Start();
        
        // The first list build runs alongside the animations, whether or not the online download
        // has finished.
        BuildAchievementsList();
    }
    
    private void OnStartTransitionEnd(EZTransition trans) {
        // Removing the delegate makes the input release happen once for this transition.
        trans.RemoveTransitionEndDelegate(OnStartTransitionEnd);
       	// back button seems to have trouble responding early on click events...so wait till it's in position
        UIManager.instance.blockInput = false;
    }
    
    private void StartExitTransitions() {
        
        // Blocks further back presses so the exit sequence is not started a second time.
        uiMan.blockInput = true;
        
        // The delegate is attached before Start so that the end of the background's one-second
        // exit triggers the scene switch.
        _bgTransOut.AddTransitionEndDelegate(OnExitTransitionEnd);
        _bgTransOut.Start();
        _titleTransOut.Start();
        _backBtnTransOut.Start();
        _listTransOut.Start();
    }
    
    private void OnExitTransitionEnd(EZTransition trans) {
        trans.RemoveTransitionEndDelegate(OnExitTransitionEnd);
        
        // Shows the loading overlay that Start turned off, then loads MainMenu asynchronously.
        Loading.ActivateInstance();
        Application.LoadLevelAsync("MainMenu");
    }
    
    
    
    /// <summary>
    /// Raised by AchievementManager when online data arrives; rows are rebuilt in place from the
    /// fresh list.
    /// </summary>
    private void OnAchievementsDownloaded() {
        BuildAchievementsList();
    }
    
    /// <summary>
    /// Row i reuses the list's existing item i and instantiates the icon prefab only for indices
    /// past the end; with 3 rows and 5 achievements, rows 0 to 2 are refreshed and two are added.
    /// </summary>
    private void BuildAchievementsList() {
        List<IAchievement> achievements = AchievementManager.Instance.achievementList;
        for (int i = 0; i < achievements.Count; i++) {
            AchievementIcon ai;
            // need to create a new object
            if (i >= list.Count) {
                ai = (AchievementIcon)Instantiate(icon);
                list.AddItem(ai.listItemContainer);
            }
            else {
                ai = list.GetItem(i).gameObject.GetComponent<AchievementIcon>();
            }
            ai.SetData(achievements[i]);
        }
        
        // The phrase carries the placeholders 1P, 2P and 3P for earned count, total count and
        // points; "1P/2P, 3P pts" with 4 of 10 earned and 120 points becomes "4/10, 120 pts".
        string label = LangUtil.phrases[(int)Phrases.ACH_EARNED];
        label = label.Replace("1P", AchievementManager.Instance.earnedCount.ToString());
        label = label.Replace("2P", AchievementManager.Instance.achievementList.Count.ToString());
        label = label.Replace("3P", AchievementManager.Instance.userPoints.ToString());
        pointsText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        pointsText.Text = label;
        
        // Runs on every list build, including each rebuild after a download.
        BonusLevels.UnlockBonus3();
    }
    
    void Update () {
	    // The sound plays first, but it and the exit both check uiMan.blockInput, so neither
	    // happens while input is blocked.
	    if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace)) {
            PlayMoveBackSound();
            OnEscPressed();
        }
    }
    
    /// <summary>
    /// Once an exit starts, blockInput is true, so later clicks and key presses are ignored.
    /// </summary>
    private void OnMenuBtnClick() {
        if (!uiMan.blockInput) {
            StartExitTransitions();
        }
    }
    
    private void OnEscPressed() {
        if (!uiMan.blockInput) {
            StartExitTransitions();
        }
    }

    private void OnDisable()
    {
        // The event is static, so without this the manager would keep calling into this component
        // after its scene is unloaded.
        AchievementManager.OnAchievementsDownloadedOnlineEvt -= OnAchievementsDownloaded;
    }

    private void PlayMoveBackSound() {
        if (!uiMan.blockInput) {
            // The AudioSource is looked up by scene path on first use and then cached.
            if (_moveBackSound == null) {
                _moveBackSound = GameObject.Find("AudioSources/MoveBack").GetComponent<AudioSource>();
            }
            _moveBackSound.Play();
        }
    }
}
