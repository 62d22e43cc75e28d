/*
 * Runs the options screen. Start builds every EZ transition and positions the back button, then
 * LateUpdate waits two frames before loading the saved settings into the controls and starting the
 * entry animations. Input stays blocked from Start until the background entry fade ends. The
 * arrows and arrow keys step _currIndex through the panels and keep the title and arrow visibility
 * in step, and each settings handler flips a saved UserData option and plays the shared
 * punch-scale on the control that was used. Leaving by the back button, Escape or Backspace blocks
 * input, plays the exit animations and loads MainMenu when the background exit ends.
 */
using UnityEngine;

public class Options : MonoBehaviour
{
	/// <summary>
	/// Number of panels the arrows can step through; Start lowers it, and the arrow handlers keep
	/// _currIndex between 0 and optionsCount - 1.
	/// </summary>
	public int optionsCount;

	public SimpleSprite background;
	public GameObject title;
	public SpriteText TitleLabel;
	/// <summary>
	/// Localized panel titles indexed by _currIndex; UpdateLanguage writes entries 0 to 3, so the
	/// array needs at least four slots.
	/// </summary>
	public string[] Titles;

	public UIManager uiMan;
	public UIPanelManager panelManager;
	public GameObject panelManagerParent;

	public UIButton arrowLeft;
	public UIButton arrowRight;
	public UIButton backButton;
	public UIButton clearDataButton;

	public GameObject thrustersBox;
	public GameObject musicBox;
	public GameObject soundFxBox;
	public SpriteText sfxTitleText;
	public SpriteText musicTitleText;
	public SpriteText thrustersTitleText;
	public SpriteText thrustersDescText;

	public UIRadioBtn btnDisplayLQ;
	public UIRadioBtn btnDisplayHQ;
	public GameObject displayGroupController;
	public SpriteText displayHQText;
	public SpriteText displayLQText;
	public SpriteText displayHUDTitleText;
	public SpriteText displayHUDDescText;
	public UIStateToggleBtn displayHUDBtn;

	public OptionsLangauge langController;

	public UIPanel panelOpenFeint;
	public UIPanel panelOFGC;
	public UIPanel panelDeveloper;
	public OptionsOpenFeint optionsOpenFeint;
	public OptionsOFGC optionsOFGC;

	// transitions
	private EZTransition _panelsTransIn;
	private EZTransition _bgTransIn;
	private EZTransition _titleTransIn;
	private EZTransition _backBtnTransIn;
	private EZTransition _arrowLeftTransIn;
	private EZTransition _arrowRightTransIn;
	private EZTransition _titleTransScaleIn;
	private EZTransition _titleTransFadeIn;
	private EZTransition _arrowTransSelect;
	private EZTransition _arrowTransHide;
	private EZTransition _arrowTransShow;
	private EZTransition _panelsTransOut;
	private EZTransition _bgTransOut;
	private EZTransition _titleTransOut;
	private EZTransition _backBtnTransOut;
	/// <summary>
	/// Shared punch-scale played on whichever control was just used; each handler points
	/// MainSubject at its control before starting it, and Start assigns it as every button's Data.
	/// </summary>
	private EZTransition _selectTrans;

	/// <summary>
	/// Index of the visible panel, starting at 0.
	/// </summary>
	private int _currIndex;

	/// <summary>
	/// Counts LateUpdate calls up from -2; the count reaching 0 on the second call triggers the
	/// one-time setup.
	/// </summary>
	private int _updateCount = -2;

	public bool arrowRightVisible = true;
	public bool arrowLeftVisible;

	/// <summary>
	/// When false, UpdateIndex leaves the title alone because a click at either end did not move
	/// the index.
	/// </summary>
	private bool _titleSwitch = true;
    public GUICamera guiCam;

    /// <summary>
    /// Found by path on first use and kept in the field.
    /// </summary>
    private AudioSource _moveBackSound;
    private AudioSource _moveForwardFastSound;

	void Awake()
	{
	}

