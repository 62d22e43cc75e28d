/*
 * Runs the level-complete screen. Activate scores the finished run, adds stars, saves the score
 * and unlocked levels, and moves the camera to a focus point. It also stores achievement and
 * analytics results in the _delayed fields. The ActivateTransitions coroutine then waits and
 * animates the panels in, and DoDelayedEvents sends the stored results once per activation: when
 * the success-in transition ends or when the player leaves first. Input handlers set _nextAction
 * and call OnDeactivate, which plays the out transition before OnDeactivateComplete loads a scene.
 * InitAnimations must run before Activate, because Activate and the coroutine start the
 * transitions it builds.
 */
using UnityEngine;
using System.Collections;

public class GameSuccess : MonoBehaviour
{	
	#region variables
	public SpriteText timeText;
	public SpriteText levelIndex;
	public SpriteText levelTitle;
	public StarRating starRating;
	public SpriteText newScore;
	public SpriteText newLevels;
	public SpriteText successTitle;
	public GameObject levelSummary;
	public GameObject shareScore;
	public UIButton menuBtn;
	public UIButton restartBtn;
	public UIButton nextLevelBtn;
	
	public GameStateGUI gui;
	public Fader fader;
	
	public Crate crate;
	public GameCamera gameCamera;
	public SmoothFollowCS smoothFollow;
	public CameraPan cameraPan;
	public Transform cameraFocusTarget;
	/// <summary>
	/// Distance back along -Z from cameraFocusTarget where the camera stops. This value and the two
	/// below are read only when InitAnimations first builds the focus transition, so later changes
	/// have no effect.
	/// </summary>
	public float cameraFocusDistance = 35.0f;
	public float cameraFocusDuration = 1.0f;
	public float cameraFocusDelay = 0.0f;
	
	public MessageBox mBox;
	
	/// <summary>
	/// Moves gameCamera to a fixed point. It is built once in InitAnimations and started in
	/// Activate, which needs it to exist.
	/// </summary>
	private EZTransition _focusCameraTrans;
	private AnimParams _focusCameraParams;
	
	#region Achievement stuff
	[SerializeField]
	private Island _island;
	[SerializeField]
	private Platform _platform;
	
	/// <summary>
	/// Set in Activate from SetScore and CalculateUnlockedLevels. They decide whether the new-score
	/// and new-levels banners animate in.
	/// </summary>
	private bool _newLevelsUnlocked = false, _newHighScore = false;
	
	/// <summary>
	/// True once DoDelayedEvents has run for the current activation. Activate resets it, so the
	/// events fire once even if both the transition end and OnDeactivate reach them.
	/// </summary>
	private bool _delayedEvents = false;
	private bool _delayedPerfection = false;
	/// <summary>
	/// Level id, time and perfection flag passed to SubmitScore. The time can be replaced by the
	/// stored time; see the check in Activate.
	/// </summary>
	private string _delayedLevel;
	private string _delayedAnalyticsId;
	private int _delayedCampaign;
	private float _delayedTime;
	
	/// <summary>
	/// Achievement flags computed in Activate while the level state is fresh, and read later in
	/// DoDelayedEvents.
	/// </summary>
	private bool _delayedMarathonMan;
	private bool _delayedNailedIt;
	private bool _delayedSafeLanding;
	private bool _delayedControlledDet;
	private bool _delayedSpeedDemon;
	#endregion
			
	private bool _isActive = false;
	private LevelData _currLevel;
		
	private EZTransition _successInTrans;
	private EZTransition _starsInTrans;
	private EZTransition _btnRestartInTrans;
	private EZTransition _btnMenuInTrans;
	private EZTransition _btnNextInTrans;
	private EZTransition _newLevelsInTrans;
	private EZTransition _newScoreInTrans;
	private EZTransition _levelSummaryInTrans;
	private EZTransition _shareInTrans;
	
	private EZTransition _successOutTrans;
	
	private EZTransition _btnSelect;

