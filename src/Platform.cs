using UnityEngine;

/// <summary>
/// The player's thruster platform ("/Platform"). Firing the left thrusters lifts the left side and
/// turns the platform right; the right ones do the opposite, and both together lift it straight
/// along its up axis. The Left and Right arrow keys fire them, and so does a press on that half of
/// the screen; OPTION_INVERTED swaps the sides.
/// </summary>
public class Platform : MonoBehaviour {
	// Lift of one side's thrusters.
	[SerializeField] private float _thrust = 8f;
	// Turn of one side firing alone, in radians per second gained each second.
	[SerializeField] private float _turn = 3f;

	private CrateSensor _crateSensor;
	private LevelManager _levelManager;
	private Vector3 _startPosition;
	private Quaternion _startRotation;
	private bool _inverted = false;
	private float _lastAngle;
	private float _roll;
	private bool _rolled = false;

	/// <summary>
	/// The crate sits in the platform's CrateSensor.
	/// </summary>
	public bool CrateInside {
		get { return _crateSensor != null && _crateSensor.CrateInside; }
	}

	/// <summary>
	/// The platform has turned a full roll, either way, during this attempt.
	/// </summary>
	public bool Rolled {
		get { return _rolled; }
	}

	void Awake() {
		_crateSensor = GetComponentInChildren<CrateSensor>();
		_startPosition = transform.position;
		_startRotation = transform.rotation;
		_lastAngle = _startRotation.eulerAngles.z;
	}

	void Start() {
		_levelManager = LevelManager.Instance;
		_inverted = UserData.Instance.GetBoolOption("OPTION_INVERTED");
	}

	void FixedUpdate() {
		TrackRoll();

		// The thrusters only fire while the attempt runs; physics steps stop while paused.
		if (_levelManager.failed || _levelManager.success) {
			return;
		}

		bool left = Input.GetKey(KeyCode.LeftArrow);
		bool right = Input.GetKey(KeyCode.RightArrow);
		if (Input.GetMouseButton(0)) {
			if (Input.mousePosition.x < Screen.width / 2f) {
				left = true;
			} else {
				right = true;
			}
		}
		if (_inverted) {
			bool swap = left;
			left = right;
			right = swap;
		}

		if (left) {
			Fire(-1f);
		}
		if (right) {
			Fire(1f);
		}
	}

	/// <summary>
	/// One side's thrusters: lift along the platform's up axis and a turn away from that side
	/// (side -1 is left, 1 is right).
	/// </summary>
	private void Fire(float side) {
		rigidbody.AddForce(transform.up * _thrust);
		rigidbody.angularVelocity += new Vector3(0f, 0f, side * _turn * Time.deltaTime);
	}

	/// <summary>
	/// Adds up the turn about z step by step, so a full turn counts whichever way it went.
	/// </summary>
	private void TrackRoll() {
		float angle = transform.rotation.eulerAngles.z;
		float delta = angle - _lastAngle;
		if (delta > 180f) {
			delta -= 360f;
		} else if (delta < -180f) {
			delta += 360f;
		}
		_lastAngle = angle;
		_roll += delta;
		if (_roll >= 360f || _roll <= -360f) {
			_rolled = true;
		}
	}

	/// <summary>
	/// Novice handling damps the platform more, as Crate.SetNoviceHandling does for the crate.
	/// </summary>
	public void SetNoviceHandling(bool noviceControls) {
		if (noviceControls) {
			rigidbody.drag = .2f;
			rigidbody.angularDrag = 0.7f;
		} else {
			rigidbody.drag = .025f;
			rigidbody.angularDrag = .025f;
		}
	}

	/// <summary>
	/// Back at the start, still, with no roll and the stored handling.
	/// </summary>
	public void Restart() {
		transform.position = _startPosition;
		transform.rotation = _startRotation;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		_lastAngle = _startRotation.eulerAngles.z;
		_roll = 0f;
		_rolled = false;
		if (_crateSensor != null) {
			_crateSensor.Restart();
		}
		SetNoviceHandling(UserData.Instance.GetBoolOption("OPTION_NOVICEHANDLING"));
	}
}
