/*
 * Shows the level-failed screen and leaves it through restart or menu. IGameGUI's currState moves
 * from DISABLED to PAUSED, then INTRO, RUNNING, OUTTRO and back to DISABLED. Begin, optionally
 * after fadeDelay, fills in the level name, index and elapsed time and runs the fade-in, whose end
 * marks the screen RUNNING. Keys or buttons set _nextAction and call End, whose fade-out end loads
 * level selection or asks the GUI to restart. CreateTransitions builds the transitions once, and
 * they are reused on later failures.
 */
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using SimpleJSON;
using UnityEngine;

public class GameFailure : IGameGUI
{
	
	public  enum NextAction
	{
		RESTART  = 0,
		MENU
	}
	
	public SpriteText 			levelIndex; 		// which level, full path
	public SpriteText 			levelTitle; 		// the level's name
	public SpriteText 			timeText;
	public SpriteText 			failedText;
	public UIButton				btnRestart;
	public UIButton				btnMenu;
	public GameStateGUI			gui;
	public Fader				fader;
	public float 				fadeDelay 			= 1.0f; // in seconds
	LevelData					_currLevel;
	EZTransition				_failTransIn;
	EZTransition				_failTransOut;
	EZTransition				_btnSelect;
	NextAction					_nextAction;
	/// <summary>
	/// Holds one fade per SpriteText, started together with the main fade-in.
	/// </summary>
	List<EZTransition>			_failTransInTextList;
	
	
	public override void Initialize()
	{
		// Only a disabled screen is (re)initialized
		if (currState != IGameGUI.GameGUIState.DISABLED) 
			return;
		
		// Activated while fonts and texts are set up, then hidden again at the end.
		this.gameObject.SetActiveRecursively(true);
		
		base.Initialize();
		// Built once: a later failure's text fade-ins still end at the colours the texts were set with,
		// not at the clear the fade-out left them.
		if (_failTransIn == null)
			CreateTransitions();
		
		// Fonts
		failedText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		levelIndex.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		levelTitle.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		timeText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		btnRestart.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		btnMenu.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		
		// Translations
		btnRestart.Text = LangUtil.phrases[(int)Phrases.RESTART];
		btnMenu.Text = LangUtil.phrases[(int)Phrases.MENU];
		failedText.Text = LangUtil.phrases[(int)Phrases.FAILED];
		
		this.gameObject.SetActiveRecursively(false);
	}
	
	
	public void Begin(LevelData ld)
	{
		Begin(ld, false);
	}
	
	
	public void Begin(LevelData ld, bool useDelay)
	{
		// base.Begin and the stored level both happen before the early return, so they still run
		// when the screen is already showing.
		base.Begin();
		
		_currLevel = ld;
		
		if (currState == IGameGUI.GameGUIState.RUNNING || currState == IGameGUI.GameGUIState.INTRO) 
			return;
		
		if (currState == IGameGUI.GameGUIState.DISABLED) 
			Initialize();

		// Stays PAUSED through the optional delay, then becomes INTRO in OnBeginDelayedComplete.
		currState = IGameGUI.GameGUIState.PAUSED;
		this.gameObject.active = true;

		if (useDelay)
		{
			// Waits fadeDelay seconds, 1.0 by default, before the screen appears.
			this.StartCoroutine("BeginDelayed");
		}
		else
			OnBeginDelayedComplete();
	}
	
	
	public IEnumerator BeginDelayed()
	{
		yield return new WaitForSeconds(fadeDelay);
		OnBeginDelayedComplete();
	}
	
	
	public void OnBeginDelayedComplete()
	{
		this.gameObject.SetActiveRecursively(true);
			
		if (_currLevel != null)
		{
			levelTitle.Text = _currLevel.levelName;
			levelIndex.Text = CommonFunctions.GenerateLevelIndexString(_currLevel.campaignIndex, _currLevel.levelIndex);
		}
		
		AudioManager.Instance.PlayFailure();
		timeText.Text = gui.hud.gameTimer.currentTimeString;
		
		fader.FadeIn();
		// Only the main transition's end moves the state to RUNNING. The per-text fades run
		// alongside and are not waited for.
		_failTransIn.AddTransitionEndDelegate(OnBeginComplete);
		_failTransIn.Start();
		
		// Start the text transitions all at once
		for (int i = 0; i < _failTransInTextList.Count; i ++)
			_failTransInTextList[i].Start();
		
		currState = IGameGUI.GameGUIState.INTRO;
	}


