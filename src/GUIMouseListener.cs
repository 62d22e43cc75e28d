/*
 * Adds a hover scale effect to a button object. Start builds two 0.15-second linear scale
 * transitions, one up to 1.1 and one back to 1, and caches any button components present. Update
 * keeps polling until it can take the transition stored in a button's data field, checking
 * UIButton first, then the toggle, then the radio button. Until that transition is found, the
 * mouse entering or leaving does nothing.
 */
using UnityEngine;


public class GUIMouseListener : MonoBehaviour
{
	private EZTransition _scaleUp;
	private EZTransition _scaleDown;
	
	Vector3 _largeSize = new Vector3( 1.1f, 1.1f, 1.1f );

	private UIStateToggleBtn _toggleBtn;
	private UIButton _uiBtn;
	private UIRadioBtn _radioBtn;
	
	private EZTransition _btnTrans;
	
	

	
	private void Start()
	{
		_scaleUp = new EZTransition( "scaleUp" );
		
		AnimParams param = _scaleUp.AddElement( EZAnimation.ANIM_TYPE.Scale );

		param.delay = 0.0f;
		param.duration = 0.15f;
		param.easing = EZAnimation.EASING_TYPE.Linear;
		param.mode = EZAnimation.ANIM_MODE.To;
		param.vec = _largeSize;
		_scaleUp.MainSubject = gameObject;
		
		_scaleDown = new EZTransition( "scaleDown" );

		param = _scaleDown.AddElement( EZAnimation.ANIM_TYPE.Scale );

		param.delay = 0.0f;
		param.duration = 0.15f;
		param.easing = EZAnimation.EASING_TYPE.Linear;
		param.mode = EZAnimation.ANIM_MODE.To;
		param.vec = Vector3.one;
		_scaleDown.MainSubject = gameObject;
		
		_toggleBtn = GetComponent<UIStateToggleBtn>();
		_uiBtn = GetComponent<UIButton>();
		_radioBtn = GetComponent<UIRadioBtn>();
	}
	
	
	private void Update()
	{
		if( _btnTrans == null )
		{
			if( _uiBtn )
			{
				_btnTrans = (EZTransition)_uiBtn.data;
			}
			else if( _toggleBtn )
			{
				_btnTrans = (EZTransition)_toggleBtn.data;
			}
			else if( _radioBtn )
			{
				_btnTrans = (EZTransition)_radioBtn.data;
			}
		}
	}
	
	
	private void OnMouseEnter()
	{
		if( _btnTrans != null )
		{
			// The button's own transition is stopped only while it is running on this object and
			// input is not blocked, before the hover scale starts.
			if( _btnTrans.IsRunning() && _btnTrans.MainSubject == gameObject && !UIManager.instance.blockInput )
				_btnTrans.StopSafe();
			
			// No scale-up happens while the first UI camera's mask equals the message box mask.
			// Leaving still scales the object back to 1.
			if( UIManager.instance.uiCameras[0].mask.value != MessageBox.MBOX_MASK )
				_scaleUp.Start();
		}
	}
	
	
	private void OnMouseExit()
	{
		if( _btnTrans != null )
		{
			if( _btnTrans.IsRunning() && _btnTrans.MainSubject == gameObject && !UIManager.instance.blockInput )
				_btnTrans.StopSafe();

			_scaleDown.Start();
		}
	}

}
