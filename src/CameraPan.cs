using UnityEngine;

/// <summary>
/// The level preview on the main camera, used by the intro and pause screens. While enabled and
/// not paused, dragging the pointer pans the camera over the level, kept within the level bounds.
/// The follow camera is held off while this one is in charge, so only one drives the view.
/// </summary>
public class CameraPan : MonoBehaviour {
	public bool paused = false;
	// How far back the camera looks at the level, along -z.
	[SerializeField] private float _distance = 80f;
	// World units the view moves for each pixel dragged.
	[SerializeField] private float _unitsPerPixel = 0.1f;
	// A press must move this many pixels before it counts as a pan, so a tap does not.
	[SerializeField] private float _dragThreshold = 5f;

	private bool _enabled = false;
	private bool _pressed = false;
	private bool _panning = false;
	private Vector3 _pressPosition;
	private Vector3 _lastPosition;
	private bool _hasBounds = false;
	private Bounds _bounds;

	void Update() {
		if (!_enabled || paused || !Input.GetMouseButton(0)) {
			_pressed = false;
			_panning = false;
			return;
		}

		Vector3 pointer = Input.mousePosition;
		if (!_pressed) {
			_pressed = true;
			_pressPosition = pointer;
		} else if (!_panning && (pointer - _pressPosition).magnitude > _dragThreshold) {
			_panning = true;
		}
		// The level follows the pointer, so the camera moves the other way.
		if (_panning) {
			transform.position = Clamp(transform.position - (pointer - _lastPosition) * _unitsPerPixel);
		}
		_lastPosition = pointer;
	}

	public void SetEnabled(bool enable) {
		_enabled = enable;
		_pressed = false;
		_panning = false;
		SmoothFollowCS follow = GetComponent<SmoothFollowCS>();
		if (follow) {
			follow.enabled = !enable;
		}
	}

	public bool IsPanning() {
		return _panning;
	}

	/// <summary>
	/// Back to the level's starting view: the level's bounds, looking at the game camera's focus
	/// (the platform waiting at the start).
	/// </summary>
	public void ResetCamera() {
		SetLevelBounds(LevelManager.Instance.GetLevelBounds());
		SetFocusPosition(GetComponent<GameCamera>().GetFocusPosition());
	}

	/// <summary>
	/// Centres the view on pos.
	/// </summary>
	public void SetFocusPosition(Vector3 pos) {
		transform.position = Clamp(new Vector3(pos.x, pos.y, pos.z - _distance));
	}

	public void SetLevelBounds(Bounds bounds) {
		_bounds = bounds;
		_hasBounds = true;
		transform.position = Clamp(transform.position);
	}

	/// <summary>
	/// Keeps the centre of the view over the bounds; the distance is left as it is.
	/// </summary>
	private Vector3 Clamp(Vector3 pos) {
		if (!_hasBounds) {
			return pos;
		}
		Vector3 min = _bounds.min;
		Vector3 max = _bounds.max;
		return new Vector3(Mathf.Clamp(pos.x, min.x, max.x), Mathf.Clamp(pos.y, min.y, max.y), pos.z);
	}
}