	void Start()
	{
        // Stays blocked until OnStartTransitionEnd runs after the background entry animation.
        UIManager.instance.blockInput = true;
        LangUtil.Initialize();
        Loading.DeactivateInstance();
        UpdateLanguage();
		// Hidden here and shown again by StartTransitions, so nothing appears before the entry
		// animations start.
		guiCam.HideAll();

		// remove the OF panels and the developer panel
		panelManager.RemoveChild(panelOFGC.gameObject);
		panelManager.RemoveChild(panelOpenFeint.gameObject);
		optionsCount--;

		panelManager.RemoveChild(panelDeveloper.gameObject);
		optionsCount--;

		// create button select transitions
		_selectTrans = new EZTransition("SelectTrans");

		// Punch of 0.3 on every axis over 0.75 s.
		AnimParams p = _selectTrans.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
		p.duration = 0.75f;
		p.vec = new Vector3(.3f, .3f, .3f);


		// create transitions - start

		_panelsTransIn = new EZTransition("PanelsTransIn");

		// Panels grow from 0.3 to full scale while fading in, over 0.7 s after a 0.3 s delay.
		p = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		p.duration = .7f;
		p.delay = .3f;
		p.mode = EZAnimation.ANIM_MODE.FromTo;
		p.vec = new Vector3(.3f, .3f, .3f);
		p.vec2 = new Vector3(1f, 1f, 1f);
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;

		p = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		p.duration = .7f;
		p.delay = .3f;
		p.mode = EZAnimation.ANIM_MODE.FromTo;
		p.color = new Color(0f, 0f, 0f, 0f);
		p.color2 = new Color(1f, 1f, 1f, 1f);
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;

		p = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		p.duration = .7f;
		p.delay = .3f;
		p.mode = EZAnimation.ANIM_MODE.FromTo;
		p.color = new Color(0f, 0f, 0f, 0f);
		// Text fades in to opaque black, while sprites fade in to opaque white.
		p.color2 = new Color(0f, 0f, 0f, 1f);
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;

		_panelsTransIn.MainSubject = panelManagerParent;

		Component[] comp;
		
		// Every text, toggle, sprite and radio button under the panel manager is added as a
		// sub-subject so it scales and fades with the parent.
		comp = panelManager.GetComponentsInChildren(typeof(SpriteText));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransIn.AddSubSubject(comp[i].gameObject);

        comp = panelManager.GetComponentsInChildren(typeof(UIStateToggleBtn));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransIn.AddSubSubject(comp[i].gameObject);
		
		comp = panelManager.GetComponentsInChildren(typeof(UVSprite));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransIn.AddSubSubject(comp[i].gameObject);
			
		comp = panelManager.GetComponentsInChildren(typeof(UIRadioBtn));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransIn.AddSubSubject(comp[i].gameObject);

		// The left arrow starts disabled because the index starts at 0; only the right arrow joins
		// the panel fade-in.
		arrowLeft.controlIsEnabled = false;
		_panelsTransIn.AddSubSubject(arrowRight.gameObject);

		_panelsTransOut = new EZTransition("PanelsTransOut");

		// On exit the panels shrink to zero and everything fades out over 0.7 s with accelerating
		// easing.
		p = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
		p.duration = .7f;
		p.mode = EZAnimation.ANIM_MODE.To;
		p.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		p.vec = new Vector3(0f, 0f, 0f);

		p = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		p.duration = .7f;
		p.mode = EZAnimation.ANIM_MODE.To;
		p.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		p.color = new Color(0f, 0f, 0f, 0f);

		p = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		p.duration = .7f;
		p.mode = EZAnimation.ANIM_MODE.To;
		p.color = new Color(0f, 0f, 0f, 0f);
		p.easing = EZAnimation.EASING_TYPE.ExponentialIn;

		_panelsTransOut.MainSubject = panelManagerParent;

		// Buttons are gathered from the panel parent object, while the other control types come
		// from the panel manager itself.
		comp = panelManagerParent.GetComponentsInChildren(typeof(UIButton));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransOut.AddSubSubject(comp[i].gameObject);

        comp = panelManager.GetComponentsInChildren(typeof(UIStateToggleBtn));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransOut.AddSubSubject(comp[i].gameObject);

		comp = panelManager.GetComponentsInChildren(typeof(SpriteText));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransOut.AddSubSubject(comp[i].gameObject);

		comp = panelManager.GetComponentsInChildren(typeof(UVSprite));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransOut.AddSubSubject(comp[i].gameObject);
			
		comp = panelManager.GetComponentsInChildren(typeof(UIRadioBtn));
		for (int i = 0; i < comp.Length; ++i)
			_panelsTransOut.AddSubSubject(comp[i].gameObject);

		// Background
		_bgTransIn = new EZTransition("BgTransIn");

		// The background fades in and scales from 0.3 to full over 1 s; its end callback is what
		// later releases input.
		p = _bgTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		p.duration = 1f;
		p.mode = EZAnimation.ANIM_MODE.FromTo;
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		p.color = new Color(0f, 0f, 0f, 0f);
		p.color2 = new Color(1f, 1f, 1f, 1f);

		p = _bgTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		p.duration = 1f;
		p.mode = EZAnimation.ANIM_MODE.FromTo;
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		p.vec = new Vector3(.3f, .3f, .3f);
		p.vec2 = new Vector3(1f, 1f, 1f);

		_bgTransIn.MainSubject = background.gameObject;
		// - end

		// Label
		_titleTransIn = new EZTransition("TitleTransIn");
		p = _titleTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		p.duration = 1f;
		p.mode = EZAnimation.ANIM_MODE.To;
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		// Slides the title to 475 on y, keeping z at 90.
		p.vec = new Vector3(0f , 475f, 90f);

		_titleTransIn.MainSubject = title;

		// Back Button
		_backBtnTransIn = new EZTransition("BackBtnTransIn");
		p = _backBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		p.duration = 1f;
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		p.mode = EZAnimation.ANIM_MODE.To;
		// Moves the back button to 180 right of the left edge and 100 above the bottom; with a
		// 1024 by 768 camera that is (-332, -284), 300 above where PositionElements places it.
		p.vec = new Vector3(-guiCam.CamWidth/2 + 180f, -guiCam.CamHeight/2 + 100f, 0f);	

		_backBtnTransIn.MainSubject = backButton.gameObject;
		// - end


		// Background Ending
		_bgTransOut = new EZTransition("BgTransOut");
		
		// The background exit mirrors the entry by fading to clear and shrinking to zero over 1 s;
		// Update ignores keys while it runs, and its end callback loads the main menu.
		p = _bgTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		p.duration = 1f;
		p.mode = EZAnimation.ANIM_MODE.To;
		p.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		p.color = new Color(0f, 0f, 0f, 0f);
		_bgTransOut.MainSubject = background.gameObject;
		
		
		p = _bgTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
		p.duration = 1f;
		p.mode = EZAnimation.ANIM_MODE.To;
		p.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		p.vec = new Vector3(0f, 0f, 0f);
		
		// Label
		_titleTransOut = new EZTransition("TitleTransOut");
		
		p = _titleTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
		p.duration = 1f;
		p.mode = EZAnimation.ANIM_MODE.To;
		p.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		
		// Sends the title up to 1000 on y, above its 475 resting height.
		p.vec = new Vector3(0f, 1000f, 90f);
		
		_titleTransOut.MainSubject = title;
		
		// Back Button
		_backBtnTransOut = new EZTransition("BackBtnTransOut");
		
		p = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
		p.duration = 1f;
		p.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		p.mode = EZAnimation.ANIM_MODE.To;

		// Returns the back button to the position PositionElements gives it, with a 0.5 punch
		// scale played alongside.
		p.vec = new Vector3(-guiCam.CamWidth/2 + 180f, -guiCam.CamHeight/2 - 200f, 0f);	
		
		p = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
		p.duration = 1f;
		p.vec = new Vector3(.5f, .5f, .5f);
		
		_backBtnTransOut.MainSubject = backButton.gameObject;
		// - end
		
		// Arrow Left Slide In
		_arrowLeftTransIn = new EZTransition("ArrowLeftTransIn");
		
		// The left arrow slides in over 1.3 s from 200 units to the right of its placed position
		// back to that position.
		p = _arrowLeftTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		p.duration = 1.3f;
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		p.mode = EZAnimation.ANIM_MODE.FromTo;

		p.vec = arrowLeft.gameObject.transform.localPosition;
		p.vec.x += 200;
		p.vec2 = arrowLeft.gameObject.transform.localPosition;
		
		_arrowLeftTransIn.MainSubject = arrowLeft.gameObject;
		// - end

		// Arrow Right Slide In
		_arrowRightTransIn = new EZTransition("ArrowRightTransIn");
		// Copies the left arrow's slide, then changes its single element so it starts 200 units
		// left of the right arrow.
		_arrowRightTransIn.Copy(_arrowLeftTransIn);

		p = _arrowRightTransIn.animParams[0];

		p.vec = arrowRight.gameObject.transform.localPosition;
		p.vec.x -= 200;
		p.vec2 = arrowRight.gameObject.transform.localPosition;

		_arrowRightTransIn.MainSubject = arrowRight.gameObject;


		// Arrow Hide
		_arrowTransHide = new EZTransition("ArrowTransHide");
		
		// Fades an arrow's alpha to 0 in 0.3 s; ShowArrow and HideArrow point this transition and
		// the matching show transition at whichever arrow they handle.
		p = _arrowTransHide.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		p.duration = 0.3f;
		p.mode = EZAnimation.ANIM_MODE.To;

		p.color = new Color(1f, 1f, 1f, 0f);

		_arrowTransHide.MainSubject = arrowLeft.gameObject;

		// Arrow Show
		_arrowTransShow = new EZTransition("ArrowTransShow");
		
		p = _arrowTransShow.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		p.duration = 0.3f;
		p.mode = EZAnimation.ANIM_MODE.To;

		p.color = new Color(1f, 1f, 1f, 1f);

		_arrowTransShow.MainSubject = arrowLeft.gameObject;
		
		// TITLE
		_titleTransScaleIn = new EZTransition("TransScaleIn");
		// UpdateIndex replays this pair whenever the title changes, scaling from 0.8 to 1 and
		// fading the text alpha from 0 to 1 over 0.5 s.
		p = _titleTransScaleIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		p.mode = EZAnimation.ANIM_MODE.FromTo;
		p.duration = 0.5f;
		p.vec = new Vector3(0.8f, 0.8f, 0.8f);
		p.vec2 = Vector3.one;
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;

		_titleTransScaleIn.MainSubject = TitleLabel.gameObject;

		_titleTransFadeIn = new EZTransition("TransFadeIn");
		p = _titleTransFadeIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		p.mode = EZAnimation.ANIM_MODE.FromTo;
		p.duration = 0.5f;
		p.color = new Color(0f, 0f, 0f, 0f);
		p.color2 = new Color(0f, 0f, 0f, 1f);
		p.easing = EZAnimation.EASING_TYPE.ExponentialOut;

		_titleTransFadeIn.MainSubject = TitleLabel.gameObject;


		// set selection transition for buttons
		UIButton[] uiButtons = gameObject.GetComponentsInChildren<UIButton>();
		for (int i = 0; i < uiButtons.Length; ++i)
		{
			uiButtons[i].Data = _selectTrans;
			uiButtons[i].gameObject.AddComponent<GUIMouseListener>();
		}
			

		UIStateToggleBtn[] uiToggleButtons = gameObject.GetComponentsInChildren<UIStateToggleBtn>();
		for (int i = 0; i < uiToggleButtons.Length; ++i)
		{
			uiToggleButtons[i].Data = _selectTrans;
			uiToggleButtons[i].gameObject.AddComponent<GUIMouseListener>();
		}
			

		UIRadioBtn[] uiRadioButtons = gameObject.GetComponentsInChildren<UIRadioBtn>();
		for (int i = 0; i < uiRadioButtons.Length; ++i)
		{
			uiRadioButtons[i].Data = _selectTrans;
			uiRadioButtons[i].gameObject.AddComponent<GUIMouseListener>();
		}

		PositionElements();
    }

