/*
 * Runs the per-level leaderboard screen. Start builds the enter and exit transitions, localizes
 * the labels and gets the board for the current level. The second LateUpdate plays the entry
 * animation and, when online, initializes the board. The ready event chooses which page-type tabs
 * appear; each UpdateLeaderboard call then shows a loading state until the loaded event fills a
 * pooled list of LeaderboardScore rows. Tabs and the prev/next buttons change currPageType and
 * _pageIndex before asking again, and isLoading ignores those inputs while a request is pending.
 * Leaving plays the exit transitions, then loads the level-selection scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml.XPath;

/// <summary>
///     Class to display a scoreboard in the game to show rankings
/// </summary>
public class Leaderboard : MonoBehaviour
{
    public LeaderboardScore     scorePrefab;
    public SpriteText           statusText;
    public UIScrollList         leaderboardList;
    public SimpleSprite         background;
    public GameObject           title;
    public SpriteText           sceneLabel;
    /// <summary>
    /// Page type that the next request asks for and that UpdateTabs highlights. OnLeaderboardReady
    /// resets it to USER or ALL_TIME, depending on whether the board returns a user score.
    /// </summary>
    public ILeaderboard.PageType                 currPageType = ILeaderboard.PageType.ALL_TIME;
    /// <summary>
    /// Pool of row instances reused across pages. UpdateList only appends to it when a page has
    /// more rows than any earlier page, so it never shrinks.
    /// </summary>
    private List<LeaderboardScore>  _scores;
    private List<ScoreMetaData>     _scoreData;
    private ScoreMetaData           _userScore;
    public ILeaderboard             board;
    /// <summary>
    /// Tabs that apply to this board, in display order. They are filled in OnLeaderboardReady, and
    /// their index sets their x position (index times 300).
    /// </summary>
    public List<UIPanelTab>         tabs = new List<UIPanelTab>();
    public UIPanelTab               tabAll;
    public UIPanelTab               tabDaily;
    public UIPanelTab               tabWeekly;
    public UIPanelTab               tabFriends;
    public UIPanelTab               tabUser;
    public bool                     viewFriendsOnly;
    /// <summary>
    /// Page number, starting at 1; the previous button appears only while it is above 1. After each
    /// load it is overwritten with board.page, so paging follows the page the board actually
    /// returned.
    /// </summary>
    private int                     _pageIndex = 1;
    /// <summary>
    /// Starts true, so tab changes and prev/next clicks are ignored until the first load completes.
    /// </summary>
    public bool                     isLoading = true;
    public UIManager                uiMan;
    public GUICamera                guiCam;
    public UIButton                 prevButton, nextButton, backButton;
    public SpriteText               levelTitle;
    public SpriteText               leaderboardLabel;
    private EZTransition            _bgTransIn;
    private EZTransition            _titleTransIn;
    private EZTransition            _backBtnTransIn;
    private EZTransition            _bgTransOut;
    private EZTransition            _titleTransOut;
    private EZTransition            _backBtnTransOut;
    /// <summary>
    /// Counts up in LateUpdate from -2, so StartTransitions runs on the second LateUpdate (-2 to
    /// -1, then -1 to 0). The counter then stays at 1 and the check is skipped from then on.
    /// </summary>
    private int                     _updateCount = -2;

    ///<summary>
    ///    Called when gameObject is created
    /// </summary>
    private void Start() 
    {
        Loading.DeactivateInstance();

        LevelData lvl = GlobalSettings.Instance.GetCurrentLevel();

        // get leaderboard
        ISocialMedia.OnLeaderboardReadyEvt += OnLeaderboardReady;
        // The status text, the level title, each tab, the paging buttons, the header and the back
        // button all get the current language's font and material before their phrases are
        // assigned.
        statusText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        statusText.Text = LangUtil.phrases[(int)Phrases.LOADING];
        prevButton.gameObject.SetActiveRecursively(false);
        nextButton.gameObject.SetActiveRecursively(false);
        levelTitle.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        levelTitle.Text = lvl.levelName;

        // The background enters by fading from transparent to opaque while scaling from 0.75 to
        // full size over one second.
        _bgTransIn = new EZTransition("BgTransIn");
        AnimParams ap = _bgTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
        ap.duration = 1.0f;
        ap.mode = EZAnimation.ANIM_MODE.FromTo;
        ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
        ap.color = new Color(0, 0, 0, 0);
        ap.color2 = new Color(1, 1, 1, 1);

        ap = _bgTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
        ap.duration = 1.0f;
        ap.mode = EZAnimation.ANIM_MODE.FromTo;
        ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
        ap.vec = new Vector3(0.75f, 0.75f, 0.75f);
        ap.vec2 = new Vector3(1f, 1f, 1f);
        _bgTransIn.MainSubject = background.gameObject;

        _titleTransIn = new EZTransition("TitleTransIn");
        ap = _titleTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
        ap.duration = 1.0f;
        ap.mode = EZAnimation.ANIM_MODE.To;
        ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
        // The title moves to a fixed point near the top; the exit transition later sends it
        // further up to y 1000.
        ap.vec = new Vector3(0, 475, 90);
        _titleTransIn.MainSubject = title;

        _backBtnTransIn = new EZTransition("BackBtnTransIn");
        ap = _backBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
        ap.duration = 1.0f;
        ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
        ap.mode = EZAnimation.ANIM_MODE.To;
        // Target sits 180 units right of the camera's left edge and 100 above its bottom edge, so
        // it adapts to the GUI camera size.
        ap.vec = new Vector3(-guiCam.CamWidth / 2f + 180, -guiCam.CamHeight / 2f + 100, 0);
        _backBtnTransIn.MainSubject = backButton.gameObject;

        // The exit transitions reverse the entry ones with ExponentialIn easing: the background
        // fades to transparent and shrinks back to 0.75 scale.
        _bgTransOut = new EZTransition("BgTransOut");
        ap = _bgTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
        ap.duration = 1.0f;
        ap.mode = EZAnimation.ANIM_MODE.To;
        ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
        ap.color = new Color(0, 0, 0, 0);
        _bgTransOut.MainSubject = background.gameObject;

        ap = _bgTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
        ap.duration = 1.0f;
        ap.mode = EZAnimation.ANIM_MODE.To;
        ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
        ap.vec = new Vector3(0.75f, 0.75f, 0.75f);

        _titleTransOut = new EZTransition("TitleTransOut");
        ap = _titleTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
        ap.duration = 1.0f;
        ap.mode = EZAnimation.ANIM_MODE.To;
        ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
        ap.vec = new Vector3(0, 1000, 90);
        _titleTransOut.MainSubject = title;

        _backBtnTransOut = new EZTransition("BackBtnTransOut");
        ap = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
        ap.duration = 1.0f;
        ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
        ap.mode = EZAnimation.ANIM_MODE.To;
        // Sends the back button 200 units below the bottom edge, the same spot PositionElements
        // puts it at before the entry animation. A PunchScale element is added on top.
        ap.vec = new Vector3(-guiCam.CamWidth / 2f + 180, -guiCam.CamHeight / 2f -200, 0);

        ap = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
        ap.duration = 1.0f;
        ap.vec = new Vector3(0.5f, 0.5f, 0.5f);

        _backBtnTransOut.MainSubject = backButton.gameObject;

        // The board is chosen by the current level's id. Its Initialize call is deferred to
        // StartTransitions.
        board = SocialMedia.Instance.GetLeaderboard(lvl.id);

        // Create the list of scores
        _scores = new List<LeaderboardScore>();

        // Each tab and paging button is briefly activated to set its font and localized label,
        // then hidden again. Tabs stay hidden until OnLeaderboardReady chooses which ones apply,
        // and the paging buttons until UpdateList shows them.
        tabAll.gameObject.SetActiveRecursively(true);
        tabAll.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        tabAll.Text = LangUtil.phrases[(int)Phrases.LB_ALLTIME];
        tabAll.gameObject.SetActiveRecursively(false);

        tabDaily.gameObject.SetActiveRecursively(true);
        tabDaily.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        tabDaily.Text = LangUtil.phrases[(int)Phrases.LB_DAILY];
        tabDaily.gameObject.SetActiveRecursively(false);

        tabFriends.gameObject.SetActiveRecursively(true);
        tabFriends.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        tabFriends.Text = LangUtil.phrases[(int)Phrases.LB_FRIENDS];
        tabFriends.gameObject.SetActiveRecursively(false);

        tabUser.gameObject.SetActiveRecursively(true);
        tabUser.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        tabUser.Text = LangUtil.phrases[(int)Phrases.LB_USER];
        tabUser.gameObject.SetActiveRecursively(false);

        tabWeekly.gameObject.SetActiveRecursively(true);
        tabWeekly.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        tabWeekly.Text = LangUtil.phrases[(int)Phrases.LB_WEEKLY];
        tabWeekly.gameObject.SetActiveRecursively(false);

        prevButton.gameObject.SetActiveRecursively(true);
        prevButton.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        prevButton.Text = LangUtil.phrases[(int)Phrases.LB_PREVIOUS];
        prevButton.gameObject.SetActiveRecursively(false);

        nextButton.gameObject.SetActiveRecursively(true);
        nextButton.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        nextButton.Text = LangUtil.phrases[(int)Phrases.LB_NEXT];
        nextButton.gameObject.SetActiveRecursively(false);

        leaderboardLabel.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        leaderboardLabel.Text = LangUtil.phrases[(int)Phrases.LEADERBOARD];
        backButton.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        backButton.Text = LangUtil.phrases[(int)Phrases.BACK];

        // Puts the back button off-screen so that _backBtnTransIn can slide it into view.
        PositionElements();
    }

    void PositionElements()
    {
        // Same camera-relative x as the entry target, but 200 units below the bottom edge of the
        // view.
        backButton.transform.position = new Vector3(-guiCam.CamWidth / 2f + 180, -guiCam.CamHeight / 2f - 200, 0);
    }

    private void LateUpdate()
    {
        // Only runs while the counter has not passed 0; see _updateCount.
        if (_updateCount <= 0)
        {
            _updateCount++;
            if (_updateCount == 0)
                StartTransitions();
        }
    }
    void StartTransitions()
    {
        _bgTransIn.Start();
        _titleTransIn.Start();
        _backBtnTransIn.Start();

        // When offline, the status text switches to the offline phrase and board.Initialize is not
        // called, so the loading and tab flow is not started from here.
        if (!SocialMedia.Instance.isNetworkConnected())
        {
            statusText.Text = LangUtil.phrases[(int)Phrases.LB_OFFLINE];
        }
        else
        { 
            board.Initialize();
        }
    }

    void StartExitTransitions()
    {
        // Blocking input makes OnReturnBtnClick, OnEscPressed and PlayMoveBackSound do nothing, so
        // the exit sequence cannot be started twice.
        uiMan.blockInput = true;

        statusText.gameObject.SetActiveRecursively(false);
        prevButton.gameObject.SetActiveRecursively(false);
        nextButton.gameObject.SetActiveRecursively(false);

        // Unsubscribing here stops a late ready or loaded event from reshowing the tabs or list
        // during the exit animation. OnDestroy removes the handlers again, which has no effect
        // once they are gone.
        ISocialMedia.OnLeaderboardLoadedEvt -= OnLeadersLoaded;
        ISocialMedia.OnLeaderboardReadyEvt -= OnLeaderboardReady;

        foreach (UIPanelTab tab in tabs)
            tab.gameObject.SetActiveRecursively(false);

        leaderboardList.gameObject.SetActiveRecursively(false);

        // Only the back-button exit transition carries the end delegate. The scene change waits
        // for that transition, which uses the same one-second duration as the other two.
        _backBtnTransOut.AddTransitionEndDelegate(OnExitTransitionEnd);
        _bgTransOut.Start();
        _titleTransOut.Start();
        _backBtnTransOut.Start();
    }

    void OnExitTransitionEnd(EZTransition trans)
    {
        // The delegate is removed before the scene load, so the handler does not run again for
        // this transition.
        trans.RemoveTransitionEndDelegate(OnExitTransitionEnd);
        Loading.ActivateInstance();
        Application.LoadLevelAsync("LevelSelection");
    }
    /// <summary>
    /// Called when leaderboard has been set up
    /// </summary>
    void OnLeaderboardReady()
    {
        // A user score makes the user-centred page the first one shown; otherwise the first
        // request is for all-time rankings.
        _userScore = board.GetUserScore();
        if (_userScore != null)
        {
            currPageType = ILeaderboard.PageType.USER;
        }
        else
        {
            currPageType = ILeaderboard.PageType.ALL_TIME;
        }

        // Each tab stores its page type in Data, which OnPanelTabChange casts back to set
        // currPageType.
        tabAll.Data = ILeaderboard.PageType.ALL_TIME;
        tabWeekly.Data = ILeaderboard.PageType.WEEK;
        tabDaily.Data = ILeaderboard.PageType.DAY;
        tabFriends.Data = ILeaderboard.PageType.FRIENDS;
        tabUser.Data = ILeaderboard.PageType.USER;

        // The all-time tab is always added, so tabs[0] below exists. Daily and weekly tabs need
        // time support; the friends tab needs friends support and a logged-in user.
        tabs.Add(tabAll);
            if (board.capabilities.supportsTime)
            {
                tabs.Add(tabDaily);
                tabs.Add(tabWeekly);
            }
            if (board.capabilities.supportsFriends && SocialMedia.Instance.IsUserLoggedIn())
            {
                tabs.Add(tabFriends);
            }
        // The user tab depends on board.userScore, while the default page above depends on
        // GetUserScore().
        if (board.userScore != null)
            tabs.Add(tabUser);

        for (int i = 0; i < tabs.Count; i++)
        {
            tabs[i].gameObject.SetActiveRecursively(true);
            tabs[i].gameObject.transform.localPosition = new Vector3(i * 300, 0, 0);
        }
        // Shifts the tab parent left by half the row width plus 128, relative to its current
        // position. For example, 3 tabs span 0..600, and the parent moves by -900/2 + 128 = -322.
        tabs[0].gameObject.transform.parent.Translate((tabs.Count * -300) / 2f + 128, 0, 0);

        // _loadingEvent records this subscription so that OnDestroy only removes the loaded
        // handler if it was added.
        ISocialMedia.OnLeaderboardLoadedEvt += OnLeadersLoaded;
        _loadingEvent = true;
        UpdateLeaderboard();
    }

    /// <summary>
    ///     Update method called once per frame
    /// </summary>
    private void Update() 
    {
        // exit key
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
        {
            // The sound plays first, while blockInput is still false; StartExitTransitions then
            // sets it.
            PlayMoveBackSound();
            OnEscPressed();
        }
    }

    private bool _loadingEvent;
    private AudioSource _moveBackSound;
    /// <summary>
    ///     Update the current leaderboard scores
    /// </summary>
    public void UpdateLeaderboard()
    {
        // Hides the paging buttons, the list and any old rows, and shows the loading phrase while
        // the request for currPageType and _pageIndex is pending. OnLeadersLoaded restores the
        // view when the board signals completion.
        UpdateTabs();

        prevButton.gameObject.SetActiveRecursively(false);
        nextButton.gameObject.SetActiveRecursively(false);

        statusText.gameObject.SetActiveRecursively(true);
        leaderboardList.gameObject.SetActiveRecursively(false);
        
        statusText.Text = LangUtil.phrases[(int)Phrases.LOADING];

        isLoading = true;

        board.UpdateLeaderboard(currPageType, _pageIndex);
    }

    /// <summary>
    /// Triggers when leaderboard scores are loaded
    /// </summary>
    public void OnLeadersLoaded()
    {
        // board.RebuildScores runs before allScores is read, so _scoreData holds the freshly
        // loaded page.
        statusText.Text = string.Empty;
        isLoading = false;
        board.RebuildScores();
        _scoreData = board.allScores;

        _pageIndex = board.page;

        string lbType = string.Empty;
        // The USER page has no label of its own and is labelled as all-time. If no branch matches,
        // lbType stays empty.
        if (currPageType == ILeaderboard.PageType.ALL_TIME)
            lbType = LangUtil.phrases[(int)Phrases.LB_ALLTIME];
        else if (currPageType == ILeaderboard.PageType.DAY)
            lbType = LangUtil.phrases[(int)Phrases.LB_DAILY];
        else if (currPageType == ILeaderboard.PageType.WEEK)
            lbType = LangUtil.phrases[(int)Phrases.LB_WEEKLY];
        else if (currPageType == ILeaderboard.PageType.USER)
            lbType = LangUtil.phrases[(int)Phrases.LB_ALLTIME];
        else if (currPageType == ILeaderboard.PageType.FRIENDS)
            lbType = LangUtil.phrases[(int)Phrases.LB_FRIENDS];

        // Only English gets the full header, for example leaderboard phrase, then (all-time
        // phrase, page phrase: 3). Other languages show just the page phrase and number.
        if (LangUtil.currentLang == "en")
            leaderboardLabel.Text = LangUtil.phrases[(int)Phrases.LEADERBOARD] + " (" + lbType + " " + LangUtil.phrases[(int)Phrases.LB_PAGE] + ": " + _pageIndex + ")";
        else
            leaderboardLabel.Text = LangUtil.phrases[(int)Phrases.LB_PAGE] + ": "  + _pageIndex;

        // Both the tab highlight and the row list are refreshed from the same currPageType and
        // _scoreData.
        UpdateTabs();
        UpdateList();
    }

    /// <summary>
    /// Updates the scores display
    /// </summary>
    public void UpdateList()
    {
        leaderboardList.gameObject.SetActiveRecursively(true);
        leaderboardList.ClearList(false);
        // An empty page shows the no-scores phrase and keeps only the previous button when not on
        // page 1. The next button stays hidden, so the user cannot page further past an empty
        // page.
        if (_scoreData.Count == 0)
        {
            statusText.gameObject.SetActiveRecursively(true);
            statusText.Text = LangUtil.phrases[(int)Phrases.LB_NOSCORES];
            if (_pageIndex > 1)
                prevButton.gameObject.SetActiveRecursively(true);
            return;
        }
        
        statusText.gameObject.SetActiveRecursively(false);

        if (_pageIndex > 1)
            prevButton.gameObject.SetActiveRecursively(true);

        int userIndex = -1;
        // add scores to the list
        for (int i = 0; i < _scoreData.Count; i++)
        {
            LeaderboardScore s;
            // Rows are taken from _scores by index and new ones are instantiated only when the
            // page is longer than the pool. SetData then fills each row from the matching score
            // data.
            if (_scores.Count <= i)
            {
                s = (LeaderboardScore)Instantiate(scorePrefab);
                _scores.Add(s);
            }
            else
            {
                s = _scores[i];
            }
            s.SetData(_scoreData[i]);
            // If several entries are marked as the user, the last one wins.
            if (_scoreData[i].isUser)
                userIndex = i;
            leaderboardList.AddItem(s.gameObject);
            
        }
        // A full page, PAGE_SIZE rows or more, is taken to mean more pages may follow, so the next
        // button is shown.
        if (_scoreData.Count >= ILeaderboard.PAGE_SIZE)
        {
            nextButton.gameObject.SetActiveRecursively(true);
        }

        // The scroll position is a fraction of the list. On the USER page it points to the user's
        // row, for example index 12 of 25 gives 0.48; every other case scrolls to the top.
        float t = 0;
        if (currPageType == ILeaderboard.PageType.USER && userIndex != -1)
            t = (float)userIndex / _scoreData.Count;

        leaderboardList.ScrollListTo(t);
    }

    public void UpdateTabs()
    {
        // State 1 is the unselected look and state 0 the selected look. Every listed tab is reset
        // first, then only the tab matching currPageType is set to 0.
        for (int i = 0; i < tabs.Count; i++)
        {
            tabs[i].SetState(1);
        }

        if (currPageType == ILeaderboard.PageType.ALL_TIME)
        {
            tabAll.SetState(0);
        }
        else if (currPageType == ILeaderboard.PageType.DAY)
        {
            tabDaily.SetState(0);
        }
        else if (currPageType == ILeaderboard.PageType.FRIENDS)
        {
            tabFriends.SetState(0);
        }
        else if (currPageType == ILeaderboard.PageType.USER)
        {
            tabUser.SetState(0);
        }
        else if (currPageType == ILeaderboard.PageType.WEEK)
        {
            tabWeekly.SetState(0);
        }
    }

    public void OnReturnBtnClick()
    {
        if (!uiMan.blockInput)
            StartExitTransitions();
    }

    public void OnEscPressed()
    {
        if (!uiMan.blockInput)
            StartExitTransitions();
    }

    public void OnPanelTabChange()
    {
        // Ignored while a request is pending. Otherwise the first tab whose Value is true supplies
        // the new page type, and paging restarts at page 1.
        if (isLoading)
            return;
        for (int i = 0; i < tabs.Count; i++)
        {
            if (tabs[i].Value)
            {
                currPageType = (ILeaderboard.PageType)tabs[i].Data;
                break;
            }
        }
        _pageIndex = 1;
        UpdateLeaderboard();
    }

    public void OnPrevBtnClick()
    {
        if (isLoading)
            return;
        // Paging away from the USER page continues in all-time rankings from the page the board
        // last reported. For example, after a user view returned page 4, next asks for ALL_TIME
        // page 5. UpdateLeaderboard then reapplies tab states through UpdateTabs.
        if (currPageType == ILeaderboard.PageType.USER)
        {
            currPageType = ILeaderboard.PageType.ALL_TIME;
            tabUser.SetState(0);
            tabAll.SetState(1);
            tabUser.Value = false;
            tabAll.Value = true;
        }
        _pageIndex--;
        UpdateLeaderboard();
    }

    public void OnNextBtnClick()
    {
        if (isLoading)
            return;
        // Same USER to ALL_TIME switch as in OnPrevBtnClick, before the page number is increased.
        if (currPageType == ILeaderboard.PageType.USER)
        {
            currPageType = ILeaderboard.PageType.ALL_TIME;
            tabUser.SetState(0);
            tabAll.SetState(1);
            tabUser.Value = false;
            tabAll.Value = true;
        }
        _pageIndex++;
        UpdateLeaderboard();
    }

    private void OnDestroy()
    {
        // Removes handlers from the static events so they do not keep calling this destroyed
        // screen. The board's Destroy is then called.
        ISocialMedia.OnLeaderboardReadyEvt -= OnLeaderboardReady;
        if (_loadingEvent)
            ISocialMedia.OnLeaderboardLoadedEvt -= OnLeadersLoaded;
        board.Destroy();
    }

    private void PlayMoveBackSound()
    {
        if (!uiMan.blockInput)
        {
            // The MoveBack audio source is found by path on first use and cached for later
            // presses.
            if (_moveBackSound == null)
                _moveBackSound = GameObject.Find("AudioSources/MoveBack").GetComponent<AudioSource>();
            _moveBackSound.Play();
        }
    }
}