	public enum NextAction
	{
		RESTART,
		NEXT_LEVEL,
		MENU
	}
	/// <summary>
	/// Chosen by the input handlers before OnDeactivate. It decides which button gets the punch
	/// animation and which scene loads.
	/// </summary>
	private NextAction _nextAction;
	
	/// <summary>
	/// Seconds of weightless time that LevelManager must exceed for the Weightless achievement.
	/// </summary>
	public const float WEIGHTLESS_LIMIT = 4.0f;
	
	private bool _isWaitingToStart = true;
	
	private string _facebookPost = string.Empty;
	
	#endregion
	
	#region monobehaviors
	void Start()
	{	
	}
	#endregion
	
	public void SetActive(bool isActive)
	{
	}
	
	/// <summary>
	/// Overloads without a time pass 999 seconds.
	/// </summary>
	public void Activate() {	Activate(null, 999.0f);			}
	public void Activate(LevelData ld) {	Activate(ld, 999.0f);	}
	public void Activate(LevelData ld, float currTime)
	{			
		gameObject.SetActiveRecursively(true);

		// Sharing is switched off here, so the share panel is hidden before its transition plays.
		bool doSocial = false;
		if(!doSocial)
			shareScore.SetActiveRecursively( false );

		AudioManager.Instance.PlaySuccess();

		timeText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		timeText.Text = CommonFunctions.GenerateTimeString(currTime);
				
		levelTitle.SetFont( LanguageReferences.currFont, LanguageReferences.currMaterial );
		levelIndex.SetFont( LanguageReferences.currFont, LanguageReferences.currMaterial );
		
		if(ld != null)
		{
			levelTitle.Text = ld.levelName;
			
			levelIndex.Text = CommonFunctions.GenerateLevelIndexString(ld.campaignIndex, ld.levelIndex);
		}
		
		//fix particles on camera;
		smoothFollow.target = null;
		gameCamera.SetEnabled(false);
		cameraPan.SetEnabled(false);
		_focusCameraTrans.Start();
		
		//--
		// star rating
		
		int rating = 3;
		if(currTime > ld.goldTime)
		{
			rating--;
		}
		if(currTime > ld.silverTime)
		{
			rating--;
		}
		
		// Stars are added on every success, replays included, and the running total is saved at
		// once.
		GlobalSettings.Instance.starCount += rating;
		UserData.Instance.SetIntOption(UserData.StarCount, GlobalSettings.Instance.starCount);

		//--
		// delaying for achievement calls
		
		// marathon man...
		// finish a level taking two minutes or more
		if(currTime >= 120.0f)
		{
			_delayedMarathonMan = true;
		}
		else
		{
			_delayedMarathonMan = false;
		}
		
		// A safe landing needs the crate inside the platform and the platform's up axis within 60
		// degrees of world up (dot product above 0.5).
		Vector3 platformUp = _platform.transform.rotation * Vector3.up;

		if(_platform.CrateInside && Vector3.Dot(platformUp, Vector3.up) > 0.5f)
		{
			_delayedSafeLanding = true;
		}
		else
		{
			_delayedSafeLanding = false;
		}
		
		// Text for a social post, built from the level name and the formatted time.
		_facebookPost = "beat " + ld.levelName +" in " + CommonFunctions.GenerateTimeString(currTime) + ".";
		
		//--
		
		if(crate != null)
			crate.OnSuccess(rating);

		//-
		//check if perfection was previously earned
		
		bool hasPerfection = ld.userDataLevel.perfection;

		//-
		//begin levels and scoring
		
		_newHighScore = ld.userDataLevel.SetScore(currTime, LevelManager.Instance.perfection);
		_newLevelsUnlocked = UserData.Instance.CalculateUnlockedLevels();
		
		// Finishing without the novice handling option records expert controls for the level and
		// unlocks bonus 10.
		if(!UserData.Instance.GetBoolOption("OPTION_NOVICEHANDLING"))
		{
			ld.userDataLevel.SetExpertControls();
			BonusLevels.UnlockBonus10();
		}
		
		//-
		//check to see if we're on the last level to tweak next button
		
		if(GlobalSettings.Instance.GetNextLevel() == null)
		{
			if(GlobalSettings.Instance.restrictLevels)
			{
				nextLevelBtn.methodToInvoke = "OnDemoNextLevelPress";
			}
			else
			{
				nextLevelBtn.controlIsEnabled = false;
				nextLevelBtn.Hide(true);
			}
		}
		
		//star rating
		starRating.level = rating;
		starRating.perfection = LevelManager.Instance.perfection;
		
		//-
		//delayed achievement stuff

		// nailed it!
		// finish a level without mistakes the first time, yay!
		if(LevelManager.Instance.perfection)
		{
			_delayedNailedIt = true;
		}
		else
		{
			_delayedNailedIt = false;
		}
		
		_delayedEvents = false;
		_delayedLevel = ld.id;
		_delayedTime = currTime;
		_delayedAnalyticsId = ld.analyticId;
		_delayedPerfection = LevelManager.Instance.perfection;
		
		// A slower run that is the first perfect one submits the stored time instead. Example:
		// stored time 30, this run 35 and perfect for the first time, so 30 is sent with
		// perfection true.
		if(_delayedTime > ld.userDataLevel.time && _delayedPerfection && !hasPerfection)
		{
			_delayedTime = ld.userDataLevel.time;
		}
		
		// Perfection earned on an earlier run also counts toward the submitted flag.
		_delayedPerfection = _delayedPerfection || ld.userDataLevel.perfection;
		
		// control detonator
		_delayedControlledDet = LevelManager.Instance.explodedCrate;
		
		// Speed Demon is checked only in campaign index 4. It needs every level complete and a
		// total time under 240 seconds.
		if(ld.campaignIndex == 4)
		{
			CampaignData cd = LevelManifestManager.Instance.GetCampaign(ld.campaignIndex);
			
			if(cd != null)
			{
				LevelManifestManager.Instance.CalculateCampaignProgress(cd);
				Debug.Log("Level total time: " + cd.totalTime);
				Debug.Log("All levels complete?: " + cd.allLevelsComplete);
				if(cd.totalTime < 240.0f && cd.allLevelsComplete)
				{
					_delayedSpeedDemon = true;
				}
			}
		}
		
		// Everything above runs synchronously; the coroutine only handles the delayed visuals.
		StartCoroutine("ActivateTransitions");
	}
	
