/*
 * Counts a win timer while the crate is inside this trigger. Reaching _winTime calls OnSuccess and
 * starts the lantern emitter. When the crate leaves, the timer drains at the same rate, and the
 * lantern spin shows the progress. For example, leaving after 1.0 s takes 1.0 s to drain. The
 * timer is frozen while the level is paused, failed or won.
 */
using UnityEngine;

public class Island : MonoBehaviour {
	public GameObject crate;
	public GameObject platform;
	public GameObject banner;
	public TikiMan tikiMan;
	public Lantern lantern;
	[SerializeField] private float _winTime = 1.5f;
	private float _currentTime = 0f;
	private bool _isCounting = false;
	private bool _platformInside = false;
	private LevelManager _levelManager;
	
	void Start () {
		_levelManager = LevelManager.Instance;
	}

	public bool PlatformInside {
		get { return _platformInside; }
	}

	void Update() {
		if (_levelManager.paused || _levelManager.failed || _levelManager.success) { return; }
		
		if (_isCounting) {
			_currentTime += Time.deltaTime;
			if (_currentTime >= _winTime) {
				_levelManager.OnSuccess();
				// Stopping the count here keeps OnSuccess from being called again.
				_isCounting = false;
				lantern.StartEmitter();
			}
			lantern.SetSpinPercent(_currentTime / _winTime);
		} else if (_currentTime > 0f) {
			_currentTime -= Time.deltaTime;
			if (_currentTime < 0f) { _currentTime = 0f; }
			lantern.SetSpinPercent(_currentTime / _winTime);
		}
	}

	public void Restart() {
		_isCounting = false;
		_currentTime = 0;
		_platformInside = false;
		if (lantern != null) {
			lantern.Reset();
		}
	}

	void OnTriggerEnter(Collider other) {
		if (other.gameObject == crate) {
			_isCounting = true;

			// The tiki man only gets excited if the level has not failed.
			if (!_levelManager.failed)
				tikiMan.ChangeState(TikiMan.TikiState.Excited);
		}

		if (other.gameObject == platform) {
			// This flag is never cleared on exit, only by Restart.
			_platformInside = true;
		}
	}

	void OnTriggerExit(Collider other) {
		if (other.gameObject == crate) {
			_isCounting = false;
			tikiMan.ChangeState(TikiMan.TikiState.Idle);
		}
	}
}
