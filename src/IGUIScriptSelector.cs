/*
 * Contract for drawing a script picker that returns a behaviour and can rewrite the method name
 * through its ref parameter.
 */
using UnityEngine;

public interface IGUIScriptSelector
{
	MonoBehaviour DrawScriptSelection(MonoBehaviour script, ref string method);
}
