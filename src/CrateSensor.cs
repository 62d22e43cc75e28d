/*
 * Tracks whether the crate is inside this trigger and switches the crate's Attraction pullForce
 * between 35 inside and 0 outside. OnTriggerStay catches a crate that is already inside when the
 * flag is false, such as after Restart.
 */
using UnityEngine;

public class CrateSensor : MonoBehaviour {

    public GameObject crate;

    private bool _crateInside = false;
    private Attraction _crateAttractionScript;

	/// <summary>
	/// Clears only the flag. pullForce keeps its last value until a trigger event writes it again.
	/// </summary>
	public void Restart() {
		_crateInside = false;
	}

	public bool CrateInside {
		get { return _crateInside; }
	}

    void OnTriggerEnter(Collider other) {
        if (other.gameObject == crate) {
            _crateInside = true;
            if (_crateAttractionScript == null) {
                _crateAttractionScript = crate.GetComponent<Attraction>();
            }
            _crateAttractionScript.pullForce = 35f;
        }
    }

    void OnTriggerStay(Collider other) {
        if (!_crateInside) {
            // If the crate field is unset, it is looked up by the path /Crate. The lookup result
            // is not checked for null before GetComponent is called on it.
            if (crate == null) {
                crate = GameObject.Find("/Crate");
            }
            if (_crateAttractionScript == null) {
                _crateAttractionScript = crate.GetComponent<Attraction>();
            }
            if (other.gameObject == crate) {
                _crateInside = true;
                _crateAttractionScript.pullForce = 35f;
            }
        }

    }

    void OnTriggerExit(Collider other) {
        if (other.gameObject == crate) {
            _crateInside = false;
            // Relies on _crateAttractionScript having been cached by an earlier enter or stay
            // event.
            _crateAttractionScript.pullForce = 0f;
        }
    }
}
