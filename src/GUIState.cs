/*
 * Base GUI state that holds its GameStateGUI manager and has empty activate, deactivate, update
 * and draw hooks to override.
 */
using System.Xml.Serialization;
using SimpleJSON;
using UnityEngine;

public class GUIState : MonoBehaviour
{
	public GameStateGUI	_manager;

	public virtual void Activate()
	{}

	
	public virtual void Deactivate()
	{}
	
	
	public virtual void Update()
	{}
	
	
	public virtual void Draw()
	{}
}
