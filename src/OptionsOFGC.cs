/*
 * Runs an options screen with radio choices of no platform, OpenFeint or Game Center, and panels
 * that show login status. Start builds a punch-scale effect, then syncs the radios and panels to
 * SocialMedia's current platform type. OnEnable later redraws the panels. Picking a platform
 * either sets it at once or starts a login. OpenFeint logins are polled in Update on a timer,
 * while Game Center reports back through subscribed events. SetPlatform is the shared end point:
 * it stores the type, hides the loading overlay, and redraws panels and radios. The fields
 * _waitingLogin, _waitingTimer and _showStatus carry these steps across frames.
 */
using UnityEngine;
using System.Xml.Serialization;

public class OptionsOFGC : MonoBehaviour
{
    private EZTransition _selectTrans;
    public SpriteText titleText;

    // options
    public UIRadioBtn optionNone;
    public UIRadioBtn optionOF;
    public UIRadioBtn optionGC;

    // OF and GC panels
    public GameObject panelNone;
    public GameObject panelOF;
    public GameObject panelGC;

    public SpriteText description;
    public SpriteText ofStatusText;
    public SpriteText loginStatus;
    public UIButton ofDashboardBtn;
    public UIButton ofSyncBtn;
    public SpriteText gcStatusText;

    /// <summary>
    /// This is the platform whose login is pending; Update polls only for OpenFeint.
    /// </summary>
    private SocialMedia.PlatformType _waitingPlatform;
    private bool _waitingLogin;
    /// <summary>
    /// Both the login poll and the dashboard refresh count down this one timer, so while both run
    /// it drops twice per frame.
    /// </summary>
    private float _waitingTimer;
    private bool _waitingRefresh;

    /// <summary>
    /// This lets OnEnable skip the call that comes before Start.
    /// </summary>
    private bool _isStarted;
    /// <summary>
    /// This decides whether UpdatePanels shows loginStatus.
    /// </summary>
    private bool _showStatus;

    private bool _isSyncingData;

    /// <summary>
    /// This holds the OpenFeint user id taken when the dashboard opens, and stays empty until then.
    /// </summary>
    private string _ofUserId = System.String.Empty;

    // Use this for initialization
    private void Start()
    {
        // The effect is played on whichever radio was clicked.
        _selectTrans = new EZTransition("SelectTrans");
        AnimParams p = _selectTrans.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
        p.duration = 0.75f;
        p.vec = new Vector3(0.3f, 0.3f, 0.3f);

        InitializeOptions(SocialMedia.Instance.capabilities.platformType);
        UpdatePanels(SocialMedia.Instance.capabilities.platformType);

        loginStatus.Text = string.Empty;
        _isStarted = true;
        _showStatus = false;
    }

    private void OnEnable()
    {
        // Before Start has run, the radios and panels have not been set up yet.
        if (!_isStarted) { return; }
        Debug.Log("Enabling");
        UpdatePanels(SocialMedia.Instance.capabilities.platformType);
    }

    private void Update()
    {
        if (_waitingLogin && _waitingPlatform == SocialMedia.PlatformType.OPEN_FEINT)
        {
            _waitingTimer -= Time.deltaTime;

            // The poll waits at least one second and for any non-empty id. An id of "0" also ends
            // the wait and is handled by the checks below.
            if (_waitingTimer <= 0 && OpenFeint.localUserID.Length != 0)
            {
                Debug.Log("OpenFeint id: " + OpenFeint.localUserID);
                SetPlatform(SocialMedia.PlatformType.OPEN_FEINT);

                _waitingLogin = false;
                // An empty _ofUserId means the dashboard was never opened, so only a real id
                // counts as a login. Otherwise the id saved before the dashboard is compared with
                // the current one, and only a change between "0" and a real id raises a login or
                // logout.
                if (_ofUserId.Length == 0)
                {
                    if (OpenFeint.localUserID != "0")
                    {
                        SocialMedia.Instance.OnUserLoggedIn();
                    }
                }
                else if (_ofUserId != "0" && OpenFeint.localUserID == "0")
                {
                    SocialMedia.Instance.OnUserLoggedOut();
                }
                else if (_ofUserId == "0" && OpenFeint.localUserID != "0")
                {
                    SocialMedia.Instance.OnUserLoggedIn();
                }
            }
        }

        // After the dashboard opens, the panels are redrawn half a second later.
        if (_waitingRefresh)
        {
            _waitingTimer -= Time.deltaTime;

            if (_waitingTimer <= 0)
            {
                UpdatePanels(SocialMedia.Instance.capabilities.platformType);
                _waitingRefresh = false;
            }
        }

        // Syncing data?
        if (_isSyncingData && !UserData.Instance.isSyncingData)
        {
            // Once UserData reports that syncing has stopped, input is unblocked and the loading
            // overlay removed.
            _isSyncingData = false;

            UIManager.instance.blockInput = false;
            Loading.DeactivateInstance();
        }
    }

