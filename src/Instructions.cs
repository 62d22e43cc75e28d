/*
 * Runs the instructions screen. Start builds the EZTransition animations and localizes the titles,
 * panel texts and back button. LateUpdate plays the enter animations after a short delay. The
 * player then pages through panels with on-screen arrows or arrow keys and leaves with Escape or
 * Backspace. Input is blocked from Start until the background enter transition ends, and blocked
 * again once exit begins. The end of the exit transition loads MainMenu asynchronously. _currIndex
 * tracks the current panel, is clamped to 0 to instructionsCount - 1, and drives arrow visibility
 * and the title text.
 */
using UnityEngine;

public class Instructions : MonoBehaviour
{
    public SimpleSprite background;
    public GameObject title;
    public SpriteText InstructionsLabel;
    /// <summary>
    /// Start overwrites entries 0 to 3, so the array needs at least four slots. UpdateIndex reads
    /// Titles[_currIndex], so it also needs at least instructionsCount entries.
    /// </summary>
    public string[] Titles;
    public UIManager uiMan;
    public UIPanelManager panelManager;
    public GameObject panelManagerParent;
	public UIButton arrowLeft;
	public UIButton arrowRight;
	public UIButton backButton;
    public GUICamera guiCam;
	
	/// <summary>
	/// Enter transitions, built in Start and started together in StartTransitions.
	/// </summary>
	private EZTransition _panelsTransIn;
	private EZTransition _bgTransIn;
	private EZTransition _titleTransIn;
	private EZTransition _backBtnTransIn;
	private EZTransition _arrowLeftTransIn;
	private EZTransition _arrowRightTransIn;
	private EZTransition _titleTransScaleIn;
    private EZTransition _titleTransFadeIn;
	/// <summary>
	/// One transition each for select, hide and show, shared by both arrows; the caller sets
	/// MainSubject before each Start.
	/// </summary>
	private EZTransition _arrowTransSelect;
	private EZTransition _arrowTransHide;
	private EZTransition _arrowTransShow;
	
	/// <summary>
	/// Exit transitions, started by StartExitTransitions.
	/// </summary>
	private EZTransition _panelsTransOut;
	private EZTransition _bgTransOut;
	private EZTransition _titleTransOut;
	private EZTransition _backBtnTransOut;
	
	private int _currIndex;
	/// <summary>
	/// Starts at -2 so LateUpdate reaches 0 on its second call: the first call makes -1, the second
	/// makes 0 and starts the transitions. After that the value sits at 1 and nothing more happens.
	/// </summary>
	private int _updateCount = -2;
    /// <summary>
    /// Panel count; the right arrow hides and the index clamps at instructionsCount - 1.
    /// </summary>
    public int instructionsCount;
    /// <summary>
    /// Set false when a click was clamped at either end, so the title is not reset and re-animated.
    /// </summary>
    private bool _titleSwitch = true;
    public bool arrowLeftVisible;
    public bool arrowRightVisible = true;
	private AudioSource _moveBackSound;
	private AudioSource _moveForwardFastSound;

