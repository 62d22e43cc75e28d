/*
 * Logs to the console when the assigned crate or platform collider enters or leaves this trigger,
 * matched by collider identity.
 */
using UnityEngine;

public class LevelTrigger : MonoBehaviour {
	public Collider crate;
	public Collider platform;
	
	void OnTriggerEnter(Collider other) {
		if (other == crate) {
			Debug.Log("Crate entered");
		}
		if (other == platform) {
			Debug.Log("Platform entered");
		}
	}
	
	void OnTriggerExit(Collider other) {
		if (other == crate) {
			Debug.Log("Crate exited");
		}
		if (other == platform) {
			Debug.Log("Platform exited");
		}
	}
}
