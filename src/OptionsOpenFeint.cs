/*
 * Runs an OpenFeint options panel with an enable/disable button, a dashboard button and a sync
 * button. The texts and button visibility follow SocialMedia's login state. They refresh when the
 * panel is enabled, when the language changes, and when the static ISocialMedia login or logout
 * events fire. Those events are subscribed in OnEnable and removed in OnDisable. Button clicks do
 * nothing while UIManager blocks input.
 */
using UnityEngine;

public class OptionsOpenFeint : MonoBehaviour
{
	public SpriteText txtEnable;
	public UIButton btnEnable;

	public UIButton btnDashboard;
	public UIButton btnSync;

    private EZTransition _selectTrans;
    private bool _isSyncingData;

    private bool _isStarted;

	void Start ()
	{
        // The punch-scale effect is played on the clicked button.
        _selectTrans = new EZTransition("SelectTrans");
        AnimParams p = _selectTrans.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
        p.duration = 1f;
        p.vec = new Vector3(0.5f, 0.5f, 0.5f);

		_isStarted = true;
		// The first OnEnable came before Start, so the panel refreshes and subscribes here.
		OnEnable();
	}

	void OnEnable ()
	{
        // The first OnEnable comes before Start and returns here; Start calls it again. Each call
        // refreshes the texts and subscribes.
        if (!_isStarted) { return; }

        if (SocialMedia.Instance.IsUserLoggedIn())
        {
            OnProfileLoggedIn();
        }
        else
        {
            OnProfileLoggedOut();
        }

        // OnDisable removes these, so each enable adds exactly one pair of handlers rather than
        // stacking duplicates.
        ISocialMedia.OnProfileLoggedInEvt += OnProfileLoggedIn;
        ISocialMedia.OnProfileLoggedOutEvt += OnProfileLoggedOut;
    }

    public void UpdateLanguage()
    {
        // The current language's font is set before the texts so they render in that font.
        btnDashboard.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        btnEnable.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        btnSync.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);

        btnDashboard.Text = LangUtil.phrases[(int)Phrases.OP_SM_DASHBOARD];
        btnSync.Text = LangUtil.phrases[(int)Phrases.OP_SM_SYNC_DATA];

        if (SocialMedia.Instance.IsUserLoggedIn())
        {
            OnProfileLoggedIn();
        }
        else
        {
            OnProfileLoggedOut();
        }
    }

    void Update()
    {
        // Syncing data?
        if (_isSyncingData && !UserData.Instance.isSyncingData)
        {
            _isSyncingData = false;

            UIManager.instance.blockInput = false;
            Loading.DeactivateInstance();
        }
    }

    void OnDisable()
    {
        ISocialMedia.OnProfileLoggedOutEvt -= OnProfileLoggedOut;
        ISocialMedia.OnProfileLoggedInEvt -= OnProfileLoggedIn;
    }

    void OnDashboardBtnClick()
    {
        if (!UIManager.instance.blockInput)
        {
            _selectTrans.MainSubject = btnDashboard.gameObject;
            _selectTrans.Start();
            SocialMedia.Instance.OpenDashboard();
        }
    }

    void OnLogBtnClick()
    {
        if (!UIManager.instance.blockInput)
        {
            _selectTrans.MainSubject = btnEnable.gameObject;
            _selectTrans.Start();

            // This toggles OpenFeint. When logged in, it stores NONE as the platform option, logs
            // out and records a decline; otherwise it stores OPEN_FEINT and records approval. The
            // texts change only when a login event fires or the panel is re-enabled.
            if (SocialMedia.Instance.IsUserLoggedIn())
            {
                UserData.Instance.SetIntOption("SOCIAL_MEDIA_PLATFORM", (int)SocialMedia.PlatformType.NONE);
                SocialMedia.Instance.LogOut();
                SocialMedia.Instance.UserDeclinedSocialMedia();
            }
            else
            {
                UserData.Instance.SetIntOption("SOCIAL_MEDIA_PLATFORM", (int)SocialMedia.PlatformType.OPEN_FEINT);
                SocialMedia.Instance.UserApprovedSocialMedia();
            }
        }
    }

    void OnSyncDataClick()
    {
    }

	/// <summary>
	/// When logged in, the panel shows the user name, the button offers to disable, and the
	/// dashboard and sync buttons are visible.
	/// </summary>
	void OnProfileLoggedIn()
	{
		txtEnable.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        txtEnable.Text = LangUtil.phrases[(int)Phrases.OP_OF_LOGGEDIN] + ": " + SocialMedia.Instance.GetUserName();
		btnEnable.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		btnEnable.Text = LangUtil.phrases[(int)Phrases.OP_SM_DISABLE_FEINT];

		btnDashboard.Hide(false);
		btnSync.Hide(false);
	}
	
	/// <summary>
	/// When logged out, the panel shows the not-logged-in text, the button prompts to enable, and
	/// the dashboard and sync buttons are hidden.
	/// </summary>
	void OnProfileLoggedOut()
	{
		txtEnable.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        txtEnable.Text = LangUtil.phrases[(int)Phrases.OP_OF_NOTLOGGEDIN];
		btnEnable.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		btnEnable.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_OF_ENABLE];

		btnDashboard.Hide(true);
		btnSync.Hide(true);
	}
}
