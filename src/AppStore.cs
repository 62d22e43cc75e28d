/*
 * Logs a message, then opens the game's store listing through a market URL.
 */
using UnityEngine;

public class AppStore {
    public static void openAppStore(bool isLite) {
		Debug.Log("Not Amz");
        Application.OpenURL("market://details?id=com.bratara.konascrate");
    }
}
