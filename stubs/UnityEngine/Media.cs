// Stand-in of the Unity engine (not rebuilt here): rendering, audio, animation, particle and GUI holders.
using System.Collections.Generic;

namespace UnityEngine;

// ---- assets ----

public class Texture : Object {
	public float mipMapBias { get; set; }
}

public class Texture2D : Texture {
}

public class Mesh : Object {
}

public class Font : Object {
}

public class AudioClip : Object {
}

public class TextAsset : Object {
	public TextAsset() : this("") {
	}

	public TextAsset(string text) {
		this.text = text;
	}

	public string text { get; }
}

// Colours by property name; "_Color" (Material.color) is always there, others once set.
public class Material : Object {
	readonly Dictionary<string, Color> _colors = new Dictionary<string, Color> { { "_Color", Color.white } };

	public Texture mainTexture { get; set; }

	public Color color {
		get { return GetColor("_Color"); }
		set { SetColor("_Color", value); }
	}

	public bool HasProperty(string propertyName) {
		return _colors.ContainsKey(propertyName);
	}

	public void SetColor(string propertyName, Color color) {
		_colors[propertyName] = color;
	}

	// Black for a property the material does not have.
	public Color GetColor(string propertyName) {
		return _colors.TryGetValue(propertyName, out Color c) ? c : Color.black;
	}
}

// ---- rendering ----

public class MeshFilter : Component {
	public Mesh mesh { get; set; }
}

public class MeshRenderer : Component {
	Material _material;

	public bool enabled { get; set; } = true;

	// A renderer always has a material (a plain one until one is set).
	public Material material {
		get { return _material ??= new Material(); }
		set { _material = value; }
	}
}

public class Light : Behaviour {
	public float intensity { get; set; } = 1f;
	public Color color { get; set; } = Color.white;
}

public class Camera : Behaviour {
	// The first enabled Camera on an active object tagged "MainCamera".
	public static Camera main {
		get {
			foreach (GameObject go in Engine._objects) {
				if (go._active && go.InScene && go.tag == "MainCamera") {
					foreach (Component c in go._components) {
						if (c is Camera cam && cam._enabled) {
							return cam;
						}
					}
				}
			}
			return null;
		}
	}
}

// Draws nothing (editor only in Unity).
public static class Gizmos {
	public static Color color { get; set; } = Color.white;
	public static Matrix4x4 matrix { get; set; } = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, Vector3.one);

	public static void DrawCube(Vector3 center, Vector3 size) {
	}

	public static void DrawWireSphere(Vector3 center, float radius) {
	}
}

// ---- audio ----

// Sounds nothing; records what plays (a one-shot clip too).
public class AudioSource : Behaviour {
	public AudioClip clip { get; set; }
	public bool isPlaying { get; private set; }
	// A muted source still plays; it is only silent.
	public bool mute { get; set; }

	public void Play() {
		isPlaying = true;
	}

	public void PlayOneShot(AudioClip clip, float volumeScale) {
		this.clip = clip;
		isPlaying = true;
	}

	public void Stop() {
		isPlaying = false;
	}
}

// ---- animation ----

public class AnimationState {
	internal AnimationState(string name) {
		this.name = name;
	}

	public string name { get; }
	public bool enabled { get; set; }
	public float speed { get; set; } = 1f;
	public float length { get; set; } = 1f;
	public float time { get; set; }

	public float normalizedTime {
		get { return length > 0 ? time / length : 0f; }
		set { time = value * length; }
	}

	internal AnimationState Copy() {
		return (AnimationState)MemberwiseClone();
	}
}

// Moves nothing; records which animations play and advances their time.
public class Animation : Behaviour {
	Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
	List<string> _playing = new List<string>();

	// Created on first use (length 1).
	public AnimationState this[string name] {
		get {
			if (!_states.TryGetValue(name, out AnimationState state)) {
				state = new AnimationState(name);
				_states[name] = state;
			}
			return state;
		}
	}

	// Stops the others; a playing animation is not rewound.
	public bool Play(string animation) {
		foreach (string other in _playing.ToArray()) {
			if (other != animation) {
				Stop(other);
			}
		}
		if (!_playing.Contains(animation)) {
			_playing.Add(animation);
		}
		this[animation].enabled = true;
		return true;
	}

