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
	/// True between ShowAd and HideAd.
	/// </summary>
	public bool Showing { get; private set; }

	/// <summary>
	/// True from RequestAd until CancelAd.
	/// </summary>
	public bool Requested { get; private set; }

	/// <summary>
	/// The service answers "no ad": AdFailed(reason) is sent to the listener object.
	/// </summary>
	public void RequestAd() {
		Requested = true;
		Debug.Log("AdSystem: no ad available");
		GameObject listener = string.IsNullOrEmpty(ListenerName) ? null : GameObject.Find(ListenerName);
		if (listener != null) {
			listener.SendMessage("AdFailed", "No ad available");
		}
	}

	public void ShowAd() {
		Showing = true;
	}

	public void HideAd() {
		Showing = false;
	}

	public void CancelAd() {
		Requested = false;
	}
}
