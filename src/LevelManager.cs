using UnityEngine;

/// <summary>
/// The state of the level played in the Game scene, made fresh on each load of Game. It adds the
/// current level's content to the scene, stops and restarts the level's time, records how each
/// attempt ends and tells GameStateGUI, and puts an attempt back to its start in place.
/// </summary>
public class LevelManager : MonoBehaviour {
	public enum FailureType {
		TIME,
		TERRAIN,
		CRASH,
		TNT
	}

	[SerializeField] private GameStateGUI _gui;
	[SerializeField] private AudioClip _breakSound;
	// Room around the level's objects that the preview camera may still pan over.
	[SerializeField] private float _boundsMargin = 20f;

	public bool paused = false;
	public bool failed = false;
	public bool success = false;
	public FailureType failType;
	public bool perfection = true;
	public bool explodedCrate = false;

	private static LevelManager _inst = null;

	private float _weightlessTime = 0f;
	private bool _begun = false;
	private GameObject _crate;
	private Crate _crateScript;
	private Vector3 _crateStartPosition;
	private Quaternion _crateStartRotation;
	private Platform _platform;
	private Island _island;
	private Explosive[] _explosives;
	private Triggerable[] _triggerables;
	private GameCamera _gameCamera;
	private Bounds _bounds;

	/// <summary>
	/// The manager of the Game scene now loaded; set in Awake, so it is there for every Start.
	/// </summary>
	public static LevelManager Instance {
		get { return _inst; }
	}

	/// <summary>
	/// Seconds of play since the crate last hit something other than the platform and its
	/// thrusters.
	/// </summary>
	public float WeightlessTime {
		get { return _weightlessTime; }
	}

	void Awake() {
		_inst = this;

		// The level's content is its own scene, named by the manifest's file attribute. A level
		// opened on its own (the level editor's scene) already holds it.
		if (!GlobalSettings.Instance.IsEditor()) {
			Application.LoadLevelAdditive(GlobalSettings.Instance.GetCurrentLevel().fileName);
		}
		CacheLevel();
	}

	void Update() {
		// The first attempt is set up on the first frame, once every object of the level has run
		// its Start: the stars hide and the stored handling reaches the crate and platform.
		if (!_begun) {
			_begun = true;
			ResetLevel();
		}
	}

	void FixedUpdate() {
		// Physics steps stop while paused, so only play time counts.
		if (!failed && !success) {
			_weightlessTime += Time.deltaTime;
		}
	}

	/// <summary>
	/// A scene load must not leave the game stopped, so the time scale goes back when the level
	/// goes away.
	/// </summary>
	void OnDestroy() {
		Time.timeScale = 1f;
		if (_inst == this) {
			_inst = null;
		}
	}

	public void OnPause() {
		paused = true;
		Time.timeScale = 0f;
	}

	public void OnResume() {
		paused = false;
		Time.timeScale = 1f;
	}

	public void OnSuccess() {
		if (failed || success) {
			return;
		}
		success = true;
		// A level opened on its own (the level editor's scene) has no GUI to tell.
		if (_gui) {
			_gui.OnSuccess();
		}
	}

	/// <summary>
	/// Only the first outcome of an attempt counts: the idle check calls this on every physics
	/// step. playSound comes with a crate broken apart (crash, TNT); its failure screen waits for
	/// its delay, so the break is seen first.
	/// </summary>
	public void OnFailure(FailureType type, bool playSound = false) {
		if (failed || success) {
			return;
		}
		failed = true;
		failType = type;
		if (playSound && AudioManager.Instance.sfxEnabled) {
			audio.PlayOneShot(_breakSound, 1f);
		}
		if (_gui) {
			_gui.OnFailure(playSound);
		}
	}

	public void ResetWeightlessTimer() {
		_weightlessTime = 0f;
	}

	/// <summary>
	/// Puts the attempt back to its start without reloading the scene.
	/// </summary>
	public void ResetLevel() {
		failed = false;
		success = false;
		perfection = true;
		explodedCrate = false;
		_weightlessTime = 0f;

		// The crate is switched off and on again at its start, so Crate.OnEnable applies the
		// stored handling, and a crate broken apart comes back whole.
		_crate.SetActiveRecursively(false);
		_crate.transform.position = _crateStartPosition;
		_crate.transform.rotation = _crateStartRotation;
		_crate.rigidbody.velocity = Vector3.zero;
		_crate.rigidbody.angularVelocity = Vector3.zero;
		_crate.SetActiveRecursively(true);
		_crateScript.Restart();

		_platform.Restart();
		foreach (Explosive explosive in _explosives) {
			explosive.Reset();
		}
		foreach (Triggerable triggerable in _triggerables) {
			triggerable.Restart();
		}
		_island.Restart();
		_gameCamera.ResetCamera(true);
	}

	/// <summary>
	/// The extent of the level, for the preview camera.
	/// </summary>
	public Bounds GetLevelBounds() {
		return _bounds;
	}

	/// <summary>
	/// Finds the level's objects while they are all active, and the extent they cover: the start,
	/// the island and everything tagged "Terrain" or "Level".
	/// </summary>
	private void CacheLevel() {
		_crate = GameObject.Find("/Crate");
		_crateScript = _crate.GetComponent<Crate>();
		_crateStartPosition = _crate.transform.position;
		_crateStartRotation = _crate.transform.rotation;
		_platform = GameObject.Find("/Platform").GetComponent<Platform>();
		_island = (Island)FindObjectsOfType(typeof(Island))[0];
		_explosives = FindObjectsOfType(typeof(Explosive)) as Explosive[];
		_triggerables = FindObjectsOfType(typeof(Triggerable)) as Triggerable[];
		_gameCamera = Camera.main.GetComponent<GameCamera>();

		_bounds = new Bounds(_platform.transform.position, Vector3.zero);
		_bounds.Encapsulate(_crateStartPosition);
		_bounds.Encapsulate(_island.transform.position);
		foreach (Collider col in FindObjectsOfType(typeof(Collider))) {
			if (col.tag == "Terrain" || col.tag == "Level") {
				_bounds.Encapsulate(col.bounds.min);
				_bounds.Encapsulate(col.bounds.max);
			}
		}
		_bounds.extents += new Vector3(_boundsMargin, _boundsMargin, 0f);
	}
}
