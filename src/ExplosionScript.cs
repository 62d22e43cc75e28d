/*
 * Restarts the child fire effect, and the child smoke effect too when DISPLAY_QUALITY is not 1.
 */
using UnityEngine;

public class ExplosionScript : MonoBehaviour {
	private FireScript fire;
	private SmokeScript smoke;
	
	void Start() {
		fire = GetComponentInChildren<FireScript>();
		smoke = GetComponentInChildren<SmokeScript>();
	}

	public void Explode() {
		fire.Reset();
		if (UserData.Instance.GetIntOption("DISPLAY_QUALITY") != 1) {
			smoke.Reset();
		}
	}
}
