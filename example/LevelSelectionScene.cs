using UnityEngine;

/// <summary>
/// The campaign's title group, the level grid (LevelList and its level icon prefab), the level
/// summary with its star rating, the Play, Leaderboard and back buttons, and the store prompt.
/// </summary>
public static class LevelSelectionScene {
	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		Make.AudioSources("StateChange", "MoveBack", "MoveForwardFast");

		LevelSelection selection = Make.Add<LevelSelection>("GUI Components", null);
		selection.guiCam = guiCamera;
		selection.uiMan = Make.Ui(guiCamera);
		selection.mBox = Make.MessageBox("Message Box", 2);

		GameObject titleGroup = Make.Object("Title Group", selection.gameObject);
		selection.titleText = Make.Text("Campaign Name", titleGroup);
		selection.completeText = Make.Text("Campaign Complete", titleGroup);

		selection.rightButtons = Make.Object("Right Buttons", selection.gameObject);
		selection.btnPlay = Make.Button("Play Button", selection.rightButtons, selection, "OnPlayButtonClick");
		// A build with its levels restricted (the demo) offers the full game from this button.
		selection.btnLeaderboard = Make.Button("Leaderboard Button", selection.rightButtons, selection,
			GlobalSettings.Instance.restrictLevels ? "OnLeaderboardBtnClickDemo" : "OnLeaderboardBtnClick");
		selection.btnBack = Make.Button("Back Button", selection.gameObject, selection, "OnCampaignButtonClick");

		LevelSummary summary = Make.Add<LevelSummary>("Level Summary", selection.gameObject);
		summary.levelName = Make.Text("Level Name", summary.gameObject);
		summary.goldTimeText = Make.Text("Gold Time", summary.gameObject);
		summary.silverTimeText = Make.Text("Silver Time", summary.gameObject);
		summary.yourBestTimeText = Make.Text("Best Time Label", summary.gameObject);
		summary.userTimeText = Make.Text("Best Time", summary.gameObject);
		summary.userRating = Make.Stars("Rating", summary.gameObject);
		selection.summary = summary;

		LevelList list = Make.Add<LevelList>("Level List", selection.gameObject);
		list.levelSelection = selection;
		list.mBox = selection.mBox;
		list.clickSound = list.gameObject.AddComponent<AudioSource>();
		list.levelIconPrefab = LevelIconPrefab();
		selection.levelList = list;
	}

	/// <summary>
	/// A level icon: its button (tap selects the level), the panel that brings the selected icon
	/// forward, its stars and the vines shown for a perfect run.
	/// </summary>
	private static GameObject LevelIconPrefab() {
		LevelIcon icon = Make.Add<LevelIcon>("Level Icon", null);
		UIButton button = icon.gameObject.AddComponent<UIButton>();
		Make.Text("Level Number", icon.gameObject);
		button.scriptWithMethodToInvoke = icon;
		button.methodToInvoke = "OnLevelIconClicked";
		icon.button = button;
		icon.vines = Make.Button("Vines", icon.gameObject, icon, "OnLevelIconClicked");
		icon.starRating = Make.Stars("Stars", icon.gameObject);

		icon.panel = icon.gameObject.AddComponent<UIPanel>();
		Grow(icon.panel.GetTransition("Bring In Forward"), 1.15f);
		Grow(icon.panel.GetTransition("Dismiss Forward"), 1f);
		return Make.Prefab(icon).gameObject;
	}

	private static void Grow(EZTransition transition, float scale) {
		AnimParams grow = transition.AddElement(EZAnimation.ANIM_TYPE.Scale);
		grow.mode = EZAnimation.ANIM_MODE.To;
		grow.duration = 0.25f;
		grow.vec = Vector3.one * scale;
	}
}
