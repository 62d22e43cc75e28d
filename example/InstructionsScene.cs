using UnityEngine;

/// <summary>
/// How to play: background, title, four pages at the paths Instructions.cs finds
/// ("GUI Components/Panel Manager Parent/Panel Manager/Instructions N/Instructions Text", and the
/// picture of page 2 at ".../Instructions 2/InstBackground/Graphics"), paging arrows and back.
/// </summary>
public static class InstructionsScene {
	public static void Build() {
		GUICamera guiCamera = Make.GuiCamera();
		Make.AudioSources("MoveBack", "MoveForwardFast");

		Instructions instructions = Make.Add<Instructions>("GUI Components", null);
		instructions.guiCam = guiCamera;
		instructions.uiMan = Make.Ui(guiCamera);
		instructions.background = Make.Background(instructions.gameObject);
		instructions.InstructionsLabel = Make.Title(instructions.gameObject, out instructions.title);
		instructions.backButton = Make.Button("Back Button", instructions.gameObject, instructions, "OnBackBtnPressed");

		GameObject[] pages;
		instructions.panelManager = Make.Pages(instructions.gameObject, out instructions.panelManagerParent, out pages,
			"Instructions 1", "Instructions 2", "Instructions 3", "Instructions 4");
		foreach (GameObject page in pages) {
			Make.Text("Instructions Text", page);
		}
		Make.Add<UVSprite>("Graphics", Make.Object("InstBackground", pages[1]));
		Make.Arrows(instructions.panelManagerParent, instructions, out instructions.arrowLeft, out instructions.arrowRight);

		instructions.instructionsCount = pages.Length;
		instructions.Titles = new string[pages.Length];
	}
}
