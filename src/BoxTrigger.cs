using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A trigger volume that switches the Triggerables registered with it: a body coming in calls
/// their TriggerEnter, a body going out their TriggerExit. A body with several colliders (the
/// platform and its thrusters) counts once.
/// </summary>
public class BoxTrigger : MonoBehaviour {
	private List<Triggerable> _triggerables = new List<Triggerable>();
	// Colliders inside, by the body they belong to.
	private Dictionary<Rigidbody, int> _inside = new Dictionary<Rigidbody, int>();

	public void AddTriggerable(Triggerable triggerable) {
		if (!_triggerables.Contains(triggerable)) {
			_triggerables.Add(triggerable);
		}
	}

	void OnTriggerEnter(Collider other) {
		Rigidbody body = other.attachedRigidbody;
		if (body == null) {
			return;
		}
		int count;
		_inside.TryGetValue(body, out count);
		_inside[body] = count + 1;
		if (count == 0) {
			foreach (Triggerable triggerable in _triggerables) {
				triggerable.TriggerEnter();
			}
		}
	}

	void OnTriggerExit(Collider other) {
		Rigidbody body = other.attachedRigidbody;
		int count;
		if (body == null || !_inside.TryGetValue(body, out count)) {
			return;
		}
		if (count > 1) {
			_inside[body] = count - 1;
			return;
		}
		_inside.Remove(body);
		foreach (Triggerable triggerable in _triggerables) {
			triggerable.TriggerExit();
		}
	}
}