	/// <summary>
	/// Waits 1.75 seconds, then starts every in-transition at once, and their own delays stagger
	/// them. The two banners play only if Activate set their flags. The end of the success-in
	/// transition triggers the delayed events.
	/// </summary>
	public IEnumerator ActivateTransitions()
	{
		_isWaitingToStart = true;
		yield return new WaitForSeconds(1.75f);
		
		_isWaitingToStart = false;
		_successInTrans.AddTransitionEndDelegate(OnActivateComplete);
		
		_successInTrans.Start();
		_starsInTrans.Start();
		_btnRestartInTrans.Start();
		_btnNextInTrans.Start();
		_btnMenuInTrans.Start();
		
		_levelSummaryInTrans.Start();
		_shareInTrans.Start();
		
		if(_newLevelsUnlocked)
		{
			_newLevelsInTrans.Start();
		}
		if(_newHighScore)
		{
			_newScoreInTrans.Start();
		}
		
		fader.FadeIn();
	}
	
	/// <summary>
	/// Removes itself so repeated activations don't stack callbacks. It sends the delayed events
	/// unless OnDeactivate already did.
	/// </summary>
	public void OnActivateComplete(EZTransition trans)
	{
		trans.RemoveTransitionEndDelegate(OnActivateComplete);
		
		if(!_delayedEvents)
		{
			DoDelayedEvents();
		}
	}
	
