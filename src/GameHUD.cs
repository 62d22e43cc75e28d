/*
 * Runs the in-play HUD: a timer label plus pause and restart buttons that slide and spin in from
 * off-screen corners. Initialize runs once, building four transitions and picking a top or bottom
 * layout from the "HUD_ON_TOP" option. Begin and End then start the in or out pair and attach a
 * one-shot end delegate to the pause button's transition, whose completion advances currState.
 * Keyboard shortcuts and button clicks reach GameStateGUI only when AcceptInput allows. Activate
 * and Deactivate drive the same transitions but track their own _isActive flag, not currState.
 */
using UnityEngine;

/// <summary>
/// HUD shown during play: timer plus pause and restart buttons that slide in from opposite corners.
/// State runs UNINITIALIZED -&gt; DISABLED -&gt; INTRO -&gt; RUNNING -&gt; OUTTRO -&gt; DISABLED,
/// and input is handled only while RUNNING.
/// </summary>
public class GameHUD : IGameGUI {
	
	public UIButton pauseButton;
	public UIButton restartButton;
	public GameTimer gameTimer;
	
	public GUICamera guiCamera;
	public GameStateGUI gui;
	public Fader fader;
	
	private bool _isActive;
	
	private GameCamera _gameCamera; 
	private CameraPan _cameraPan;
	private EZTransition _pauseBtnTransIn;
	private EZTransition _restartBtnTransIn;
	private EZTransition _pauseBtnTransOut;
	private EZTransition _restartBtnTransOut;
	
	/// <summary>
	/// Set in Initialize to (-160, 600) for the top layout or (-160, -600) for the bottom one, and
	/// reapplied by Begin and PositionElements.
	/// </summary>
	private Vector3 _gameTimerPosition;
	
	void Awake () {
	}
	
	void Start() {
		PositionElements();
	}
	
	/// <summary>
	/// Does nothing unless the state is UNINITIALIZED, so it runs once. The layout option is read
	/// only here and in CreateTransitions, so a later change to it does not move this HUD.
	/// </summary>
	void Initialize() {
		
		if(currState != GameGUIState.UNINITIALIZED) {
			return;
		}
		
		CreateTransitions();
		
		if(UserData.Instance.GetBoolOption("HUD_ON_TOP")) {
			gameTimer.SetAnchor(SpriteText.Anchor_Pos.Upper_Left);
			_gameTimerPosition = new Vector3(-160f, 600f, 0);
		}
		else {
			gameTimer.SetAnchor(SpriteText.Anchor_Pos.Lower_Left);
			_gameTimerPosition = new Vector3(-160f, -600f, 0);
		}
		
		currState = GameGUIState.DISABLED;
		gameObject.SetActiveRecursively(false);
	}
	
	public override void Begin() {
		Begin(false);
	}
	
	public void Begin(bool restartTimer) {
		base.Begin();
		
		if(currState == GameGUIState.RUNNING || currState == GameGUIState.INTRO) {
			return;
		}
		
		if(currState == GameGUIState.UNINITIALIZED) {
			Initialize();
		}
		
		// Interrupting an outro: OnEndComplete is detached first, so it cannot later set DISABLED
		// and deactivate the object under the intro that is about to start.
		if(currState == GameGUIState.OUTTRO) {
			_pauseBtnTransOut.RemoveTransitionEndDelegate(OnEndComplete);
			_pauseBtnTransOut.StopSafe();
			_restartBtnTransOut.StopSafe();
		}
		
		gameObject.SetActiveRecursively(true);
		
		// Looked up on Camera.main on every Begin; gameplay camera control is switched on and
		// panning off for the duration of play.
		_gameCamera = Camera.main.GetComponent(typeof(GameCamera)) as GameCamera;
		_cameraPan = Camera.main.GetComponent(typeof(CameraPan)) as CameraPan;
		
		_cameraPan.SetEnabled(false);
		_gameCamera.SetEnabled(true);
		gameTimer.gameObject.transform.localPosition = _gameTimerPosition;
		
		if(restartTimer) {
			RestartTimer();
		}
		
		// Only the pause button's transition carries the delegate. Both in-transitions last 0.5 s,
		// so its end marks the whole intro done and moves INTRO to RUNNING.
		_pauseBtnTransIn.AddTransitionEndDelegate(OnBeginComplete);
		_pauseBtnTransIn.Start();
		_restartBtnTransIn.Start();
		
		currState = GameGUIState.INTRO;
	}
	
