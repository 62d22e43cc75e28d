// Stand-in of the Unity engine (not rebuilt here): Input, Time, Application, Screen, PlayerPrefs, Resources, Debug, device settings.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine;

// Unity's key codes (the ones the game reads), with Unity's values.
public enum KeyCode {
	Backspace = 8,
	Return = 13,
	Escape = 27,
	R = 114,
	UpArrow = 273,
	DownArrow = 274,
	RightArrow = 275,
	LeftArrow = 276,
	F1 = 282,
	F4 = 285,
	LeftControl = 306,
	LeftAlt = 308,
	Menu = 319
}

// Keys and the pointer as the host sets them; each change shows from the next frame on.
public static class Input {
	static readonly Dictionary<KeyCode, int> _holds = new Dictionary<KeyCode, int>(); // frames still to hold
	static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
	static readonly HashSet<KeyCode> _wasHeld = new HashSet<KeyCode>();
	static Vector3 _nextPosition;
	static bool _nextDown, _pointerSet;
	static Vector3 _position;
	static bool _down, _wasDown;

	// Host: the key is held for the next `frames` frames (at least one).
	public static void HoldKey(KeyCode key, int frames) {
		_holds[key] = Math.Max(1, frames);
	}

	// Host: from the next frame on, the pointer is at screenPos and button 0 is down or up.
	public static void SetPointer(Vector3 screenPos, bool down) {
		_nextPosition = screenPos;
		_nextDown = down;
		_pointerSet = true;
	}

	public static bool GetKey(KeyCode key) { return _held.Contains(key); }
	public static bool GetKeyDown(KeyCode key) { return _held.Contains(key) && !_wasHeld.Contains(key); }
	public static bool GetKeyUp(KeyCode key) { return !_held.Contains(key) && _wasHeld.Contains(key); }
	public static bool GetMouseButton(int button) { return button == 0 && _down; }
	public static Vector3 mousePosition { get { return _position; } }

	// Button 0 went down this frame.
	internal static bool PointerPressed { get { return _down && !_wasDown; } }

	internal static void NextFrame() {
		_wasHeld.Clear();
		_wasHeld.UnionWith(_held);
		_held.Clear();
		foreach (KeyCode key in _holds.Keys.ToList()) {
			_held.Add(key);
			if (--_holds[key] <= 0) {
				_holds.Remove(key);
			}
		}
		_wasDown = _down;
		if (_pointerSet) {
			_pointerSet = false;
			_position = _nextPosition;
			_down = _nextDown;
		}
	}

	internal static void Clear() {
		_holds.Clear();
		_held.Clear();
		_wasHeld.Clear();
		_pointerSet = _down = _wasDown = false;
		_position = Vector3.zero;
	}
}

// The simulated clock: 60 frames a second, scaled by timeScale (realtimeSinceStartup is not).
public static class Time {
	internal static int _frame;
	internal static double _time, _realtime, _fixedTime, _levelLoadTime;
	internal static bool _inFixed, _inEndOfFrame;
	static float _timeScale = 1f;

	public static float time { get { return (float)_time; } }
	public static float realtimeSinceStartup { get { return (float)_realtime; } }
	public static float timeSinceLevelLoad { get { return (float)(_time - _levelLoadTime); } }

	// 0.02 inside FixedUpdate, one scaled frame elsewhere.
	public static float deltaTime { get { return _inFixed ? Engine.FixedStep : Engine.FrameTime * _timeScale; } }

	public static float timeScale {
		get { return _timeScale; }
		set { _timeScale = Math.Max(0f, value); }
	}

	internal static void NextFrame() {
		_frame++;
		_realtime += Engine.FrameTime;
		_time += Engine.FrameTime * _timeScale;
	}

	internal static void Clear() {
		_frame = 0;
		_time = _realtime = _fixedTime = _levelLoadTime = 0;
		_inFixed = _inEndOfFrame = false;
		_timeScale = 1f;
	}
}

public enum SystemLanguage {
	Chinese = 6,
	English = 10,
	French = 14,
	German = 15,
	Italian = 21,
	Japanese = 22,
	Korean = 23,
	Portuguese = 28,
	Russian = 30,
	Spanish = 34
}

public static class Application {
	internal static string _loadedLevelName = "";

	public static string loadedLevelName { get { return _loadedLevelName; } }
	public static int targetFrameRate { get; set; } = -1;
	public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

	// Scene switches happen at the end of the frame.
	public static void LoadLevel(string name) { Engine.RequestLoad(name); }
	public static void LoadLevel(int index) { Engine.RequestLoad(index); }

	public static AsyncOperation LoadLevelAsync(string levelName) {
		Engine.RequestLoad(levelName);
		return new AsyncOperation();
	}

	public static AsyncOperation LoadLevelAsync(int index) {
		Engine.RequestLoad(index);
		return new AsyncOperation();
	}

	// Builds the registered scene into the current one at once, destroying nothing.
	public static void LoadLevelAdditive(string levelName) { Engine.LoadAdditive(levelName); }

	public static void OpenURL(string url) { Engine.Print("OpenURL: " + url); }

	public static void Quit() {
		Engine.Print("Quit");
		Engine.QuitRequested = true;
	}
}

public struct Resolution {
	public int width { get; set; }
	public int height { get; set; }
}

public static class Screen {
	public static int width { get; set; } = 1024;
	public static int height { get; set; } = 768;
	public static bool fullScreen { get; set; }

