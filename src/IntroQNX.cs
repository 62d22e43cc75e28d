/*
 * Runs the logo intro without DRM, Tapjoy or a movie. Start raises and saves the play count, loads
 * level data, sets the language and applies display quality. It then hides both logos and builds
 * their fades. Update waits 0.5 s and starts the first fade. OnFadeTransitionEnd hands off to the
 * second fade and then loads IntroSocialMedia. A press stops whichever fade _firstMovie marks as
 * current.
 */
using System;

using UnityEngine;

// This is the start script for the intro.
public class IntroQNX : MonoBehaviour
{
	
	private bool _movieComplete = false;
	private bool _isComplete = false;
	public UVSprite _dwmLogo;
	
	EZTransition _dwmLogoTrans = null;
	EZTransition _ipLogoTrans = null;
	
	
	int _updateCount = -2;
	

	 /// <summary>
	 /// True during the indie-pub fade and false once the second logo fade has started.
	 /// </summary>
	 bool _firstMovie = true;
	 float _logoInWaitTimer = 0;
	
	public SimpleSprite indiePubSprite;
	
	public float indiePubDuration = 2.0f;
	
	void Start ()
	{
		indiePubSprite.Hide(true);
		// A stored 0 becomes 1 here, which the first-launch check below relies on.
		GlobalSettings.Instance.playCount = UserData.Instance.GetIntOption(UserData.PlayCount);
		GlobalSettings.Instance.playCount++;
		
		LevelManifestManager.Instance.LoadLevelData();
		
		UserData.Instance.SetIntOption(UserData.PlayCount, GlobalSettings.Instance.playCount);
		GlobalSettings.Instance.starCount = UserData.Instance.GetIntOption(UserData.StarCount);
		
		if (UserData.Instance.GetStringOption("LANGUAGE") == string.Empty)
		{
			UserData.Instance.SetStringOption("LANGUAGE", LangUtil.GetLanguageFromSystemLanguage(Application.systemLanguage));
		}
		
		LangUtil.Initialize();
		
		Debug.Log("Checking play count");
		
		// First launch only: default options plus DetectGraphics; later launches reuse the saved
		// DISPLAY_QUALITY.
		if (GlobalSettings.Instance.playCount == 1)
		{
			AudioManager.Instance.sfxEnabled = true;
			AudioManager.Instance.musicEnabled = true;
			UserData.Instance.SetBoolOption("OPTION_GHOSTBLOCK", false);
			UserData.Instance.SetBoolOption("OPTION_INVERTED", false);
			UserData.Instance.SetBoolOption("OPTION_DAMPENING", true);
			UserData.Instance.SetBoolOption("OPTION_NOVICEHANDLING", true);
			UserData.Instance.SetBoolOption("HUD_ON_TOP", true);
			
			DetectGraphics();
		}
		
		if (UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 2) // Very High Quality (HD)
		{
			QualitySettings.currentLevel = QualityLevel.Beautiful;
		}
		else // Medium Quality (SD)
		{
			QualitySettings.currentLevel = QualityLevel.Simple;
		}	

		
		// Each logo is activated so its fade can run, then hidden until its turn.
		_dwmLogo.gameObject.SetActiveRecursively(true);
		indiePubSprite.gameObject.SetActiveRecursively(true);
		_dwmLogo.Hide(true);
		indiePubSprite.Hide(true);
		
		_logoInWaitTimer = 0.5f;
		_ipLogoTrans = new EZTransition("IPLogoTrans");
		// After a 2 s delay, the indie-pub material fades from gray to clear over 0.5 s.
		AnimParams ap = _ipLogoTrans.AddElement(EZAnimation.ANIM_TYPE.FadeMaterial);
		ap.duration = 0.5f;
		ap.delay = 2f;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.color = Color.gray;
		ap.color2 = Color.clear;
		_ipLogoTrans.MainSubject = indiePubSprite.gameObject;
		
		
		_dwmLogoTrans = new EZTransition("DWMLogoTransIn");
		// The logo fades in from clear to white over 0.5 s; the second element, delayed 2 s, fades
		// the sprite to clear.
		ap = _dwmLogoTrans.AddElement(EZAnimation.ANIM_TYPE.FadeMaterial);
		ap.duration = 0.5f;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.color = Color.clear;
		ap.color2 = Color.white;
		
		ap = _dwmLogoTrans.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 0.5f;
		ap.delay = 2f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = Color.clear;
		_dwmLogoTrans.MainSubject = _dwmLogo.gameObject;
			

	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (_logoInWaitTimer > 0)
		{
			_logoInWaitTimer -= Time.deltaTime;
			
			// Fires once, when the timer crosses zero; it also starts listening for skip presses.
			if (_logoInWaitTimer <= 0)
			{
				indiePubSprite.Hide(false);
				_ipLogoTrans.AddTransitionEndDelegate(OnFadeTransitionEnd);
				_ipLogoTrans.Start();
				UIManager.instance.AddMouseTouchPtrListener(OnSkipFade);
			}
		}
	}
	
