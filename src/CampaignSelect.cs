/*
 * Runs the campaign selection screen, where one page per campaign is paged left and right and the
 * player picks a campaign to play or goes back to the main menu. Awake loads the level manifest.
 * Start binds each campaign graphic to its manifest entry, pages the panel manager to the saved
 * campaign and builds every EZTransition the screen uses. LateUpdate later starts the intro
 * transitions and lifts the input block. Keys and button delegates go through handlers that share
 * _currIndex, which is kept in step with the panel manager's page. Every exit goes through OnExit,
 * whose fade-out end loads the scene named in _nextState.
 */
using System.Xml.Serialization;
using SimpleJSON;
using UnityEngine;

public class CampaignSelect : MonoBehaviour
{
	public  CampaignGraphic[]	campaigns;
	public  UIPanelManager      panelManager;
	public  GameObject			panelManagerParent;
	public  UIButton			backArrow;
	public  UIButton			arrowLeft;
	public  UIButton			arrowRight;
	public  GUICamera			guiCamera;
	private int             	evtCount		= 0;
	/// <summary>
	/// Index of the page now shown. Each change is paired with exactly one MoveForward or MoveBack
	/// on panelManager, so the index and the page stay matched.
	/// </summary>
	private int 				_currIndex;

	private EZTransition		_panelsTransIn;
	private EZTransition		_panelsTransOut;
	private EZTransition		_arrowLeftTransIn;
	private EZTransition		_arrowRightTransIn;
	private EZTransition		_arrowTransSelect;
	private EZTransition		_arrowTransHide;
	private EZTransition		_arrowTransShow;
	private EZTransition		_backTransShow;
	private EZTransition		_backTransHide;
	/// <summary>
	/// Scene that OnExitTransitionEnd loads. Each exit path sets it before it calls OnExit.
	/// </summary>
	private string				_nextState		= "MainMenu";
	