    void Start()
    {
        // Cleared in OnStartTransitionEnd once the background enter transition ends.
        UIManager.instance.blockInput = true;
        UserData.Instance.SetIntOption("HAS_SEEN_INSTRUCTIONS", 1);
        // Keeps everything hidden until StartTransitions calls ShowAll, so elements do not appear
        // before they animate in.
        guiCam.HideAll();
        Loading.DeactivateInstance();
		
		// Setup panel transitions
		_panelsTransIn = new EZTransition("PanelsTransIn");
		
		// Panels scale from 0.3 to 1 over 0.7 s after a 0.3 s delay. Sprites fade from transparent
		// black to opaque white, and text fades to opaque black.
		AnimParams ap = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.duration = 0.7f;
		ap.delay = 0.3f;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3(0.3f,0.3f,0.3f);
		ap.vec2 = new Vector3(1.0f,1.0f,1.0f);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		
		ap = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 0.7f;
		ap.delay = 0.3f;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.color = new Color(0.0f,0.0f,0.0f,0.0f);
		ap.color2 = new Color(1.0f,1.0f,1.0f,1.0f);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		
		ap = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		ap.duration = 0.7f;
		ap.delay = 0.3f;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.color = new Color(0.0f,0.0f,0.0f,0.0f);
		ap.color2 = new Color(0.0f,0.0f,0.0f,1.0f);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		
		_panelsTransIn.MainSubject = panelManagerParent;
		// Every SpriteText and UVSprite under the panel manager animates along with the parent.
		Component[] comps = panelManager.GetComponentsInChildren(typeof(SpriteText));
		foreach(SpriteText text in comps)
			_panelsTransIn.AddSubSubject(text.gameObject);
		
		comps = panelManager.GetComponentsInChildren(typeof(UVSprite));
		foreach(UVSprite sprt in comps)
			_panelsTransIn.AddSubSubject(sprt.gameObject);
		
		// Index 0 is the first panel, so the left arrow starts disabled. ShowArrow and HideArrow
		// read this flag to decide whether to fade.
		arrowLeft.controlIsEnabled = false;
		//Dont animate in left arrow
		_panelsTransIn.AddSubSubject(arrowRight.gameObject);
		
		_panelsTransOut = new EZTransition("PanelsTransOut");
		
		// The exit shrinks to zero scale and fades out with ExponentialIn easing, mirroring the
		// ExponentialOut entry.
		ap = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.duration = 0.7f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.vec = new Vector3(0.0f,0.0f,0.0f);
		
		ap = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 0.7f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.color = new Color(0.0f,0.0f,0.0f,0.0f);
		
		ap = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		ap.duration = 0.7f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = new Color(0.0f,0.0f,0.0f,0.0f);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		
		_panelsTransOut.MainSubject = panelManagerParent;
		// Unlike the entry, the exit also takes every UIButton under the parent, so both arrows
		// leave with the panels.
		comps = panelManagerParent.GetComponentsInChildren(typeof(UIButton));
		foreach(UIButton btn in comps)
			_panelsTransOut.AddSubSubject(btn.gameObject);
		
		comps = panelManager.GetComponentsInChildren(typeof(SpriteText));
		foreach(SpriteText text in comps)
			_panelsTransOut.AddSubSubject(text.gameObject);
		
		comps = panelManager.GetComponentsInChildren(typeof(UVSprite));
		foreach(UVSprite sprt in comps)
			_panelsTransOut.AddSubSubject(sprt.gameObject);
		
		
		// Background fades in and grows from 0.3 to full scale over 1 s.
		_bgTransIn = new EZTransition("BgTransIn");
		
		ap = _bgTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 1;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.color = new Color(0.0f,0.0f,0.0f,0.0f);
		ap.color2 = new Color(1.0f,1.0f,1.0f,1.0f);
		
		ap = _bgTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.duration = 1;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.vec = new Vector3(0.3f,0.3f,0.3f);
		ap.vec2 = new Vector3(1.0f,1.0f,1.0f);
		
		_bgTransIn.MainSubject = background.gameObject;
		
		_titleTransIn = new EZTransition("TitleTransIn");
		
		ap = _titleTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 1f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		// Slides the title to (0, 475, 90); _titleTransOut sends it to y 1000.
		ap.vec = new Vector3(0.0f,475,90);
		
		_titleTransIn.MainSubject = title;
		
		_backBtnTransIn = new EZTransition("BackBtnTransIn");
		
		ap = _backBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 1f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.To;
		// Lands 180 units right of the camera's left edge and 100 above its bottom, relative to
		// the centre. For a 1024 by 768 camera that is (-332, -284, 0). The exit moves it to 200
		// below the bottom, y -584, with a punch scale.
		ap.vec = new Vector3(-this.guiCam.CamWidth/2+180,-this.guiCam.CamHeight/2+100,0);
		
		_backBtnTransIn.MainSubject = backButton.gameObject;
		
		_bgTransOut = new EZTransition("BgTransOut");
		
		ap = _bgTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 1;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.color = new Color(0.0f,0.0f,0.0f,0.0f);
		
		_bgTransOut.MainSubject = background.gameObject;
		
		ap = _bgTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.duration = 1;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.vec = new Vector3(0.0f,0.0f,0.0f);
		
		_titleTransOut = new EZTransition("TitleTransOut");
		
		ap = _titleTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 1f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.vec = new Vector3(0.0f,1000,90);
		
		_titleTransOut.MainSubject = title;
		
		_backBtnTransOut = new EZTransition("BackBtnTransOut");
		
		ap = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 1f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.vec = new Vector3(-this.guiCam.CamWidth/2+180,-this.guiCam.CamHeight/2-200,0);
		
		ap = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
		ap.duration = 1f;
		ap.vec = new Vector3(0.5f,0.5f,0.5f);
		
		_backBtnTransOut.MainSubject = backButton.gameObject;
		
		_arrowLeftTransIn = new EZTransition("ArrowLeftTransIn");
		
		ap = _arrowLeftTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 1.3f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		// localPosition yields a copy, so adding 200 to vec.x changes only the start point. The
		// arrow slides in from 200 units to its right over 1.3 s.
		ap.vec = arrowLeft.gameObject.transform.localPosition;
		ap.vec.x += 200;
		ap.vec2 = arrowLeft.gameObject.transform.localPosition;
		
		_arrowLeftTransIn.MainSubject = arrowLeft.gameObject;
		
		_arrowRightTransIn = new EZTransition("ArrowRightTransIn");
		
		// Copies the left arrow's settings, then points element 0 at the right arrow so it slides
		// in from 200 units to its left.
		_arrowRightTransIn.Copy(_arrowLeftTransIn);
		ap = _arrowRightTransIn.animParams[0];
		ap.vec = arrowRight.gameObject.transform.localPosition;
		ap.vec.x -= 200;
		ap.vec2 = arrowRight.gameObject.transform.localPosition;
		
		_arrowRightTransIn.MainSubject = arrowRight.gameObject;
		
		_arrowTransSelect = new EZTransition("ArrowRightTransSelect");
		
		// Punch-scale feedback for an arrow press; each click handler sets the subject first.
		ap = _arrowTransSelect.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
		ap.duration = .75f;
		ap.vec = new Vector3(0.3f,0.3f,0.3f);
		
		_arrowTransHide = new EZTransition("ArrowTransHide");
		ap = _arrowTransHide.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 0.3f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		// Fades the arrow sprite to transparent white over 0.3 s; _arrowTransShow restores full
		// alpha.
		ap.color = new Color(1,1,1,0);
		_arrowTransHide.MainSubject = arrowLeft.gameObject;
		
		_arrowTransShow = new EZTransition("ArrowTransShow");
		ap = _arrowTransShow.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 0.3f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = new Color(1,1,1,1);
		_arrowTransShow.MainSubject = arrowLeft.gameObject;
		
		// Title label grows from 0.8 to 1 and its text fades in over 0.5 s; both replay on every
		// page change.
		_titleTransScaleIn = new EZTransition("TransScaleIn");
		
		ap = _titleTransScaleIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.duration = 0.5f;
		ap.vec = new Vector3(0.8f,0.8f,0.8f);
		ap.vec2 = Vector3.one;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		
		_titleTransScaleIn.MainSubject = InstructionsLabel.gameObject;

        _titleTransFadeIn = new EZTransition("TransFadeIn");

	    ap = _titleTransFadeIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
	    ap.mode = EZAnimation.ANIM_MODE.FromTo;
        ap.duration = 0.5f;
        ap.color = new Color(0f,0f,0f,0f);
        ap.color2 = new Color(0f,0f,0f,1f);
	    ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;

        _titleTransFadeIn.MainSubject = InstructionsLabel.gameObject;
        
		
		// Each arrow button carries the select transition in Data.
		arrowLeft.Data = _arrowTransSelect;
		arrowRight.Data = _arrowTransSelect;
		
		arrowLeft.gameObject.AddComponent<GUIMouseListener>();
		arrowRight.gameObject.AddComponent<GUIMouseListener>();

        // Must run before any LangUtil.phrases lookup below.
        LangUtil.Initialize();
		
		Titles[0] = LangUtil.phrases[(int)Phrases.INSTRUCTIONS_1_TITLE];
		Titles[1] = LangUtil.phrases[(int)Phrases.INSTRUCTIONS_2_TITLE];
		Titles[2] = LangUtil.phrases[(int)Phrases.INSTRUCTIONS_3_TITLE];
		Titles[3] = LangUtil.phrases[(int)Phrases.INSTRUCTIONS_4_TITLE];
		
		// Each panel's text is found by its full hierarchy path and is set only when that object
		// exists.
		GameObject go = GameObject.Find("GUI Components/Panel Manager Parent/Panel Manager/Instructions 1/Instructions Text");
		if(go)
		{
			go.GetComponent<SpriteText>().SetFont(LanguageReferences.currFont,LanguageReferences.currMaterial);
			go.GetComponent<SpriteText>().Text = LangUtil.phrases[(int)Phrases.INSTRUCTIONS_1_DESC];
		}

        go = GameObject.Find("GUI Components/Panel Manager Parent/Panel Manager/Instructions 2/Instructions Text");
        if (go)
        {
            go.GetComponent<SpriteText>().SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
            // The second panel takes the mobile description and switches its graphic to a
            // different region of the sprite's texture.
            go.GetComponent<SpriteText>().Text = LangUtil.phrases[(int)Phrases.INSTRUCTIONS_2_MOBILE_DESC];
            go = GameObject.Find("GUI Components/Panel Manager Parent/Panel Manager/Instructions 2/InstBackground/Graphics");
            go.GetComponent<UVSprite>().SetUVs(new Rect(0f,0.4887695f,0.5f,0.2373047f));
        }

		go = GameObject.Find("GUI Components/Panel Manager Parent/Panel Manager/Instructions 3/Instructions Text");
		if(go)
		{
			go.GetComponent<SpriteText>().SetFont(LanguageReferences.currFont,LanguageReferences.currMaterial);
			go.GetComponent<SpriteText>().Text = LangUtil.phrases[(int)Phrases.INSTRUCTIONS_3_DESC];
		}
		
		go = GameObject.Find("GUI Components/Panel Manager Parent/Panel Manager/Instructions 4/Instructions Text");
		if(go)
		{
			go.GetComponent<SpriteText>().SetFont(LanguageReferences.currFont,LanguageReferences.currMaterial);
			go.GetComponent<SpriteText>().Text = LangUtil.phrases[(int)Phrases.INSTRUCTIONS_4_DESC];
		}
		
		backButton.spriteText.SetFont(LanguageReferences.currFont,LanguageReferences.currMaterial);
		backButton.Text = LangUtil.phrases[(int)Phrases.BACK];
		
		// Korean text gets size 98; every other language gets 120.
		if(LangUtil.currentLang == "ko")
		{
			InstructionsLabel.characterSize = 98f;
		}
		else
		{
			InstructionsLabel.characterSize = 120f;
		}
		InstructionsLabel.SetFont(LanguageReferences.currFont,LanguageReferences.currMaterial);
		// _currIndex is still 0 here, so the first title shows.
		InstructionsLabel.Text = Titles[_currIndex];
    }

