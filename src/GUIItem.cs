/*
 * Base class for immediate-mode GUI elements. It holds a name, a selection flag, an enabled flag
 * and three optional callbacks, which the mouse-over, mouse-out and click handlers call with this
 * item and an event code. Subclasses override Draw. Keyboard activation through onEnter passes
 * through the same enabled check as a click.
 */
using UnityEngine;


public class GUIItem
{
	/// <summary>
	/// Event codes passed as the int argument to callbacks. The over, out and click handlers pass
	/// 1, 2 and 3.
	/// </summary>
	public const int EVENT_NONE			= 0;
	public const int EVENT_MOUSE_OVER	= 1;
	public const int EVENT_MOUSE_OUT	= 2;
	public const int EVENT_CLICK		= 3;
	public const int EVENT_TOGGLE		= 4;

	protected string _name;
	public bool isSelected;
	protected bool hovering;

	public bool isEnabled = true;

	public GUICallbackType onClickCallback;
	public GUICallbackType onMouseOverCallback;
	public GUICallbackType onMouseOutCallback;


	
	public GUIItem( string name )
	{
		_name = name;
	}
	
	
	public virtual void Draw()
	{}
	
	
	public string name
	{
		get { return _name; }
	}
	
	
	public virtual void onEnter()
	{
		Debug.Log( "GUIItem got the onEnter" );
		onClick();
	}


	public void onMouseOver()
	{
		// A disabled item neither changes its hovering state nor calls back.
		if( isEnabled )
		{
			hovering = true;
		
			if( onMouseOverCallback != null )
				onMouseOverCallback( this, EVENT_MOUSE_OVER );
		}
	}


	public void onMouseOut()
	{
		if( isEnabled )
		{
			hovering = false;
		
			if( onMouseOutCallback != null )
				onMouseOutCallback( this, EVENT_MOUSE_OUT );
		}
	}
	
	
	public void onClick()
	{
		if( isEnabled == false )
			return;
		
		if( onClickCallback != null )
			onClickCallback( this, EVENT_CLICK );
	}
	
	
	/// <summary>
	/// Clearing the callbacks drops the references to listeners such as a list's hover handler.
	/// </summary>
	public void Delete()
	{
		onClickCallback = null;
		onMouseOverCallback = null;
		onMouseOutCallback = null;
	}

}
