/*
 * Builds the Game scene in code. It makes a GUI camera, a main camera carrying three camera
 * scripts, TikiMan and the handling message box, then GameStateGUI and each of its screens. The
 * screens share one GUI camera, one GameStateGUI and one Fader instance. Finally it adds a
 * LevelManager, whose private fields are filled by reflection through SetField, the helper
 * LevelScene also calls.
 */
using System.Reflection;
using UnityEngine;

/// <summary>
/// The Game scene, shared by every level: GameStateGUI ("Game HUD") with its screens (intro, HUD,
/// countdown, paused, success, failure), the fader, TikiMan, the main camera with GameCamera,
/// CameraPan and SmoothFollowCS, and the LevelManager, which adds the level's own scene
/// (LevelScene) when it wakes.
/// </summary>
public static class GameScene {
	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		Camera main = Make.MainCamera();
		// At z = -80 with no rotation, the main camera looks down +z toward the origin, where
		// LevelScene places the platform.
		main.transform.position = new Vector3(0f, 0f, -80f);
		GameCamera gameCamera = main.gameObject.AddComponent<GameCamera>();
		CameraPan cameraPan = main.gameObject.AddComponent<CameraPan>();
		// The three camera scripts share the main camera's object. They are kept in locals so the
		// success screen can be given them below.
		SmoothFollowCS smoothFollow = main.gameObject.AddComponent<SmoothFollowCS>();

		// Made before GameStateGUI, so their Start runs before its Start plays TikiMan's clip and
		// opens the handling hint.
		TikiMan tikiMan = TikiMan();
		MessageBox handlingBox = Make.MessageBox("Handling Box", 1);

		GameStateGUI gui = Make.Add<GameStateGUI>("Game HUD", null);
		gui.startWithIntro = true;
		gui.stupidFix = Make.Object("Stupid Fix", null);
		// One Fader is stored on gui and passed to intro, HUD, paused, failure and success, so
		// every screen fades through the same object.
		Fader fader = gui.fader = Fader();
		gui.tikiMan = tikiMan;
		gui.intro = Intro(gui, guiCamera, fader);
		// The handling box made above is held by the intro screen, not by GameStateGUI.
		gui.intro.mBox = handlingBox;
		gui.hud = Hud(gui, guiCamera, fader);
		// Unlike the other screens, the countdown is given only gui, with no camera or fader.
		gui.countdown = Countdown(gui);
		gui.paused = Paused(gui, guiCamera, fader);
		gui.failure = Failure(gui, fader);
		gui.fpsCounter = Make.Add<FPSCounter>("FPS Counter", null);
		gui.fpsCounter.guiCamera = guiCamera;
		gui.fpsCounter.gameObject.AddComponent<SpriteText>();

		// Success is wired inline. Time and title sit under Result, index and title under Level
		// Summary, and it alone receives the three camera scripts and a message box of its own.
		GameSuccess success = gui.success = Make.Add<GameSuccess>("Success", null);
		GameObject root = success.gameObject;
		GameObject result = Make.Object("Result", root);
		success.timeText = Make.Text("Time", result);
		success.levelSummary = Make.Object("Level Summary", root);
		success.levelIndex = Make.Text("Level Index", success.levelSummary);
		success.levelTitle = Make.Text("Level Title", success.levelSummary);
		success.starRating = Make.Stars("Stars", root);
		success.newScore = Make.Text("New Score", root);
		success.newLevels = Make.Text("New Levels", root);
		success.successTitle = Make.Text("Title", result);
		success.shareScore = Make.Object("Share Score", root);
		success.menuBtn = Make.Button("Menu Button", root, success, "OnMenuBtnClick");
		success.restartBtn = Make.Button("Restart Button", root, success, "OnRestartBtnClick");
		success.nextLevelBtn = Make.Button("Next Button", root, success, "OnNextBtnClick");
		success.gui = gui;
		success.fader = fader;
		success.gameCamera = gameCamera;
		success.smoothFollow = smoothFollow;
		success.cameraPan = cameraPan;
		success.mBox = Make.MessageBox("Demo Box", 2);

