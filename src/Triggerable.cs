/*
 * Base for objects switched by a BoxTrigger: Start registers with any assigned trigger and calls
 * Restart, and TriggerEnter and TriggerExit set the current action to enterAction or exitAction,
 * which subclasses read and extend.
 */
using UnityEngine;




public class Triggerable : MonoBehaviour
{
    public BoxTrigger trigger;
    public int triggerID;
    public bool defaultAction = true;
    protected bool _currentAction = true;
    public bool enterAction = false;
    public bool exitAction = false;

    public void Start()
    {
        if (trigger != null)
        {
            trigger.AddTriggerable(this);
        }
        Restart();
    }
    public virtual void Restart()
    {
        _currentAction = defaultAction;
    }
    public virtual void TriggerEnter()
    {
        _currentAction = enterAction;
    }
    public virtual void TriggerExit()
    {
        _currentAction = exitAction;
    }
}
