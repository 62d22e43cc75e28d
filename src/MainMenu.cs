/*
 * Drives the main menu scene. Start localizes labels, collects or builds an intro and an exit
 * EZTransition for each menu element, gives every button one shared select transition, syncs the
 * audio toggles, logs first-run analytics and plays the intros. OnIntroTransitionEnd clears
 * uiMan.blockInput once the talbeVel button's intro ends. A click that navigates sets _nextScene
 * and _selectTrans.MainSubject, then OnExitTransitionStart stops running intros, blocks input and
 * plays every exit. When the trophy button's exit finishes, OnExitTransitionEnd either quits or
 * loads _nextScene asynchronously behind the loading screen. Update polls keys and a short timer
 * that checks social login state after the dashboard opens.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Meant to sit on a parent of the menu buttons, because Start gathers every UIButton and
/// UIStateToggleBtn through GetComponentsInChildren.
/// </summary>
public class MainMenu : MonoBehaviour
{	
	// BEGIN UI properties -------------
	public UIButton playButton = null;
	public UIButton instructionsButton = null;
	public UIButton optionsButton = null;
	public UIButton trophyButton = null;
	public UVSprite titleButton = null;  // this is not an actual button, but it behaves like one (which is why its not UIButton)
	public UIStateToggleBtn musicButton = null;
	public UIStateToggleBtn sfxButton = null;
	public UIStateToggleBtn fullscreenButton = null;
	public UIButton facebookButton = null;
	public UIButton socialButton = null;
	public UIButton talbeVelButton = null;
	public UIButton valdeFenButton = null;	
	public UIButton giftButton = null;		
	public UIButton exitButton = null;
	// END --------------------------
	
	public MessageBox mBox = null;  // this is a regular message box
	/// <summary>
	/// Shown only on the first Play press. Its prompt at index 1 opens Instructions, and any other
	/// index continues to CampaignSelect.
	/// </summary>
	public MessageBox mBoxInstruct = null; // message box for launching instructions screen
	/// <summary>
	/// Index 1 unlocks bonus level 8, plays the select animation on the talbeVel button and opens a
	/// link.
	/// </summary>
	public MessageBox mBoxTalbeVel = null;
	
	// BEGIN Animations -------------	
	private EZTransition _playBtnIntroTrans = null;
	private EZTransition _instructionsBtnIntroTrans = null;
	private EZTransition _optionsBtnIntroTrans = null;
	private EZTransition _trophyBtnIntroTrans = null;
	private EZTransition _titleBtnIntroTrans = null;
	private EZTransition _musicBtnIntroTrans = null;
	private EZTransition _sfxBtnIntroTrans = null;
	private EZTransition _facebookBtnIntroTrans = null;
	private EZTransition _socialBtnIntroTrans = null;
	private EZTransition _talbeVelBtnIntroTrans = null;
	private EZTransition _giftBtnIntroTrans = null;
	
	/// <summary>
	/// Exit counterparts of the intro transitions, filled the same two ways in Start.
	/// </summary>
	private EZTransition _playBtnExitTrans = null;
	private EZTransition _instructionsBtnExitTrans = null;
	private EZTransition _optionsBtnExitTrans = null;
	private EZTransition _trophyBtnExitTrans = null;
	private EZTransition _titleBtnExitTrans = null;
	private EZTransition _musicBtnExitTrans = null;
	private EZTransition _sfxBtnExitTrans = null;
	private EZTransition _facebookBtnExitTrans = null;
	private EZTransition _socialBtnExitTrans = null;
	private EZTransition _talbeVelBtnExitTrans = null;
	private EZTransition _giftBtnExitTrans = null;
	
	private EZTransition _selectTrans = null; // transition that affects all elements at once (used for selection, we want to xform ALL before going to next scene)
	// END -------------	
	
	private string _nextScene = string.Empty;	   

	/// <summary>
	/// Its blockInput flag gates keys, most clicks and the click sound. OnIntroTransitionEnd clears
	/// it and OnExitTransitionStart sets it.
	/// </summary>
	public UIManager uiMan = null; // gets overridden by Options menu (which is more complicated)
	
	/// <summary>
	/// CamWidth and CamHeight give the view size; the top-row buttons are placed relative to half
	/// of each. Its AspectRatio component, if present, reports resolution changes.
	/// </summary>
	public GUICamera guiCamera = null;
	
	// handles our unsafe call to onUserLoggedOut
	private bool _ofWaiting = false;
	private float _ofTimer = 0.0f;
	private string _ofUserName = string.Empty;
	//////
	
	// fullscreen settings (delete if not using fullscreen)
	private int _fullscreenWidth = 0;
	private int _fullscreenHeight = 0;
	//////
	
	private AudioSource _stateChangeSound = null;
	
	// ************************
	private void Start()
	{
					
		// Order matters in Start: LangUtil must be initialized before any phrase lookup, and every
		// transition field must be assigned before OnIntroTransitionStart runs near the end.
		Application.targetFrameRate = 60;
				
		_fullscreenWidth = Screen.currentResolution.width;
		_fullscreenHeight =	Screen.currentResolution.height;			
		
		// Counterpart of Loading.ActivateInstance, which OnExitTransitionEnd calls before loading
		// the next scene.
		Loading.DeactivateInstance();
		
		LangUtil.Initialize();

		// Only the play button's label is set here, using the current language's font and
		// material.
		playButton.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		playButton.Text = LangUtil.phrases[(int)Phrases.PLAY_BUTTON];
				
		// BEGIN Create all animations first ------------------------
		// playbtn
		_playBtnIntroTrans = playButton.GetTransitions(0).list[2];
		_playBtnIntroTrans.MainSubject = playButton.gameObject;
		_playBtnIntroTrans.AddSubSubject(playButton.gameObject.GetComponentInChildren(typeof(SpriteText)).gameObject);
		
		// titlebutton
		_titleBtnIntroTrans = new EZTransition("TitleTransShow");
		// FromTo translate from y=1200 to y=350, starting after 0.5 s and lasting 1 s, so the
		// title settles at about 1.5 s.
		AnimParams ap = _titleBtnIntroTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.delay = 0.5f;
		ap.duration = 1.0f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;		
		ap.vec = new Vector3(0,1200, 0); // we use these coords since gui.xform attached
		ap.vec2 = new Vector3(0, 350, 0);
		_titleBtnIntroTrans.MainSubject = titleButton.gameObject;
		
		// button w/ trans just like playbutton trans
		_trophyBtnIntroTrans = trophyButton.GetTransitions(0).list[2];
		_optionsBtnIntroTrans = optionsButton.GetTransitions(0).list[2];	
		_instructionsBtnIntroTrans = instructionsButton.GetTransitions(0).list[2];
		_talbeVelBtnIntroTrans = talbeVelButton.GetTransitions(0).list[2];		
		_giftBtnIntroTrans = giftButton.GetTransitions(0).list[2];		
					
		// musicbtn, sfxbtn, facebookbtn,socialbtn - these all sit at the same Y
		_musicBtnIntroTrans = new EZTransition("MusicTransShow");
		ap = _musicBtnIntroTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.delay = 1.5f;
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3(-(guiCamera.CamWidth / 2.0f) + 85, guiCamera.CamHeight / 2.0f + 150, 100);
		ap.vec2 = new Vector3(-(guiCamera.CamWidth / 2.0f) + 85, guiCamera.CamHeight / 2.0f - 85, 100);
		_musicBtnIntroTrans.MainSubject = musicButton.gameObject;		
		
		_sfxBtnIntroTrans = new EZTransition("SfxTransShow");
		ap = _sfxBtnIntroTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.delay = 1.5f;
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3(-(guiCamera.CamWidth / 2.0f) + 235, guiCamera.CamHeight / 2.0f + 150, 100);
		ap.vec2 = new Vector3(-(guiCamera.CamWidth / 2.0f) + 235, guiCamera.CamHeight / 2.0f - 85, 100);
		_sfxBtnIntroTrans.MainSubject = sfxButton.gameObject;				
				
		
		_facebookBtnIntroTrans = new EZTransition("FacebookTransShow");
		ap = _facebookBtnIntroTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.delay = 1.5f;
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3((guiCamera.CamWidth / 2.0f) - 85, guiCamera.CamHeight / 2.0f + 150, 100);
		ap.vec2 = new Vector3((guiCamera.CamWidth / 2.0f) - 85, guiCamera.CamHeight / 2.0f - 85, 100);
		_facebookBtnIntroTrans.MainSubject = facebookButton.gameObject;				

		_socialBtnIntroTrans = new EZTransition("SocialTransShow");
		ap = _socialBtnIntroTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.delay = 1.5f;
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3((guiCamera.CamWidth / 2.0f) - 235, guiCamera.CamHeight / 2.0f + 150, 100);
		ap.vec2 = new Vector3((guiCamera.CamWidth / 2.0f) - 235, guiCamera.CamHeight / 2.0f - 85, 100);
		_socialBtnIntroTrans.MainSubject = socialButton.gameObject;
		
		// this is the tricky one! this is the trans that affects all buttons simultaneously and needs to know
		// which are affected recursively!
		
		_playBtnExitTrans = playButton.GetTransitions(3).list[0];
		_playBtnExitTrans.MainSubject = playButton.gameObject;
		_playBtnExitTrans.AddSubSubject(playButton.gameObject.GetComponentInChildren(typeof(SpriteText)).gameObject);

		// To mode has only a target, so the title rises from wherever it is, even if its intro was
		// stopped midway, to y=1200 after 0.25 s.
		_titleBtnExitTrans = new EZTransition("TitleTransHide");
		ap = _titleBtnExitTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.delay = 0.25f;
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.vec = new Vector3(0,1200, 0);							
		_titleBtnExitTrans.MainSubject = titleButton.gameObject;

		_trophyBtnExitTrans = trophyButton.GetTransitions(3).list[0];
		_optionsBtnExitTrans = optionsButton.GetTransitions(3).list[0];	
		_instructionsBtnExitTrans = instructionsButton.GetTransitions(3).list[0];
		_talbeVelBtnExitTrans = talbeVelButton.GetTransitions(3).list[0];		
		_giftBtnExitTrans = giftButton.GetTransitions(3).list[0];		

		// The top-row exits reverse the intro path with no delay. Being FromTo, they start from
		// the resting spot; PositionElements rewrites these vectors when the resolution changes.
		_musicBtnExitTrans = new EZTransition("MusicTransHide");
		ap = _musicBtnExitTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3(-(guiCamera.CamWidth / 2.0f) + 85, guiCamera.CamHeight / 2.0f - 85, 100);
		ap.vec2 = new Vector3(-(guiCamera.CamWidth / 2.0f) + 85, guiCamera.CamHeight / 2.0f + 150, 100);
		_musicBtnExitTrans.MainSubject = musicButton.gameObject;

		_sfxBtnExitTrans = new EZTransition("SfxTransHide");
		ap = _sfxBtnExitTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3(-(guiCamera.CamWidth / 2.0f) + 235, guiCamera.CamHeight / 2.0f - 85, 100);
		ap.vec2 = new Vector3(-(guiCamera.CamWidth / 2.0f) + 235, guiCamera.CamHeight / 2.0f + 150, 100);
		_sfxBtnExitTrans.MainSubject = sfxButton.gameObject;

		_facebookBtnExitTrans = new EZTransition("FacebookTransHide");
		ap = _facebookBtnExitTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3((guiCamera.CamWidth / 2.0f) - 85, guiCamera.CamHeight / 2.0f - 85, 100);
		ap.vec2 = new Vector3((guiCamera.CamWidth / 2.0f) - 85, guiCamera.CamHeight / 2.0f + 150, 100);
		_facebookBtnExitTrans.MainSubject = facebookButton.gameObject;

		_socialBtnExitTrans = new EZTransition("SocialTransHide");
		ap = _socialBtnExitTrans.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 0.75f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = new Vector3((guiCamera.CamWidth / 2.0f) - 235, guiCamera.CamHeight / 2.0f - 85, 100);
		ap.vec2 = new Vector3((guiCamera.CamWidth / 2.0f) - 235, guiCamera.CamHeight / 2.0f + 150, 100);
		_socialBtnExitTrans.MainSubject = socialButton.gameObject;		

		// The shared select transition is index 2 of the trophy button's list 3. MainSubject stays
		// null until a click assigns the clicked button.
		_selectTrans = trophyButton.GetTransitions(3).list[2];		
		_selectTrans.MainSubject = null;			
		// END -------------	
								
		// BEGIN adds the select xform and a mouse listener to ALL buttons
		UIButton[] allButtons = GetComponentsInChildren<UIButton>();
		foreach( UIButton element in allButtons)
		{
			element.Data = _selectTrans;
			element.gameObject.AddComponent<GUIMouseListener>();
		}
		
		UIStateToggleBtn[] allToggleButtons = GetComponentsInChildren<UIStateToggleBtn>();
		foreach( UIStateToggleBtn element in allToggleButtons)
		{
			element.Data = _selectTrans;
		}
		// END -------------	
		
		fullscreenButton.gameObject.SetActiveRecursively(false); // we've eliminated fullscreen functionality for iOS build
					
								
		// so we can put fb & social in same spot and they can both work
		socialButton.gameObject.SetActiveRecursively(false);
		
		// The browser-lite SKU hides both social buttons.
		if (GlobalSettings.Instance.buildSKU == GlobalSettings.SKU.BROWSER_LITE)
		{			
			socialButton.gameObject.SetActiveRecursively(false);
			facebookButton.gameObject.SetActiveRecursively(false);
		}
		
		// State 1 marks a disabled setting. When the setting is enabled nothing is set, so the
		// toggle keeps the state it has in the scene.
		if( AudioManager.Instance.sfxEnabled == false )
		{
			sfxButton.SetToggleState( 1 );
		}
		
		if( AudioManager.Instance.musicEnabled == false )
		{
			musicButton.SetToggleState( 1 );
		}		
		
		// Both gift transitions are retargeted to the exit button object, so starting them moves
		// exitButton.
		_giftBtnIntroTrans.MainSubject = exitButton.gameObject;
		_giftBtnExitTrans.MainSubject = exitButton.gameObject;
		
		// The flag is set right after the events are sent, so returning to the menu skips them for
		// as long as GlobalSettings.Instance keeps the value.
		if( GlobalSettings.Instance.mainMenuLoaded == false )
		{			

			if( Google.analytics != null )
			{				
				// Each event label is the Unix timestamp, an underscore and a random number from 0
				// to 99998.
				Google.analytics.logEvent("/GUI", "Main", "FirstLoad", CommonFunctions.GetUnixTimestamp() + "_" + UnityEngine.Random.Range(0, 99999), (int)SocialMedia.Instance.capabilities.platformType);
				Google.analytics.logEvent("/Users", "Quality", GetModelName(), CommonFunctions.GetUnixTimestamp() + "_" + UnityEngine.Random.Range(0, 99999), UserData.Instance.GetIntOption("DISPLAY_QUALITY"));
			}
			
			GlobalSettings.Instance.mainMenuLoaded = true;
		}
		
		// HAS_SENT_HARDWARE is saved before sending. The hardware events are tried once per stored
		// profile, even when analytics is null at that moment.
		if(UserData.Instance.GetIntOption("HAS_SENT_HARDWARE") == 0 )
		{
			UserData.Instance.SetIntOption("HAS_SENT_HARDWARE", 1);
			
			if( Google.analytics != null )
			{				
				Google.analytics.logEvent("/Users", "Hardware", GetModelName(), CommonFunctions.GetUnixTimestamp() + "_" + UnityEngine.Random.Range(0, 99999), 0);
				Google.analytics.logEvent("/Users", "AndroidPackage", GlobalSettings.Instance.PackageName, CommonFunctions.GetUnixTimestamp() + "_" + UnityEngine.Random.Range(0, 99999), 0);
			}
			
		}
		
		// Runs only after every transition, toggle and flag above is set up.
		OnIntroTransitionStart();
		
		// this adds listeners for messages sent from exernal apps (Ouya, Game Service, etc)...
		AchievementManager achieveMan = AchievementManager.Instance;
						
		// regular message box
		mBox.prompts[0] = LangUtil.phrases[(int)Phrases.MBOX_OKAY];
		mBox.prompts[1] = LangUtil.phrases[(int)Phrases.MBOX_BUYNOW];
		mBox.label = LangUtil.phrases[(int)Phrases.DEMO_ACHIEVEMENTS];
		mBox.Initialize();
		
		// message box that launches instructions menu if user indicates
		mBoxInstruct.prompts[0] = LangUtil.phrases[(int)Phrases.SM_PROMPT_IGNORE];
		mBoxInstruct.prompts[1] = LangUtil.phrases[(int)Phrases.MBOX_OKAY];
		mBoxInstruct.label = LangUtil.phrases[(int)Phrases.MBOX_INSTRUCTIONS];
        mBoxInstruct.Initialize();		

		// message box that offers to take user to talbevel
		mBoxTalbeVel.prompts[0] = LangUtil.phrases[(int)Phrases.SM_PROMPT_IGNORE];
		mBoxTalbeVel.prompts[1] = LangUtil.phrases[(int)Phrases.MBOX_OKAY];
		mBoxTalbeVel.label = LangUtil.phrases[(int)Phrases.MBOX_TALBEVELWEBSITE];
        mBoxTalbeVel.Initialize();		
		
		// Resolution changes are handled only when the camera has an AspectRatio component.
		AspectRatio aspect = guiCamera.GetComponent<AspectRatio>();
        if( aspect != null)
        {
			aspect.Changed += new AspectRatio.ResolutionChanged(OnResolutionChanged);
        }
				
				
	}

	/// <summary>
	/// Returns iPhoneSettings.model unchanged unless it contains iPhone, iPad or iPod. In that case
	/// the generation enum maps to a fixed label, with iOSUnknown for unlisted generations; for
	/// example, an iPad second generation yields iPadGen2.
	/// </summary>
	private string GetModelName()
	{
		
		string result = iPhoneSettings.model;
			
		
		if( result.Contains("iPhone") == true ||
			result.Contains("iPad") == true ||
			result.Contains("iPod") == true)
		{
			switch(iPhoneSettings.generation)
			{
				case iPhoneGeneration.iPhone:
					result = "iPhone";
					break;
				case iPhoneGeneration.iPhone3G:
					result = "iPhone3G";
					break;
				case iPhoneGeneration.iPhone3GS:
					result = "iPhone3GS";
					break;
				case iPhoneGeneration.iPhone4:
					result = "iPhone4";					
					break;
				case iPhoneGeneration.iPodTouch1Gen:
					result = "iPodTouchGen1";					
					break;
				case iPhoneGeneration.iPodTouch2Gen:
					result = "iPodTouchGen2";
					break;
				case iPhoneGeneration.iPodTouch3Gen:
					result = "iPodTouchGen3";
					break;
				case iPhoneGeneration.iPodTouch4Gen:
					result = "iPodTouchGen4";					
					break;
				case iPhoneGeneration.iPad1Gen:
					result = "iPadGen1";					
					break;
				case iPhoneGeneration.iPad2Gen:
					result = "iPadGen2";
					break;
				
				default:
					result = "iOSUnknown";
					break;
			}
		}	
		
		return result;
		
		
	}

	/// <summary>
	/// Recomputes camera-relative spots after a resize. It places the music, sfx, facebook and
	/// fullscreen buttons at their top-row resting spots and rewrites both ends of the four top-row
	/// exit transitions. Intro transitions are not updated.
	/// </summary>
	private void PositionElements()
	{
		// BEGIN Set all positions after camera height is set ------------------------
		// set position since we do some translation in some above code
		musicButton.gameObject.transform.position = new Vector3(-(guiCamera.CamWidth / 2.0f) + 85, guiCamera.CamHeight / 2.0f - 85, 100);
		sfxButton.gameObject.transform.position = new Vector3(-(guiCamera.CamWidth / 2.0f) + 235, guiCamera.CamHeight / 2.0f - 85, 100);
		facebookButton.gameObject.transform.position = new Vector3((guiCamera.CamWidth / 2.0f) - 85, guiCamera.CamHeight / 2.0f - 85, 100);
		fullscreenButton.gameObject.transform.position = new Vector3((guiCamera.CamWidth / 2.0f) - 235, guiCamera.CamHeight / 2.0f - 85, 100);

		_musicBtnExitTrans.animParams[0].vec = new Vector3(-(guiCamera.CamWidth / 2.0f) + 85, guiCamera.CamHeight / 2.0f - 85, 100);
		_musicBtnExitTrans.animParams[0].vec2 = new Vector3(-(guiCamera.CamWidth / 2.0f) + 85, guiCamera.CamHeight / 2.0f + 150, 100);
		
		_sfxBtnExitTrans.animParams[0].vec = new Vector3(-(guiCamera.CamWidth / 2.0f) + 235, guiCamera.CamHeight / 2.0f - 85, 100);
		_sfxBtnExitTrans.animParams[0].vec2 = new Vector3(-(guiCamera.CamWidth / 2.0f) + 235, guiCamera.CamHeight / 2.0f + 150, 100);

		_facebookBtnExitTrans.animParams[0].vec = new Vector3((guiCamera.CamWidth / 2.0f) - 85, guiCamera.CamHeight / 2.0f - 85, 100);
		_facebookBtnExitTrans.animParams[0].vec2 = new Vector3((guiCamera.CamWidth / 2.0f) - 85, guiCamera.CamHeight / 2.0f + 150, 100);

		_socialBtnExitTrans.animParams[0].vec = new Vector3((guiCamera.CamWidth / 2.0f) - 235, guiCamera.CamHeight / 2.0f - 85, 100);
		_socialBtnExitTrans.animParams[0].vec2 = new Vector3((guiCamera.CamWidth / 2.0f) - 235, guiCamera.CamHeight / 2.0f + 150, 100);				
	}
	
	// ************************
	private void OnIntroTransitionStart() 
	{
		// utilize endDelegates to play stuff after certain transitions complete
		_talbeVelBtnIntroTrans.AddTransitionEndDelegate(OnIntroTransitionEnd);
						
		// start all transitions
		_playBtnIntroTrans.Start();
		_titleBtnIntroTrans.Start();
		_trophyBtnIntroTrans.Start();
		_optionsBtnIntroTrans.Start();
		_instructionsBtnIntroTrans.Start();
		_talbeVelBtnIntroTrans.Start();
		_facebookBtnIntroTrans.Start();
		_socialBtnIntroTrans.Start();
		_giftBtnIntroTrans.Start();
		
		_musicBtnIntroTrans.Start();
		_sfxBtnIntroTrans.Start();		
						
		// The menu song, index 0, starts together with the intros.
		AudioManager.Instance.PlaySong(0);
	}
		
	// ************************
	private void OnIntroTransitionEnd(EZTransition transition) 
	{
		// Removing the delegate stops it from firing again if the transition is replayed.
		transition.RemoveTransitionEndDelegate(OnIntroTransitionEnd);	
		uiMan.blockInput = false;	
	}
	
	// ************************
	public void OnExitTransitionStart() 
	{
		// stop any intro transitions (in cast user selects while main menu is transitioning)
		if( _playBtnIntroTrans.IsRunning() == true )
		{
			// Stopping a running intro keeps it from moving the same object as its exit when a
			// choice is made mid-intro.
			_playBtnIntroTrans.StopSafe();
		}
		
		if( _titleBtnIntroTrans.IsRunning() == true )
		{
			_titleBtnIntroTrans.StopSafe();
		}
		
		if( _trophyBtnIntroTrans.IsRunning() == true )
		{
			_trophyBtnIntroTrans.StopSafe();
		}
		
		if( _optionsBtnIntroTrans.IsRunning() == true )
		{
			_optionsBtnIntroTrans.StopSafe();
		}
		
		if( _instructionsBtnIntroTrans.IsRunning() == true )
		{
			_instructionsBtnIntroTrans.StopSafe();
		}
		
		if( _talbeVelBtnIntroTrans.IsRunning() == true )
		{
			_talbeVelBtnIntroTrans.StopSafe();
		}
		
		if( _giftBtnIntroTrans.IsRunning() == true )
		{
			_giftBtnIntroTrans.StopSafe();
		}


		if( _facebookBtnIntroTrans.IsRunning() == true )
		{
			_facebookBtnIntroTrans.StopSafe();
		}	
		
		if( _socialBtnIntroTrans.IsRunning() == true )
		{
			_socialBtnIntroTrans.StopSafe();
		}
		
		if( _musicBtnIntroTrans.IsRunning() == true  )
		{
			_musicBtnIntroTrans.StopSafe();
		}
		
		if( _sfxBtnIntroTrans.IsRunning() == true  )
		{
			_sfxBtnIntroTrans.StopSafe();
		}		
		
		// Blocking input here makes keys and clicks that check blockInput do nothing until the
		// scene changes.
		uiMan.blockInput = true;
		_selectTrans.Start();

		// Only the trophy exit ends the menu. The delegate is added on each call, and
		// OnExitTransitionEnd removes it again.
		_trophyBtnExitTrans.AddTransitionEndDelegate(OnExitTransitionEnd);

		_playBtnExitTrans.Start();
		_titleBtnExitTrans.Start();
		_trophyBtnExitTrans.Start();
		_optionsBtnExitTrans.Start();
		_instructionsBtnExitTrans.Start();
		_giftBtnExitTrans.Start();
		_talbeVelBtnExitTrans.Start();
		_musicBtnExitTrans.Start();
		_sfxBtnExitTrans.Start();		
		_facebookBtnExitTrans.Start();
		_socialBtnExitTrans.Start();									
		
	}
	
	
	// ************************
	private void OnExitTransitionEnd(EZTransition transition) 
	{
		transition.RemoveTransitionEndDelegate(OnExitTransitionEnd);
		
		// "Quit" ends the application; any other name is loaded asynchronously while the localized
		// loading screen shows.
		if(_nextScene == "Quit")
		{						
			Application.Quit();
		}
		else
		{
			Loading.SetLabelInstance(LangUtil.phrases[(int)Phrases.LOADING]);
			Loading.ActivateInstance();											
			Application.LoadLevelAsync(_nextScene);
		}
	}
	
	
	// ***********************
	private void Update()
	{	
		// for iOS esc button is "home" button and is tricky, so rely on R_SYSTEM_BACK (which only applies to android)		
		if( Input.GetKeyDown(KeyCode.Escape))
		{					
			// Each key plays the click sound first (skipped while input is blocked). Escape goes
			// through OnEscPressed, Menu opens Options and Return acts like Play.
			PlayStateChangeSound();
			OnEscPressed();
		}
		
		// Menu on Android :(, behaves like the back button though
		if( Input.GetKeyDown(KeyCode.Menu))		
		{
			PlayStateChangeSound();
			OnMenuPressed();
		}
		
		if( Input.GetKeyDown(KeyCode.Return))
		{
			PlayStateChangeSound();
			OnPlayButtonClicked();
			
		}		
		
		// this is super annoying, but call log out socials error where we're not actually logged out, so have to make sure to wait on that
		if( _ofWaiting == true)
		{
			// After the 0.5 s delay, a logged-out state triggers OnUserLoggedOut. A logged-in user
			// whose name differs from _ofUserName triggers OnUserLoggedIn. The check runs once,
			// then the wait ends.
			_ofTimer -= Time.deltaTime;
			if( _ofTimer <= 0)
			{
				// we're now waiting for annoying logout confirm
				if( SocialMedia.Instance.IsUserLoggedIn() == false )
				{
					SocialMedia.Instance.OnUserLoggedOut();		
				}
				else
				{
					if( _ofUserName != SocialMedia.Instance.GetUserName())
					{
						 SocialMedia.Instance.OnUserLoggedIn();			
					}
				}
				
				_ofWaiting = false;			
			}
		}

	}
		
	// ***********************
	public void OnMenuPressed()
	{
		// Ignored while input is blocked or while any of the three message boxes is open.
		if( uiMan.blockInput == true || mBox.isActive == true || mBoxInstruct.isActive == true || mBoxTalbeVel.isActive == true)
		{
			return;
		}		
		
		// hijack the button -> interpret menu as key pressed for options
		OnOptionsBtnClick();
		
	}	
	
	// ***********************
	public void OnEscPressed()
	{
		if( uiMan.blockInput == true || mBox.isActive == true || mBoxInstruct.isActive == true || mBoxTalbeVel.isActive == true)
		{
			return;
		}
		
		// set screen to windowed mode when player quits because they are in fullscreen mode
		bool fullscreen = UnityEngine.Screen.fullScreen;
		
		if( fullscreen == true )
		{
			// Fullscreen is left for a 1024x768 window before exiting.
			UnityEngine.Screen.SetResolution( 1024, 768, false );
		}
	
		// DoEscape waits half a second before starting the exit.
		StartCoroutine("DoEscape");		
	}
	
	
	// ***********************
	public void OnPlayButtonClicked()	
	{
		if( uiMan.blockInput == true || mBox.isActive == true || mBoxInstruct.isActive == true || mBoxTalbeVel.isActive == true)
		{
			return;
		}
		
		// The flag is saved before the prompt shows, so the prompt appears once.
		// onInstructMboxClosed then chooses the scene.
		if( UserData.Instance.GetIntOption( "HAS_SEEN_INSTRUCTIONS" ) == 0)
		{
			UserData.Instance.SetIntOption( "HAS_SEEN_INSTRUCTIONS", 1);
			mBoxInstruct.OnMessageBoxClosedEvt += new MessageBox.MessageBoxHandler(onInstructMboxClosed);			
			mBoxInstruct.Activate();
		}
		else
		{			
			// MainSubject must be set before OnExitTransitionStart so the select animation acts on
			// the play button.
			_selectTrans.MainSubject = playButton.gameObject;
			_nextScene = "CampaignSelect";
			OnExitTransitionStart();		
		}
	}
	
	// ***********************
	public void OnAchievementBtnClick()
	{		
		// Unlike Play, these navigations check neither blockInput nor the message boxes.
		_nextScene = "Achievements";
		_selectTrans.MainSubject = trophyButton.gameObject;
		OnExitTransitionStart();		
	}
	
	// ***********************
	public void OnOptionsBtnClick()
	{
		_nextScene = "Options";
		_selectTrans.MainSubject = optionsButton.gameObject;
		OnExitTransitionStart();		
	}
	
	// ***********************
	public void OnInstructionsBtnClick()
	{
		_nextScene = "Instructions";
		_selectTrans.MainSubject = instructionsButton.gameObject;
		OnExitTransitionStart();				
	}
	
	// ***********************
	public void OnGiftBtnClick()
	{		
		// Gift only plays the select animation on the gift button; the scene does not change.
		_selectTrans.MainSubject = giftButton.gameObject;
		_selectTrans.Start();
	}

	// ***********************
	public void OnExitBtnClick()
	{		
		// "Quit" makes OnExitTransitionEnd call Application.Quit once the trophy exit finishes.
		_selectTrans.MainSubject = exitButton.gameObject;
		_selectTrans.Start();
		
		_nextScene = "Quit";
		OnExitTransitionStart();
	}	
	
	public void TestMessage(string test)
	{
		
	}
	
	// ***********************
	public void OnSocialBtnClick()
	{						
		// Records the current user name before opening the dashboard, so that Update can tell 0.5
		// s later whether the login state changed.
		_selectTrans.MainSubject = socialButton.gameObject;
		_selectTrans.Start();
		
		_ofWaiting = true;
		_ofTimer = 0.5f;
		if( SocialMedia.Instance.IsUserLoggedIn() == true)
		{
			_ofUserName = SocialMedia.Instance.GetUserName();
		}
		else
		{
			_ofUserName = string.Empty;
		}
		
		SocialMedia.Instance.OpenDashboard();
	}
	
	// ***********************
	public void OnFacebookBtnClick()
	{						
		_selectTrans.MainSubject = facebookButton.gameObject;		
		_selectTrans.Start();

		// The same click also unlocks bonus level 2.
		Application.OpenURL("http://www.facebook.com/examplegamepage");								
		BonusLevels.UnlockBonus2();
	}	
	
	// ***********************
	public void OnTalbeVelBtnClick()
	{
		// The handler is added on each click and removes itself when the box closes.
		mBoxTalbeVel.OnMessageBoxClosedEvt += new MessageBox.MessageBoxHandler(OnTalbeVelMboxClosed);
		mBoxTalbeVel.Activate();		
	}
	
	// ***********************
	public void OnValdeFenBtnClick()
	{
		_selectTrans.MainSubject = valdeFenButton.gameObject;		
		_selectTrans.Start();
		
		Application.OpenURL("http://www.gameportal.example/Games");		
	}
	
	// ***********************
	public void OnMusicBtnClick()
	{		
		_selectTrans.MainSubject = musicButton.gameObject;		
		_selectTrans.Start();
		
		// Flips the stored setting only; the toggle's visual state is left to the button itself.
		if( AudioManager.Instance.musicEnabled == true )
		{
			AudioManager.Instance.musicEnabled = false; 
		}
		else
		{
			AudioManager.Instance.musicEnabled = true; 					
		}		
	}
	
	// ***********************
	public void OnSfxBtnClick()
	{		
		_selectTrans.MainSubject = sfxButton.gameObject;		
		_selectTrans.Start();
		
		if( AudioManager.Instance.sfxEnabled == true )
		{
			AudioManager.Instance.sfxEnabled = false; 
		}
		else
		{
			AudioManager.Instance.sfxEnabled = true; 					
		}
	}
			
	
	/// <summary>
	/// Unregisters itself first, then index 1 opens the app store.
	/// </summary>
	public void OnMessageBoxClosed(int index)
	{
		mBox.OnMessageBoxClosedEvt -= new MessageBox.MessageBoxHandler(OnMessageBoxClosed);
			
		if( index == 1)
		{
			AppStore.openAppStore(false);
		}		
	}	
	
	public void onInstructMboxClosed(int index)
	{
		
		// Index 1 goes to Instructions. Any other index continues to CampaignSelect, exactly as a
		// later Play press would.
		if( index == 1)
		{
			OnInstructionsBtnClick();
		}
		else
		{
			_selectTrans.MainSubject = playButton.gameObject;
			_nextScene = "CampaignSelect";
			OnExitTransitionStart();		
		}
		
	}
	
	public void OnTalbeVelMboxClosed(int index)
	{
		mBoxTalbeVel.OnMessageBoxClosedEvt -= new MessageBox.MessageBoxHandler(OnTalbeVelMboxClosed);
		
		if( index == 1)
		{
			// Accepting the talbeVel prompt unlocks bonus level 8 before opening the link.
			BonusLevels.UnlockBonus8();
			
			_selectTrans.MainSubject = talbeVelButton.gameObject;
			_selectTrans.Start();			
			
			string URL = "http://www.publishergames.example/blocks_android/";
			
			Application.OpenURL(URL);			
		}				
	}
	
	private void OnResolutionChanged(AspectRatio sender)
	{				
		// DoDelayedReposition waits one frame before PositionElements, so the camera's new size is
		// in place first.
		StartCoroutine("DoDelayedReposition");
	}
	
	private IEnumerator DoDelayedReposition()
	{
		yield return null;
		PositionElements();
	}
	
	// ***********************
	private IEnumerator DoEscape()
	{
		yield return new WaitForSeconds(0.5f);
		// An exit begun during the delay keeps its scene.
		if( uiMan.blockInput == true )
		{
			yield break;
		}
        // Writes 0 under the fullscreen-mode PlayerPrefs key before the exit begins.
        PlayerPrefs.SetInt("Screenmanager Is Fullscreen mode", 0);
		OnExitBtnClick();
	}
	
	private void PlayStateChangeSound()
	{		
		// The sound is skipped while input is blocked, matching the key actions that are ignored
		// then.
		if( uiMan.blockInput == false )
		{
			if( _stateChangeSound == null )
			{
				_stateChangeSound = GameObject.Find("AudioSources/StateChange").GetComponent<AudioSource>();
			}
			
			_stateChangeSound.Play();	
		}
	}
}
