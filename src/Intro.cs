/*
 * Runs the startup intro: Start calls DRM.isValid and quits if it fails, connects Tapjoy, then
 * raises and saves the play count, loads level data, sets the language and applies display
 * quality. It then prepares two logo fades and plays a blank movie. Update waits half a second and
 * starts the first fade. OnFadeTransitionEnd chains the first fade into the second and, after the
 * second, loads IntroSocialMedia. A press during either fade stops whichever one is current.
 */
using System;

using UnityEngine;

// This is the start script for the intro.
public class Intro : MonoBehaviour
{
	
	private bool _movieComplete = false;
	private bool _isComplete = false;
	public UVSprite _dwmLogo;
	
	EZTransition _dwmLogoTrans = null;
	EZTransition _ipLogoTrans = null;
	
	
	int _updateCount = -2;
	

	 /// <summary>
	 /// True during the indie-pub fade and false from the start of the second fade; OnSkipFade and
	 /// OnFadeTransitionEnd both branch on it.
	 /// </summary>
	 bool _firstMovie = true;
	 /// <summary>
	 /// Seconds until the first fade starts; Update acts only while this is positive, so the fade
	 /// starts just once.
	 /// </summary>
	 float _logoInWaitTimer = 0;
	
	public UVSprite ubiNuriGRB;
	
	public SimpleSprite indiePubSprite;
	
	public float indiePubDuration = 2.0f;
	
	void Start ()
	{
        if (!DRM.isValid())
        {
            Debug.Log("DRM check failed");
            Application.Quit();
        }
		Tapjoy.triggerTapjoyConnect(GlobalSettings.TAPJOY_APPID, GlobalSettings.TAPJOY_SECRETKEY);
		indiePubSprite.Hide(true);
		// The count is read, incremented and written back before it is checked, so a stored 0
		// becomes 1 and counts as the first launch below.
		GlobalSettings.Instance.playCount = UserData.Instance.GetIntOption(UserData.PlayCount);
		GlobalSettings.Instance.playCount++;
		
		LevelManifestManager.Instance.LoadLevelData();
		
		UserData.Instance.SetIntOption(UserData.PlayCount, GlobalSettings.Instance.playCount);
		GlobalSettings.Instance.starCount = UserData.Instance.GetIntOption(UserData.StarCount);
		
		// LANGUAGE is filled from the system language only when nothing is stored, so an earlier
		// choice is kept.
		if (UserData.Instance.GetStringOption("LANGUAGE") == string.Empty)
		{
			UserData.Instance.SetStringOption("LANGUAGE", LangUtil.GetLanguageFromSystemLanguage(Application.systemLanguage));
		}
		
		LangUtil.Initialize();
		
		// First launch only: writes default options and runs DetectGraphics; later launches reuse
		// the saved DISPLAY_QUALITY.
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
		
		// Each logo is activated and then hidden, so it exists for its fade but stays invisible
		// until it is shown.
		ubiNuriGRB.gameObject.SetActiveRecursively(true);
		ubiNuriGRB.Hide (true);
		_dwmLogo.gameObject.SetActiveRecursively(true);
		indiePubSprite.gameObject.SetActiveRecursively(true);
		_dwmLogo.Hide(true);
		indiePubSprite.Hide(true);
		
		_logoInWaitTimer = 0.5f;
		_ipLogoTrans = new EZTransition("IPLogoTrans");
		// First fade: after a 2 s delay, the indie-pub material goes from gray to clear over 0.5
		// s.
		AnimParams ap = _ipLogoTrans.AddElement(EZAnimation.ANIM_TYPE.FadeMaterial);
		ap.duration = 0.5f;
		ap.delay = 2f;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.color = Color.gray;
		ap.color2 = Color.clear;
		_ipLogoTrans.MainSubject = indiePubSprite.gameObject;
		
		
		_dwmLogoTrans = new EZTransition("DWMLogoTransIn");
		// Second fade: the logo goes from clear to white over 0.5 s; its second element, delayed 2
		// s, fades the sprite to clear over 0.5 s.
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
			
		iPhoneUtils.PlayMovie("BlankMovie.mp4", Color.black, iPhoneMovieControlMode.Hidden, iPhoneMovieScalingMode.None);
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if (_logoInWaitTimer > 0)
		{
			_logoInWaitTimer -= Time.deltaTime;
			
			// Runs on the frame the timer crosses zero. It shows the first logo, hooks the end
			// handler, starts the fade and listens for presses.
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
		// The handler unhooks itself from the finished transition before it hooks onto the next
		// one.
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
			UIManager.instance.RemoveMouseTouchPtrListener(OnSkipFade);
			
			Application.LoadLevel("IntroSocialMedia");
			
			_dwmLogo.Hide(true);
		}
	}
	
	static char[] _spaceDelim = new char[]{' '};
	
	/// <summary>
	/// Saves 1 (SD) or 2 (HD) as DISPLAY_QUALITY. The older Apple generations listed get 1. On
	/// other devices a three-word PowerVR name below 540 or a two-word Adreno name below 205 gives
	/// 1, e.g. "PowerVR SGX 535" gives 535, so 1. Anything else keeps 2.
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

	public void OnApplicationPause(bool isPaused)
	{
		if (isPaused)
		{
			
		}
		else if (!_movieComplete)
		{
			_movieComplete = true;
		}
		     else
                _isComplete = true;
	}
}
