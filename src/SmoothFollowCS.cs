using UnityEngine;

/// <summary>
/// Moves its camera smoothly after target, distance back along -z and height above it (the side
/// view of the level). Nothing moves while target is null.
/// </summary>
public class SmoothFollowCS : MonoBehaviour {
	public Transform target;
	public float distance = 80.0f;
	[SerializeField] private float _height = 0.0f;
	[SerializeField] private float _damping = 3.0f;

	void LateUpdate() {
		if (!target) {
			return;
		}
		Vector3 wanted = target.position + new Vector3(0f, _height, -distance);
		float t = Mathf.Clamp01(_damping * Time.deltaTime);
		transform.position = transform.position + (wanted - transform.position) * t;
	}
}
