using UnityEngine;

/// <summary>
/// How to play: background, title, four pages at the paths Instructions.cs finds
/// ("GUI Components/Panel Manager Parent/Panel Manager/Instructions N/Instructions Text", and the
/// picture of page 2 at ".../Instructions 2/InstBackground/Graphics"), paging arrows and back.
/// </summary>
public static class InstructionsScene {
	public static void Build() {
		GUICamera guiCamera = Parts.GuiCamera();
		Parts.AudioSources("MoveBack", "MoveForwardFast");

		Instructions instructions = Parts.Add<Instructions>("GUI Components", null);
		instructions.guiCam = guiCamera;
		instructions.uiMan = Parts.Ui(guiCamera);
		instructions.background = Parts.Background(instructions.gameObject);
		instructions.InstructionsLabel = Parts.Title(instructions.gameObject, out instructions.title);
		instructions.backButton = Parts.Button("Back Button", instructions.gameObject, instructions, "OnBackBtnPressed");

		GameObject[] pages;
		instructions.panelManager = Parts.Pages(instructions.gameObject, out instructions.panelManagerParent, out pages,
			"Instructions 1", "Instructions 2", "Instructions 3", "Instructions 4");
		foreach (GameObject page in pages) {
			Parts.Text("Instructions Text", page);
		}
		Parts.Add<UVSprite>("Graphics", Parts.Object("InstBackground", pages[1]));
		Parts.Arrows(instructions.panelManagerParent, instructions, out instructions.arrowLeft, out instructions.arrowRight);

		instructions.instructionsCount = pages.Length;
		instructions.Titles = new string[pages.Length];
	}
}