	/// <summary>
	/// Places the back button 200 below -CamHeight/2, which is where its entry slide starts.
	/// </summary>
	void PositionElements()
	{
		backButton.transform.position = new Vector3(-guiCam.CamWidth/2 + 180f, -guiCam.CamHeight/2 - 200f, 0);
	}


	void LateUpdate()
	{
		// skip a few frames to make the rest of the screen behind it visible
		if (_updateCount <= 0)
		{
			// Trace: the first call moves -2 to -1, the second reaches 0 and runs the setup, the
			// third moves to 1, and after that the branch is never entered again.
			++_updateCount;

			if (_updateCount == 0)
			{
				// Saved settings are loaded into the controls before the entry animations start.
				InitGameOptions();
				InitAudioOptions();
				InitDisplayOptions();
				InitLanguageOptions();
				StartTransitions();
			}
		}
	}


	/// <summary>
	/// Takes every visible string from LangUtil.phrases and applies the current language font and
	/// material, then refreshes the OpenFeint panels and the notification bar; Start calls it once,
	/// and OnLanguageBtnClick calls it again after each language change.
	/// </summary>
	void UpdateLanguage()
	{
		// Titles
		Titles[0] = LangUtil.phrases[(int)Phrases.OP_GAMEPLAY_TITLE];
		Titles[1] = LangUtil.phrases[(int)Phrases.OP_DISPLAY_TITLE]; // Display
		Titles[2] = LangUtil.phrases[(int)Phrases.OP_LANG_TITLE];
		Titles[3] = LangUtil.phrases[(int)Phrases.OP_OF_TITLE];

		// Audio
		TitleLabel.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		sfxTitleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		musicTitleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		thrustersTitleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		thrustersDescText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);