	public void OnBeginComplete(EZTransition trans) {
		
		trans.RemoveTransitionEndDelegate(OnBeginComplete);
		
		currState = GameGUIState.RUNNING;
	}
	
	void Update() {
		
		if(currState != GameGUIState.RUNNING) {
			return;
		}
		
		// Because of the else-if, a frame with both R and Escape pressed only restarts.
		if(Input.GetKeyDown(KeyCode.R) || Input.GetKeyDown(KeyCode.F1)) {
			OnRestartBtnClick();
		}
		else if(Input.GetKeyDown(KeyCode.Escape) ||
				Input.GetKeyDown(KeyCode.Menu) ||
				Input.GetKeyDown(KeyCode.Backspace) ||
				Input.GetKeyDown(KeyCode.F4)) {
			OnPauseBtnClick();
		}
	}
	
	/// <summary>
	/// Moves only the timer when the GUI camera size changes. Button positions were fixed into the
	/// transitions when they were built, so they are not recomputed here.
	/// </summary>
	void FixedUpdate() {
		
		if(guiCamera.camSizeChanged)
			PositionElements();
	}
	
	/// <summary>
	/// A running intro is stopped and loses OnBeginComplete; otherwise RUNNING could be set after
	/// the outro has begun.
	/// </summary>
	public void End() {
		
		if(!AcceptInput())
			return;
		
		if(currState == GameGUIState.INTRO) {
			_pauseBtnTransIn.RemoveTransitionEndDelegate(OnBeginComplete);
			_pauseBtnTransIn.StopSafe();
			_restartBtnTransIn.StopSafe();
		}
		
		// The timer vanishes at once, with no animation. Only the buttons slide out, and
		// OnEndComplete disables the whole object when the 0.5 s pause transition ends.
		gameTimer.gameObject.SetActiveRecursively(false);
		_pauseBtnTransOut.AddTransitionEndDelegate(OnEndComplete);
		_pauseBtnTransOut.Start();
		_restartBtnTransOut.Start();
		
		currState = GameGUIState.OUTTRO;
	}
	
	public void OnEndComplete(EZTransition trans) {
		
		trans.RemoveTransitionEndDelegate(OnEndComplete);
		
		currState = GameGUIState.DISABLED;
		gameObject.SetActiveRecursively(false);
	}
	
	public void Activate() {
		Activate(false);
	}
	
	public void Activate(bool restartTimer) {
		_isActive = true;
		gameObject.SetActiveRecursively(true);
		_pauseBtnTransIn.Start();
		_restartBtnTransIn.Start();
	}
	
	public void Deactivate() {
		Deactivate(false);
	}
	
	/// <summary>
	/// Out-transitions run, and the timer is optionally reset, only if Activate ran since the last
	/// Deactivate. The timer is hidden either way, and the null check covers transitions that
	/// Initialize has not built yet.
	/// </summary>
	public void Deactivate(bool restartTimer) {
		if(_isActive) {
			if(_pauseBtnTransOut != null) {
				_pauseBtnTransOut.Start();
				_restartBtnTransOut.Start();
			}
			if(restartTimer) {
				RestartTimer();
			}
		}
		gameTimer.gameObject.SetActiveRecursively(false);
		_isActive = false;
	}
	
	public void RestartTimer() {
		gameTimer.currentTime = 0;
		gameTimer.currentTimeString = "0:00:00";
		gameTimer.Text = "0:00:00";
	}
	
	private void PositionElements() {
		gameTimer.transform.localPosition = _gameTimerPosition;
	}
	
	public float GetTime() {
		return gameTimer.currentTime;
	}
	
	public string GetTimeString() {
		return gameTimer.currentTimeString;
	}
	
	public void OnPauseBtnClick() {
		if(AcceptInput()) {
			gui.PauseGame();
		}
	}
	
	public void OnRestartBtnClick() {
		if(AcceptInput()) {
			gui.RestartLevel();
		}
	}
	