    public void UpdateLanguage()
    {
        CommonFunctions.LocalizeText(optionNone.spriteText, Phrases.OP_OFGC_NONE);
        CommonFunctions.LocalizeText(description, Phrases.OP_OFGC_DESC);
        CommonFunctions.LocalizeText(ofDashboardBtn.spriteText, Phrases.OP_SM_DASHBOARD);
        CommonFunctions.LocalizeText(ofSyncBtn.spriteText, Phrases.OP_SM_SYNC_DATA);
    }

    public void InitializeOptions(SocialMedia.PlatformType currPlatform)
    {
        // The three radios are put in one group on this object. All are cleared, then exactly one
        // is set: GAME_CENTER selects Game Center, OPEN_FEINT selects OpenFeint, and any other
        // type selects None.
        optionGC.SetGroup(gameObject);
        optionOF.SetGroup(gameObject);
        optionNone.SetGroup(gameObject);
        optionGC.Value = false;
        optionOF.Value = false;
        optionNone.Value = false;

        switch (currPlatform)
        {
            case SocialMedia.PlatformType.GAME_CENTER:
                optionGC.Value = true;
                break;
            case SocialMedia.PlatformType.OPEN_FEINT:
                optionOF.Value = true;
                break;
            default:
                optionNone.Value = true;
                break;
        }
    }

    public void UpdatePanels(SocialMedia.PlatformType currPlatform)
    {
        // Each control is activated recursively and then hidden or shown. OpenFeint controls
        // appear only for OPEN_FEINT and the Game Center text only for GAME_CENTER, while
        // loginStatus follows _showStatus. For NONE, neither panel text is refreshed.
        ofStatusText.gameObject.SetActiveRecursively(true);
        ofStatusText.Hide(currPlatform != SocialMedia.PlatformType.OPEN_FEINT);
        ofDashboardBtn.gameObject.SetActiveRecursively(true);
        ofDashboardBtn.Hide(currPlatform != SocialMedia.PlatformType.OPEN_FEINT);
        ofSyncBtn.gameObject.SetActiveRecursively(true);
        ofSyncBtn.Hide(currPlatform != SocialMedia.PlatformType.OPEN_FEINT);

        gcStatusText.gameObject.SetActiveRecursively(true);
        gcStatusText.Hide(currPlatform != SocialMedia.PlatformType.GAME_CENTER);

        loginStatus.gameObject.SetActiveRecursively(true);
        loginStatus.Hide(!_showStatus);

        if (currPlatform == SocialMedia.PlatformType.GAME_CENTER)
        {
            UpdateGCPanel();
        }
        else if (currPlatform == SocialMedia.PlatformType.OPEN_FEINT)
        {
            UpdateOFPanel();
        }
    }

    public void ShowLoading()
    {
        // The platform controls are hidden while the overlay shows the localized loading phrase;
        // SetPlatform removes it through HideLoading.
        ofStatusText.Hide(true);
        ofDashboardBtn.Hide(true);
        ofSyncBtn.Hide(true);

        gcStatusText.Hide(true);

        Loading.SetLabelInstance(LangUtil.phrases[(int)Phrases.LOADING]);
        Loading.ActivateInstance();
    }

    public void HideLoading()
    {
        Loading.DeactivateInstance();
    }

    public void OnOptionsNoneClick()
    {
        _selectTrans.MainSubject = optionNone.gameObject;
        _selectTrans.Start();

        // Clearing _waitingLogin cancels a pending login; late Game Center callbacks then do
        // nothing, because both handlers check it.
        _waitingLogin = false;
        _showStatus = false;

        SetPlatform(SocialMedia.PlatformType.NONE);
    }

    public void OnOptionsOFClick()
    {
        _selectTrans.MainSubject = optionOF.gameObject;
        _selectTrans.Start();

        // An already started OpenFeint is selected at once. Otherwise it is started, and Update
        // polls for an id after one second.
        if (OpenFeint.IsStarted())
        {
            SetPlatform(SocialMedia.PlatformType.OPEN_FEINT);
        }
        else
        {
            // begin login with OF
            OpenFeint.Startup();

            _waitingLogin = true;
            _waitingPlatform = SocialMedia.PlatformType.OPEN_FEINT;
            _waitingTimer = 1f;

            _showStatus = false;
            loginStatus.Text = System.String.Empty;

            ShowLoading();
        }
    }

