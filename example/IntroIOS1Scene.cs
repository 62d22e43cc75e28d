/// <summary>
/// Scene 0 of the iOS build: the first intro movie, and the objects that live across scenes.
/// </summary>
public static class IntroIOS1Scene {
	public static void Build() {
		Make.GuiCamera();
		IntroScene.Persistent();
		Make.Add<IntroIOS1>("IntroIOS1", null);
		Make.Add<iOSRotationFixer>("iOS Rotation Fixer", null);
	}
}
