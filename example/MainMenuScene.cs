using UnityEngine;

/// <summary>
/// The main menu: its buttons under the MainMenu object, each wired to its handler, with the
/// intro, exit and select transitions the Inspector gives them; three message boxes; input held
/// blocked until the intro ends.
/// </summary>
public static class MainMenuScene {
	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		Make.AudioSources("StateChange");
		MainMenu menu = Make.Add<MainMenu>("MainMenu", null);
		menu.guiCamera = guiCamera;
		menu.uiMan = Make.Ui(guiCamera);
		menu.uiMan.blockInput = true;
		GameObject root = menu.gameObject;

		menu.titleButton = Make.Add<UVSprite>("Title", root);
		menu.playButton = MenuButton("Play Button", root, menu, "OnPlayButtonClicked");
		menu.instructionsButton = MenuButton("Instructions Button", root, menu, "OnInstructionsBtnClick");
		menu.optionsButton = MenuButton("Options Button", root, menu, "OnOptionsBtnClick");
		menu.trophyButton = MenuButton("Trophy Button", root, menu, "OnAchievementBtnClick");
		menu.talbeVelButton = MenuButton("TalbeVel Button", root, menu, "OnTalbeVelBtnClick");
		menu.giftButton = MenuButton("Gift Button", root, menu, "OnGiftBtnClick");
		menu.facebookButton = Make.Button("Facebook Button", root, menu, "OnFacebookBtnClick");
		menu.socialButton = Make.Button("Social Button", root, menu, "OnSocialBtnClick");
		menu.valdeFenButton = Make.Button("ValdeFen Button", root, menu, "OnValdeFenBtnClick");
		menu.exitButton = Make.Button("Exit Button", root, menu, "OnExitBtnClick");
		menu.musicButton = Make.Control<UIStateToggleBtn>("Music Button", root, menu, "OnMusicBtnClick");
		menu.sfxButton = Make.Control<UIStateToggleBtn>("Sfx Button", root, menu, "OnSfxBtnClick");
		menu.fullscreenButton = Make.Control<UIStateToggleBtn>("Fullscreen Button", root, null, null);

		// The trophy button's third transition into the disabled state is the shared select punch.
		AnimParams punch = menu.trophyButton.GetTransitions(3).list[2].AddElement(EZAnimation.ANIM_TYPE.PunchScale);
		punch.duration = 0.5f;
		punch.vec = new Vector3(0.25f, 0.25f, 0.25f);

		menu.mBox = Make.MessageBox("Message Box", 2);
		menu.mBoxInstruct = Make.MessageBox("Instructions Box", 2);
		menu.mBoxTalbeVel = Make.MessageBox("TalbeVel Box", 2);
	}

	/// <summary>
	/// A button that scales in (transition list 0, third entry) and out (list 3, first entry).
	/// </summary>
	private static UIButton MenuButton(string name, GameObject parent, MonoBehaviour script, string method) {
		UIButton button = Make.Button(name, parent, script, method);
		AnimParams grow = button.GetTransitions(0).list[2].AddElement(EZAnimation.ANIM_TYPE.Scale);
		grow.mode = EZAnimation.ANIM_MODE.FromTo;
		grow.delay = 0.5f;
		grow.duration = 1f;
		grow.vec = Vector3.zero;
		grow.vec2 = Vector3.one;
		AnimParams shrink = button.GetTransitions(3).list[0].AddElement(EZAnimation.ANIM_TYPE.Scale);
		shrink.mode = EZAnimation.ANIM_MODE.To;
		shrink.duration = 0.75f;
		shrink.vec = Vector3.zero;
		return button;
	}
}
