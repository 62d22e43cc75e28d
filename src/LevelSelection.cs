/*
 * Runs the level-select screen. Start blocks input, reloads level and user data, builds every
 * intro and exit animation and shows the chosen campaign's title. LateUpdate waits two frames
 * before StartTransitions plays the intro, slides in the level list and reports achievement
 * progress from the list's counts; input unblocks when the back button finishes arriving. Play,
 * Esc and leaderboard actions set _nextScene and call StartTransitionOut, which blocks input again
 * and loads that scene asynchronously once the title group has left, while LevelList feeds the
 * highlighted level through SetLevelData into the LevelSummary panel.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour
{
	public LevelList levelList;
	
	public UIButton btnBack;
	public UIButton btnLeaderboard;
	public UIButton btnPlay;
	
	public SpriteText  titleText;
	public SpriteText  completeText;
	public SpriteText  userTimeText;
	public StarRating  userRating;
	public SpriteText  levelNameText;
	public SpriteText	goldTimeText;
	public SpriteText	silverTimeText;
	
	public UIManager 	uiMan;
	public GUICamera	guiCam;
	
	private CampaignData _campaign;
	
	public LevelSummary summary;
	
	private string _nextScene = string.Empty;
	
	// Transitions
	private EZTransition _titleGroupTransIn;
	private EZTransition _titleNameTextTransIn;
	private EZTransition _titleProgTextTransIn;
	private EZTransition _listTransIn;
	private EZTransition _listFadeTransIn;
	private EZTransition _rightBtnTransIn;
	private EZTransition _backBtnTransIn;
	
	private EZTransition _titleGroupTransOut;
	private EZTransition _rightBtnTransOut;
	private EZTransition _backBtnTransOut;
	
	private EZTransition _selectTrans;
	
	public GameObject rightButtons;
	public MessageBox mBox;
	
	/// <summary>
	/// Counts LateUpdate calls from -2: the calls at -2 and -1 only count up, the third call (at 0)
	/// starts the intro, and afterwards LateUpdate does nothing.
	/// </summary>
	private int _transUpdateCount = -2;
	
	/// <summary>
	/// Achievement ids indexed by campaign index; the three arrays are read together and share the
	/// single length check in StartTransitions.
	/// </summary>
	private string[] _achMapComplete = {AchievementConstants.SunnySkiesCompleted, AchievementConstants.DuskCompleted, AchievementConstants.StarlightCompleted, AchievementConstants.StormySkiesCompleted, AchievementConstants.AridWastelandCompleted};
	private string[] _achMapPerfect = {AchievementConstants.PerfectionistVol_1, AchievementConstants.PerfectionistVol_2, AchievementConstants.PerfectionistVol_3, AchievementConstants.PerfectionistVol_4, AchievementConstants.PerfectionistVol_5};
	private string[] _achMapThreeStar = {AchievementConstants.GoldenSkies, AchievementConstants.GoldenEvenings, AchievementConstants.GoldenStarlight, AchievementConstants.GoldenRain, AchievementConstants.GoldenWasteland};
	
	void LateUpdate()
	{
		if (_transUpdateCount <= 0)
		{
			if (_transUpdateCount == 0)
				StartTransitions();
			_transUpdateCount++;
		}
	}
	
	void UpdateLanguage()
	{
		completeText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		
		btnLeaderboard.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		btnPlay.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		btnBack.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		
		// Needs _campaign, so it can only run after Start has chosen the campaign.
		completeText.Text = CommonFunctions.GeneratePercentCompletePhrases(_campaign.percentComplete);
		
		btnLeaderboard.Text = LangUtil.phrases[(int)Phrases.LEADERBOARD];
		btnPlay.Text = LangUtil.phrases[(int)Phrases.PLAY_BUTTON];
		btnBack.Text = LangUtil.phrases[(int)Phrases.BACK];
	}
	
	void StartTransitions()
	{
		// The title group slides up from 400 below while its name and progress texts fade in from
		// transparent.
		_titleGroupTransIn.Start();
		_titleProgTextTransIn.Start();
		_titleNameTextTransIn.Start();
		// Only the back button's intro signals the end, so input unblocks and the play button
		// starts pulsing when that one-second move completes.
		_backBtnTransIn.AddTransitionEndDelegate(OnStartTransitionsEnd);
		
		_rightBtnTransIn.Start();
		_backBtnTransIn.Start();
		
		rightButtons.transform.localPosition = new Vector3(540,-380,0);
		titleText.transform.parent.localPosition = Vector3.zero;
		levelList.StartTransitions();
		
		// Campaigns past the five mapped entries report no achievement progress.
		if (_campaign.campaignIndex < _achMapComplete.Length)
		{
			CommonFunctions.SetAchievementProgress(_achMapComplete[_campaign.campaignIndex], levelList.numLevelsComplete);
			CommonFunctions.SetAchievementProgress(_achMapPerfect[_campaign.campaignIndex], levelList.numLevelsPerfect);
			CommonFunctions.SetAchievementProgress(_achMapThreeStar[_campaign.campaignIndex], levelList.numLevelsThreeStar);
		}
	}
	
	void OnStartTransitionsEnd(EZTransition trans)
	{	
		// Removed right away so a later run of the same transition does not call this again.
		trans.RemoveTransitionEndDelegate(OnStartTransitionsEnd);
		
		UIManager.instance.blockInput = false;
		
		_pulsePlayButton = true;
		// Phase 3π/2 makes Update's sin(t·5) start at -1, so the pulse begins at scale 1 and grows
		// smoothly.
		_pulseTime = Mathf.PI * 3f / 2f;
	}
	
	void StartTransitionOut()
	{
		// With input blocked, every guarded handler ignores further presses while the exit runs.
		uiMan.blockInput = true;
		
		// The title group's exit runs longest (0.25 s delay plus 1 s), so the scene load waits for
		// every exit animation here.
		_titleGroupTransOut.AddTransitionEndDelegate(OnExitTransitionComplete);
		
		// Punches whichever button the caller last set as MainSubject.
		_selectTrans.Start();
		
		_titleGroupTransOut.Start();
		_rightBtnTransOut.Start();
		_backBtnTransOut.Start();
		levelList.StartTransitionsOut();
		summary.StartTransitionOut();
	}
	
	void Start() 
	{
		// Resets timeScale to 1 so the one-second transitions run at real speed.
		Time.timeScale = 1;
		
		// Input stays blocked until OnStartTransitionsEnd, so nothing can be pressed while the
		// intro plays.
		UIManager.instance.blockInput = true;
		
		Loading.DeactivateInstance();
		
		LangUtil.Initialize();
		
		LevelManifestManager.Instance.LoadLevelData();
		UserData.Instance.UpdateCampaigns();
		
		if (SocialMedia.Instance.isUserLoggedIn)
			SocialMedia.Instance.TrySubmitOfflineData();
		
		// Transitions
		
		AnimParams param;
		_titleGroupTransIn = new EZTransition("TitleGroupTransIn");
		param = _titleGroupTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		param.mode = EZAnimation.ANIM_MODE.FromTo;
		param.duration = 1;
		param.vec = new Vector3(0,-400,0);
		param.vec2 = new Vector3(0,0,0);
		param.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		_titleGroupTransIn.MainSubject = titleText.transform.parent.gameObject;
		
		_titleNameTextTransIn = new EZTransition("TitleNameTextTransIn");
		param = _titleNameTextTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		param.mode = EZAnimation.ANIM_MODE.FromTo;
		param.duration = 1f;
		param.color = new Color(0,0,0,0);
		param.color2 = titleText.color;
		param.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		_titleNameTextTransIn.MainSubject = titleText.gameObject;
		
		_titleProgTextTransIn = new EZTransition("TitleProgTextTransIn");
		// Copies the name fade, then swaps its end color so the progress text fades to its own
		// color.
		_titleProgTextTransIn.Copy(_titleNameTextTransIn);
		param = _titleProgTextTransIn.animParams[0];
		param.color2 = completeText.color;
		_titleProgTextTransIn.MainSubject = completeText.gameObject;
		
		_rightBtnTransIn = new EZTransition("RightBtnTransIn");
		param = _rightBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		param.mode = EZAnimation.ANIM_MODE.FromTo;
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		// Right buttons grow from (0.8, 0.6, 0.8) to full size while their sprites fade in to
		// white and their text to black.
		param.vec = new Vector3(0.8f,0.6f,0.8f);
		param.vec2 = Vector3.one;
		_rightBtnTransIn.MainSubject = rightButtons;
		param = _rightBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		param.mode = EZAnimation.ANIM_MODE.FromTo;
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		param.color = new Color(0,0,0,0);
		param.color2 = Color.white;
		param = _rightBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		param.mode = EZAnimation.ANIM_MODE.FromTo;
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		param.color = new Color(0,0,0,0);
		param.color2 = Color.black;
		CommonFunctions.AssignSubObjectsToTransition(ref _rightBtnTransIn, rightButtons);
		
		_backBtnTransIn = new EZTransition("BackBtnTransIn");
		param = _backBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		param.mode = EZAnimation.ANIM_MODE.To;
		// Target is 180 right and 100 up from the camera's bottom-left corner; the exit and
		// PositionElements use the same x with y 200 below the bottom edge.
		param.vec = new Vector3(-guiCam.CamWidth/2+180,-guiCam.CamHeight/2+100,-40);
		_backBtnTransIn.MainSubject = btnBack.gameObject;
		
		_titleGroupTransOut = new EZTransition("TitleGroupTransOut");
		param = _titleGroupTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
		param.mode = EZAnimation.ANIM_MODE.To;
		param.delay = 0.25f;
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		param.vec = new Vector3(0,-400,0);
		param = _titleGroupTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		param.mode = EZAnimation.ANIM_MODE.To;
		param.delay = 0.25f;
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		param.color = new Color(0,0,0,0);
		param = _titleGroupTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		param.mode = EZAnimation.ANIM_MODE.To;
		param.duration = 1f;
		param.delay = 0.25f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		param.color = new Color(0,0,0,0);
		_titleGroupTransOut.MainSubject = titleText.transform.parent.gameObject;
		CommonFunctions.AssignSubObjectsToTransition(ref _titleGroupTransOut, titleText.transform.parent.gameObject);
		
		_rightBtnTransOut = new EZTransition("RightBtnTransOut");
		param = _rightBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		param.mode = EZAnimation.ANIM_MODE.To;
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		param.color = new Color(0,0,0,0);
		param = _rightBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		param.mode = EZAnimation.ANIM_MODE.To;
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		param.color = new Color(0,0,0,0);
		param = _rightBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
		param.mode = EZAnimation.ANIM_MODE.To;
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		param.vec = new Vector3(0.75f,0.75f,0.75f);
		_rightBtnTransOut.MainSubject = rightButtons;
		CommonFunctions.AssignSubObjectsToTransition(ref _rightBtnTransOut, rightButtons);
		
		_backBtnTransOut = new EZTransition("BackBtnTransOut");
		param = _backBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
		param.duration = 1f;
		param.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		param.mode = EZAnimation.ANIM_MODE.To;
		param.vec = new Vector3(-guiCam.CamWidth/2+180,-guiCam.CamHeight/2-200,-40);
		_backBtnTransOut.MainSubject = btnBack.gameObject;

		_selectTrans = new EZTransition("SelectTrans");
		param = _selectTrans.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
		// Has no MainSubject yet; the click handlers assign the pressed button before
		// StartTransitionOut plays it.
		param.vec = new Vector3(0.5f,0.5f,0.5f);
		param.duration = 1f;
		
		// Initialize campaign data
		if (GlobalSettings.Instance.campaign != null)
		{
			_campaign = GlobalSettings.Instance.campaign;
		}
		else
		{
			_campaign = LevelManifestManager.Instance.GetCampaign(0);
		}
		
		titleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		titleText.Text = _campaign.campaignName;
		
		_pulsePlayButton = false;
		_pulseTime = Mathf.PI * 3f / 2f;
		
		UpdateLanguage();
		PositionElements();
		btnLeaderboard.Hide(true);
	}
	
	void PositionElements()
	{
		// Starts the back button below the screen so its intro slides it up into view.
		btnBack.transform.position = new Vector3(-guiCam.CamWidth/2+180,-guiCam.CamHeight/2-200,-40);
	}
	
	public void SetLevelData(LevelData level)
	{
		summary.SetData(level);
	}
	
	public void LoadLevel()
	{
		if (UIManager.instance.blockInput || mBox.isActive)
			return;
		
		if (levelList.currIcon == null)
			return;
		
		_pulsePlayButton = false;
		
		// Hands the highlighted level to GlobalSettings for the next scene before the exit starts.
		GlobalSettings.Instance.level = levelList.currIcon.GetLevelData();
		_nextScene = "Game";
		
		StartTransitionOut();
	}
	
	private bool _pulsePlayButton = false;
	private Vector3 _playButtonScale;
	private float _pulseTime;
	
	void Update()
	{
		// Escape and Backspace both go back; the sound plays first but is itself skipped while
		// input is blocked.
		if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace))
		{
			PlayMoveBackSound();
			OnEscPressed();
		}
		
		if (Input.GetKeyDown(KeyCode.Return))
		{
			PlayStateChangeSound();
			OnPlayButtonClick();
		}
		
		if (_pulsePlayButton)
		{
			_pulseTime += Time.deltaTime;
			
			// Scale oscillates between 1 and 1.05: sin is mapped to 0..1, times 0.05, plus 1, with
			// a period of 2π/5, about 1.26 s.
			float f = Mathf.Sin(_pulseTime * 5) / 2 + 0.5f;
			f = f * 0.05f;
			f = f + 1;
			
			btnPlay.transform.localScale = Vector3.one * f;
		}
	}
	
	void OnCampaignButtonClick()
	{
		if (UIManager.instance.blockInput || mBox.isActive)
			return;
		
		_nextScene = "CampaignSelect";
		StartTransitionOut();
	}
	
	void OnEscPressed()
	{
		if (UIManager.instance.blockInput || mBox.isActive)
			return;
		
		// Setting MainSubject chooses which button the shared select animation punches.
		_selectTrans.MainSubject = btnBack.gameObject;
		
		_nextScene = "CampaignSelect";
		StartTransitionOut();
	}

	void OnPlayButtonClick()
	{
		if (UIManager.instance.blockInput || mBox.isActive)
			return;
		
		_selectTrans.MainSubject = btnPlay.gameObject;
		
		// LoadLevel repeats the guard and also requires a current icon before anything starts.
		LoadLevel();
	}
	
	void OnLeaderboardBtnClick()
	{
		if (UIManager.instance.blockInput || mBox.isActive)
			return;
		
		_selectTrans.MainSubject = btnLeaderboard.gameObject;
		GlobalSettings.Instance.level = levelList.currIcon.GetLevelData();
		
		_nextScene = "Leaderboard";
		StartTransitionOut();
	}
	
	/// <summary>
	/// Shows a two-option box; choosing the second option opens the app store through
	/// OnMessageBoxClosed.
	/// </summary>
	void OnLeaderboardBtnClickDemo()
	{
		mBox.prompts[0] = LangUtil.phrases[(int)Phrases.MBOX_OKAY];
		mBox.prompts[1] = LangUtil.phrases[(int)Phrases.MBOX_BUYNOW];
		mBox.label = LangUtil.phrases[(int)Phrases.DEMO_LEADERBOARDS];
		mBox.Initialize();
		
		// Removed first, so opening the box again keeps a single handler.
		mBox.OnMessageBoxClosedEvt -= OnMessageBoxClosed;
		mBox.OnMessageBoxClosedEvt += OnMessageBoxClosed;
		mBox.Activate();
	}
	
	void OnExitTransitionComplete(EZTransition trans)
	{
		trans.RemoveTransitionEndDelegate(OnExitTransitionComplete);
		
		Loading.ActivateInstance();
		// _nextScene was set by whichever handler started the exit.
		Application.LoadLevelAsync(_nextScene);
	}
	
	void OnMessageBoxClosed(int selectedIndex)
	{
		// Index 1 is the second prompt, set to the buy option in OnLeaderboardBtnClickDemo.
		if (selectedIndex == 1)
		{
			AppStore.openAppStore(false);
		}
	}
	
	#region sound play functions
	private AudioSource _stateChangeSound;
	private AudioSource _moveBackSound;
	private AudioSource _moveForwardFastSound;
	
	void PlayStateChangeSound()
	{
		if (uiMan.blockInput)
			return;
		
		// Each sound source is looked up by scene path on first use and cached afterward.
		if (_stateChangeSound == null)
			_stateChangeSound = GameObject.Find("AudioSources/StateChange").audio;
		_stateChangeSound.Play();
	}
	
	void PlayMoveBackSound()
	{
		if (uiMan.blockInput)
			return;
		
		if (_moveBackSound == null)
			_moveBackSound = GameObject.Find("AudioSources/MoveBack").audio;
		_moveBackSound.Play();
	}
	
	void PlayMoveForwardFastSound()
	{
		if (uiMan.blockInput)
			return;
		
		if (_moveForwardFastSound == null)
			_moveForwardFastSound = GameObject.Find("AudioSources/MoveForwardFast").audio;
		_moveForwardFastSound.Play();
	}
	
	#endregion
}