    static public int			LAYER_NIL;
    static public int 			LAYER_GUI		= 8;
	public  bool 				arrowRightVisible 	= true;
	public  bool 				arrowLeftVisible;
	public  UIManager 			uiMan;
	public MessageBox 			mBox;
	/// <summary>
	/// Starts at -2, so StartTransitions runs on the second LateUpdate (when the count reaches 0)
	/// and input is unblocked on the twelfth (when it reaches 10). Once the count passes 10,
	/// LateUpdate does nothing more.
	/// </summary>
	private int 				_updateCount 		= -2;
	/// <summary>
	/// These sources are looked up by hierarchy path on first use and then cached.
	/// </summary>
	private AudioSource			_stateChangeSound;
	private AudioSource			_moveBackSound;
	private AudioSource			_moveForwardFastSound;

	
	void Awake ()
    {
		// Awake runs before Start, so the manifest is loaded before Start reads NumCampaigns and
		// GetCampaign.
		LevelManifestManager.Instance.LoadLevelData();
		UserData.Instance.UpdateCampaigns();
	}
	
	
	void StartTransitions()
	{
		// Needs the transitions Start builds. LateUpdate calls this only after Start has run.
		_panelsTransIn.Start();
		_arrowLeftTransIn.Start();
		_arrowRightTransIn.Start();
		_backTransShow.Start();
	}
	
	
	void LateUpdate()
	{
		if (_updateCount > 10)
			return;

		_updateCount++;

		if (_updateCount == 0)
		{
			StartTransitions();
		}
		
		if (_updateCount == 10)
			UIManager.instance.blockInput = false;
	}
	
	
	void Start ()
	{
		// Stays blocked until LateUpdate clears it, so presses during the intro animation are
		// ignored.
		UIManager.instance.blockInput = true;		
		Loading.DeactivateInstance();
		
		LangUtil.Initialize();
		backArrow.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		backArrow.Text = LangUtil.phrases[(int)Phrases.BACK];
		
		CampaignGraphic bonusCampaign = null;
		
		// Unlock all levels in bonus that are locked
		BonusLevels.UnlockBonus1();
		BonusLevels.UnlockBonus6();
		
		int activeCampaigns = 0;

        // Graphics beyond the manifest's campaign count keep their defaults. Only active campaigns
        // are counted and get the click delegate.
        for (int i = 0; i < campaigns.Length; i++)
        {
			if (i < LevelManifestManager.Instance.NumCampaigns())
			{
        		campaigns[i].SetCampaignData(LevelManifestManager.Instance.GetCampaign(i));
				if(campaigns[i].isActive)
				{
					activeCampaigns++;
					campaigns[i].button.AddInputDelegate(OnCampaignButtonClicked);
				}
				if (campaigns[i].isBonus)
					bonusCampaign = campaigns[i];
			}
	    }
		
		// Clamped to the last active slot. For example, a saved index of 4 with 3 active campaigns
		// gives 2. With no active campaigns this gives -1, and the paging loop below does not run.
		_currIndex = Mathf.Min(GlobalSettings.Instance.GetCurrentCampaign().campaignIndex, activeCampaigns-1);
		
		// Pages forward once per step from the first page, so the page shown matches _currIndex.
		for (int i = 0; i < _currIndex; i ++)
		{
			panelManager.MoveForward();
		}
		

		// Panels trans in
		_panelsTransIn = new EZTransition("PanelsTransIn");
		// Scales the panels to full size and fades sprites and texts from transparent to opaque
		// over one second.
		AnimParams ap = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.duration = 1.0f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.vec = new Vector3(1,1,1);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		
		ap = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 1.0f;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.color = new Color(1,1,1,0);
		ap.color2 = new Color(1,1,1,1);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		
		ap = _panelsTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		ap.duration = 1.0f;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.color = new Color(0,0,0,0);
		ap.color2 = new Color(0,0,0,1);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		
		_panelsTransIn.MainSubject = panelManagerParent;
		// Every UIButton under the panel parent, and every SpriteText under the panel manager,
		// animates along with the main subject.
		Component[] buttons = panelManagerParent.GetComponentsInChildren(typeof(UIButton));
		
		for (int i = 0; i < buttons.Length; i++)
			_panelsTransIn.AddSubSubject(buttons[i].gameObject);

		Component[] texts = panelManager.GetComponentsInChildren(typeof(SpriteText));
		
		for (int i = 0; i < texts.Length; i++)
			_panelsTransIn.AddSubSubject(texts[i].gameObject);
		
		// The arrows have their own slide-in transitions, so they are taken out of the panel
		// fade-in.
		_panelsTransIn.RemoveSubSubject(arrowLeft.gameObject);
		_panelsTransIn.RemoveSubSubject(arrowRight.gameObject);
		
		// Panels trans out
		_panelsTransOut = new EZTransition("PanelsTransOut");
		// Shrinks the panels to 0.3 scale and fades them to clear. Unlike the in transition, this
		// one keeps the arrows as sub-subjects.
		ap = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.duration = 1.0f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.vec = new Vector3(0.3f,0.3f,0.3f);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		
		ap = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 1.0f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = new Color(1,1,1,0);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		
		ap = _panelsTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		ap.duration = 1.0f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = new Color(0,0,0,0);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		
		_panelsTransOut.MainSubject = panelManagerParent;
		buttons = panelManagerParent.GetComponentsInChildren(typeof(UIButton));
		
		for (int i = 0; i < buttons.Length; i++)
			_panelsTransOut.AddSubSubject(buttons[i].gameObject);
		
		texts = panelManager.GetComponentsInChildren(typeof(SpriteText));
		
		for (int i = 0; i < texts.Length; i++)
			_panelsTransOut.AddSubSubject(texts[i].gameObject);
		
		
		// Arrow trans in
		_arrowLeftTransIn = new EZTransition("ArrowLeftTransIn");
		// Slides the left arrow in from 200 units right of its resting local position. For
		// example, a resting x of -400 starts at -200.
		ap = _arrowLeftTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 1.3f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.vec = arrowLeft.gameObject.transform.localPosition;
		ap.vec.x += 200;
		ap.vec2 = arrowLeft.gameObject.transform.localPosition;
		
		_arrowLeftTransIn.MainSubject = arrowLeft.gameObject;
		
		_arrowRightTransIn = new EZTransition("ArrowRightTransIn");
		// Reuses the left arrow's translate element, then replaces its positions so the right
		// arrow slides in from 200 units to the left of where it rests.
		_arrowRightTransIn.Copy(_arrowLeftTransIn);
		ap = _arrowRightTransIn.animParams[0];
		ap.vec = arrowRight.gameObject.transform.localPosition;
		ap.vec.x -= 200;
		ap.vec2 = arrowRight.gameObject.transform.localPosition;
		
		_arrowRightTransIn.MainSubject = arrowRight.gameObject;
		
		// Arrow disables
		if (_currIndex > 0)
		{
			ap = _arrowLeftTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			ap.duration = 1.3f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.color = Color.clear;
			ap.color2 = Color.white;
		} else {
			arrowLeft.SetColor(Color.clear);
			arrowLeft.controlIsEnabled = false;
		}
		
		// Compared with the manifest's campaign count here, while UpdateIndex and
		// OnRightArrowClick use the length of the campaigns array.
		if (_currIndex < (LevelManifestManager.Instance.NumCampaigns() - 1))
		{
			ap = _arrowRightTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
			ap.duration = 1.3f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.color = Color.clear;
			ap.color2 = Color.white;
		} else {
			arrowRight.SetColor(Color.clear);
			arrowRight.controlIsEnabled = false;
		}
		
		// Arrow select
		_arrowTransSelect = new EZTransition("ArrowRightTransSelect");
		// One punch-scale pulse is shared by both arrows and by OnExit. Each user sets MainSubject
		// before calling Start.
		ap = _arrowTransSelect.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
	    ap.duration 	  = 0.75f;
	    ap.vec 		  	  = new Vector3(0.3f, 0.3f, 0.3f);
		
		// Arrow show and hide
		_arrowTransHide = new EZTransition("ArrowTransHide");
		ap = _arrowTransHide.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 0.3f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = Color.clear;
		_arrowTransHide.MainSubject = arrowLeft.gameObject;
		
		_arrowTransShow = new EZTransition("ArrowTransShow");
		ap = _arrowTransShow.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 0.3f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = Color.white;
		_arrowTransShow.MainSubject = arrowLeft.gameObject;
		
		// Back transitions
		_backTransShow = new EZTransition("BackTransShow");
		ap = _backTransShow.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 1.0f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		ap.mode = EZAnimation.ANIM_MODE.To;
		// Coordinates are measured from the camera centre: 180 units in from the left edge and 100
		// above the bottom. The hide target is 200 below the bottom edge, where PositionElements
		// first places the button, so the show transition slides it up 300 units.
		ap.vec = new Vector3(-guiCamera.CamWidth/2 + 180f, -guiCamera.CamHeight/2 + 100f, 0);
		_backTransShow.MainSubject = backArrow.gameObject;
		
		_backTransHide = new EZTransition("BackTransHide");
		ap = _backTransHide.AddElement(EZAnimation.ANIM_TYPE.Translate);
		ap.duration = 1.0f;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.vec = new Vector3(-guiCamera.CamWidth/2 + 180f, -guiCamera.CamHeight/2 - 200f, 0);
		_backTransHide.MainSubject = backArrow.gameObject;
		
		// Assign arrow data
		arrowLeft.Data = _arrowTransSelect;
		arrowRight.Data = _arrowTransSelect;
		
		//Add mouse listener
		arrowLeft.gameObject.AddComponent<GUIMouseListener>();
		arrowRight.gameObject.AddComponent<GUIMouseListener>();
		
		PositionElements();

		//Initialize MessageBox
		mBox.label = LangUtil.phrases[(int)Phrases.DEMO_CAMPAIGNS];
		mBox.prompts[0] = LangUtil.phrases[(int)Phrases.MBOX_OKAY];
		mBox.prompts[1] = LangUtil.phrases[(int)Phrases.MBOX_BUYNOW];
		mBox.Initialize();
	}
	
	
	void PositionElements()
	{
		backArrow.transform.position = new Vector3(-guiCamera.CamWidth/2 + 180f, -guiCamera.CamHeight/2 - 200f, 0);
	}
	
	
	/// <summary>
	/// controlIsEnabled also serves as the visibility flag, so calling this for an arrow already
	/// shown does not restart its fade.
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


