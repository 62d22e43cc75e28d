/// <summary>
/// Scene 0 of the QNX (PlayBook) build: the publisher logos, and the objects that live across scenes.
/// </summary>
public static class IntroQNXScene {
	public static void Build() {
		Make.GuiCamera();
		IntroScene.Persistent();

		IntroQNX intro = Make.Add<IntroQNX>("IntroQNX", null);
		intro.indiePubSprite = Make.Add<SimpleSprite>("IndiePub Logo", intro.gameObject);
		intro._dwmLogo = Make.Add<UVSprite>("DWM Logo", intro.gameObject);
	}
}