    public void OnOptionsGCClick()
    {
        _selectTrans.MainSubject = optionGC.gameObject;
        _selectTrans.Start();

        // Handlers are subscribed before authentication is requested, and _showStatus is set so a
        // failure message will be visible.
        if (!GameCenterBinding.isPlayerAuthenticated())
        {
            _waitingLogin = true;
            _waitingPlatform = SocialMedia.PlatformType.GAME_CENTER;

            _showStatus = true;
            loginStatus.Text = System.String.Empty;

            GameCenterManager.playerAuthenticated += OnGameCenterAuthenticated;
            GameCenterManager.playerFailedToAuthenticate += OnGameCenterAuthenticationFailed;

            GameCenterBinding.authenticateLocalPlayer();
            ShowLoading();
        }
        else
        {
            SetPlatform(SocialMedia.PlatformType.GAME_CENTER);
        }
    }

    public void UpdateOFPanel()
    {
        if (SocialMedia.Instance.IsUserLoggedIn())
        {
            // For zh, ru, ja and ko only the logged-in phrase is shown; other languages append ":
            // " and the user name.
            if (LangUtil.currentLang != "zh" && LangUtil.currentLang != "ru" && LangUtil.currentLang != "ja" && LangUtil.currentLang != "ko")
            {
                CommonFunctions.LocalizeText(ofStatusText, LangUtil.phrases[(int)Phrases.OP_OF_LOGGEDIN] + ": " + SocialMedia.Instance.GetUserName());
            }
            else
            {
                CommonFunctions.LocalizeText(ofStatusText, Phrases.OP_OF_LOGGEDIN);
            }
        }
        else
        {
            CommonFunctions.LocalizeText(ofStatusText, Phrases.OP_OF_NOTLOGGEDIN);
        }
    }

    public void UpdateGCPanel()
    {
        // Game Center status uses the same OpenFeint phrases as the OpenFeint panel.
        if (SocialMedia.Instance.IsUserLoggedIn())
        {
            if (LangUtil.currentLang != "zh" && LangUtil.currentLang != "ru" && LangUtil.currentLang != "ja" && LangUtil.currentLang != "ko")
            {
                CommonFunctions.LocalizeText(gcStatusText, LangUtil.phrases[(int)Phrases.OP_OF_LOGGEDIN] + ": " + SocialMedia.Instance.GetUserName());
            }
            else
            {
                CommonFunctions.LocalizeText(gcStatusText, Phrases.OP_OF_LOGGEDIN);
            }
        }
        else
        {
            CommonFunctions.LocalizeText(gcStatusText, Phrases.OP_OF_NOTLOGGEDIN);
        }
    }

    public void OnOFDashboardBtnClick()
    {
        if (!UIManager.instance.blockInput)
        {
            // The id is recorded before the dashboard opens; the login poll in Update compares it
            // with the current one.
            _ofUserId = OpenFeint.localUserID;
            SocialMedia.Instance.OpenDashboard();
            _waitingRefresh = true;
            _waitingTimer = 0.5f;
        }
    }

    public void OnOFSyncBtnClick()
    {
    }

    private void SetPlatform(SocialMedia.PlatformType platform)
    {
        // The type is stored before the panels redraw, and the radios are re-synced last so the
        // selection matches the stored platform.
        SocialMedia.Instance.capabilities.platformType = platform;
        HideLoading();

        UpdatePanels(platform);
        InitializeOptions(platform);
    }

    private void OnGameCenterAuthenticated()
    {
        // Only a login started from this screen is handled. Both handlers are removed so a single
        // result is processed once.
        if (_waitingLogin)
        {
            Debug.Log("gamecenter online");

            GameCenterManager.playerAuthenticated -= OnGameCenterAuthenticated;
            GameCenterManager.playerFailedToAuthenticate -= OnGameCenterAuthenticationFailed;

            SetPlatform(SocialMedia.PlatformType.GAME_CENTER);
            SocialMedia.Instance.OnUserLoggedIn();

            _waitingLogin = false;
        }
    }

    private void OnGameCenterAuthenticationFailed(string error)
    {
        if (_waitingLogin)
        {
            Debug.Log("gamecenter error: " + error);

            GameCenterManager.playerAuthenticated -= OnGameCenterAuthenticated;
            GameCenterManager.playerFailedToAuthenticate -= OnGameCenterAuthenticationFailed;

            // _showStatus is set before SetPlatform, so the UpdatePanels call inside it displays
            // the failure text. The platform then falls back to NONE and a logout is reported.
            CommonFunctions.LocalizeText(loginStatus, Phrases.OP_OFGC_GCLOGINFAILED);
            _showStatus = true;

            SetPlatform(SocialMedia.PlatformType.NONE);
            SocialMedia.Instance.OnUserLoggedOut();

            _waitingLogin = false;
        }
    }
}
