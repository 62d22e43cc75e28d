using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's commands: run, click, tap, key, drag, collide, trigger, untrigger, screen, show, prefs,
/// quit.
/// The tests drive the game through these too.
/// </summary>
public static class Host {
	private static readonly CultureInfo _inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// Registers the scenes in build order and loads scene 0 (the build's first scene).
	/// </summary>
	public static void Start(string firstScene = "Intro") {
		Engine.ClearScenes();
		Scenes.Register(firstScene);
		Engine.LoadFirstScene();
	}

	/// <summary>
	/// Runs one command line; false on quit.
	/// </summary>
	public static bool Execute(string line) {
		string[] words = Words(line);
		if(words.Length == 0 || words[0].StartsWith("#")) {
			return true;
		}

		switch(words[0]) {
		case "run":
			Engine.Run(Number(words, 1, 0f));
			break;
		case "click":
			Click(Find(words, 1));
			break;
		case "tap":
			Pointer(new Vector3(Number(words, 1, 0f), Number(words, 2, 0f), 0f), Vector3.zero);
			break;
		case "key":
			Key(words);
			break;
		case "drag":
			Pointer(new Vector3(Number(words, 1, 0f), Number(words, 2, 0f), 0f),
			        new Vector3(Number(words, 3, 0f), Number(words, 4, 0f), 0f));
			break;
		case "collide":
		case "trigger":
		case "untrigger":
			Contact(words);
			break;
		case "screen":
			ScreenSize(words.Length > 1 ? words[1] : "");
			break;
		case "show":
			Show();
			break;
		case "prefs":
			foreach(string key in PlayerPrefs.Keys) {
				Engine.Output(key + " = " + PlayerPrefs.ValueText(key));
			}
			break;
		case "quit":
			return false;
		default:
			Engine.Output("Unknown command: " + words[0]);
			break;
		}
		return true;
	}

	/// <summary>
	/// The screen size from "WxH", as the device gives it (at start, or turned).
	/// </summary>
	public static void ScreenSize(string size) {
		string[] sides = size.Split('x');
		int width, height;
		if(sides.Length != 2 || !int.TryParse(sides[0], out width) || !int.TryParse(sides[1], out height)) {
			Engine.Output("Unknown screen size " + size);
			return;
		}
		Screen.width = width;
		Screen.height = height;
	}

	private static void Click(GameObject go) {
		if(go == null) {
			return;
		}
		AutoSpriteControlBase control = go.GetComponent<AutoSpriteControlBase>();
		if(control == null) {
			Engine.Output("No control on " + go.name);
			return;
		}
		control.Tap();
		Engine.Frame();
	}

	private static void Contact(string[] words) {
		GameObject a = Find(words, 1);
		GameObject b = Find(words, 2);
		if(a == null || b == null) {
			return;
		}
		if(words[0] == "collide") {
			Engine.Collide(a, b, Number(words, 3, 10f));
		} else if(words[0] == "trigger") {
			Engine.Trigger(a, b);
		} else {
			Engine.Untrigger(a, b);
		}
		Engine.Frame();
	}

	private static void Key(string[] words) {
		KeyCode key;
		if(words.Length < 2 || !Enum.TryParse(words[1], true, out key)) {
			Engine.Output("Unknown key");
			return;
		}
		int frames = Math.Max(1, (int)Math.Round(Number(words, 2, 0f) / Engine.FrameTime));
		Input.HoldKey(key, frames);
		for(int i = 0; i <= frames; i++) {
			Engine.Frame();
		}
	}

	/// <summary>
	/// A press at start, moved by delta over ten frames, then released; a tap when delta is zero.
	/// </summary>
	private static void Pointer(Vector3 start, Vector3 delta) {
		Input.SetPointer(start, true);
		Engine.Frame();
		int steps = delta == Vector3.zero ? 0 : 10;
		for(int i = 1; i <= steps; i++) {
			Input.SetPointer(start + delta * ((float)i / steps), true);
			Engine.Frame();
		}
		Input.SetPointer(start + delta, false);
		Engine.Frame();
	}

	/// <summary>
	/// The scene, then every shown text (not hidden, not faded out) and control (a toggle with its
	/// state, a radio button or tab with its value), and every playing sound.
	/// </summary>
	private static void Show() {
		Engine.Output("Now in scene " + Application.loadedLevelName);
		foreach(SpriteText text in UnityEngine.Object.FindObjectsOfType(typeof(SpriteText))) {
			if(text.gameObject.active && !text.IsHidden() && text.color.a > 0f && !string.IsNullOrEmpty(text.Text)) {
				Engine.Output("  text " + text.gameObject.name + ": " + text.Text.Replace("\n", " / "));
			}
		}
		foreach(AutoSpriteControlBase control in UnityEngine.Object.FindObjectsOfType(typeof(AutoSpriteControlBase))) {
			if(control.gameObject.active && !control.IsHidden()) {
				string state = control is UIStateToggleBtn ? ", state " + ((UIStateToggleBtn)control).StateNum
					: control is UIRadioBtn ? ", " + ((UIRadioBtn)control).Value
					: control is UIPanelTab ? ", " + ((UIPanelTab)control).Value : "";
				Engine.Output("  control " + control.gameObject.name + " (" + control.GetType().Name + state
					+ (control.controlIsEnabled ? "" : ", disabled") + ")");
			}
		}
		foreach(AudioSource source in UnityEngine.Object.FindObjectsOfType(typeof(AudioSource))) {
			if(source.isPlaying) {
				Engine.Output("  sound " + source.gameObject.name + ": " + (source.clip ? source.clip.name : "no clip")
					+ (source.mute ? " (muted)" : ""));
			}
		}
	}

	/// <summary>
	/// The object by name or path; else the shown control whose text is that name (copies made at
	/// run time, such as a message box's buttons, share one name).
	/// </summary>
	private static GameObject Find(string[] words, int index) {
		string name = index < words.Length ? words[index] : "";
		GameObject go = GameObject.Find(name);
		if(go != null) {
			return go;
		}
		foreach(AutoSpriteControlBase control in UnityEngine.Object.FindObjectsOfType(typeof(AutoSpriteControlBase))) {
			SpriteText text = control.GetComponentInChildren<SpriteText>();
			if(control.gameObject.active && !control.IsHidden() && text != null && text.Text == name) {
				return control.gameObject;
			}
		}
		Engine.Output("No object named " + name);
		return null;
	}

	private static float Number(string[] words, int index, float fallback) {
		float value;
		return index < words.Length && float.TryParse(words[index], NumberStyles.Float, _inv, out value) ? value : fallback;
	}

	/// <summary>
	/// Splits on spaces; a name with spaces is written in double quotes.
	/// </summary>
	private static string[] Words(string line) {
		System.Collections.Generic.List<string> words = new System.Collections.Generic.List<string>();
		System.Text.StringBuilder word = null;
		bool quoted = false;
		foreach(char c in line.Trim()) {
			if(c == '"') {
				quoted = !quoted;
				word = word ?? new System.Text.StringBuilder();
			} else if(c == ' ' && !quoted) {
				if(word != null) { words.Add(word.ToString()); word = null; }
			} else {
				word = (word ?? new System.Text.StringBuilder()).Append(c);
			}
		}
		if(word != null) { words.Add(word.ToString()); }
		return words.ToArray();
	}
}
