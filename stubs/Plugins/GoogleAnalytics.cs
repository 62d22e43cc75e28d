// Stands in for the Google Analytics plugin (Google.analytics): each event is printed instead of sent.
using UnityEngine;

public static class Google {
	public static GoogleAnalyticsTracker analytics = new GoogleAnalyticsTracker();
}

public class GoogleAnalyticsTracker {
	public void logEvent(string page, string category, string action, string label, int value) {
		Debug.Log("Analytics: " + page + " " + category + " " + action + " " + label + " " + value);
	}
}