	/// <summary>
	/// Shared exit path for every input handler. It removes the success-in callback so it can't
	/// fire after leaving and sends the delayed events if still pending. It blocks input so no
	/// second exit starts, then punches the chosen button and starts the out transition, whose end
	/// calls OnDeactivateComplete.
	/// </summary>
	public void OnDeactivate()
	{
		_successInTrans.RemoveTransitionEndDelegate(OnActivateComplete);
		if(!_delayedEvents)
		{
			DoDelayedEvents();
		}
		
		UIManager.instance.blockInput = true;
		
		if(_nextAction == NextAction.MENU)
		{
			_btnSelect.MainSubject = menuBtn.gameObject;
		}
		else if(_nextAction == NextAction.RESTART)
		{
			_btnSelect.MainSubject = restartBtn.gameObject;
		}
		else if(_nextAction == NextAction.NEXT_LEVEL)
		{
			_btnSelect.MainSubject = nextLevelBtn.gameObject;
		}
		
		//hide stuff
		_successOutTrans.AddTransitionEndDelegate(OnDeactivateComplete);
		_successOutTrans.Start();
		
		_btnSelect.Start();
	}
	
	/// <summary>
	/// Submits the score, logs two analytics events, tries both bonus unlocks and reports each
	/// achievement whose condition held. Barrel roll, from downtown and weightless read live
	/// platform, island and LevelManager state instead of stored flags. The level event's value is
	/// the time in hundredths, so 42.37 s gives 4237.
	/// </summary>
	private void DoDelayedEvents()
	{
		SocialMedia.Instance.SubmitScore(_delayedLevel, _delayedTime, _delayedPerfection);
		
		//analytics
		if(Google.analytics != null)
		{
			// The label joins a Unix timestamp and a random number from 0 to 99998 with an
			// underscore.
			Google.analytics.logEvent("/Levels", _delayedAnalyticsId, "Success", CommonFunctions.GetUnixTimestamp() + "_" + Random.Range(0, 99999), (int)(_delayedTime * 100));
			Google.analytics.logEvent("/Users", "Stats", "Earned", CommonFunctions.GetUnixTimestamp() + "_" + Random.Range(0, 99999), GlobalSettings.Instance.starCount);
		}
		
		BonusLevels.UnlockBonus9();
		BonusLevels.UnlockBonus10();
		
		if(_delayedMarathonMan)
		{
			CommonFunctions.SetAchievementProgress(AchievementConstants.MarathonMan, 1);
		}
		if(_delayedNailedIt)
		{
			CommonFunctions.SetAchievementProgress(AchievementConstants.NailedIt, 1);
		}
		if(_platform.Rolled)
		{
			CommonFunctions.SetAchievementProgress(AchievementConstants.DoABarrelRoll, 1);
		}
		if(_delayedSafeLanding)
		{
			CommonFunctions.SetAchievementProgress(AchievementConstants.SafeLanding, 1);
		}
		if(!_island.PlatformInside)
		{
			CommonFunctions.SetAchievementProgress(AchievementConstants.FromDowntown, 1);
		}
		if(LevelManager.Instance.WeightlessTime > WEIGHTLESS_LIMIT)
		{
			CommonFunctions.SetAchievementProgress(AchievementConstants.Weightless, 1);
		}
		if(_delayedControlledDet)
		{
			CommonFunctions.SetAchievementProgress(AchievementConstants.ControlledDetonation, 1);
		}
		if(_delayedSpeedDemon)
		{
			CommonFunctions.SetAchievementProgress(AchievementConstants.SpeedDemon, 1);
		}
		
		_delayedEvents = true;
	}
	
	/// <summary>
	/// Unblocks input, then loads LevelSelection for MENU and Game for both RESTART and NEXT_LEVEL.
	/// Next level differs only because GoToNextLevel already changed GlobalSettings.level.
	/// </summary>
	public void OnDeactivateComplete(EZTransition trans)
	{
		trans.RemoveTransitionEndDelegate(OnDeactivateComplete);
		
		UIManager.instance.blockInput = false;
		
		if(_nextAction == NextAction.MENU)
		{
			// do transitions out and back to level select
			Application.LoadLevel("LevelSelection");
		}
		else if(_nextAction == NextAction.RESTART)
		{
			// do transitions out and restart level
			Application.LoadLevel("Game");
		}
		else if(_nextAction == NextAction.NEXT_LEVEL)
		{
			// do transitions out and load next level
			Application.LoadLevel("Game");
		}
	}
	
