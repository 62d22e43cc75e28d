/*
 * Base class for game GUIs, holding a lifecycle state, a pause flag and virtual hooks for
 * subclasses.
 */
using UnityEngine;

public class IGameGUI : MonoBehaviour
{
	#region variables
	public bool isPaused;
	
	public GameGUIState currState;
	public enum GameGUIState{
		UNINITIALIZED,
		INTRO,
		RUNNING,
		PAUSED,
		OUTTRO,
		DISABLED
	}
	#endregion
	
	#region monobehaviors
	#endregion
		
	#region methods
	public virtual void Initialize(){}
	public virtual void Begin(){}
	public virtual void Pause()
	{
		isPaused = true;
	}
	public virtual void Resume()
	{
		isPaused = false;
	}
	public virtual void End(){}
	public virtual void Deactivate(){}
	/// <summary>
	/// True only in INTRO or RUNNING while not paused.
	/// </summary>
	protected bool AcceptInput()
	{
		return !((currState != GameGUIState.INTRO && currState != GameGUIState.RUNNING ) || isPaused);
	}
	#endregion
}
