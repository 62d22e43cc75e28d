/*
 * Runs the social-media step between the intro and MainMenu. Start hides and scales both prompts,
 * sets their localized text, then either shows the first prompt or moves on. Button handlers store
 * a platform and call StartSocialMedia, which subscribes to the initialized event and starts
 * SocialMedia, with login required unless the platform is NONE or UNDEFINED. When initialization
 * ends, the choice is reported and LoadGame unsubscribes, shows a status line and loads MainMenu.
 * Cancel and the profile and dashboard callbacks also reach LoadGame.
 */
using UnityEngine;

public class IntroSocialMedia : MonoBehaviour
{
	
	public GameObject prompt;
	public GameObject prompt2; // used when coming back from native login screen
	public SpriteText txtStatus;
	public GameObject cancel;
	public GUICamera guiCamera;
	
	public SpriteText ofTitleText;
	public SpriteText ofDescText;
	public SpriteText ofgcTitleText;
	public SpriteText ofgcDescText;
	public UIButton ofEnableFeint;
	public UIButton ofIgnore;
	public UIButton ofgcEnableFeint;
	public UIButton ofgcEnableGamecenter;
	public UIButton ofgcIgnore;
	
	public bool waitForLogin = false;
	public bool isLoggedIn = false;
	public bool isInitialized = false;
	
	private SocialMedia.PlatformType _waitingPlatform = SocialMedia.PlatformType.NONE;
	
	int updateCount = -10;
	

	
	private float _loginTimer;
	
	int timer = 0;

	void Start ()
	{
		
		// Both prompts start hidden. The first one is shown only when the platform is UNDEFINED.
		prompt.SetActiveRecursively(false);
		prompt2.SetActiveRecursively(false);
		PositionElements();
		UpdateLanguage();
		
		txtStatus.gameObject.SetActiveRecursively(false);
		cancel.SetActiveRecursively(false);
		
 
		UserData.Instance.SetIntOption("SOCIAL_MEDIA_PLATFORM", (int)SocialMedia.PlatformType.NONE);
		
		if (UserData.Instance.GetIntOption("SOCIAL_MEDIA_PLATFORM") == (int)SocialMedia.PlatformType.UNDEFINED)
		{
			prompt.SetActiveRecursively(true);
		}
		else
		{
			StartSocialMediaDelay();
		}
	}
	
	void PositionElements()
	{
		// The smaller ratio is used on both axes so the prompts fit and keep their shape; e.g.
		// ratios 1.5 and 1.2 give 1.2.
		float scale = (guiCamera.WidthRatio > guiCamera.HeightRatio) ? guiCamera.HeightRatio : guiCamera.WidthRatio;
		prompt.transform.localScale = new Vector3(scale, scale, 1);
		prompt2.transform.localScale = new Vector3(scale, scale, 1);
	}
	
