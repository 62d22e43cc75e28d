/*
 * Moves a SmoothFollowCS camera farther back as the followed rigidbody speeds up, so faster motion
 * shows more of the scene. Start looks up the follow component on the same object, and each
 * FixedUpdate blends its distance toward a speed-based target. SetEnabled hands the target and the
 * last computed distance to that component. ResetCamera puts the distance back to a fixed value.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    public Transform followTarget = null;

    public float minDistance = 60f;
    public float maxDistance = 100f;
    public float distanceDamping = 10.0f;

    private SmoothFollowCS _smoothFollow;
    private bool _inputEnabled = false;

    private float _distance;

    // Use this for initialization
    void Start()
    {
        // The component is fetched by its type name; while it stays null, FixedUpdate does
        // nothing.
        _smoothFollow = (SmoothFollowCS)gameObject.GetComponent("SmoothFollowCS");
    }

    // Update is called once per frame
    void Update()
    {
    }

    void FixedUpdate()
    {
        if (followTarget != null && _smoothFollow != null)
        {
            float speed = followTarget.rigidbody.velocity.magnitude;
            // Speed is scaled against 70 and clamped to 0..1: at 35 units/s the target is 60 + 40
            // × 0.5 = 80, and from 70 units/s upward it is maxDistance.
            _distance = minDistance + (maxDistance - minDistance) * Mathf.Clamp01((speed / 70f));
            // Each step moves a fraction deltaTime × damping of the remaining gap; at 0.02 s and
            // damping 10, that is 20% per step.
            _smoothFollow.distance = Mathf.Lerp(_smoothFollow.distance, _distance, Mathf.Clamp01(Time.deltaTime * distanceDamping));
        }
    }

    public void SetEnabled(bool enable)
    {
        if (enable != _inputEnabled)
        {
            if (enable)
            {
                // This relies on Start having already found the follow component.
                _smoothFollow.target = followTarget;
                _smoothFollow.distance = _distance;
                _inputEnabled = true;
            }
            else
            {
                _inputEnabled = false;
            }
        }
    }

    public bool IsEnabled()
    {
        return _inputEnabled;
    }

    public Vector3 GetFocusPosition()
    {
        return followTarget.position;
    }

    public void SetFocusPosition(Vector3 v)
    {
        followTarget.position = v;
    }

    public void ResetCamera()
    {
        _inputEnabled = false;
        // With the default minDistance this is 80. Once a target is set, the next FixedUpdate
        // replaces it with the speed-based value.
        _distance = minDistance + 20f;
    }

    public void ResetCamera(bool resetSmooth)
    {
        _inputEnabled = false;
        _distance = minDistance + 20f;

        if(resetSmooth && _smoothFollow)
        {
            _smoothFollow.distance = _distance;
        }
    }
}
