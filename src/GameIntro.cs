/*
 * Drives the panel shown before a level starts: level number and name, gold and silver target
 * times, the player's best time and stars, and a novice/expert handling choice. Activate builds
 * its transitions on first use, fills every label from LangUtil phrases and the given LevelData,
 * swaps the main camera from gameplay control to free panning, and plays the scale and fade-in.
 * Start hands control to gui.ActivateHUD. Menu plays the exit animations, blocks UI input and
 * loads the "LevelSelection" scene when the button punch ends. While the camera is panning, Update
 * hides the GUI and clears the fader, restoring both when panning stops.
 */
using UnityEngine;

public class GameIntro : MonoBehaviour {
	
	public SpriteText indexText;
	public SpriteText titleText;
	
	public UIButton startButton;
	public UIButton menuButton;
	
	public UIRadioBtn noviceButton;
	public UIRadioBtn expertButton;
	public SpriteText noviceText;
	public SpriteText expertText;
	
	public GameStateGUI gui;
	
	public SpriteText yourBestTime;
	public SpriteText goldTimeText;
	public SpriteText silverTimeText;
	public SpriteText userTimeText;
	public SpriteText pinchDragText;
	public StarRating goldTimeStars;
	public StarRating silverTimeStars;
	public StarRating userStars;
	
	public GUICamera guiCam;
	public MessageBox mBox;
	public Fader fader;
	
	/// <summary>
	/// Gates every button handler and keyboard shortcut. Deactivate and OnMenuBtnClick clear it
	/// before their exit animations, so clicks during the fade-out are ignored.
	/// </summary>
	private bool _isActive;
	private LevelData _currLevel;
	private GameCamera _gameCamera; 
	private CameraPan _cameraPan;
	
	public UIPanel panel;
	
	/// <summary>
	/// True while Update has switched GUI rendering off because the camera is panning.
	/// </summary>
	private bool _hidden;
	
	private bool _active;
	
	private EZTransition _scaleIn;
	private EZTransition _scaleOut;
	
	private EZTransition _fadeIn;
	private EZTransition _fadeOut;
	
	private EZTransition _fadeInTitle;
	private EZTransition _fadeInButtons;
	
	private EZTransition _btnSelect;
	
	[SerializeField]
	private Platform _platform;
	
	[SerializeField]
	private Crate _crate;
	
	// Use this for initialization
	void Start () {
		// Replaces any inspector value with the UIPanel on this same object.
		panel = (UIPanel)gameObject.GetComponent(typeof(UIPanel));
	}
	
	public void SetActive(bool isActive) {
	}
	
	public void Activate(LevelData ld) {
		
		// Each transition is created on the first Activate only and reused on later activations.
		if(_scaleIn == null) {
			_scaleIn = new EZTransition("GameIntroScaleIn");
			AnimParams ap = _scaleIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.vec = new Vector3(0.75f, 0.75f, 0.75f);
			ap.vec2 = Vector3.one;
			_scaleIn.MainSubject = gameObject;
		}
		
		if(_scaleOut == null) {
			_scaleOut = new EZTransition("GameIntroScaleOut");
			AnimParams ap = _scaleOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.To;
			ap.vec = new Vector3(0.75f, 0.75f, 0.75f);
			_scaleOut.MainSubject = gameObject;
		}
		
		if(_fadeIn == null) {
			_fadeIn = new EZTransition("GameIntroFadeIn");
			AnimParams ap = _fadeIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.To;
			ap.color = Color.white;
			ap = _fadeIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.color = Color.clear;
			ap.color2 = Color.white;
			_fadeIn.MainSubject = gameObject;
			// Every child object is added, then the title and both button labels are taken out
			// again, so this white text fade does not drive their colour. The title gets its own
			// fade below.
			CommonFunctions.AssignSubObjectsToTransition(ref _fadeIn, gameObject);
			_fadeIn.RemoveSubSubject(startButton.spriteText.gameObject);
			_fadeIn.RemoveSubSubject(menuButton.spriteText.gameObject);
			_fadeIn.RemoveSubSubject(titleText.gameObject);
		}
		
		if(_fadeInTitle == null) {
			_fadeInTitle = new EZTransition("GameIntroFadeInTitle");
			AnimParams ap = _fadeInTitle.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.color = Color.clear;
			// The target colour is whatever the title had when this transition was first built.
			ap.color2 = titleText.color;
			_fadeInTitle.MainSubject = titleText.gameObject;
			_fadeInTitle.AddSubSubject(titleText.gameObject);
		}
		
		if(_fadeInButtons == null) {
			_fadeInButtons = new EZTransition("GameIntroFadeInButtons");
			AnimParams ap = _fadeInButtons.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			ap.duration = 10.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.color = Color.clear;
			ap.color2 = Color.black;
			_fadeInButtons.MainSubject = startButton.spriteText.gameObject;
			_fadeInButtons.AddSubSubject(menuButton.spriteText.gameObject);
		}
		
		if(_fadeOut == null) {
			_fadeOut = new EZTransition("GameIntroFadeOut");
			AnimParams ap = _fadeOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.To;
			ap.color = new Color(0f, 0f, 0f, 0f);
			ap = _fadeOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.To;
			ap.color = new Color(0f, 0f, 0f, 0f);
			_fadeOut.MainSubject = gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _fadeOut, gameObject);
		}
		
