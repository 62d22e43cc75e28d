// Stands in for the ad platform service (AdSystem): a service that has no ad to give.
using UnityEngine;

public class AdSystem {
	private static readonly AdSystem _instance = new AdSystem();

	// The GameObject that gets the service's answers (AdFailed(string) / AdSucceeded()).
	public string ListenerName;
	public bool Enabled;
	public bool Testing;
	public bool adAvailable;
	public int Anchor;

	public static AdSystem Instance {
		get { return _instance; }
	}

	/// <summary>
	/// The service answers "no ad": AdFailed(reason) is sent to the listener object.
	/// </summary>
	public void RequestAd() {
		Debug.Log("AdSystem: no ad available");
		GameObject listener = string.IsNullOrEmpty(ListenerName) ? null : GameObject.Find(ListenerName);
		if (listener != null) {
			listener.SendMessage("AdFailed", "No ad available");
		}
	}

	// With no ad there is nothing to show, hide or cancel.
	public void ShowAd() {
	}

	public void HideAd() {
	}

	public void CancelAd() {
	}
}