	/// <summary>
	/// Each button sits 100 units in from its corner when on-screen and 200 units beyond it when
	/// off-screen. With a 1024 x 768 GUI camera and the top layout, pause moves from (-712, 584) to
	/// (-412, 284), and restart from (712, 584) to (412, 284). Each transition is built only while
	/// null, so these first positions are kept.
	/// </summary>
	private void CreateTransitions() {
		
		Vector3 pauseBtnOffscreenLeft;
		Vector3 pauseBtnOnscreen;
		Vector3 restartBtnOffscreenRight;
		Vector3 restartBtnOnscreen;
		
		if(UserData.Instance.GetBoolOption("HUD_ON_TOP")) {
			pauseBtnOffscreenLeft = new Vector3(-guiCamera.CamWidth / 2f - 200f, guiCamera.CamHeight / 2f + 200f, 0f);
			pauseBtnOnscreen = new Vector3(-guiCamera.CamWidth / 2f + 100f, guiCamera.CamHeight / 2f - 100f, 0f);
			restartBtnOffscreenRight = new Vector3(guiCamera.CamWidth / 2f + 200f, guiCamera.CamHeight / 2f + 200f, 0f);
			restartBtnOnscreen = new Vector3(guiCamera.CamWidth / 2f - 100f, guiCamera.CamHeight / 2f - 100f, 0f);
		}
		else {
			pauseBtnOffscreenLeft = new Vector3(-guiCamera.CamWidth / 2f - 200f, -guiCamera.CamHeight / 2f - 200f, 0f);
			pauseBtnOnscreen = new Vector3(-guiCamera.CamWidth / 2f + 100f, -guiCamera.CamHeight / 2f + 100f, 0f);
			restartBtnOffscreenRight = new Vector3(guiCamera.CamWidth / 2f + 200f, -guiCamera.CamHeight / 2f - 200f, 0f);
			restartBtnOnscreen = new Vector3(guiCamera.CamWidth / 2f - 100f, -guiCamera.CamHeight / 2f + 100f, 0f);
		}
		
		if(_pauseBtnTransIn == null) {
			_pauseBtnTransIn = new EZTransition("GameHUDPauseBtnTransIn");
			AnimParams ap = _pauseBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.vec = pauseBtnOffscreenLeft;
			ap.vec2 = pauseBtnOnscreen;
			ap = _pauseBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Rotate);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			// Pause spins in from 90 degrees and restart from -90, so the two buttons turn in
			// opposite directions as they settle at zero.
			ap.vec = new Vector3(0f, 0f, 90f);
			ap.vec2 = Vector3.zero;
			_pauseBtnTransIn.MainSubject = pauseButton.gameObject;
		}
		
		if(_pauseBtnTransOut == null) {
			_pauseBtnTransOut = new EZTransition("GameHUDPauseBtnTransOut");
			AnimParams ap = _pauseBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
			// To mode starts from wherever the button currently is, so an intro cut short by End
			// slides out from its partial position.
			ap.mode = EZAnimation.ANIM_MODE.To;
			ap.vec = pauseBtnOffscreenLeft;
			ap = _pauseBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Rotate);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.vec = Vector3.zero;
			ap.vec2 = new Vector3(0f, 0f, 90f);
			_pauseBtnTransOut.MainSubject = pauseButton.gameObject;
		}
		
		if(_restartBtnTransIn == null) {
			_restartBtnTransIn = new EZTransition("GameHUDRestartBtnTransIn");
			AnimParams ap = _restartBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.vec = restartBtnOffscreenRight;
			ap.vec2 = restartBtnOnscreen;
			ap = _restartBtnTransIn.AddElement(EZAnimation.ANIM_TYPE.Rotate);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
			ap.mode = EZAnimation.ANIM_MODE.FromTo;
			ap.vec = new Vector3(0f, 0f, -90f);
			ap.vec2 = Vector3.zero;
			_restartBtnTransIn.MainSubject = restartButton.gameObject;
		}
		
		if(_restartBtnTransOut == null) {
			_restartBtnTransOut = new EZTransition("GameHUDRestartBtnTransOut");
			AnimParams ap = _restartBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
			ap.mode = EZAnimation.ANIM_MODE.To;
			ap.vec = restartBtnOffscreenRight;
			ap = _restartBtnTransOut.AddElement(EZAnimation.ANIM_TYPE.Rotate);
			ap.duration = 0.5f;
			ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
			ap.mode = EZAnimation.ANIM_MODE.To;
			ap.vec = new Vector3(0f, 0f, -90f);
			_restartBtnTransOut.MainSubject = restartButton.gameObject;
		}
	}
}
