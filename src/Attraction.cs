using UnityEngine;

/// <summary>
/// Pulls its rigidbody towards pullTarget with pullForce on each physics step. A force of 0 means
/// no pull; the crate and the stars switch it on and off.
/// </summary>
public class Attraction : MonoBehaviour {
	public Transform pullTarget;
	public float pullForce = 0f;

	void FixedUpdate() {
		if (pullForce == 0f || pullTarget == null) {
			return;
		}
		Vector3 toTarget = pullTarget.position - transform.position;
		if (toTarget.sqrMagnitude > 0f) {
			rigidbody.AddForce(toTarget.normalized * pullForce);
		}
	}
}