		if(_btnSelect == null) {
			_btnSelect = new EZTransition("GameIntroBtnSelect");
			AnimParams ap = _btnSelect.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
			// The punch parameters come from a shared preset. MainSubject is reassigned by each
			// click handler, so Deactivate punches whichever button was set last, which is the
			// start button if none was clicked.
			ap.Copy(EZAnimationTools.punchScaleButtonSelect);
			_btnSelect.MainSubject = startButton.gameObject;
		}
		
		gameObject.SetActiveRecursively(true);
		
		indexText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		// Indices are zero-based, so campaignIndex 0 with levelIndex 2 shows the LEVEL phrase
		// followed by "1.3".
		indexText.Text = LangUtil.phrases[(int)Phrases.LEVEL] + " " + (ld.campaignIndex + 1) + "." + (ld.levelIndex + 1);
		titleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		titleText.Text = ld.levelName;
		goldTimeText.Text = CommonFunctions.GenerateTimeString(ld.goldTime);
		silverTimeText.Text = CommonFunctions.GenerateTimeString(ld.silverTime);
		
		pinchDragText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		pinchDragText.Text = LangUtil.phrases[(int)Phrases.INTRO_DRAGTOPREVIEW];
		noviceText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		noviceText.Text = LangUtil.phrases[(int)Phrases.INTRO_CONTROLMODE_NOVICE];
		expertText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		expertText.Text = LangUtil.phrases[(int)Phrases.INTRO_CONTROLMODE_EXPERT];
		
		userTimeText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		
		// A finished level shows the stored best time; otherwise the NO_RECORD_SET phrase is
		// shown.
		if(ld.userDataLevel.isComplete)
			userTimeText.Text = CommonFunctions.GenerateTimeString(ld.userDataLevel.time);
		else
			userTimeText.Text = LangUtil.phrases[(int)Phrases.NO_RECORD_SET];
		
		userStars.level = ld.userDataLevel.starCount;
		userStars.perfection = ld.userDataLevel.perfection;
		
		goldTimeStars.UpdateStarGraphics();
		silverTimeStars.UpdateStarGraphics();
		
		_isActive = true;
		
		// Every Activate dims, so the exit that follows fades the fader out again.
		_active = true;
		fader.SetAlpha(0.5f);
		
		_gameCamera = Camera.main.GetComponent(typeof(GameCamera)) as GameCamera;
		_cameraPan = Camera.main.GetComponent(typeof(CameraPan)) as CameraPan;
		
		// While the intro is up, the camera pans freely instead of following gameplay; ResetCamera
		// starts each preview from the pan component's reset position.
		_gameCamera.SetEnabled(false);
		_cameraPan.SetEnabled(true);
		_cameraPan.ResetCamera();
		
		UpdateHandlingMode();
		
		// The flag is saved before the box opens, so the handling explanation appears only once
		// per user. Panning is paused and the drag hint hidden until the box closes.
		if(!UserData.Instance.GetBoolOption(UserData.HasSeenHandlingMessage)) {
			UserData.Instance.SetBoolOption(UserData.HasSeenHandlingMessage, true);
			
			mBox.label = LangUtil.phrases[(int)Phrases.MBOX_CONTROLMODE_TITLE] + '\n' + '\n' + LangUtil.phrases[(int)Phrases.MBOX_CONTROLMODE_NOVICE] + '\n' + '\n' + LangUtil.phrases[(int)Phrases.MBOX_CONTROLMODE_EXPERT];
			mBox.prompts[0] = LangUtil.phrases[(int)Phrases.MBOX_OKAY];
			
			mBox.Initialize();
			mBox.Activate();
			
			_cameraPan.paused = true;
			mBox.OnMessageBoxClosedEvt += HandleMBoxOnMessageBoxClosedEvt;
			pinchDragText.Hide(true);
		}
		
		startButton.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		startButton.Text = LangUtil.phrases[(int)Phrases.START];
		
		menuButton.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		menuButton.Text = LangUtil.phrases[(int)Phrases.MENU];
		
		yourBestTime.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		yourBestTime.Text = LangUtil.phrases[(int)Phrases.YOUR_BEST_TIME];
		
