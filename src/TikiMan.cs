/*
 * Drives a character's animation through a small state machine: ChangeState cross-fades and
 * ForceState jumps straight to the clip for the new state. Every frame, one-shot states are
 * checked against their clip progress and moved on automatically, Stretch back to Idle and
 * SuccessJump and Drink to SuccessDance. During Drink a can object is attached to the right hand.
 */
using UnityEngine;

public class TikiMan : MonoBehaviour
{
	public enum TikiState
	{
		Idle = 0,
		Stretch = 1,
		Excited = 2,
		Fail = 3,
		SuccessJump = 4,
		SuccessDance = 5,
		Drink = 6
	}

	public GameObject PelteTixCanWithBones;

	private TikiState tikiState;

	private Animation anim;

	private Transform rightHandJoint;

	private float animSpeed;

	private void Start()
	{
		anim = GetComponentInChildren<Animation>();
		// Found by name anywhere in the scene, not only under this object.
		rightHandJoint = GameObject.Find("handRight").transform;
		// Detached from its parent at start, so it stays in world space until Drink attaches it.
		PelteTixCanWithBones.transform.parent = null;
		// About 3.33, so every clip plays at that multiple of normal speed.
		animSpeed = 1f / 0.3f;
		anim["Idle"].speed = animSpeed;
		anim["Stretch"].speed = animSpeed;
		anim["Excited"].speed = animSpeed;
		anim["Fail"].speed = animSpeed;
		anim["SuccessJump"].speed = animSpeed;
		anim["SuccessDance"].speed = animSpeed;
		anim["Drink"].speed = animSpeed;
		tikiState = TikiState.Idle;
	}

	private void Update()
	{
		CheckOneShotAnimations();
	}

	public void ChangeState(TikiState newState)
	{
		tikiState = newState;
		switch (tikiState)
		{
		case TikiState.Idle:
			anim.CrossFade("Idle");
			break;
		case TikiState.Stretch:
			anim.CrossFade("Stretch");
			break;
		case TikiState.Excited:
			anim.CrossFade("Excited");
			break;
		case TikiState.Fail:
			anim.CrossFade("Fail");
			break;
		case TikiState.SuccessJump:
			anim.CrossFade("SuccessJump");
			break;
		case TikiState.SuccessDance:
			anim.CrossFade("SuccessDance");
			break;
		case TikiState.Drink:
			anim.CrossFade("Drink");
			break;
		}
	}

	public void ForceState(TikiState newState)
	{
		tikiState = newState;
		switch (tikiState)
		{
		case TikiState.Idle:
			anim.Play("Idle");
			break;
		case TikiState.Stretch:
			anim.Play("Stretch");
			break;
		case TikiState.Excited:
			anim.Play("Excited");
			break;
		case TikiState.Fail:
			anim.Play("Fail");
			break;
		case TikiState.SuccessJump:
			anim.Play("SuccessJump");
			break;
		case TikiState.SuccessDance:
			anim.Play("SuccessDance");
			break;
		case TikiState.Drink:
			anim.Play("Drink");
			break;
		}
	}

	private void CheckOneShotAnimations()
	{
		// Progress is clip time over length. A 2-second clip at 1.85 seconds gives 0.925, which is
		// past the 0.9 threshold, so the state moves on.
		float progress = 0f;
		switch (tikiState)
		{
		case TikiState.Stretch:
			progress = anim["Stretch"].time / anim["Stretch"].length;
			if (progress > 0.9f)
			{
				ChangeState(TikiState.Idle);
			}
			break;
		case TikiState.SuccessJump:
			progress = anim["SuccessJump"].time / anim["SuccessJump"].length;
			if (progress > 0.9f)
			{
				ChangeState(TikiState.SuccessDance);
			}
			break;
		case TikiState.Drink:
			progress = anim["Drink"].time / anim["Drink"].length;
			// The IsChildOf check makes the attach run once. Local position and rotation are
			// zeroed so the can sits at the joint.
			if (progress > 0.2f && !PelteTixCanWithBones.transform.IsChildOf(rightHandJoint))
			{
				PelteTixCanWithBones.transform.parent = rightHandJoint;
				PelteTixCanWithBones.transform.localPosition = Vector3.zero;
				PelteTixCanWithBones.transform.localRotation = Quaternion.identity;
			}
			if (progress > 0.9f)
			{
				ChangeState(TikiState.SuccessDance);
			}
			break;
		}
	}
}
