using UnityEngine;

/// <summary>
/// The campaign's title group, the level grid (LevelList and its level icon prefab), the level
/// summary with its star rating, the Play, Leaderboard and back buttons, and the store prompt.
/// </summary>
public static class LevelSelectionScene {
	public static void Build() {
		GUICamera guiCamera = Parts.GuiCamera();
		Parts.AudioSources("StateChange", "MoveBack", "MoveForwardFast");

		LevelSelection selection = Parts.Add<LevelSelection>("GUI Components", null);
		selection.guiCam = guiCamera;
		selection.uiMan = Parts.Ui(guiCamera);
		selection.mBox = Parts.MessageBox("Message Box", 2);

		GameObject titleGroup = Parts.Object("Title Group", selection.gameObject);
		selection.titleText = Parts.Text("Campaign Name", titleGroup);
		selection.completeText = Parts.Text("Campaign Complete", titleGroup);

		selection.rightButtons = Parts.Object("Right Buttons", selection.gameObject);
		selection.btnPlay = Parts.Button("Play Button", selection.rightButtons, selection, "OnPlayButtonClick");
		selection.btnLeaderboard = Parts.Button("Leaderboard Button", selection.rightButtons, selection, "OnLeaderboardBtnClick");
		selection.btnBack = Parts.Button("Back Button", selection.gameObject, selection, "OnCampaignButtonClick");

		LevelSummary summary = Parts.Add<LevelSummary>("Level Summary", selection.gameObject);
		summary.levelName = Parts.Text("Level Name", summary.gameObject);
		summary.goldTimeText = Parts.Text("Gold Time", summary.gameObject);
		summary.silverTimeText = Parts.Text("Silver Time", summary.gameObject);
		summary.yourBestTimeText = Parts.Text("Best Time Label", summary.gameObject);
		summary.userTimeText = Parts.Text("Best Time", summary.gameObject);
		summary.userRating = Parts.Stars("Rating", summary.gameObject);
		selection.summary = summary;

		LevelList list = Parts.Add<LevelList>("Level List", selection.gameObject);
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
		LevelIcon icon = Parts.Add<LevelIcon>("Level Icon", null);
		UIButton button = icon.gameObject.AddComponent<UIButton>();
		Parts.Text("Level Number", icon.gameObject);
		button.scriptWithMethodToInvoke = icon;
		button.methodToInvoke = "OnLevelIconClicked";
		icon.button = button;
		icon.vines = Parts.Button("Vines", icon.gameObject, icon, "OnLevelIconClicked");
		icon.starRating = Parts.Stars("Stars", icon.gameObject);

		icon.panel = icon.gameObject.AddComponent<UIPanel>();
		Grow(icon.panel.GetTransition("Bring In Forward"), 1.15f);
		Grow(icon.panel.GetTransition("Dismiss Forward"), 1f);
		return Parts.Prefab(icon).gameObject;
	}

	private static void Grow(EZTransition transition, float scale) {
		AnimParams grow = transition.AddElement(EZAnimation.ANIM_TYPE.Scale);
		grow.mode = EZAnimation.ANIM_MODE.To;
		grow.duration = 0.25f;
		grow.vec = Vector3.one * scale;
	}
}
