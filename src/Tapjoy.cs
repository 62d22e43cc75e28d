using UnityEngine;

public class Tapjoy
{
	public Tapjoy(){
	}

	// connect to Tapjoy through here
	public static void triggerTapjoyConnect(string appid, string secret){
		
		//get the current activity from the player
		using(AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer")){
			// the activity must declare triggerTapJoyConnect with two strings, matched by exact
			// name at runtime; using releases the Java reference
			using(AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity")){
				//trigger a method on the current activity (simply the name of a method in the player and supplied arguments).
				activity.Call("triggerTapJoyConnect", appid, secret);
			}
		}
	}
}