		_scaleIn.Start();
		_fadeIn.Start();
		_fadeInTitle.Start();
	}
	
	/// <summary>
	/// Unsubscribes itself, so a later closing of the same shared message box does not run this
	/// handler again.
	/// </summary>
	private void HandleMBoxOnMessageBoxClosedEvt(int index) {
		
		mBox.OnMessageBoxClosedEvt -= HandleMBoxOnMessageBoxClosedEvt;
		
		_cameraPan.paused = false;
		pinchDragText.Hide(false);
	}
	
	public void Deactivate() {
		
		// Restores the fader only if Activate dimmed it. Rendering is forced back on and _hidden
		// cleared because Update may have turned the GUI camera off during a pan.
		if(_active) {
			fader.FadeOut();
		}
		
		_active = false;
		_hidden = false;
		
		guiCam.EnableRendering(true);
		
		// OnExitTransitionEnd deactivates the panel when the 0.5 s scale-out finishes, which is as
		// long as the fade-out.
		_scaleOut.AddTransitionEndDelegate(OnExitTransitionEnd);
		_scaleOut.Start();
		_fadeOut.Start();
		_btnSelect.Start();
		
		_isActive = false;
	}
	
	private void OnExitTransitionEnd(EZTransition trans) {
		trans.RemoveTransitionEndDelegate(OnExitTransitionEnd);
		gameObject.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!_isActive)
			return;
		
		// Return must be freshly pressed, but holding LeftControl or LeftAlt triggers ActivateHUD
		// on every frame it is held. Both this shortcut and the one below are ignored while the
		// message box is open.
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftAlt)) {
			if(!mBox.isActive) {
				gui.ActivateHUD();
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace)) {
			if(!mBox.isActive) {
				OnMenuBtnClick();
			}
		}
		
		if(_cameraPan != null) {
			// Panning started by the player, and not paused by the message box, clears the fader
			// and stops GUI rendering so the level is seen unobstructed. When panning stops, the
			// 0.5 alpha and rendering come back.
			if(_cameraPan.IsPanning() && !_hidden && !_cameraPan.paused) {
				Debug.Log("Intro: Enable Rendering");
				fader.SetAlpha(0f);
				guiCam.EnableRendering(false);
				_hidden = true;
			}
			else if(!_cameraPan.IsPanning() && _hidden) {
				Debug.Log("Intro: Disable Rendering");
				fader.SetAlpha(0.5f);
				guiCam.EnableRendering(true);
				_hidden = false;
			}
		}
	}
	
	public void OnNoviceBtnClick() {
		if(!_isActive) {
			return;
		}
		
		// The choice is saved and applied at once to the platform and crate; the clicked radio
		// button then gets the punch animation.
		UserData.Instance.SetBoolOption("OPTION_NOVICEHANDLING", true);
		
		_platform.SetNoviceHandling(true);
		_crate.SetNoviceHandling(true);
		
		_btnSelect.MainSubject = noviceButton.gameObject;
		_btnSelect.Start();
	}
	
	public void OnExpertBtnClick() {
		if(!_isActive) {
			return;
		}
		
		UserData.Instance.SetBoolOption("OPTION_NOVICEHANDLING", false);
		
		_platform.SetNoviceHandling(false);
		_crate.SetNoviceHandling(false);
		
		_btnSelect.MainSubject = expertButton.gameObject;
		_btnSelect.Start();
	}
	
	/// <summary>
	/// Always syncs the radio buttons with the saved option. The platform and crate are updated
	/// only once more than 0.2 s have passed since the level loaded.
	/// </summary>
	private void UpdateHandlingMode() {
		
		bool noviceHandling = UserData.Instance.GetBoolOption("OPTION_NOVICEHANDLING");
		
		if(noviceHandling) {
			noviceButton.Value = true;
			
			if(Time.timeSinceLevelLoad > 0.2f) {
				_platform.SetNoviceHandling(true);
				_crate.SetNoviceHandling(true);
			}
		} else {
			expertButton.Value = true;
			
			if(Time.timeSinceLevelLoad > 0.2f) {
				_platform.SetNoviceHandling(false);
				_crate.SetNoviceHandling(false);
			}
		}
	}
	
	public void OnStartBtnClick() {
		
		if(!_isActive) {
			return;
		}
		
		gui.ActivateHUD();
	}
	
	public void OnMenuBtnClick() {
		
		if(!_isActive) {
			return;
		}
		
		if(_active) {
			fader.FadeOut();
		}
		
		// Same exit as Deactivate, but _btnSelect now punches the menu button, and its end loads
		// the level selection scene.
		_scaleOut.AddTransitionEndDelegate(OnExitTransitionEnd);
		_scaleOut.Start();
		_fadeOut.Start();
		
		_btnSelect.MainSubject = menuButton.gameObject;
		_btnSelect.AddTransitionEndDelegate(OnMenuBtnComplete);
		
		// UI input is blocked and _isActive cleared before the punch starts, so no other button or
		// key can act during the 0.5 s exit.
		UIManager.instance.blockInput = true;
		
		_isActive = false;
		
		_btnSelect.Start();
		
		// Pending and visible ads are cleared only when GlobalSettings asks for ads.
		if(GlobalSettings.Instance.requestAds) {
			AdSystem.Instance.CancelAd();
			AdSystem.Instance.HideAd();
		}
	}
	
	public void OnMenuBtnComplete(EZTransition trans) {
		
		trans.RemoveTransitionEndDelegate(OnMenuBtnComplete);
		
		// Loads by scene name, so a scene called "LevelSelection" must be in the build.
		Application.LoadLevel("LevelSelection");
	}
}
