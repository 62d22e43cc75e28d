/*
 * Creates the achievements screen in code and wires each child into a field of the Achievements
 * component on "GUI Components". It then builds a list item from its own root object and turns it
 * into a prefab, which is stored in screen.icon.
 */
using UnityEngine;

/// <summary>
/// The achievements list: background, title, back button, the scroll list with its icon prefab
/// (one a listed achievement) and the points total.
/// </summary>
public static class AchievementsScene {
	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		Make.AudioSources("MoveBack");

		Achievements screen = Make.Add<Achievements>("GUI Components", null);
		screen.guiCamera = guiCamera;
		screen.uiMan = Make.Ui(guiCamera);
		screen.background = Make.Background(screen.gameObject);
		screen.TitleLabel = Make.Title(screen.gameObject, out screen.title);
		// OnMenuBtnClick is named by a string, so renaming that method on Achievements breaks the
		// tap without a compile error.
		screen.backButton = Make.Button("Back Button", screen.gameObject, screen, "OnMenuBtnClick");
		screen.list = Make.Add<UIScrollList>("Achievement List", screen.gameObject);
		screen.pointsText = Make.Text("Points Total", screen.gameObject);

		AchievementIcon icon = Make.Add<AchievementIcon>("Achievement", null);
		icon.listItemContainer = icon.gameObject.AddComponent<UIListItemContainer>();
		icon.bgSprite = Make.Add<UVSprite>("Background", icon.gameObject);
		icon.icon = Make.Add<UVSprite>("Icon", icon.gameObject);
		icon.titleText = Make.Text("Title", icon.gameObject);
		icon.descText = Make.Text("Description", icon.gameObject);
		icon.pointsText = Make.Text("Points", icon.gameObject);
		// The icon's children are all added before Make.Prefab receives it, and the result
		// replaces the scene object as the screen's reference.
		screen.icon = Make.Prefab(icon);
	}
}
