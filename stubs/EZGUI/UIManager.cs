// Replacement of the EZ GUI / SpriteManager asset (not shipped here): the scene's UI manager (input blocking, masks, cameras, default font, pointer listeners).
using UnityEngine;

/// <summary>
/// A UI camera and the layers it shows.
/// </summary>
public class EZCameraSettings {
	public Camera camera;
	public LayerMask mask = -1;
}

/// <summary>
/// One per scene (the scene builder adds it). Each pointer press of the host (Input.GetMouseButton(0)
/// turning true) reaches the pointer listeners as a PRESS with targetObj null; taps on controls reach
/// them with targetObj = the control. While blockInput is set, neither reaches anything.
/// </summary>
public class UIManager : MonoBehaviour {
	public delegate void PointerInfoDelegate(POINTER_INFO ptr);

	private static UIManager _instance;

	public bool blockInput;
	// The layers whose controls take taps.
	public LayerMask rayMask = -1;
	public EZCameraSettings[] uiCameras = { new EZCameraSettings() };
	public TextAsset defaultFont;
	public Material defaultFontMaterial;

	private PointerInfoDelegate _listeners;
	private bool _wasDown;

	/// <summary>
	/// The scene's UIManager, or null when there is none.
	/// </summary>
	public static UIManager instance {
		get {
			if (!_instance) {
				Object[] found = FindObjectsOfType(typeof(UIManager));
				_instance = found.Length > 0 ? (UIManager)found[0] : null;
			}
			return _instance;
		}
	}

	public void AddMouseTouchPtrListener(PointerInfoDelegate del) {
		_listeners += del;
	}

	public void RemoveMouseTouchPtrListener(PointerInfoDelegate del) {
		_listeners -= del;
	}

	/// <summary>
	/// Puts cam in the camera slot index (the mask of the slot stays).
	/// </summary>
	public void ReplaceCamera(int index, Camera cam) {
		uiCameras[index].camera = cam;
	}

	// Hands a pointer event to every listener (each once, even if one removes another).
	internal void Dispatch(POINTER_INFO ptr) {
		PointerInfoDelegate listeners = _listeners;
		if (listeners != null) {
			listeners(ptr);
		}
	}

	private void Awake() {
		_instance = this;
		foreach (EZCameraSettings settings in uiCameras) {
			if (settings.camera == null) {
				settings.camera = Camera.main;
			}
		}
	}

	private void Update() {
		bool down = Input.GetMouseButton(0);
		if (down && !_wasDown && !blockInput) {
			POINTER_INFO ptr = new POINTER_INFO();
			ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
			Dispatch(ptr);
		}
		_wasDown = down;
	}

	private void OnDestroy() {
		if (ReferenceEquals(_instance, this)) {
			_instance = null;
		}
	}
}
