using UnityEngine;

/// <summary>
/// What the scene builders make again and again: objects under a parent, texts, buttons wired to
/// their handler, sprites, message boxes, the GUI camera with the UIManager, audio sources, prefabs,
/// and the parts of a menu screen (background, title, paging arrows, star ratings, pages).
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
	public static T Control<T>(string name, GameObject parent, MonoBehaviour script, string method, string textName = "Text") where T : AutoSpriteControlBase {
		T control = Add<T>(name, parent);
		Text(textName, control.gameObject);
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
		box.buttonPrefab = Prefab(Button(name + " Button", null, null, null));
		return box;
	}

	public static UIManager Ui(GUICamera guiCamera) {
		return guiCamera.GetComponent<UIManager>();
	}

	/// <summary>
	/// Takes the component's object out of the scene: only the copies the scripts instantiate live.
	/// </summary>
	public static T Prefab<T>(T component) where T : Component {
		Engine.MakePrefab(component.gameObject);
		return component;
	}
	public static SimpleSprite Background(GameObject parent) {
		return Add<SimpleSprite>("Background", parent);
	}

	/// <summary>
	/// The title group that slides in from the top, with its label.
	/// </summary>
	public static SpriteText Title(GameObject parent, out GameObject title) {
		title = Object("Title", parent);
		return Text("Title Label", title);
	}

	/// <summary>
	/// "Arrow Left" and "Arrow Right" under parent, wired to OnLeftArrowClick and OnRightArrowClick.
	/// </summary>
	public static void Arrows(GameObject parent, MonoBehaviour script, out UIButton left, out UIButton right) {
		left = Button("Arrow Left", parent, script, "OnLeftArrowClick");
		left.transform.localPosition = new Vector3(-420, 0, 0);
		right = Button("Arrow Right", parent, script, "OnRightArrowClick");
		right.transform.localPosition = new Vector3(420, 0, 0);
	}

	/// <summary>
	/// Three star sprites (and no vines).
	/// </summary>
	public static StarRating Stars(string name, GameObject parent) {
		StarRating rating = Add<StarRating>(name, parent);
		rating.stars = new SimpleSprite[3];
		for (int i = 0; i < 3; i++) {
			rating.stars[i] = Add<SimpleSprite>("Star " + (i + 1), rating.gameObject);
		}
		return rating;
	}

	/// <summary>
	/// A panel manager under "Panel Manager Parent", with one UIPanel a page (in page order).
	/// </summary>
	public static UIPanelManager Pages(GameObject parent, out GameObject managerParent, out GameObject[] pages, params string[] names) {
		managerParent = Object("Panel Manager Parent", parent);
		UIPanelManager manager = Add<UIPanelManager>("Panel Manager", managerParent);
		pages = new GameObject[names.Length];
		for (int i = 0; i < names.Length; i++) {
			pages[i] = Add<UIPanel>(names[i], manager.gameObject).gameObject;
		}
		return manager;
	}
}
