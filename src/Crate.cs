/*
 * Controls the player's crate during a level. Start caches components, builds a hidden copy of the
 * pieces prefab and switches the crate to discrete collision detection. FixedUpdate counts how
 * long the crate moves slowly and reports a TIME failure once idleFailTime is reached.
 * OnCollisionEnter plays rate-limited hit sounds and reports terrain, crash and perfection events
 * to the LevelManager singleton. BreakApart hides the crate and shows the pre-built pieces with an
 * explosion force. Restart rebuilds those pieces, so each break needs a Restart before the next
 * one.
 */
using System;
using UnityEngine;

public class Crate : MonoBehaviour {
	public float breakLimit = 200f;
	public float idleFailTime = 3f;
	public AudioClip[] woodHits;
	public Star star1;
	public Star star2;
	public Star star3;
	public GameObject pieces;
	public GameObject pelteTixCans;
	public Texture pelteTixTexture;
	public float explosionForce;
	public GameObject straps;

	/// <summary>
	/// Seconds of unbroken slow movement. Any fast fixed step sets it back to 0.
	/// </summary>
	private float _currFailTime = 0f;
	private AudioSource _audio;
	private GameObject _piecesInstance;
	private GameObject _cansInstance;
	private Component[] _piecesBodies;
	private ParticleEmitter _piecesSparks;
	private Attraction _attractionScript;
	private FixedJoint _fixedJoint;
	private bool _started = false;
	private bool _perfection = true;
	/// <summary>
	/// Cooldown between hit sounds. Update counts it down, and PlayHitSound only plays at zero or
	/// below, then sets it back to 0.5 s.
	/// </summary>
	private float _hitSoundTimer = 0.5f;
	private GameObject _platform;
	private GameObject _platformThruster1;
	private GameObject _platformThruster2;
	private GameObject _platformThruster3;
	private GameObject _platformThruster4;
	private LevelManager _levelManager;

	void Start() {
		_audio = GetComponent<AudioSource>();
		_attractionScript = GetComponent<Attraction>();
		_fixedJoint = GetComponent<FixedJoint>();
		_levelManager = LevelManager.Instance;

		_hitSoundTimer = 0.5f;

		ResetPieces();

		// Crate keeps receiving OnCollision messages while 
		// sliding on terrain with continuous collision detection.
		// Setting the continuous collision detection shouldn't
		// have any effect on this behavior.
		rigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
		
		// The first OnEnable runs before Start, when _attractionScript and _fixedJoint are not yet
		// cached. This flag makes OnEnable skip SetNoviceHandling until Start has run.
		_started = true;
	}

	void OnEnable() {
		if (_started) {
			bool noviceControls = UserData.Instance.GetBoolOption("OPTION_NOVICEHANDLING");
			SetNoviceHandling(noviceControls);
		}
	}
	
	void Update() {
		_hitSoundTimer -= Time.deltaTime;
	}

	void FixedUpdate() {
		// Idle time only counts while the level is still undecided.
		if (!_levelManager.failed && !_levelManager.success) {
			var xVel = rigidbody.velocity.x;
			var yVel = rigidbody.velocity.y;
			
			var sqrCrateVelocity = xVel * xVel + yVel * yVel;
			
			// This compares squared speed, so the limit is a speed of about 0.894, and z velocity
			// is ignored. For example, velocity (0.6, 0.6) gives 0.72, which counts as idle.
			if (sqrCrateVelocity < 0.8f) {
				_currFailTime += Time.deltaTime;
				if (_currFailTime >= idleFailTime) {
					LevelManager.Instance.OnFailure(LevelManager.FailureType.TIME);
				}
			} else {
				_currFailTime = 0;
			}
		}
	}

	public void Restart() {
		// Start always builds the pieces, so this check only matters when Restart runs before
		// Start.
		if (_piecesInstance != null) {
			ResetPieces();
		}

		star1.Restart();
		star2.Restart();
		star3.Restart();
		_perfection = true;
		_currFailTime = 0;
	}

	/// <summary>
	/// starCount 1 bursts star1, 2 adds star2, and 3 or more adds star3. star1 bursts for any
	/// count, even 0. The three bursts differ only in their x direction.
	/// </summary>
	public void OnSuccess(int starCount) {
		Vector3 crateCenter = transform.position;
		star1.Explode(crateCenter, new Vector3(0, 10, -10));
		if (starCount > 1) {
			star2.Explode(crateCenter, new Vector3(10, 10, -10));
			if (starCount > 2) {
				star3.Explode(crateCenter, new Vector3(-10, 10, -10));
			}
		}
		BreakApart(crateCenter, explosionForce, true);
	}

	/// <summary>
	/// Reuses the single pieces instance made by ResetPieces. Deactivating the crate also stops its
	/// own Update and FixedUpdate. Each piece is pushed with a radius of 30. Sparks are shown only
	/// if ResetPieces found an emitter named SuccessSparks.
	/// </summary>
	public void BreakApart(Vector3 explosionPos, float explodeForce, bool showSparks) {
		gameObject.SetActiveRecursively(false);
		_piecesInstance.transform.position = transform.position;
		_piecesInstance.SetActiveRecursively(true);

		foreach (Rigidbody pieceBody in _piecesBodies) {
			pieceBody.AddExplosionForce(explodeForce, explosionPos, 30f);
		}
		if (showSparks) {
			_piecesSparks.enabled = true;
		}
	}