		LevelManager level = Make.Add<LevelManager>("Level Manager", null);
		// "_gui" and "_breakSound" are private, so they go through SetField. A misspelled name
		// makes GetField return null, and the call then throws.
		SetField(level, "_gui", gui);
		SetField(level, "_breakSound", new AudioClip { name = "Crate Break" });
		level.gameObject.AddComponent<AudioSource>();
	}

	/// <summary>
	/// Sets a private [SerializeField] field, as the Inspector does.
	/// </summary>
	public static void SetField(object script, string name, object value) {
		// GetField with Instance and NonPublic finds only non-public instance fields visible on
		// the runtime type. A public field, or a private field declared on a base class, is not
		// found, which gives a NullReferenceException here. A value of the wrong type makes
		// SetValue throw ArgumentException.
		script.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(script, value);
	}

	private static Fader Fader() {
		Fader fader = Make.Add<Fader>("Fader", null);
		fader.faderMaterials = new Material[] { new Material { name = "Level" } };
		fader.leafMaterial = new Material { name = "Leaves" };
		// The fire animators and the lights are given empty arrays rather than null.
		fader.fireAnimators = new ParticleAnimator[0];
		fader.firefliesAnimator = fader.gameObject.AddComponent<ParticleAnimator>();
		fader.faderLights = new Light[0];
		return fader;
	}

	private static TikiMan TikiMan() {
		TikiMan tiki = Make.Add<TikiMan>("TikiMan", null);
		GameObject body = Make.Object("Body", tiki.gameObject);
		body.AddComponent<Animation>();
		// handRight is a child of Body, which carries the Animation, not of the TikiMan root.
		Make.Object("handRight", body);
		tiki.PelteTixCanWithBones = Make.Object("PelteTix Can", tiki.gameObject);
		return tiki;
	}

	private static GameIntro Intro(GameStateGUI gui, GUICamera guiCamera, Fader fader) {
		GameIntro intro = Make.Add<GameIntro>("Intro", null);
		GameObject root = intro.gameObject;
		intro.panel = root.AddComponent<UIPanel>();
		intro.indexText = Make.Text("Level Index", root);
		intro.titleText = Make.Text("Level Title", root);
		intro.goldTimeText = Make.Text("Gold Time", root);
		intro.silverTimeText = Make.Text("Silver Time", root);
		intro.yourBestTime = Make.Text("Best Time Label", root);
		intro.userTimeText = Make.Text("Best Time", root);
		intro.pinchDragText = Make.Text("Drag Hint", root);
		intro.goldTimeStars = Make.Stars("Gold Stars", root);
		// The gold stars are set to level 3 and the silver stars to 2. The best-time stars are
		// left as Make.Stars returns them.
		intro.goldTimeStars.level = 3;
		intro.silverTimeStars = Make.Stars("Silver Stars", root);
		intro.silverTimeStars.level = 2;
		intro.userStars = Make.Stars("Best Stars", root);
		intro.startButton = Make.Button("Start Button", root, intro, "OnStartBtnClick");
		intro.menuButton = Make.Button("Menu Button", root, intro, "OnMenuBtnClick");
		intro.noviceButton = Make.Control<UIRadioBtn>("Novice Button", root, intro, "OnNoviceBtnClick", "Novice Label");
		intro.expertButton = Make.Control<UIRadioBtn>("Expert Button", root, intro, "OnExpertBtnClick", "Expert Label");
		// The label texts are read back from each radio button's spriteText, so these lines must
		// come after the Control calls that create the buttons.
		intro.noviceText = intro.noviceButton.spriteText;
		intro.expertText = intro.expertButton.spriteText;
		intro.gui = gui;
		intro.guiCam = guiCamera;
		intro.fader = fader;
		return intro;
	}

	private static GameHUD Hud(GameStateGUI gui, GUICamera guiCamera, Fader fader) {
		GameHUD hud = Make.Add<GameHUD>("HUD", null);
		hud.pauseButton = Make.Button("Pause Button", hud.gameObject, hud, "OnPauseBtnClick");
		hud.restartButton = Make.Button("Restart Button", hud.gameObject, hud, "OnRestartBtnClick");
		hud.gameTimer = Make.Add<GameTimer>("Timer", hud.gameObject);
		hud.guiCamera = guiCamera;
		hud.gui = gui;
		hud.fader = fader;
		return hud;
	}

	/// <summary>
	/// Each digit scales in for a second; "GO" fades out in half a second.
	/// </summary>
	private static GameCountdown Countdown(GameStateGUI gui) {
		GameCountdown countdown = Make.Add<GameCountdown>("Countdown", null);
		countdown.countText = Make.Text("Count", countdown.gameObject);
		countdown.countPanel = Make.Add<UIPanel>("Count Panel", countdown.gameObject);
		countdown.gui = gui;
		// In FromTo mode the digit goes from vec to vec2: it starts at 2 on each axis and ends at
		// 1 after 1 second.
		AnimParams digit = countdown.countPanel.GetTransition("Bring In Forward").AddElement(EZAnimation.ANIM_TYPE.Scale);
		digit.mode = EZAnimation.ANIM_MODE.FromTo;
		digit.duration = 1f;
		digit.vec = new Vector3(2f, 2f, 2f);
		digit.vec2 = Vector3.one;
		AnimParams go = countdown.countPanel.GetTransition("Dismiss Forward").AddElement(EZAnimation.ANIM_TYPE.FadeText);
		// To mode gives only the end colour, so the text fades from its current colour to
		// Color.clear over 0.5 seconds.
		go.mode = EZAnimation.ANIM_MODE.To;
		go.duration = 0.5f;
		go.color = Color.clear;
		return countdown;
	}

	private static GamePaused Paused(GameStateGUI gui, GUICamera guiCamera, Fader fader) {
		GamePaused paused = Make.Add<GamePaused>("Paused", null);
		GameObject root = paused.gameObject;
		paused.pausedText = Make.Text("Title", root);
		paused.timeText = Make.Text("Time", root);
		paused.indexText = Make.Text("Level Index", root);
		paused.titleText = Make.Text("Level Title", root);
		paused.timeGoldText = Make.Text("Gold Time", root);
		paused.timeSilverText = Make.Text("Silver Time", root);
		paused.pinchDragText = Make.Text("Drag Hint", root);
		paused.musicButton = Make.Control<UIStateToggleBtn>("Music Button", root, paused, "OnMusicBtnClick");
		paused.sfxButton = Make.Control<UIStateToggleBtn>("Sfx Button", root, paused, "OnSfxBtnClick");
		paused.btnContinue = Make.Button("Continue Button", root, paused, "OnContinueBtnClick");
		paused.btnRestart = Make.Button("Restart Button", root, paused, "OnRestartBtnClick");
		paused.btnMenu = Make.Button("Menu Button", root, paused, "OnMenuBtnClick");
		paused.gui = gui;
		paused.guiCamera = guiCamera;
		paused.fader = fader;
		return paused;
	}

	/// <summary>
	/// Held hidden and DISABLED, the state its Initialize starts from.
	/// </summary>
	private static GameFailure Failure(GameStateGUI gui, Fader fader) {
		GameFailure failure = Make.Add<GameFailure>("Failure", null);
		GameObject root = failure.gameObject;
		failure.failedText = Make.Text("Title", root);
		failure.levelIndex = Make.Text("Level Index", root);
		failure.levelTitle = Make.Text("Level Title", root);
		failure.timeText = Make.Text("Time", root);
		failure.btnRestart = Make.Button("Restart Button", root, failure, "OnRestartBtnClick");
		failure.btnMenu = Make.Button("Menu Button", root, failure, "OnMenuBtnClick");
		failure.gui = gui;
		failure.fader = fader;
		failure.currState = IGameGUI.GameGUIState.DISABLED;
		// currState is set first, and deactivating the root afterwards also turns off every child
		// made above.
		root.SetActiveRecursively(false);
		return failure;
	}
}