	void OnLevelWasLoaded()
	{
	}
	
	/// <summary>
	/// Runs after every index change. The right arrow hides at the last graphic, for example at
	/// index 4 with five campaign graphics.
	/// </summary>
	void UpdateIndex()
	{
		if (_currIndex == 0)
			HideArrow(arrowLeft);
		else
			ShowArrow(arrowLeft);
		
		if (_currIndex >= campaigns.Length-1)
			HideArrow(arrowRight);
		else
			ShowArrow(arrowRight);
	}
	
	
	void Update ()
	{
		// Once the exit fade-out is running, keys are ignored, so no second exit or page move can
		// start.
		if (_panelsTransOut.IsRunning())
			return;
	
		// ESC = Back
		if (Input.GetKeyDown(KeyCode.Escape) ||
			Input.GetKeyDown(KeyCode.Backspace))
		{
			// The sound helpers check only blockInput, while the handlers also check the message
			// box.
			PlayMoveBackSound();
			OnEscPressed();
		}
		
		// Left = Previous campaign
		if (Input.GetKeyDown(KeyCode.LeftArrow))
		{
			PlayMoveForwardFastSound();
			OnLeftArrowClick();
		}
		
		// Right = Next campaign
		if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			PlayMoveForwardFastSound();
			OnRightArrowClick();
		}
		
