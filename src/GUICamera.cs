using UnityEngine;

/// <summary>
/// The GUI camera ("GUI Camera"): its view is the screen in pixels, centred on the origin. The
/// layouts are written for a 1024 x 768 screen, which the ratios compare against.
/// </summary>
public class GUICamera : MonoBehaviour {
	public const float ReferenceWidth = 1024f;
	public const float ReferenceHeight = 768f;

	/// <summary>
	/// True on the frame after the screen size changed.
	/// </summary>
	public bool camSizeChanged;

	private int _width;
	private int _height;

	public float CamWidth { get { return Screen.width; } }
	public float CamHeight { get { return Screen.height; } }
	public float WidthRatio { get { return Screen.width / ReferenceWidth; } }
	public float HeightRatio { get { return Screen.height / ReferenceHeight; } }

	private void Awake() {
		_width = Screen.width;
		_height = Screen.height;
	}

	private void Update() {
		camSizeChanged = _width != Screen.width || _height != Screen.height;
		_width = Screen.width;
		_height = Screen.height;
	}

	/// <summary>
	/// Switches the camera that draws the GUI.
	/// </summary>
	public void EnableRendering(bool enable) {
		Camera cam = GetComponent<Camera>();
		if (cam) {
			cam.enabled = enable;
		}
	}

	public void HideAll() { EnableRendering(false); }
	public void ShowAll() { EnableRendering(true); }
}