	/// <summary>
	/// Hides the whole screen at once, with no transition.
	/// </summary>
	public void Deactivate()
	{
		gameObject.SetActiveRecursively(false);
		_isActive = false;
	}
	
	/// <summary>
	/// Escape, Backspace or F4 go to the menu. Return, or holding left Ctrl or left Alt, moves on.
	/// R or F1 restarts. Only one branch runs per frame, and each handler ignores input while it is
	/// blocked.
	/// </summary>
	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace) || Input.GetKeyDown(KeyCode.F4))
		{
			OnEscPressed();
		}
		else if(Input.GetKeyDown(KeyCode.Return) || Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.LeftAlt))
		{
			OnReturnPressed();
		}
		else if(Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.F1))
		{
			OnRestartBtnClick();
		}
	}
	
	/// <summary>
	/// Sets localized fonts and texts while the object is briefly active, then builds each
	/// transition once, each behind its own null check.
	/// </summary>
	public void InitAnimations()
	{
		gameObject.SetActiveRecursively(true);
		
		#region init fonts
		successTitle.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		newLevels.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		newScore.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		
		// Texts come from LangUtil.phrases, indexed by the Phrases enum.
		newLevels.Text = LangUtil.phrases[(int)Phrases.SUCCESS_LEVELS_UNLOCKED];
		newScore.Text = LangUtil.phrases[(int)Phrases.SUCCESS_HIGH_SCORE];
		successTitle.Text = LangUtil.phrases[(int)Phrases.SUCCESS_TITLE];
		
		menuBtn.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		restartBtn.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		nextLevelBtn.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		
		menuBtn.Text = LangUtil.phrases[(int)Phrases.MENU];
		restartBtn.Text = LangUtil.phrases[(int)Phrases.RESTART];
		nextLevelBtn.Text = LangUtil.phrases[(int)Phrases.NEXT_LEVEL];
		
		gameObject.SetActiveRecursively(false);
		#endregion
		
		if(_successInTrans == null)
		{
			_successInTrans = new EZTransition("GameSuccessSuccessInTrans");
			
			AnimParams curr = _successInTrans.AddElement(EZAnimation.ANIM_TYPE.Scale);
			curr.duration = 0.5f;
			curr.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			curr.mode = EZAnimation.ANIM_MODE.FromTo;
			curr.vec = new Vector3(0.75f, 0.75f, 0.75f);
			curr.vec2 = Vector3.one;
			
			curr = _successInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			curr.duration = 0.5f;
			curr.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			curr.mode = EZAnimation.ANIM_MODE.FromTo;
			curr.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			curr.color2 = Color.white;
			
			_successInTrans.MainSubject = timeText.gameObject.transform.parent.gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _successInTrans, timeText.gameObject.transform.parent.gameObject);
		}
		
		if(_starsInTrans == null)
		{
			_starsInTrans = new EZTransition("GameSuccessStarsInTrans");
			
			AnimParams curr = _starsInTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
			curr.duration = 0.5f;
			curr.delay = 0.15f;
			curr.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			curr.mode = EZAnimation.ANIM_MODE.FromTo;
			curr.vec = new Vector3(0, -30, 0);
			curr.vec2 = new Vector3(0, 10, 0);
			
			curr = _starsInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			curr.duration = 0.5f;
			curr.delay = 0.15f;
			curr.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			curr.mode = EZAnimation.ANIM_MODE.FromTo;
			curr.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			curr.color2 = Color.white;
			
			_starsInTrans.MainSubject = starRating.gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _starsInTrans, starRating.gameObject);
		}
		
		// Templates filled in the menu-button branch and copied into the restart and next buttons,
		// which override only their translate endpoints. If the menu transition already exists
		// when the others are built, they copy these blank params.
		AnimParams fadeSprite = new AnimParams(null);
		AnimParams fadeText = new AnimParams(null);
		AnimParams translate = new AnimParams(null);
		
		if(_btnMenuInTrans == null)
		{
			_btnMenuInTrans = new EZTransition("GameSuccessBtnMenuInTrans");
			
			fadeSprite = _btnMenuInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			fadeSprite.duration = 0.5f;
			fadeSprite.delay = 0.25f;
			fadeSprite.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			fadeSprite.mode = EZAnimation.ANIM_MODE.FromTo;
			fadeSprite.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			fadeSprite.color2 = Color.white;
			
			fadeText = _btnMenuInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			fadeText.duration = 0.5f;
			fadeText.delay = 0.25f;
			fadeText.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			fadeText.mode = EZAnimation.ANIM_MODE.FromTo;
			fadeText.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
			fadeText.color2 = Color.black;
			
			translate = _btnMenuInTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
			translate.duration = 0.5f;
			translate.delay = 0.25f;
			translate.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			translate.mode = EZAnimation.ANIM_MODE.FromTo;
			translate.vec = new Vector3(0.0f, -300.0f, 0.0f);
			translate.vec2 = new Vector3(0.0f, -230.0f, 0.0f);
			
			_btnMenuInTrans.MainSubject = menuBtn.gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _btnMenuInTrans, menuBtn.gameObject);
		}
		
		if(_btnRestartInTrans == null)
		{
			_btnRestartInTrans = new EZTransition("GameSuccessBtnRestartInTrans");


			AnimParams curr = _btnRestartInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			curr.Copy(fadeSprite);
			
			curr = _btnRestartInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			curr.Copy(fadeText);
			
			curr = _btnRestartInTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
			curr.Copy(translate);
			// Restart slides in from the left, from x -800 to -640.
			curr.vec = new Vector3(-800.0f, -240.0f, 0.0f);
			curr.vec2 = new Vector3(-640.0f, -160.0f, 0.0f);
			
			_btnRestartInTrans.MainSubject = restartBtn.gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _btnRestartInTrans, restartBtn.gameObject);
		}
		
		if(_btnNextInTrans == null)
		{
			_btnNextInTrans = new EZTransition("GameSuccessBtnMenuInTrans");

			AnimParams curr = _btnNextInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			curr.Copy(fadeSprite);
			
			curr = _btnNextInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			curr.Copy(fadeText);
			
			curr = _btnNextInTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
			curr.Copy(translate);
			// Next slides in from the right, mirroring restart.
			curr.vec = new Vector3(800.0f, -240.0f, 0.0f);
			curr.vec2 = new Vector3(640.0f, -160.0f, 0.0f);
			
			_btnNextInTrans.MainSubject = nextLevelBtn.gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _btnNextInTrans, nextLevelBtn.gameObject);
		}
		
		if(_newLevelsInTrans == null)
		{
			_newLevelsInTrans = new EZTransition("GameSuccessNewLevelsInTrans");
			AnimParams curr = _newLevelsInTrans.AddElement(EZAnimation.ANIM_TYPE.Scale);
			curr.duration = 0.5f;
			curr.delay = 0.5f;
			curr.mode = EZAnimation.ANIM_MODE.FromTo;
			curr.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			curr.vec = new Vector3(1.5f, 1.5f, 1.5f);
			curr.vec2 = Vector3.one;
			
			_newLevelsInTrans.MainSubject = newLevels.gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _newLevelsInTrans, newLevels.gameObject);

			// The fade is added after the sub-objects are assigned, unlike the other transitions.
			curr = _newLevelsInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			curr.Copy(EZAnimationTools.fadeTextToWhite);
			curr.delay = 0.5f;
		}
		
		if(_newScoreInTrans == null)
		{
			_newScoreInTrans = new EZTransition("GameSuccessNewScoreInTrans");
			AnimParams curr = _newScoreInTrans.AddElement(EZAnimation.ANIM_TYPE.Scale);
			curr.duration = 0.5f;
			curr.delay = 0.5f;
			curr.mode = EZAnimation.ANIM_MODE.FromTo;
			curr.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			curr.vec = new Vector3(1.5f, 1.5f, 1.5f);
			curr.vec2 = Vector3.one;
			
			curr = _newScoreInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			curr.Copy(EZAnimationTools.fadeTextToWhite);
			curr.delay = 0.5f;
			
			_newScoreInTrans.MainSubject = newScore.gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _newScoreInTrans, newScore.gameObject);
		}
		
		if(_levelSummaryInTrans == null)
		{
			_levelSummaryInTrans = new EZTransition("GameSuccessLevelSummaryInTrans");
			AnimParams curr = _levelSummaryInTrans.AddElement(EZAnimation.ANIM_TYPE.Scale);
			curr.Copy(EZAnimationTools.scaleInQuarter);

			curr = _levelSummaryInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			curr.Copy(EZAnimationTools.fadeTextToWhite);
			
			_levelSummaryInTrans.MainSubject = levelSummary;
			CommonFunctions.AssignSubObjectsToTransition(ref _levelSummaryInTrans, levelSummary);
		}
		
		if(_shareInTrans == null)
		{
			_shareInTrans = new EZTransition("GameSummaryShareScoreInTrans");
			AnimParams curr = _shareInTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
			curr.duration = 1.0f;
			curr.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			curr.mode = EZAnimation.ANIM_MODE.FromTo;
			curr.vec = new Vector3(0.0f, -740.0f, 0.0f);
			curr.vec2 = new Vector3(0.0f, -440.0f, 0.0f);
			
			curr = _shareInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			curr.Copy(EZAnimationTools.fadeTextToWhite);
			
			curr = _shareInTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			curr.Copy(EZAnimationTools.fadeSpriteToWhite);
			
			_shareInTrans.MainSubject = shareScore;
			CommonFunctions.AssignSubObjectsToTransition(ref _shareInTrans, shareScore);
		}
		
		// auto-color for transitions to work at beginning
		SpriteText[] stChildren = gameObject.GetComponentsInChildren<SpriteText>(true);
		for(int i = 0; i < stChildren.Length; i++)
		{
			stChildren[i].SetColor(new Color(0f, 0f, 0f, 0f));
		}
		
		SimpleSprite[] ssChildren = gameObject.GetComponentsInChildren<SimpleSprite>(true);
		for(int i = 0; i < ssChildren.Length; i++)
		{
			ssChildren[i].SetColor(new Color(0f, 0f, 0f, 0f));
		}
		
		UIButton[] btnChildren = gameObject.GetComponentsInChildren<UIButton>(true);
		for(int i = 0; i < btnChildren.Length; i++)
		{
			btnChildren[i].SetColor(new Color(0f, 0f, 0f, 0f));
		}
		
		// The out transition covers the whole screen object, scaling and fading everything
		// together.
		if(_successOutTrans == null)
		{
			_successOutTrans = new EZTransition("GameSuccessSuccessOutTrans");

			AnimParams curr = _successOutTrans.AddElement(EZAnimation.ANIM_TYPE.Scale);
			curr.Copy(EZAnimationTools.scaleOutQuarter);
			
			curr = _successOutTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			curr.Copy(EZAnimationTools.fadeSpriteToClear);
			
			curr = _successOutTrans.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			curr.Copy(EZAnimationTools.fadeTextToClear);
			
			_successOutTrans.MainSubject = gameObject;
			CommonFunctions.AssignSubObjectsToTransition(ref _successOutTrans, gameObject);
		}
		
		// OnDeactivate sets its subject to the button that matches _nextAction.
		if(_btnSelect == null)
		{
			_btnSelect = new EZTransition("GameSuccessBtnSelect");
			AnimParams curr = _btnSelect.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
			curr.Copy(EZAnimationTools.punchScaleButtonSelect);
		}
		
		if(_focusCameraTrans == null)
		{
			_focusCameraTrans = new EZTransition("FocusCamera");
			_focusCameraParams = _focusCameraTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
			_focusCameraParams.duration = cameraFocusDuration;
			_focusCameraParams.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			_focusCameraParams.mode = EZAnimation.ANIM_MODE.To;
			_focusCameraParams.delay = cameraFocusDelay;
			// The target is fixed from cameraFocusTarget's position at this moment, pulled back
			// cameraFocusDistance along -Z. Mode To moves the camera from wherever it is when
			// started.
			_focusCameraParams.vec = cameraFocusTarget.position + new Vector3(0.0f, 0.0f, -cameraFocusDistance);
			
			_focusCameraTrans.MainSubject = gameCamera.gameObject;
		}
	}
	
	/// <summary>
	/// Every handler returns while input is blocked or the message box is up. Once OnDeactivate has
	/// started, this stops a second exit.
	/// </summary>
	public void OnEscPressed()
	{
		if(UIManager.instance.blockInput || mBox.isActive)
		{
			return;
		}
			
		_nextAction = NextAction.MENU;
		OnDeactivate();
	}
	
	/// <summary>
	/// In demo builds on the last level this shows the purchase prompt; otherwise it moves on to
	/// the next level.
	/// </summary>
	public void OnReturnPressed()
	{
		if(UIManager.instance.blockInput || mBox.isActive)
		{
			return;
		}
		
		if(GlobalSettings.Instance.restrictLevels && GlobalSettings.Instance.GetNextLevel() == null)
		{
			OnDemoNextLevelPress();
		}
		else
		{
			GoToNextLevel();
		}
	}
	
	public void OnRestartBtnClick()
	{
		if(UIManager.instance.blockInput || mBox.isActive)
		{
			return;
		}
		
		_nextAction = NextAction.RESTART;
		OnDeactivate();
	}
	
	public void OnMenuBtnClick()
	{
		if(UIManager.instance.blockInput || mBox.isActive)
		{
			return;
		}
		
		_nextAction = NextAction.MENU;
		OnDeactivate();
	}
	
	public void OnNextBtnClick()
	{
		if(UIManager.instance.blockInput || mBox.isActive)
		{
			return;
		}
		
		GoToNextLevel();
	}
	
	public void OnFacebookBtnClick()
	{
	}
	public void OnTwitterBtnClick()
	{
	}
	
	/// <summary>
	/// Switches campaign when the next level belongs to another one, makes it current, then exits
	/// with NEXT_LEVEL. With no next level, nothing happens.
	/// </summary>
	private void GoToNextLevel()
	{
		if(GlobalSettings.Instance.GetNextLevel() != null)
		{
			if(GlobalSettings.Instance.GetCurrentLevel().campaignIndex != GlobalSettings.Instance.GetNextLevel().campaignIndex)
			{
				GlobalSettings.Instance.campaign = LevelManifestManager.Instance.GetCampaign(GlobalSettings.Instance.GetNextLevel().campaignIndex);
			}
			GlobalSettings.Instance.level = GlobalSettings.Instance.GetNextLevel();
			
			_nextAction = NextAction.NEXT_LEVEL;
			OnDeactivate();
		}
	}
	
	/// <summary>
	/// Shows the demo message box with okay and buy prompts, and subscribes to its close event.
	/// </summary>
	private void OnDemoNextLevelPress()
	{
		mBox.label = LangUtil.phrases[(int)Phrases.DEMO_LEVELS];
		mBox.prompts[0] = LangUtil.phrases[(int)Phrases.MBOX_OKAY];
		mBox.prompts[1] = LangUtil.phrases[(int)Phrases.MBOX_BUYNOW];
		mBox.Initialize();
		mBox.OnMessageBoxClosedEvt += mBox_OnMessageBoxClosedEvt;
		mBox.Activate();
	}
	
	/// <summary>
	/// Unsubscribes so this runs once per prompt. Index 1, the buy prompt, opens the app store;
	/// either choice then calls OnMenuBtnClick.
	/// </summary>
	private void mBox_OnMessageBoxClosedEvt (int index)
	{
		mBox.OnMessageBoxClosedEvt -= mBox_OnMessageBoxClosedEvt;
		if(index == 1)
		{
			AppStore.openAppStore(false);
		}
		OnMenuBtnClick();
	}
}
