/*
 * Maps event-type strings to callback lists for each instance. DispatchEvent calls each callback
 * registered for a type in the order it was added, passing the type and this dispatcher.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventDispatcher : MonoBehaviour
{
	private Dictionary<string, List<EventCallback>> _eventListeners = new Dictionary<string, List<EventCallback>>();

	
	
	public void AddEventListener( string eventType, EventCallback callback )
	{
		if( !_eventListeners.ContainsKey( eventType ) )
			_eventListeners.Add( eventType, new List<EventCallback>() );
		
		_eventListeners[ eventType ].Add( callback );
	}
	
	
	public void DispatchEvent( string eventType )
	{
		if( _eventListeners.ContainsKey( eventType ) )
		{
			// Unknown types do nothing, and a callback added twice runs twice.
			foreach( EventCallback callback in _eventListeners[eventType] )
				callback( eventType, this );
		}
	}

}