	private void ResetPieces() {
		// Destroys the previous pieces, including a broken, scattered set, before making a fresh
		// one at the crate's position.
		Destroy(_piecesInstance); // ok if _piecesInstance is null
		_piecesInstance = (GameObject)Instantiate(pieces, transform.position, Quaternion.identity);
		_piecesBodies = _piecesInstance.GetComponentsInChildren(typeof(Rigidbody));
		var piecesEmitters = _piecesInstance.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in piecesEmitters) {
			// If more than one emitter has this name, the last one found is kept.
			if (emitter.gameObject.name == "SuccessSparks") {
				_piecesSparks = emitter;
			}
		}
		// The pieces stay hidden until BreakApart turns them on.
		_piecesInstance.SetActiveRecursively(false);
	}

	public void PlayHitSound(float mag) {
		if (_hitSoundTimer <= 0) {
			// Volume rises linearly with impact magnitude: 20 gives 0, 35 gives 0.5, and 50 or
			// more gives 1. OnCollisionEnter only calls this above 20.
			_audio.PlayOneShot(woodHits[UnityEngine.Random.Range(0, woodHits.Length)], Mathf.Clamp01((mag - 20) / 30));
			_hitSoundTimer = 0.5f;
		}
	}

	/// <summary>
	/// Novice mode uses more drag, shows the straps and makes the joint unbreakable. Standard mode
	/// uses little drag, hides the straps and sets a break force of 0.0001, so almost any load
	/// breaks the joint. CrateSensor also writes pullForce, so the value set here can be
	/// overwritten.
	/// </summary>
	public void SetNoviceHandling(bool noviceControls) {
		if (noviceControls) {
			rigidbody.drag = .2f;
			rigidbody.angularDrag = 0.7f;
			straps.SetActiveRecursively(true);

			// Novice controls: crate doesn't move toward the mouse/touch unless the straps are attached to the platform
			_attractionScript.pullForce = 0;
			if (_fixedJoint != null) {
				_fixedJoint.breakForce = Mathf.Infinity;
			}
		} else {
			rigidbody.drag = .025f;
			rigidbody.angularDrag = .025f;
			straps.active = false;

			// Standard controls: crate moves toward the mouse/touch while the straps are detached from the platform
			_attractionScript.pullForce = 35f;
			if (_fixedJoint != null) {
				_fixedJoint.breakForce = 0.0001f;
			}
		}
	}
	
	void OnCollisionEnter(Collision collision) {
		if (collision.relativeVelocity.magnitude > 20) {
			PlayHitSound(collision.relativeVelocity.magnitude);
		}
		// The terrain check runs before the crash check, so a fast hit on terrain is reported as
		// TERRAIN first.
		if (collision.collider.tag == "Terrain" && !_levelManager.failed && !_levelManager.success) {
			_levelManager.OnFailure(LevelManager.FailureType.TERRAIN);
			BonusLevels.UnlockBonus7();
		}
		// Crashing needs a relative speed above breakLimit, which defaults to 200.
		if (collision.relativeVelocity.magnitude > breakLimit && !_levelManager.failed && !_levelManager.success) {
			BreakApart(transform.position, explosionForce, showSparks:false);
			_levelManager.OnFailure(LevelManager.FailureType.CRASH, playSound:true);
			CommonFunctions.SetAchievementProgress(AchievementConstants.WreckingCrew, 1);
		}
		// Only the first contact with an object tagged Level clears perfection. Restart sets it
		// back.
		if (_perfection && collision.collider.tag == "Level") {
			_perfection = false;
			_levelManager.perfection = _perfection;
		}
		
		// These objects are looked up by absolute path on each collision until they are found,
		// then the cached references are kept.
		if (_platform == null) {
			_platform = GameObject.Find("/Platform");
		}
		if (_platformThruster1 == null) {
			_platformThruster1 = GameObject.Find("/Platform/ThrusterLeftBackShape");
		}
		if (_platformThruster2 == null) {
			_platformThruster2 = GameObject.Find("/Platform/ThrusterRightBackShape");
		}
		if (_platformThruster3 == null) {
			_platformThruster3 = GameObject.Find("/Platform/ThrusterLeftFrontShape");
		}
		if (_platformThruster4 == null) {
			_platformThruster4 = GameObject.Find("/Platform/ThrusterRightFrontShape");
		}
		// The weightless timer is reset only after all five platform objects are found, and only
		// for a contact with something other than them.
		if (_platform != null
		    && _platformThruster1 != null
		    && _platformThruster2 != null
		    && _platformThruster3 != null
		    && _platformThruster4 != null
		    && collision.gameObject != _platform
		    && collision.gameObject != _platformThruster1
		    && collision.gameObject != _platformThruster2
		    && collision.gameObject != _platformThruster3
		    && collision.gameObject != _platformThruster4
		   ) {
			_levelManager.ResetWeightlessTimer();
		}
	}
}
