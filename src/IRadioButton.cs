/*
 * Contract for radio-button style items exposing a settable boolean value and a name.
 */
using UnityEngine;

public interface IRadioButton
{
	bool Value { get; set; }
	string name { get; set; }
}