		// Enter = Play campaign
		if (Input.GetKeyDown(KeyCode.Return))
		{
			PlayStateChangeSound();
			OnEnterPressed();
		}
	}
	
	
	/// <summary>
	/// Registered in Start only on active campaign buttons. It acts on press, not release. The
	/// button's Data must hold its manifest index as a boxed int, or the cast throws.
	/// </summary>
	void OnCampaignButtonClicked(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) 
		{
			int index = (int)((UIButton)ptr.targetObj).Data;
			CampaignData cd = LevelManifestManager.Instance.GetCampaign(index);
			
			if(cd == null)
				return;
			
			// When bonus levels are restricted, a bonus campaign opens the message box instead of
			// leaving the screen.
			if(GlobalSettings.Instance.restrictBonusLevels && cd.isBonus)
			{
				AlertLockedLevels();
				return;
			}
			
			GlobalSettings.Instance.campaign = LevelManifestManager.Instance.GetCampaign(index);
			_nextState = "LevelSelection";
			OnExit(((UIButton)ptr.targetObj).gameObject);
		}
	}
	
	void AlertLockedLevels()
	{
		// Subscribes on each alert. OnMessageBoxClosed unsubscribes itself, so repeated alerts do
		// not stack handlers.
		mBox.OnMessageBoxClosedEvt += OnMessageBoxClosed;
		mBox.Activate();
	}
	
	void OnEnterPressed()
	{
		if (uiMan.blockInput || mBox.isActive)
			return;
		
		// A page past the manifest's campaigns keeps its inactive default, so it opens the bonus
		// campaign as an inactive one does.
		CampaignData cd = _currIndex < LevelManifestManager.Instance.NumCampaigns() ? LevelManifestManager.Instance.GetCampaign(_currIndex) : LevelManifestManager.Instance.bonusCampaign;
		if(GlobalSettings.Instance.restrictBonusLevels && cd.isBonus)
		{
			AlertLockedLevels();
			return;
		}
		
		GlobalSettings.Instance.campaign = cd;
		if(!GlobalSettings.Instance.campaign.isActive)
			GlobalSettings.Instance.campaign = LevelManifestManager.Instance.bonusCampaign;
		_nextState = "LevelSelection";
		// _currIndex stays within the campaigns array because the arrow handlers clamp it, so this
		// lookup stays in range once Start's index is valid.
		OnExit(campaigns[_currIndex].button.gameObject);
	}
	
	
	void OnExit(GameObject obj)
	{	
		// Input is blocked for the rest of the screen's life. The chosen control gets the punch
		// pulse, while the panels fade out and the back button slides away.
		uiMan.blockInput = true;
		_arrowTransSelect.MainSubject = obj;
		_arrowTransSelect.Start();
		// The end delegate is added on each exit and removed again by OnExitTransitionEnd, so the
		// shared transition never holds more than one copy.
		_panelsTransOut.AddTransitionEndDelegate(OnExitTransitionEnd);
		_panelsTransOut.Start();
		_backTransHide.Start();
	}


	void OnExitTransitionEnd(EZTransition trans)
	{
		// Shows the loading screen and detaches itself before the asynchronous scene load begins.
		Loading.ActivateInstance();
		trans.RemoveTransitionEndDelegate(OnExitTransitionEnd);
		Application.LoadLevelAsync(_nextState);
	}
	
	
	void OnLeftArrowClick()
	{
		if (uiMan.blockInput || mBox.isActive) 
			return;
		
		_arrowTransSelect.MainSubject = arrowLeft.gameObject;
		_arrowTransSelect.Start();
		
		// Clamped at 0. UpdateIndex then hides the left arrow on the first page.
		_currIndex--;
		if (_currIndex < 0)
			_currIndex = 0;
		
		UpdateIndex();
		panelManager.MoveBack();
		
		UIManager.instance.blockInput = false;
	}
	
	
	void OnRightArrowClick()
	{
		if (uiMan.blockInput || mBox.isActive) 
			return;
		
		_arrowTransSelect.MainSubject = arrowRight.gameObject;
		_arrowTransSelect.Start();
		
		_currIndex++;
		// Clamped to the last graphic, for example 4 with five campaigns. UpdateIndex then hides
		// the right arrow.
		if (_currIndex >= campaigns.Length)
			_currIndex = campaigns.Length-1;
		
		UpdateIndex();
		panelManager.MoveForward();
		
		UIManager.instance.blockInput = false;
	}
	
	
	void OnEscPressed()
	{
		if (uiMan.blockInput || mBox.isActive) 
			return;
		
		_nextState = "MainMenu";
		OnExit(backArrow.gameObject);
	}
	
	
	void OnMenuBtnClick()
	{
		// Same guard and target as OnEscPressed: it leaves for the main menu unless input is
		// blocked or the message box is open.
		if (uiMan.blockInput || mBox.isActive) 
			return;

		_nextState = "MainMenu";
		OnExit(backArrow.gameObject);
	}
	
	void OnDisable()
	{
		// Removes the delegate from every button, including those never registered because their
		// campaign was inactive.
		for (int i = 0; i < campaigns.Length; i++)
        {
        	campaigns[i].button.RemoveInputDelegate(OnCampaignButtonClicked);
	    }
	}


	void OnMessageBoxClosed(int selectedIndex)
	{
		mBox.OnMessageBoxClosedEvt -= OnMessageBoxClosed;
		
		// Index 1 matches prompts[1], the buy prompt set in Start.
		if(selectedIndex == 1) // 'store' pressed
		{
			AppStore.openAppStore(false);
		}
	}


	private void PlayStateChangeSound()
	{
		if (!uiMan.blockInput)
		{
			// Looked up by hierarchy path only on the first play, then reused.
			if (this._stateChangeSound == null)
				this._stateChangeSound = GameObject.Find("AudioSources/StateChange").GetComponent<AudioSource>();
			this._stateChangeSound.Play();
		}
	}


	private void PlayMoveBackSound()
	{
		if (!uiMan.blockInput)
		{
			if (this._moveBackSound == null)
				this._moveBackSound = GameObject.Find("AudioSources/MoveBack").GetComponent<AudioSource>();
			this._moveBackSound.Play();
		}
	}
	
	
	private void PlayMoveForwardFastSound()
	{
		if (!uiMan.blockInput)
		{
			if (this._moveForwardFastSound == null)
				this._moveForwardFastSound = GameObject.Find("AudioSources/MoveForwardFast").GetComponent<AudioSource>();
			this._moveForwardFastSound.Play();
		}
	}
	

}