	void OnBeginComplete(EZTransition trans)
	{
		trans.RemoveTransitionEndDelegate(OnBeginComplete);
		currState = IGameGUI.GameGUIState.RUNNING;
	}
	
	
	void Update()
	{
		if (!AcceptInput()) 
			return;
		
		// Escape or Backspace goes to the menu. R, Return, F1 or F4 restarts. The else allows only
		// one action per frame.
		if (Input.GetKeyDown(KeyCode.Escape) ||
			Input.GetKeyDown(KeyCode.Backspace))
			OnEscPressed();
		
		else if (Input.GetKeyDown(KeyCode.R) ||
				 Input.GetKeyDown(KeyCode.Return) ||
				 Input.GetKeyDown(KeyCode.F1) ||
				 Input.GetKeyDown(KeyCode.F4))
			OnRestartBtnClick();
	}

	
	void End()
	{
		if (!AcceptInput()) 
			return;

		// In case we haven't finished starting the level yet, disable the delegate
		if (currState == IGameGUI.GameGUIState.INTRO)
			_failTransIn.RemoveTransitionEndDelegate(OnBeginComplete);
		
		// _btnSelect is shared, so it is retargeted to the chosen button before each punch.
		if (_nextAction == NextAction.MENU)
		{
			_btnSelect.MainSubject = btnMenu.gameObject;
			_btnSelect.Start();
		}
		if (_nextAction == NextAction.RESTART)
		{
			_btnSelect.MainSubject = btnRestart.gameObject;
			_btnSelect.Start();
		}

		// OnEndComplete removes this delegate, so a later failure attaches only one.
		_failTransOut.AddTransitionEndDelegate(OnEndComplete);
		_failTransOut.Start();
		
		currState = IGameGUI.GameGUIState.OUTTRO;
	}
	
	
	void OnEndComplete(EZTransition trans)
	{
		trans.RemoveTransitionEndDelegate(OnEndComplete);
		currState = IGameGUI.GameGUIState.DISABLED;
		
		// The menu path loads the LevelSelection scene directly rather than going back through
		// GameStateGUI.
		if (_nextAction == NextAction.MENU)
			Application.LoadLevel("LevelSelection");
		else if (_nextAction == NextAction.RESTART)
			gui.RestartLevel();
		
		// Scale the button back to normal
		btnRestart.transform.localScale = Vector3.one;
		
		this.gameObject.SetActiveRecursively(false);
	}
	
	
	public void OnEscPressed()
	{		
		_nextAction = NextAction.MENU;
		End();
	}
		
	
	public void OnRestartBtnClick()
	{
		_nextAction = NextAction.RESTART;
		End();
	}
	
	
	public void OnMenuBtnClick()
	{
		_nextAction = NextAction.MENU;
		End();
	}

	
	void CreateTransitions()
	{
		// --- Failed in ---
		_failTransIn = new EZTransition("FailTransIn");
		// Uses shared presets, so these timings and colours come from EZAnimationTools.
		AnimParams ap = _failTransIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.Copy(EZAnimationTools.scaleInQuarter);
		
		ap = _failTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		ap.Copy(EZAnimationTools.fadeTextToWhite);
		
		ap = _failTransIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.Copy(EZAnimationTools.fadeTextToWhite);
		
		_failTransIn.MainSubject = this.gameObject;
		CommonFunctions.AssignSubObjectsToTransition(ref _failTransIn, this.gameObject);
		
		// Text transitions - done individually for initial text movement
		_failTransInTextList = new List<EZTransition>();
		
		// true includes inactive children, so every text is found even when a part of the screen
		// is hidden.
		SpriteText[] textEl = this.gameObject.GetComponentsInChildren<SpriteText>(true);
		
		for (int i = 0; i < textEl.Length; i ++)
		{
			EZTransition failTextTrans = new EZTransition("FailTransIn_"+i);
			ap = failTextTrans.AddElement(EZAnimation.ANIM_TYPE.FadeText);
			
			// Fades from the text's build-time colour with alpha 0 to that colour. For example, a
			// text of (1,0,0,1) fades from (1,0,0,0) to (1,0,0,1).
			Color c = textEl[i].color;
			
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.color2 = new Color(c.r,c.g,c.b,c.a);
			ap.color = new Color(ap.color2.r, ap.color2.g, ap.color2.b, 0);
			
			failTextTrans.MainSubject = this.gameObject;
			failTextTrans.AddSubSubject(textEl[i].gameObject);
			
			_failTransInTextList.Add(failTextTrans);
		}
		
		
		// --- Failed Out ---
		_failTransOut = new EZTransition("FailTransOut");
		ap = _failTransOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.Copy(EZAnimationTools.scaleOutQuarter);
		
		ap = _failTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		ap.Copy(EZAnimationTools.fadeTextToClear);
		
		ap = _failTransOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.Copy(EZAnimationTools.fadeTextToClear);
		
		_failTransOut.MainSubject = this.gameObject;
		CommonFunctions.AssignSubObjectsToTransition(ref _failTransOut, this.gameObject);
		
		// --- Button Select ---
		if (_btnSelect == null)
		{
			_btnSelect = new EZTransition("GameIntroBtnSelect");
			ap = _btnSelect.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
			ap.Copy(EZAnimationTools.punchScaleButtonSelect);
			
			_btnSelect.MainSubject = btnRestart.gameObject;
		}
	}
	
}
