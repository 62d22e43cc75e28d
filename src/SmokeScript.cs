using UnityEngine;

/// <summary>
/// The smoke of an explosion, beside FireScript: Reset starts a short burst of its emitter.
/// </summary>
public class SmokeScript : MonoBehaviour {
	private ParticleEmitter emitter;
	private int emitOffCounter;
	
	void Start() {
		emitter = GetComponent<ParticleEmitter>();
		emitOffCounter = 0;
	}
	
	void Update () {
		// Smoke keeps coming for six frames, a little longer than the fire.
		if (emitOffCounter > 5) {
			emitter.emit = false;
		}
		emitOffCounter++;
	}
	
	public void Reset() {
		emitter.emit = true;
		emitOffCounter = 0;
	}
}
