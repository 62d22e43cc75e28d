// Stands in for the OpenFeint plugin (a sign-in service shut down in 2012): it is unavailable, so it never starts and has no user.
using UnityEngine;

public static class OpenFeint {
	/// <summary>
	/// The signed-in user's id: empty, as no user ever signs in ("0" would mean signed out, null would
	/// break the game's Length checks).
	/// </summary>
	public static string localUserID {
		get { return string.Empty; }
	}

	public static bool IsStarted() {
		return false;
	}

	/// <summary>
	/// Asked to start: the service is unavailable, so it says so and stays stopped.
	/// </summary>
	public static void Startup() {
		Debug.Log("OpenFeint: the service is unavailable");
	}
}
