using UnityEngine;

/// <summary>
/// What the scene builders make again and again: objects under a parent, texts, buttons wired to
/// their handler, sprites, message boxes, the GUI camera with the UIManager, audio sources.
/// (Make, not Build: each scene's builder is its own Build() method.)
/// </summary>
public static class Make {
	public static GameObject Object(string name, GameObject parent) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		return go;
	}

	public static T Add<T>(string name, GameObject parent) where T : Component {
		return Object(name, parent).AddComponent<T>();
	}

	public static SpriteText Text(string name, GameObject parent) {
		return Add<SpriteText>(name, parent);
	}

	/// <summary>
	/// A control with a text child, whose tap calls method on script (as the Inspector wires it).
	/// </summary>
	public static T Control<T>(string name, GameObject parent, MonoBehaviour script, string method) where T : AutoSpriteControlBase {
		T control = Add<T>(name, parent);
		Text("Text", control.gameObject);
		control.scriptWithMethodToInvoke = script;
		control.methodToInvoke = method;
		return control;
	}

	public static UIButton Button(string name, GameObject parent, MonoBehaviour script, string method) {
		return Control<UIButton>(name, parent, script, method);
	}

	/// <summary>
	/// The "GUI Camera" and the scene's UIManager, whose first camera it is.
	/// </summary>
	public static GUICamera GuiCamera() {
		GameObject go = Object("GUI Camera", null);
		Camera cam = go.AddComponent<Camera>();
		GUICamera guiCamera = go.AddComponent<GUICamera>();
		go.AddComponent<AspectRatio>();
		UIManager ui = go.AddComponent<UIManager>();
		ui.uiCameras[0].camera = cam;
		return guiCamera;
	}

	public static Camera MainCamera() {
		GameObject go = Object("Main Camera", null);
		go.tag = "MainCamera";
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// "AudioSources/NAME" for each name the scripts look up.
	/// </summary>
	public static void AudioSources(params string[] names) {
		GameObject root = Object("AudioSources", null);
		foreach (string name in names) {
			Add<AudioSource>(name, root);
		}
	}

	/// <summary>
	/// A message box with its background, label text and button prefab, and room for its prompts.
	/// </summary>
	public static MessageBox MessageBox(string name, int prompts) {
		MessageBox box = Add<MessageBox>(name, null);
		box.background = Add<SimpleSprite>("Background", box.gameObject);
		box.text = Text("Label", box.gameObject);
		box.prompts = new string[prompts];
		UIButton prefab = Button(name + " Button", null, null, null);
		Engine.MakePrefab(prefab.gameObject);
		box.buttonPrefab = prefab;
		return box;
	}
}