	private void OnSkipFade(POINTER_INFO ptr)
	{
		// Only PRESS events act.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
		{
			if (_firstMovie)
			{
				_ipLogoTrans.StopSafe();
			}
			else
			{
				_dwmLogoTrans.StopSafe();
			}
		}
	}
	
	private void OnFadeTransitionEnd(EZTransition trans)
	{
		// Unhooked from the finished transition before the next one is hooked.
		trans.RemoveTransitionEndDelegate(OnFadeTransitionEnd);
		
		if (_firstMovie)
		{
			indiePubSprite.Hide(true);
			_dwmLogo.Hide(false);
			_firstMovie = false;
			_dwmLogoTrans.AddTransitionEndDelegate(OnFadeTransitionEnd);
			_dwmLogoTrans.Start();
		}
		else
		{
			// The listener is removed before the scene changes.
			UIManager.instance.RemoveMouseTouchPtrListener(OnSkipFade);
			
			Application.LoadLevel("IntroSocialMedia");
			
			_dwmLogo.Hide(true);
		}
	}
	
	static char[] _spaceDelim = new char[]{' '};
	
	/// <summary>
	/// Saves 1 or 2 as DISPLAY_QUALITY. Older Apple generations get 1. On other devices, a
	/// three-word PowerVR name numbered below 540 or a two-word Adreno name numbered below 205
	/// gives 1. Any other name, or a failed parse, keeps 2.
	/// </summary>
	void DetectGraphics()
	{
		int displayQuality = 2; // HD
		
		bool isApple = false;
		string model = SystemInfo.deviceModel;
		if (model.Contains("iPhone") || model.Contains("iPad") || model.Contains("iPod"))
		{
			isApple = true;
		}
		
		if (isApple) // we can assume this is an IPhone or an IPad
		{
			switch (iPhoneSettings.generation)
			{
			case iPhoneGeneration.iPhone:
			case iPhoneGeneration.iPhone3G:
			case iPhoneGeneration.iPhone3GS:
			case iPhoneGeneration.iPodTouch1Gen:
			case iPhoneGeneration.iPodTouch2Gen:
			case iPhoneGeneration.iPodTouch3Gen:
				displayQuality = 1;
				break;
				
			case iPhoneGeneration.iPad1Gen:
			case iPhoneGeneration.iPhone4:
			case iPhoneGeneration.iPodTouch4Gen:
				displayQuality = 2;
				break;
				
			default:
				displayQuality = 2;
				break;
			}
			
		}
		else
		{
			string gpu = SystemInfo.graphicsDeviceName;
			
			if (gpu.Contains("PowerVR"))
			{
				string[] splitString = gpu.Split(_spaceDelim);
				
				if (splitString.Length == 3)
				{
					int version = 0;
					
					if (int.TryParse(splitString[2], out version))
					{
						displayQuality = (version < 540) ? 1 : 2;
					}
				}
				
			}
			else if (gpu.Contains("Adreno"))
			{
				string[] splitString = gpu.Split(_spaceDelim);
				
				if (splitString.Length == 2)
				{
					int version = 0;
					
					if (int.TryParse(splitString[1], out version))
					{
						displayQuality = (version < 205) ? 1 : 2;
					}
				}
				
			}
			

		}
		
		UserData.Instance.SetIntOption("DISPLAY_QUALITY", displayQuality);
	}
	
}
