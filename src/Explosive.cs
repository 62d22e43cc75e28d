/*
 * Makes an explosive that goes off when the crate or platform hits it. The crate and platform
 * references are static, shared by every instance, and found by path whenever any of them is null.
 * Explode runs at most once until Reset. It pushes nearby bodies and arms other explosives in
 * range, which go off about 0.1 s later. If the crate is in range, the crate breaks and a TNT
 * failure is reported.
 */
using UnityEngine;

public class Explosive : MonoBehaviour {
	public float explosionForce = 100;
	public float explosionRadius = 30;

	/// <summary>
	/// A value of -1 means idle. At 0 or more it counts up each frame, and once it passes 0.1 s
	/// Explode runs. Other explosives set it to 0 to start a chain.
	/// </summary>
	public float _explodeTimer = -1;

	private static Rigidbody _platform;
	private static Crate _crateScript;
	private ExplosionScript _explosionScript;
	private LevelManager _levelManager;
	private bool isExploding = false;
	private int _layer = -1;
	[SerializeField] private Color _gizmoColor;
	private static Rigidbody _crate = null;

	void Start() {
		_layer = LayerMask.NameToLayer("CanHit");
		_explosionScript = gameObject.GetComponentInChildren<ExplosionScript>();
		_levelManager = LevelManager.Instance;
		_explodeTimer = -1f;
	}
	
	void Update() {
		if (_crate == null || _platform == null || _crateScript == null) {
			ResetBodies();
		}
		
		if (_explodeTimer >= 0) {
			_explodeTimer += Time.deltaTime;
		}
		if (_explodeTimer > 0.1f) {
			Explode();
		}
	}
	
	void OnCollisionEnter(Collision info) {
		// crate or platform has hit us
		if (_crate != null && _platform != null && 
		    (info.rigidbody == _crate || info.rigidbody == _platform)) {
			// Both sides of each contact are checked, because the Explosive may sit on either
			// collider's object.
			foreach (ContactPoint contact in info.contacts) {
				Explosive e1 = contact.thisCollider.gameObject.GetComponent<Explosive>();
				Explosive e2 = contact.otherCollider.gameObject.GetComponent<Explosive>();

				if (e1) { e1.RemoteExplosion(); }
				if (e2) { e2.RemoteExplosion(); }
			}
		}
	}

	public void Reset() {
		ParticleEmitter[] emitters = gameObject.GetComponentsInChildren<ParticleEmitter>();
		foreach (ParticleEmitter emitter in emitters) {
			emitter.ClearParticles();
		}
		gameObject.SetActiveRecursively(true);
		_explodeTimer = -1f;
		isExploding = false;
	}
	
	public void RemoteExplosion() {
		Explode();
	}
	
	private void Explode() {
		if (!isExploding) {
			isExploding = true;
		} else {
			return;
		}

		LevelManager.Instance.explodedCrate = true;

		bool hitCrate = false;

		// With the default of 100 this gives 100000, and crate pieces get 20% of it, which is
		// 20000.
		float force = explosionForce * 1000;

		AudioManager.Instance.PlayExplosion();

		// The mask covers every layer except CanHit.
		Collider[] cols = Physics.OverlapSphere(transform.position, explosionRadius, ~(1 << _layer));
		for (int i = 0; i < cols.Length; i++) {
			Explosive explosive = cols[i].GetComponent<Explosive>();
			if (explosive != null && explosive != this) {
				explosive._explodeTimer = 0;
			}

			Crate crate = cols[i].GetComponent<Crate>();
			if (crate != null) {
				hitCrate = true;
			}

			Rigidbody rb = cols[i].GetComponent<Rigidbody>();
			if (rb != null) {
				rb.AddExplosionForce(force, transform.position, explosionRadius);
			}
		}

		_explosionScript.Explode();

		// The crate is only broken when the level has not already failed.
		if (hitCrate && !_levelManager.failed) {
			_crateScript.BreakApart(transform.position, force * 0.2f, showSparks:false);
			_levelManager.OnFailure(LevelManager.FailureType.TNT, true);
		}

		// Deactivating the object stops Update. Reset turns it back on.
		gameObject.active = false;
	}
	
	private static void ResetBodies() {
		GameObject crate = GameObject.Find("/Crate");
		if (crate != null) {
			_crate = crate.rigidbody;
			_crateScript = crate.GetComponent<Crate>();
		}
		GameObject platform = GameObject.Find("/Platform");
		if (platform != null) {
			_platform = platform.rigidbody;
		}
	}
	
	private void OnDrawGizmosSelected() {
		Gizmos.color = _gizmoColor;
		Gizmos.DrawWireSphere(transform.position, explosionRadius);
	}
}
