using UnityEngine;

/// <summary>
/// The achievements list: background, title, back button, the scroll list with its icon prefab
/// (one a listed achievement) and the points total.
/// </summary>
public static class AchievementsScene {
	public static void Build() {
		GUICamera guiCamera = Parts.GuiCamera();
		Parts.AudioSources("MoveBack");

		Achievements screen = Parts.Add<Achievements>("GUI Components", null);
		screen.guiCamera = guiCamera;
		screen.uiMan = Parts.Ui(guiCamera);
		screen.background = Parts.Background(screen.gameObject);
		screen.TitleLabel = Parts.Title(screen.gameObject, out screen.title);
		screen.backButton = Parts.Button("Back Button", screen.gameObject, screen, "OnMenuBtnClick");
		screen.list = Parts.Add<UIScrollList>("Achievement List", screen.gameObject);
		screen.pointsText = Parts.Text("Points Total", screen.gameObject);

		AchievementIcon icon = Parts.Add<AchievementIcon>("Achievement", null);
		icon.listItemContainer = icon.gameObject.AddComponent<UIListItemContainer>();
		icon.bgSprite = Parts.Add<UVSprite>("Background", icon.gameObject);
		icon.icon = Parts.Add<UVSprite>("Icon", icon.gameObject);
		icon.titleText = Parts.Text("Title", icon.gameObject);
		icon.descText = Parts.Text("Description", icon.gameObject);
		icon.pointsText = Parts.Text("Points", icon.gameObject);
		screen.icon = Parts.Prefab(icon);
	}
}
