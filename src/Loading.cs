using UnityEngine;

/// <summary>
/// Loading overlay: a label over the screen that stays across scene loads. The first scene holds
/// it; the static calls act on the one instance and do nothing where none exists.
/// </summary>
public class Loading : MonoBehaviour {
	public SpriteText label;

	private static Loading _inst = null;

	private void Awake() {
		// Keeps a single instance, like the notification bar.
		if (_inst != null && _inst != this) {
			Destroy(gameObject);
			return;
		}

		_inst = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void ActivateInstance() {
		if (_inst) {
			_inst.gameObject.SetActiveRecursively(true);
		}
	}

	public static void DeactivateInstance() {
		if (_inst) {
			_inst.gameObject.SetActiveRecursively(false);
		}
	}

	public static void SetLabelInstance(string text) {
		if (_inst && _inst.label) {
			_inst.label.Text = text;
		}
	}
}
