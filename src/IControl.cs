/*
 * Declares the contract shared by UI controls: text, collider updates, copying, state and
 * transition editing GUI, and attached data. It also declares the delegate types for keyboard
 * commit, events, value changes, pointer input and GUI callbacks.
 */
using UnityEngine;

/// <summary>
/// Bit flags combined with |. All is 65535, which sets each of the low 16 bits and so includes
/// every listed flag.
/// </summary>
[System.Flags]
public enum ControlCopyFlags
{
	Appearance = 1,
	Sound = 2,
	Text = 4,
	Data = 8,
	State = 16,
	Transitions = 32,
	Invocation = 64,
	Settings = 128,
	All = 65535,
}

public delegate void EZKeyboardCommitDelegate( IKeyFocusable control );
public delegate void EventCallback(string eventType, MonoBehaviour currentTarget);
public delegate void EZValueChangedDelegate(IUIObject obj);
public delegate void EZInputDelegate(ref POINTER_INFO ptr);
public delegate void GUICallbackType(GUIItem callbackTarget, int eventType);
public interface IControl
{
	// Properties.
	string Text {get; set;}
	bool IncludeTextInAutoCollider {get; set;}

	// Methods.
	void UpdateCollider();
	void Copy( IControl c );
	void Copy( IControl c,ControlCopyFlags flags );

	int DrawPreStateSelectGUI(int selState,bool inspector);
	int DrawPostStateSelectGUI(int selState);
	void DrawPreTransitionUI(int selState,IGUIScriptSelector gui);
	string[] EnumStateElements();
	EZTransitionList GetTransitions( int index );
	
	EZTransitionList[] Transitions
	{get; set;}
	
	object Data
	{
		get; set;
	}
}
