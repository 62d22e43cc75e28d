/*
 * Drives a steam vent that, while on, pushes non-kinematic rigidbodies in its trigger volume along
 * its local up axis. Triggerable holds the on/off flag. Start calls Restart, which sets the
 * default state, sizes and resets the particles, and clears the timers. After that, Update either
 * cycles the state on a timer or leaves changes to trigger enter and exit. SetState keeps the
 * timer, the period and the particle emission in step with each change.
 */
using UnityEngine;

public class SteamBlock : Triggerable
{
	public const float ENERGY_RATIO = 0.25f;
	
    public float strength = 1000f;
    public float onTime = 5f;

	private float _size = 0f;
    /// <summary>
    /// Seconds after Restart before timed cycling begins; _delayTimer is cleared only in Restart,
    /// so the delay applies once per restart.
    /// </summary>
    public float delay = 0f;
    public float offTime = 0f;

    private bool _toggleTime = false;
    private float _currTime = 0;
    private float _currTimeLimit = 0;
    private float _delayTimer = 0;

    private GameObject _platform = null;
    private ParticleEmitter _particles = null;

	// Use this for initialization
	void Start ()
    {
        base.Start();

       
	}
    public override void Restart()
    {
        base.Restart();

        //don't do this in start or it gets called twice for some reason
		if (_particles == null)
		{
        	_particles = transform.Find("Particle System").particleEmitter;

			BoxCollider box = (BoxCollider)collider;
			if (box != null)
			{
				// Particle lifetime follows the collider height times ENERGY_RATIO, with min
				// energy 10% below max: a box 8 units tall gives 2 and 1.8.
				_particles.maxEnergy = (box.size.y * ENERGY_RATIO);
				_particles.minEnergy = _particles.maxEnergy - (_particles.maxEnergy * 0.1f);
			}
		}

        // Timed cycling happens only when offTime is positive, starting with the period of the
        // current state. Otherwise the state changes only through the trigger.
        _toggleTime = offTime > 0;
        _currTime = 0;
        _currTimeLimit = offTime > 0 ? (_currentAction ? onTime : offTime) : 0;
        _delayTimer = 0;

        _particles.ClearParticles();
        if (_currentAction)
        {
            _particles.emit = true;
        }
        else
        {
            _particles.emit = false;
        }

        // Advances the particles by onTime seconds, so the system starts as if it had already been
        // running.
        _particles.Simulate(onTime);
    }
	// Update is called once per frame
	void Update ()
    {
        if (LevelManager.Instance.paused)
        {
            return;
        }
        _delayTimer += Time.deltaTime;
        if (_delayTimer < delay)
        {
            return;
        }
        if (_toggleTime)
        {
            _currTime += Time.deltaTime;
            if (_currTime >= _currTimeLimit)
            {
                ToggleState();
            }
        }
        
	}
    private void ToggleState()
    {
        SetState(!_currentAction);
    }
    /// <summary>
    /// The caller must be switching from the opposite state, which ToggleState and the trigger
    /// overrides ensure. Subtracting the finished period instead of zeroing carries overshoot
    /// forward: with onTime 5 and offTime 2, an off block reaching 2.03 turns on with 0.03 already
    /// counted.
    /// </summary>
    private void SetState(bool newState)
    {
        if (newState)
        {
            _currentAction = true;

            _currTime -= offTime;
            _currTimeLimit = onTime;

            _particles.emit = true;
            _particles.Simulate(offTime);
        }
        else
        {
            _currentAction = false;

            _currTime -= onTime;
            _currTimeLimit = offTime;

            _particles.emit = false;
        }
    }
    public override void TriggerEnter()
    {
        // Acts only on a real change, so SetState's subtraction matches the state being left.
        if (_currentAction != enterAction)
        {
            base.TriggerEnter();

            SetState(enterAction);
        }
    }
    public override void TriggerExit()
    {
        if (_currentAction != exitAction)
        {
            base.TriggerExit();

            SetState(exitAction);
        }
    }
    void OnTriggerStay(Collider other)
    {
        if (LevelManager.Instance.paused)
        {
            return;
        }
        if (!_currentAction)
        {
            return;
        }
        if (_platform == null)
        {
            _platform = GameObject.Find("/Platform");
        }
        if (other.attachedRigidbody != null && !other.attachedRigidbody.isKinematic)
        {
            // Bodies driven by the platform's rigidbody are pushed only through the platform's own
            // collider, not once per extra collider; with no /Platform found, every body is
            // pushed.
            if (_platform == null || other.attachedRigidbody != _platform.rigidbody || other == _platform.collider)
            {
                // Force applies at the body's bounds point nearest the block, so off-centre bodies
                // can also turn.
                Vector3 closestPoint = other.attachedRigidbody.ClosestPointOnBounds(transform.position);
                other.attachedRigidbody.AddForceAtPosition(strength * transform.up, closestPoint);
            }
            
        }
    }
    public bool isActive
    {
        get { return _currentAction; }
    }
    public void OnDrawGizmos()
    {
        BoxCollider col = GetComponent<BoxCollider>();
        if (col != null)
        {
            Gizmos.matrix = Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one) * Matrix4x4.TRS(col.center * transform.lossyScale.x, Quaternion.identity, Vector3.one);

            Color color = Color.green;
            color.a = 0.1f;

            Gizmos.color = color;

            Vector3 colSize = transform.lossyScale;
            colSize.x *= col.size.x;
            colSize.y *= col.size.y;
            colSize.z *= col.size.z;

            Gizmos.DrawCube(Vector3.zero, colSize);
            Gizmos.color = Color.white;
        }
    }

}
