using UnityEngine;

//This behavior class attaches onto a star and handles its initial movement as well
//as its timed movement into the final capture state that will send the player into the warp room
public class Star : MonoBehaviour {

    public float explosionForce;            //Strength of explosion that will cause movement towards the player
    public float attractionTimer;           //Time until the star will enter its capture mode
    public float attractionForce;           //Strength of pull towards the player during capture mode

    private Attraction _attractionScript;   //Reference to attached attraction script
    private Transform _target;              //Reference to player target for use in OnTriggerEnter
	
    private float _counter;                 //Location to store current delta time until capture move is triggered
    private bool _triggered;                //Bool to store whether the capture move is triggered

    /// <summary>
    /// Sets a reference to the attached Attraction script essentially giving us control over its basic
    /// movement variables such as pull speed, delay time, and distance to lock onto the target
    /// </summary>
	void Start () {
	    _attractionScript = GetComponent<Attraction>();
        // The target is read once here, so the capture check in OnTriggerEnter compares against
        // the pull target as it was at Start.
        _target = _attractionScript.pullTarget;
	}

    /// <summary>
    /// Set the capture state in motion once the required time has passed and keeps
    /// timing going according to when Explode is called.
    /// </summary>
    void Update () 
    {
        // The countdown runs only until capture begins. Restart clears the flag and the counter
        // and turns gravity back on, so a reused star times again from zero.
        if (!_triggered)
        {
            _counter += Time.deltaTime;
            if (_counter >= attractionTimer)
            {
                _triggered = true;
                // The star feels no pull until the timer expires, so the explosion alone shapes
                // its early path. Restart puts the pull back to zero.
                _attractionScript.pullForce = attractionForce;

                // With gravity off, the attraction pull is the only steady force moving the star
                // towards the target.
                rigidbody.useGravity = false;
            }
        }	    
	}

    /// <summary>
    /// Primary point of interaction from sun emitter. Sets a star in explosion
    /// mode from a very central point so that it can move towards the player
    /// </summary>
    /// <param name="pos">Center point of the sun emitter</param>
    /// <param name="offset">Pre-randomized vector to place star away from center</param>
    public void Explode(Vector3 pos, Vector3 offset)
    {
        //Basic set of movement to get the star going
        //Makes it visible and sets it in a very central location with no movement or initial rotation
        gameObject.SetActiveRecursively(true);
        transform.position = pos + offset;
        transform.rotation = Quaternion.identity;
        // Clearing leftover motion makes a reused star burst the same way as a fresh one.
        rigidbody.velocity = new Vector3(0,0,0);
        rigidbody.angularVelocity = new Vector3(0,0,0);

        //Make the actual explosion move
        rigidbody.AddExplosionForce(explosionForce, pos, 50);
        
    }

    /// <summary>
    /// Method to reset the star and place it back in its deactivated state
    /// Mostly used when emitter decides to restart the effect, allows the star
    /// to be reused
    /// </summary>
    public void Restart()
    {
        _triggered = false;
        _counter = 0;
        _attractionScript.pullForce = 0.0f;
        rigidbody.useGravity = true;
        gameObject.SetActiveRecursively(false);
    }

    /// <summary>
    /// Handles the trigger enter state of the star once it is in capturing
    /// mode. Hides the star when it enters the trigger box
    /// </summary>
    /// <param name="other">Colider that entered the trigger box</param>
    void OnTriggerEnter(Collider other)
    {
        // Touching the target during the burst phase does nothing. The star hides only once
        // capture mode has begun.
        if (other == _target.collider && _triggered)
        {
            gameObject.SetActiveRecursively(false);
        }
    }
}
