// Stands in for the Prime31 Game Center plugin (GameCenterBinding, GameCenterManager): Game Center is unavailable here, so sign-in fails.
using System;

public static class GameCenterBinding {
	public static bool isPlayerAuthenticated() {
		return false;
	}

	/// <summary>
	/// Answers at once as the service does when it cannot be reached: playerFailedToAuthenticate.
	/// </summary>
	public static void authenticateLocalPlayer() {
		Action<string> failed = GameCenterManager.playerFailedToAuthenticate;
		if (failed != null) {
			failed("Game Center is unavailable");
		}
	}
}

/// <summary>
/// The handlers the plugin calls back (never playerAuthenticated here).
/// </summary>
public static class GameCenterManager {
	public static Action playerAuthenticated;
	public static Action<string> playerFailedToAuthenticate;
}
