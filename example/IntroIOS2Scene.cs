/// <summary>
/// The second intro movie of the iOS build.
/// </summary>
public static class IntroIOS2Scene {
	public static void Build() {
		Make.Add<IntroIOS2>("IntroIOS2", null);
	}
}