	public static Resolution currentResolution {
		get { return new Resolution { width = width, height = height }; }
	}

	public static void SetResolution(int width, int height, bool fullscreen) {
		Screen.width = width;
		Screen.height = height;
		fullScreen = fullscreen;
	}
}

// Kept in memory; the host loads and saves them as a text file (type, key, value a line).
public static class PlayerPrefs {
	static readonly Dictionary<string, object> _values = new Dictionary<string, object>();

	public static bool HasKey(string key) { return _values.ContainsKey(key); }
	public static void DeleteKey(string key) { _values.Remove(key); }
	public static void DeleteAll() { _values.Clear(); }

	public static void SetInt(string key, int value) { _values[key] = value; }
	public static void SetFloat(string key, float value) { _values[key] = value; }
	public static void SetString(string key, string value) { _values[key] = value ?? ""; }

	// A missing key, or one of another type, gives the default.
	public static int GetInt(string key) { return _values.TryGetValue(key, out object v) && v is int i ? i : 0; }
	public static float GetFloat(string key) { return _values.TryGetValue(key, out object v) && v is float f ? f : 0f; }
	public static string GetString(string key) { return _values.TryGetValue(key, out object v) && v is string s ? s : ""; }

	// Host: the keys in ordinal order, and a value as text.
	public static string[] Keys {
		get {
			string[] keys = _values.Keys.ToArray();
			Array.Sort(keys, StringComparer.Ordinal);
			return keys;
		}
	}

	public static string ValueText(string key) {
		if (!_values.TryGetValue(key, out object v)) {
			return null;
		}
		return v is float f ? f.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
	}

	// Host: replaces the prefs with those of the file (none if it does not exist).
	public static void Load(string file) {
		_values.Clear();
		if (!File.Exists(file)) {
			return;
		}
		foreach (string line in File.ReadAllLines(file)) {
			string[] parts = line.Split('\t');
			if (parts.Length != 3) {
				continue;
			}
			string key = Unescape(parts[1]), text = Unescape(parts[2]);
			if (parts[0] == "int" && int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) {
				_values[key] = i;
			} else if (parts[0] == "float" && float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) {
				_values[key] = f;
			} else if (parts[0] == "string") {
				_values[key] = text;
			}
		}
	}

	public static void Save(string file) {
		var lines = new List<string>();
		foreach (string key in Keys) {
			object v = _values[key];
			string type = v is int ? "int" : v is float ? "float" : "string";
			lines.Add(type + "\t" + Escape(key) + "\t" + Escape(ValueText(key)));
		}
		File.WriteAllLines(file, lines);
	}

	static string Escape(string s) {
		return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
	}

	static string Unescape(string s) {
		var sb = new StringBuilder();
		for (int i = 0; i < s.Length; i++) {
			if (s[i] == '\\' && i + 1 < s.Length) {
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			} else {
				sb.Append(s[i]);
			}
		}
		return sb.ToString();
	}
}

public static class Resources {
	// A TextAsset of the file Resources/<path> or Resources/<path>.* beside the program; null if none.
	public static Object Load(string path, Type systemTypeInstance) {
		if (!systemTypeInstance.IsAssignableFrom(typeof(TextAsset))) {
			return null;
		}
		string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
		string file = File.Exists(full) ? full : null;
		string dir = Path.GetDirectoryName(full);
		if (file == null && Directory.Exists(dir)) {
			string[] matches = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			Array.Sort(matches, StringComparer.Ordinal);
			file = matches.FirstOrDefault();
		}
		if (file == null) {
			return null;
		}
		return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) };
	}
}

public static class Debug {
	public static void Log(object message) {
		Engine.Print(message == null ? "Null" : message.ToString());
	}
}

public static class SystemInfo {
	public static string deviceModel { get; set; } = "Stand-in";
	public static string graphicsDeviceName { get; set; } = "Stand-in GPU";
}

public enum QualityLevel {
	Simple = 2,
	Beautiful = 4
}

public static class QualitySettings {
	public static QualityLevel currentLevel { get; set; } = QualityLevel.Beautiful;
	public static int masterTextureLimit { get; set; }
}

public enum iPhoneGeneration {
	Unknown = 0,
	iPhone = 1,
	iPhone3G = 2,
	iPhone3GS = 3,
	iPodTouch1Gen = 4,
	iPodTouch2Gen = 5,
	iPodTouch3Gen = 6,
	iPad1Gen = 7,
	iPhone4 = 8,
	iPodTouch4Gen = 9,
	iPad2Gen = 10
}

public static class iPhoneSettings {
	public static iPhoneGeneration generation { get; set; } = iPhoneGeneration.Unknown;
	// The device model, as SystemInfo.deviceModel (the host sets it).
	public static string model { get { return SystemInfo.deviceModel; } }
}

public enum iPhoneMovieControlMode {
	Hidden = 3
}

public enum iPhoneMovieScalingMode {
	None = 0
}

public enum iPhoneKeyboardType {
	Default = 0
}

public static class iPhoneUtils {
	// Host: the paths of the movies played, in order.
	public static List<string> PlayedMovies = new List<string>();

	// The app pauses while the movie plays: OnApplicationPause(true) now, (false) on the next frame.
	public static void PlayMovie(string path, Color bgColor, iPhoneMovieControlMode controlMode, iPhoneMovieScalingMode scalingMode) {
		PlayedMovies.Add(path);
		Engine.PauseForMovie();
	}
}