		sfxTitleText.Text = LangUtil.phrases[(int)Phrases.OP_GAMEPLAY_SFX_TITLE]; // Sound Effects
		musicTitleText.Text = LangUtil.phrases[(int)Phrases.OP_GAMEPLAY_MUSIC_TITLE]; // Music
		thrustersTitleText.Text = LangUtil.phrases[(int)Phrases.OP_GAMEPLAY_INVERT_TITLE]; // Invert Thrusters
		thrustersDescText.Text = LangUtil.phrases[(int)Phrases.OP_GAMEPLAY_INVERT_DESC]; // Inverts the ship\'s orientation

		// Display
		displayHQText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		displayLQText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		displayHUDTitleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		displayHUDDescText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);

		displayHQText.Text = LangUtil.phrases[(int)Phrases.OP_DISPLAY_HQ_TITLE]; // HIGH Quality
		displayLQText.Text = LangUtil.phrases[(int)Phrases.OP_DISPLAY_LQ_TITLE]; // LOW Quality
		displayHUDTitleText.Text = LangUtil.phrases[(int)Phrases.OP_DISPLAY_HUD_TITLE]; // Position HUD
		displayHUDDescText.Text = LangUtil.phrases[(int)Phrases.OP_DISPLAY_HUD_DESC]; // Position the Heads-Up Display (HUD)

		// current label text
		TitleLabel.Text = Titles[_currIndex];
		
		// Back Button
		backButton.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		backButton.Text = LangUtil.phrases[(int)Phrases.BACK];
		
		// OpenFeint
		optionsOpenFeint.UpdateLanguage();
		
		// OFGC
		optionsOFGC.UpdateLanguage();

		// NotificationBar
		NotificationBar.Instance.UpdateLanguage();
	}
	
	/// <summary>
	/// Shows the camera and starts all six entry transitions together; the end delegate on the
	/// background entry is what unblocks input.
	/// </summary>
	void StartTransitions()
	{
		guiCam.ShowAll();
		_panelsTransIn.Start();
		_bgTransIn.Start();
		_bgTransIn.AddTransitionEndDelegate(OnStartTransitionEnd);
		_titleTransIn.Start();
		_backBtnTransIn.Start();
		_arrowLeftTransIn.Start();
		_arrowRightTransIn.Start();
	}
	
	void OnStartTransitionEnd(EZTransition trans)
	{
		// Removes itself so it fires only once.
		trans.RemoveTransitionEndDelegate(OnStartTransitionEnd);
		UIManager.instance.blockInput = false;
	}

	void StartExitTransitions()
	{
		// Input stays blocked from here on; nothing here unblocks it before the scene load.
		UIManager.instance.blockInput = true;
		_panelsTransOut.Start();

		_bgTransOut.AddTransitionEndDelegate(OnExitTransitionEnd);
		_bgTransOut.Start();
		_titleTransOut.Start();
		_backBtnTransOut.Start();
	}
	
	void OnExitTransitionEnd(EZTransition trans)
	{
		// Removes the delegate, shows the loading overlay with its localized label, then loads
		// MainMenu asynchronously.
		trans.RemoveTransitionEndDelegate(OnExitTransitionEnd);
		Loading.SetLabelInstance(LangUtil.phrases[(int)Phrases.LOADING]);
		Loading.ActivateInstance();
		Application.LoadLevelAsync("MainMenu");
	}

	/// <summary>
	/// Acts only when the state changes, so calling it on an arrow that is already enabled does not
	/// restart the fade.
	/// </summary>
	void ShowArrow(UIButton arrow)
	{
		if (!arrow.controlIsEnabled)
		{
			arrow.controlIsEnabled = true;
			_arrowTransShow.MainSubject = arrow.gameObject;
			_arrowTransShow.Start();
		}
	}
	
	void HideArrow(UIButton arrow)
	{
		if (arrow.controlIsEnabled)
		{
			arrow.controlIsEnabled = false;
			_arrowTransHide.MainSubject = arrow.gameObject;
			_arrowTransHide.Start();
		}
	}

	/// <summary>
	/// Hides the left arrow at index 0 and the right arrow at the last index, and shows each one
	/// otherwise; with optionsCount 3, index 2 shows the left arrow and hides the right.
	/// </summary>
	void UpdateIndex()
	{
		if (_currIndex == 0)
		{
			HideArrow(arrowLeft);
		}
		else
		{
			ShowArrow(arrowLeft);
		}
		
		if (_currIndex >= optionsCount - 1)
		{
			HideArrow(arrowRight);
		}
		else
		{
			ShowArrow(arrowRight);
		}

		// Skipped when a click at either end was clamped, so the title does not replay its
		// animation.
		if (_titleSwitch)
		{
			TitleLabel.Text = Titles[_currIndex];
			_titleTransScaleIn.Start();
			_titleTransFadeIn.Start();
		}
	}

	void OnLeftArrowClick()
	{
		// Ignored while input is blocked, which covers the entry and exit animations.
		if (UIManager.instance.blockInput)
			return;

		_selectTrans.MainSubject = arrowLeft.gameObject;
		_selectTrans.Start();

		// Stepping below 0 clamps back to 0 and clears _titleSwitch; the panel manager is still
		// told to move back.
		--_currIndex;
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

		panelManager.MoveBack();

		UIManager.instance.blockInput = false;
	}
	
	void OnRightArrowClick()
	{
		if (UIManager.instance.blockInput)
			return;

		_selectTrans.MainSubject = arrowRight.gameObject;
		_selectTrans.Start();

		// With optionsCount 3, index 2 becomes 3, is clamped back to 2 and clears _titleSwitch.
		++_currIndex;
		if (_currIndex > optionsCount - 1)
		{
			_currIndex = optionsCount - 1;
			_titleSwitch = false;
		}
		else
		{
			_titleSwitch = true;
		}

		UpdateIndex();

		panelManager.MoveForward();

		UIManager.instance.blockInput = false;
	}

	void Update()
	{
		// Keys are ignored while the background exit animation runs.
		if (_bgTransOut.IsRunning())
			return;

		// Each sound plays before its handler runs, and only when uiMan reports input as
		// unblocked.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
		{
			PlayMoveBackSound();
			OnEscPressed();
		}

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

	void OnMenuBtnClick()
	{
		if (UIManager.instance.blockInput)
			return;
		
		StartExitTransitions();
	}

	void OnEscPressed()
	{
		if (UIManager.instance.blockInput)
			return;

		StartExitTransitions();
	}

	// Control Panels
	void OnClearDataBtnClick()
	{
		if (UIManager.instance.blockInput)
			return;

		_selectTrans.MainSubject = clearDataButton.gameObject;
		_selectTrans.Start();
		
		// Clears the saved level data and achievements.
		UserData.Instance.ClearLevelData();
		UserData.Instance.ClearAchievements();
	}
	
	void OnUnlockLevelsBtnClick()
	{
		if (UIManager.instance.blockInput)
			return;

		// Gives every level of every campaign a score of 60, then lets UserData recompute which
		// levels are unlocked.
		for (int i = 0; i < LevelManifestManager.Instance.NumCampaigns(); i++)
		{
			CampaignData campaign = LevelManifestManager.Instance.GetCampaign(i);

			for (int j = 0; j < campaign.levels.Count; j++)
			{
				LevelData level = campaign.levels[j];
				level.userDataLevel.SetScore(60.0f, false);
			}
		}

		UserData.Instance.CalculateUnlockedLevels();
	}

	// Game Options
	void OnInvertThrustersChecked()
	{
		if (UIManager.instance.blockInput)
			return;
		
		// The first toggle under the thrusters box is the control that gets the punch.
		_selectTrans.MainSubject = thrustersBox.GetComponentInChildren<UIStateToggleBtn>().gameObject;
		_selectTrans.Start();
		
		ToggleOption("OPTION_INVERTED");
	}
	
	// Audio

	void OnEnableMusicChecked()
	{
		if (UIManager.instance.blockInput)
			return;

		_selectTrans.MainSubject = musicBox.GetComponentInChildren<UIStateToggleBtn>().gameObject;
		_selectTrans.Start();

		// Flips the saved flag and AudioManager's musicEnabled together so they stay in step.
		if (UserData.Instance.GetBoolOption("OPTION_MUSIC"))
		{
			AudioManager.Instance.musicEnabled = false;
			UserData.Instance.SetBoolOption("OPTION_MUSIC", false);
		}
		else
		{
			AudioManager.Instance.musicEnabled = true;
			UserData.Instance.SetBoolOption("OPTION_MUSIC", true);
		}
	}
	
	// Sound FX
	
	void OnEnableSoundEffectsChecked()
	{
		if (UIManager.instance.blockInput)
			return;

		_selectTrans.MainSubject = soundFxBox.GetComponentInChildren<UIStateToggleBtn>().gameObject;
		_selectTrans.Start();

		// Same flip as for music, applied to sfxEnabled and OPTION_SOUNDFX.
		if (UserData.Instance.GetBoolOption("OPTION_SOUNDFX"))
		{
			AudioManager.Instance.sfxEnabled = false;
			UserData.Instance.SetBoolOption("OPTION_SOUNDFX", false);
		}
		else
		{
			AudioManager.Instance.sfxEnabled = true;
			UserData.Instance.SetBoolOption("OPTION_SOUNDFX", true);
		}
	}
	
	// Display
	
	void OnLowQualityBtnClick()
	{
		// The quality value is stored as 1 for low and 2 for high, the values Intro and
		// InitDisplayOptions read.
		QualitySettings.currentLevel = QualityLevel.Simple;
		UserData.Instance.SetIntOption("DISPLAY_QUALITY", 1);

		_selectTrans.MainSubject = btnDisplayLQ.gameObject;
		_selectTrans.Start();
	}
	
	void OnHighQualityBtnClick()
	{
		QualitySettings.currentLevel = QualityLevel.Beautiful;
		UserData.Instance.SetIntOption("DISPLAY_QUALITY", 2);

		_selectTrans.MainSubject = btnDisplayHQ.gameObject;
		_selectTrans.Start();
	}

	/// <summary>
	/// Reads the toggle's current state number: 0 saves HUD_ON_TOP as true and anything else saves
	/// false, the reverse of the mapping InitDisplayOptions uses.
	/// </summary>
	void OnPositionHUDBtnClick()
	{
		// flip state
		if (displayHUDBtn.StateNum == 0)
			UserData.Instance.SetBoolOption("HUD_ON_TOP", true);
		else
			UserData.Instance.SetBoolOption("HUD_ON_TOP", false);

		_selectTrans.MainSubject = displayHUDBtn.gameObject;
		_selectTrans.Start();
	}

	// Language
	
	void OnLanguageBtnClick()
	{
		// An empty key means no language button is selected, and then nothing changes.
		string key = langController.GetActiveLanguage();

		if (key != string.Empty)
		{
			UserData.Instance.SetStringOption("LANGUAGE", key);

			// The key is read back from UserData and made current before UpdateLanguage redraws
			// every string.
			LangUtil.currentLang = UserData.Instance.GetStringOption("LANGUAGE");

			UpdateLanguage();

			_selectTrans.MainSubject = langController.GetButtonFromKey(key).gameObject;
			_selectTrans.Start();
		}
	}

	void InitGameOptions()
	{
		UIStateToggleBtn btnInvertedThrusters = thrustersBox.GetComponentInChildren<UIStateToggleBtn>();
		// Toggle state 0 stands for the option being on and 1 for off, here and in the other Init
		// methods.
		int state = UserData.Instance.GetBoolOption("OPTION_INVERTED") ? 0 : 1;
		btnInvertedThrusters.SetToggleState(state);
	}
	
	void InitAudioOptions()
	{
		UIStateToggleBtn btnMusic = musicBox.GetComponentInChildren<UIStateToggleBtn>();
		int state = UserData.Instance.GetBoolOption("OPTION_MUSIC") ? 0 : 1;
		btnMusic.SetToggleState(state);

		UIStateToggleBtn btnSFX = soundFxBox.GetComponentInChildren<UIStateToggleBtn>();
		state = UserData.Instance.GetBoolOption("OPTION_SOUNDFX") ? 0 : 1;
		btnSFX.SetToggleState(state);
	}
	
	void InitDisplayOptions()
	{
		// Both quality buttons are put in one group before one of them is selected.
		btnDisplayLQ.SetGroup(displayGroupController);
		btnDisplayHQ.SetGroup(displayGroupController);

		int displayQuality = UserData.Instance.GetIntOption("DISPLAY_QUALITY");
		// Any stored value outside 1 to 2 is replaced by 2 and saved; a stored 0, for example,
		// becomes 2 and selects the HQ button.
		if (displayQuality < 1 || displayQuality > 2)
		{
			displayQuality = 2;
			UserData.Instance.SetIntOption("DISPLAY_QUALITY", 2);
			QualitySettings.currentLevel = QualityLevel.Beautiful;
		}
			
		
		if (displayQuality == 1)
		{
			btnDisplayLQ.Value = true;
		}
		else
		{
			btnDisplayHQ.Value = true;
		}

		bool displayOnTop = UserData.Instance.GetBoolOption("HUD_ON_TOP");
		if (displayOnTop)
			displayHUDBtn.SetToggleState(0);
		else
			displayHUDBtn.SetToggleState(1);
	}
	
	void InitLanguageOptions()
	{
		// Groups the language buttons before the saved one is selected.
		langController.AssignKeysToBtns();
		
		string currLang = UserData.Instance.GetStringOption("LANGUAGE");
		// With no saved language the code falls back to "en", and that value is saved as well.
		if (currLang == string.Empty)
		{
			currLang = "en";
			UserData.Instance.SetStringOption("LANGUAGE", currLang);
		}
		
		UIRadioBtn currBtnLang = langController.GetButtonFromKey(currLang);
		// A saved key with no matching button leaves every language button unselected.
		if (currBtnLang != null)
		{
			currBtnLang.Value = true;
			currBtnLang.defaultValue = true;
		}
	}

	/// <summary>
	/// Flips a saved bool option; the inverted-thrusters handler uses it.
	/// </summary>
	void ToggleOption(string option)
	{
		if (UserData.Instance.GetBoolOption(option))
			UserData.Instance.SetBoolOption(option, false);
		else
			UserData.Instance.SetBoolOption(option, true);
	}

    void PlayMoveBackSound()
    {
        if (!uiMan.blockInput)
        {
            // Looked up once by path under AudioSources and kept in the field.
            if (_moveBackSound == null)
            {
                _moveBackSound = GameObject.Find("AudioSources/MoveBack").GetComponent<AudioSource>();
            }

            _moveBackSound.Play();
        }
    }

    void PlayMoveForwardFastSound()
    {
        if (!uiMan.blockInput)
        {
            if (_moveForwardFastSound == null)
            {
                _moveForwardFastSound = GameObject.Find("AudioSources/MoveForwardFast").GetComponent<AudioSource>();
            }

            _moveForwardFastSound.Play();
        }
    }
}