	public void CrossFade(string animation) {
		Play(animation);
	}

	public void Stop(string name) {
		_playing.Remove(name);
		AnimationState state = this[name];
		state.enabled = false;
		state.time = 0;
	}

	public bool IsPlaying(string name) {
		return _playing.Contains(name);
	}

	// Each frame a playing state's time moves on by deltaTime x speed.
	internal void Advance(float deltaTime) {
		foreach (string name in _playing) {
			this[name].time += deltaTime * this[name].speed;
		}
	}

	internal override void AfterCopy() {
		var states = new Dictionary<string, AnimationState>();
		foreach (KeyValuePair<string, AnimationState> pair in _states) {
			states[pair.Key] = pair.Value.Copy();
		}
		_states = states;
	}
}

// ---- particles ----

// Draws nothing; counts particles by their remaining energy (seconds).
public class ParticleEmitter : Component {
	List<float> _energies = new List<float>();
	float _carry; // part of a particle still to emit

	public bool enabled { get; set; } = true;
	public bool emit { get; set; } = true;
	public float minEnergy { get; set; } = 3f;
	public float maxEnergy { get; set; } = 3f;
	public float minEmission { get; set; } = 50f; // particles a second
	public float maxEmission { get; set; } = 50f;
	public int particleCount { get { return _energies.Count; } }

	public void Emit(Vector3 pos, Vector3 velocity, float size, float energy, Color color, float rotation, float angularVelocity) {
		_energies.Add(energy);
	}

	public void ClearParticles() {
		_energies.Clear();
		_carry = 0;
	}

	// Ages the particles by deltaTime and, while emit is on, adds the average emission.
	public void Simulate(float deltaTime) {
		for (int i = _energies.Count - 1; i >= 0; i--) {
			_energies[i] -= deltaTime;
			if (_energies[i] <= 0) {
				_energies.RemoveAt(i);
			}
		}
		if (emit) {
			_carry += deltaTime * (minEmission + maxEmission) / 2;
			for (; _carry >= 1; _carry--) {
				_energies.Add((minEnergy + maxEnergy) / 2);
			}
		}
	}
}

public class ParticleAnimator : Component {
	public Color[] colorAnimation { get; set; } = { Color.white, Color.white, Color.white, Color.white, Color.white };
}

// ---- GUI ----

public enum TextAnchor {
	UpperLeft = 0,
	UpperCenter = 1,
	UpperRight = 2,
	MiddleLeft = 3,
	MiddleCenter = 4,
	MiddleRight = 5,
	LowerLeft = 6,
	LowerCenter = 7,
	LowerRight = 8
}

public class GUIStyleState {
	public Color textColor { get; set; } = Color.black;
}

public class GUIStyle {
	public TextAnchor alignment { get; set; }
	public Font font { get; set; }
	public GUIStyleState normal { get; set; } = new GUIStyleState();
}

public class GUISkin {
	public GUIStyle label { get; set; } = new GUIStyle();
}

// Immediate-mode GUI for OnGUI: buttons answer the host's pointer, labels are recorded.
public static class GUI {
	// Host: the texts GUI.Label drew since the host last cleared the list.
	public static List<string> Drawn = new List<string>();
	static GUISkin _skin = new GUISkin();
	internal static string _focused; // the control FocusControl named

	public static GUISkin skin {
		get { return _skin; }
		set { _skin = value ?? new GUISkin(); }
	}

	// True when the pointer went down this frame inside the rect (GUI y runs down from the top).
	public static bool Button(Rect position, Texture image) {
		if (!Input.PointerPressed) {
			return false;
		}
		Vector3 p = Input.mousePosition;
		float guiY = Screen.height - p.y;
		return p.x >= position.x && p.x < position.x + position.width && guiY >= position.y && guiY < position.y + position.height;
	}

	public static void Label(Rect position, string text) {
		Drawn.Add(text);
	}

	public static void FocusControl(string name) {
		_focused = name;
	}
}
