/*
 * Keeps the fire emitter on for three Updates after Reset. The fourth Update, when the counter
 * reaches 3, turns it off.
 */
using UnityEngine;

public class FireScript : MonoBehaviour {
	private ParticleEmitter emitter;
	private int emitOffCounter;
	
	void Start() {
		emitter = GetComponent<ParticleEmitter>();
		emitOffCounter = 0;
	}
	
	void Update () {
		if (emitOffCounter > 2) {
			emitter.emit = false;
		}
		emitOffCounter++;
	}
	
	public void Reset() {
		emitter.emit = true;
		emitOffCounter = 0;
	}
}