	void UpdateLanguage()
	{
		// Fonts come from LanguageReferences and text from LangUtil.phrases indexed by Phrases
		// values.
		Material currentMaterial = LanguageReferences.currMaterial;
		TextAsset currentFont = LanguageReferences.currFont;
		
		ofTitleText.SetFont(currentFont, currentMaterial);
		ofDescText.SetFont(currentFont, currentMaterial);
		ofEnableFeint.spriteText.SetFont(currentFont, currentMaterial);
		ofIgnore.spriteText.SetFont(currentFont, currentMaterial); 
		// The enable and ignore phrases are shared by both prompt variants.
		ofTitleText.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_OF_TITLE];
		ofDescText.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_OF_DESC];
		ofEnableFeint.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_OF_ENABLE];
		ofIgnore.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_IGNORE];
		
		ofgcTitleText.SetFont(currentFont, currentMaterial);
		ofgcDescText.SetFont(currentFont, currentMaterial);
		ofgcEnableFeint.spriteText.SetFont(currentFont, currentMaterial);
		ofgcEnableGamecenter.spriteText.SetFont(currentFont, currentMaterial);
		ofgcIgnore.spriteText.SetFont(currentFont, currentMaterial);
		ofgcTitleText.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_OFGC_TITLE];
		ofgcDescText.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_OFGC_DESC];
		ofgcEnableFeint.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_OF_ENABLE];
		ofgcEnableGamecenter.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_GC_ENABLE];
		ofgcIgnore.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_IGNORE];
		
		
	}
	
	/// <summary>
	/// Each button handler stores its platform and continues through StartSocialMediaDelay.
	/// </summary>
	void OnEnableFeint()
	{
		UserData.Instance.SetIntOption("SOCIAL_MEDIA_PLATFORM", (int)SocialMedia.PlatformType.OPEN_FEINT);
		StartSocialMediaDelay();
	}
	
	void OnEnableGameCenter()
	{
		UserData.Instance.SetIntOption("SOCIAL_MEDIA_PLATFORM", (int)SocialMedia.PlatformType.GAME_CENTER);
		StartSocialMediaDelay();
	}
	
	void OnIgnoreFeint()
	{
		UserData.Instance.SetIntOption("SOCIAL_MEDIA_PLATFORM", (int)SocialMedia.PlatformType.NONE);
		StartSocialMediaDelay();
	}
	
	/// <summary>
	/// Records NONE and loads the menu at once without waiting for initialization.
	/// </summary>
	void OnCancel()
	{
		UserData.Instance.SetIntOption("SOCIAL_MEDIA_PLATFORM", (int)SocialMedia.PlatformType.NONE);
		waitForLogin = false;
		LoadGame();
	}
	
	/// <summary>
	/// Passes straight through to StartSocialMedia.
	/// </summary>
	void StartSocialMediaDelay()
	{
		StartSocialMedia();
	}
	
	void StartSocialMedia()
	{
		int platform = UserData.Instance.GetIntOption("SOCIAL_MEDIA_PLATFORM");
		
		prompt.SetActiveRecursively(false);
		txtStatus.gameObject.SetActiveRecursively(false);
		txtStatus.Text = string.Empty;
		// Subscribed before Init so the callback is in place when it fires; LoadGame removes it.
		ISocialMedia.OnInitializedEvt += OnSocialMediaInitialized;
		
		// NONE and UNDEFINED both initialise without login. Any other platform waits for login.
		if (platform == (int)SocialMedia.PlatformType.NONE || platform == (int)SocialMedia.PlatformType.UNDEFINED)
		{
			waitForLogin = false;
			SocialMedia.Instance.Init(false);
		}
		else
		{
			waitForLogin = true;
			SocialMedia.Instance.Init(true);
		}
	}
	
	private void OnSocialMediaInitialized()
	{
		// Lets the later login, logout and dashboard callbacks know they may load the game.
		isInitialized = true;
		
		// NONE reports a decline; any other platform reports approval unless the user is already
		// approved. The menu loads either way.
		if (UserData.Instance.GetIntOption("SOCIAL_MEDIA_PLATFORM") == (int)SocialMedia.PlatformType.NONE)
		{
			SocialMedia.Instance.UserDeclinedSocialMedia();
		}
		else if (!SocialMedia.Instance.IsUserApproved())
		{
			SocialMedia.Instance.UserApprovedSocialMedia();
		}
		
		LoadGame();
	}
	
	void LoadGame()
	{
		// The handler is unsubscribed before the scene changes. The status line shows the
		// logging-in phrase while MainMenu loads asynchronously.
		ISocialMedia.OnInitializedEvt -= OnSocialMediaInitialized;
		cancel.SetActiveRecursively(false);
		txtStatus.gameObject.SetActiveRecursively(true);
		txtStatus.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		txtStatus.Text = LangUtil.phrases[(int)Phrases.SM_PROMPT_LOGGINGIN];
		Application.LoadLevelAsync("MainMenu");
	}
	
	
	/// <summary>
	/// Before initialization this only records the login; OnSocialMediaInitialized loads the game
	/// later.
	/// </summary>
	void OnProfileLoggedIn()
	{
		isLoggedIn = true;
		
		if (isInitialized)
		{
			LoadGame();
		}
	}
	
	void OnProfileLoggedOut()
	{
		// A logout counts as declining social media.
		SocialMedia.Instance.UserDeclinedSocialMedia();
		
		if (isInitialized)
		{
			LoadGame();
		}
	}
	
	void OnDashboardClosed()
	{
		if (isInitialized)
		{
			LoadGame();
		}
	}
}