    void LateUpdate()
    {
        if (_updateCount <= 0)
        {
            _updateCount++;
            // True exactly once, on the second LateUpdate.
            if (_updateCount == 0)
            {
                StartTransitions();
            }
                
        }
    }
    private void PositionElements()
    {
        backButton.transform.position = new Vector3(-this.guiCam.CamWidth/2+180,-this.guiCam.CamHeight/2-200,0);
    }
    private void StartTransitions()
    {
        // Undoes the HideAll from Start.
        guiCam.ShowAll();
		_panelsTransIn.Start();
		_bgTransIn.Start();
        // Only the background transition unblocks input. At 1 s it outlasts the 0.7 s panel scale
        // and the 1 s title slide.
        _bgTransIn.AddTransitionEndDelegate(OnStartTransitionEnd);
		_titleTransIn.Start();
		_backBtnTransIn.Start();
		_arrowLeftTransIn.Start();
		_arrowRightTransIn.Start();

    }
    private void OnStartTransitionEnd(EZTransition trans)
    {
        // Removes itself so input is unblocked once per Start of this transition.
        trans.RemoveTransitionEndDelegate(OnStartTransitionEnd);
        UIManager.instance.blockInput = false;
    }
    private void StartExitTransitions()
    {
        // Stops further arrow, back and Escape handling for the rest of the exit.
        uiMan.blockInput = true;
        _panelsTransOut.Start();
		// Attached before Start so the end event is not missed.
		_bgTransOut.AddTransitionEndDelegate(OnExitTransitionEnd);
        _bgTransOut.Start();
        _titleTransOut.Start();
		_backBtnTransOut.Start();
    }
    private void OnExitTransitionEnd(EZTransition trans)
    {
		trans.RemoveTransitionEndDelegate(OnExitTransitionEnd);
		// Shows the loading screen before the asynchronous MainMenu load begins.
		Loading.ActivateInstance();
        Application.LoadLevelAsync("MainMenu");
    }
    void Update()
    {
        // Once the exit background transition runs, all key input is ignored.
        if (_bgTransOut.IsRunning())
            return;
        
        
        // Plays the sound before the exit handler runs. Both check blockInput, so while input is
        // blocked neither the sound nor the exit happens.
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
        {
            PlayMoveBackSound();
            OnEscPressed();
        }
		// Arrow keys go through the same handlers as the on-screen arrows.
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			PlayMoveForwardFastSound();
			OnLeftArrowClick();
		}
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			PlayMoveForwardFastSound();
			OnRightArrowClick();
		}
    }
	
	private void ShowArrow(UIButton arrow)
	{
		// Acts only on a change of state, so repeated clicks do not restart the fade.
		if (!arrow.controlIsEnabled)
		{
			arrow.controlIsEnabled = true;
			_arrowTransShow.MainSubject = arrow.gameObject;
			_arrowTransShow.Start();
		}
	}
	
	private void HideArrow(UIButton arrow)
	{
		if(arrow.controlIsEnabled)
		{
			arrow.controlIsEnabled = false;
			_arrowTransHide.MainSubject = arrow.gameObject;
			_arrowTransHide.Start();
		}
	}
	
    /// <summary>
    /// Sets arrow visibility from _currIndex: left hidden at 0, right hidden at the last panel.
    /// When _titleSwitch is set, it also sets and re-animates the title.
    /// </summary>
    private void UpdateIndex()
    {
        if (_currIndex == 0)
        {
            HideArrow(arrowLeft);
        }
        else
        {
            ShowArrow(arrowLeft);
        }

        if (_currIndex >= instructionsCount - 1)
        {
            HideArrow(arrowRight);
        }
        else
        {
            ShowArrow(arrowRight);
        }
		
		if (_titleSwitch)
		{
            InstructionsLabel.Text = Titles[_currIndex];
			_titleTransScaleIn.Start();
            _titleTransFadeIn.Start();
		}
    }
    
	/// <summary>
	/// Example: at index 1 it moves to 0, which hides the left arrow, shows the right one and shows
	/// Titles[0]. At index 0 it would go to -1, is clamped back to 0 with _titleSwitch false, so
	/// the title is left alone.
	/// </summary>
	private void OnLeftArrowClick()
	{
		if (UIManager.instance.blockInput)
			return;
		
		_arrowTransSelect.MainSubject = arrowLeft.gameObject;
		_arrowTransSelect.Start();
		
		_currIndex--;
		if (_currIndex < 0)
		{
			_currIndex = 0;
			_titleSwitch = false;
		}
		else
		{
			_titleSwitch = true;
		}
		UpdateIndex();
		
		
		// Runs whether or not the index was clamped.
		panelManager.MoveBack();
		
		// Leaves input unblocked after handling the click.
		UIManager.instance.blockInput = false;
	}
	
	private void OnRightArrowClick()
	{
		if (UIManager.instance.blockInput)
			return;
		
		_arrowTransSelect.MainSubject = arrowRight.gameObject;
		_arrowTransSelect.Start();
		
		// Example with instructionsCount 4: from 2 it moves to 3, which hides the right arrow and
		// reports TopoftheClass progress. A further click clamps at 3 and reports the progress
		// again.
		_currIndex++;
		if (_currIndex > this.instructionsCount - 1)
		{
			_currIndex = this.instructionsCount-1;
			_titleSwitch = false;
		}
		else
		{
			_titleSwitch = true;
		}
		UpdateIndex();
		
		if (_currIndex == this.instructionsCount - 1)
			CommonFunctions.SetAchievementProgress(AchievementConstants.TopoftheClass, 1);
		
			panelManager.MoveForward();
		
		UIManager.instance.blockInput = false;
	}
    private void OnEscPressed()
    {
        // Escape and the back button both start the exit only while input is not blocked.
        if (!uiMan.blockInput)
        {
            StartExitTransitions();
        }
		
    }
	
	private void OnBackBtnPressed()
	{
		if (!uiMan.blockInput)
		{
			StartExitTransitions();
		}
	}
    private void PlayMoveBackSound()
	{
        if (!uiMan.blockInput)
        {
			// Found by path on first use and cached in the field afterwards.
			if (_moveBackSound == null)
			{
				_moveBackSound = GameObject.Find("AudioSources/MoveBack").GetComponent<AudioSource>();
			}
			_moveBackSound.Play();
		}
    }
	
	private void PlayMoveForwardFastSound()
	{
		if (!uiMan.blockInput)
        {
			if (_moveForwardFastSound == null)
			{
				// Same lazy lookup and caching as the move-back sound.
				_moveForwardFastSound = GameObject.Find("AudioSources/MoveForwardFast").GetComponent<AudioSource>();
			}
			_moveForwardFastSound.Play();
		}
    }
}
