/*
 * Times how long the object stays inside a trigger tagged "Level" with its up vector lying almost
 * along the world x axis, pointing either way. It grants HangTen achievement progress once that
 * time reaches targetTime. OnTriggerStay decides whether counting is on, and Update adds up frame
 * time or resets the counter.
 */
using UnityEngine;

public class HangTen : MonoBehaviour 
{
    public float targetTime = 5.0f;
    public float targetAngle = 5.0f;

    private bool _isCounting;
    private float _counter;
    private Vector3 _targetDir;
    private Vector3 _upward;
    private float _angle;

    void Start() 
    {
        _targetDir = Vector3.right;
        _upward = transform.up;
    }

    void Update() 
    {
        if (_isCounting)
        {
            _counter += Time.deltaTime;
        }
        else
        {
            _counter = 0;
        } 
        
        // The counter is not reset here, so progress is set again on every frame until the pose
        // ends.
        if (_counter >= targetTime)
        {
            CommonFunctions.SetAchievementProgress(AchievementConstants.HangTen, 1);
        }   
    }

    void OnTriggerStay(Collider other)
    {
        // After the achievement is earned, _isCounting keeps its last value, because this check
        // skips the angle test.
        if (!AchievementManager.Instance.GetAchievement(AchievementConstants.HangTen).isAchieved)
        {
            if (other.tag == "Level")
            {
                _targetDir = Vector3.right;
                _upward = transform.up;
                _angle = Vector3.Angle(_targetDir, _upward);

                // Angles near 0 or 180 both count. An angle of 177 passes because 180 − 177 = 3 <
                // 5.
                if (_angle < targetAngle || 180 - _angle < targetAngle)
                {
                    _isCounting = true;
                }
                else
                {
                    _isCounting = false;
                }
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Level")
        {
            _isCounting = false;
        }
    }
}
