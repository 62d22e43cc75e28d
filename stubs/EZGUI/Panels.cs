// Replacement of the EZ GUI / SpriteManager asset (not shipped here): panels and the panel manager that moves through them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A group of UI objects with named transitions ("Bring In Forward", "Dismiss Forward", "Bring In Back",
/// "Dismiss Back", or any other name), each made on first use with the panel as MainSubject and no
/// elements; the scene builder adds elements where the scene has them.
/// </summary>
public class UIPanel : MonoBehaviour {
	private Transitions _transitions;

	public EZTransition GetTransition(string transName) {
		if (_transitions == null || _transitions.owner != this) {
			// First use, or a copy (Instantiate) still holding the original's: it takes copies of its own.
			Transitions source = _transitions;
			_transitions = new Transitions(this);
			if (source != null) {
				foreach (EZTransition s in source.byName.Values) {
					Add(s.name).Copy(s);
				}
			}
		}
		EZTransition t;
		if (!_transitions.byName.TryGetValue(transName, out t)) {
			t = Add(transName);
		}
		return t;
	}

	public void StartTransition(string transName) {
		GetTransition(transName).Start();
	}

	private EZTransition Add(string transName) {
		EZTransition t = new EZTransition(transName);
		t.MainSubject = gameObject;
		_transitions.byName[transName] = t;
		return t;
	}

	// The panel's transitions by name, with the panel they belong to.
	private class Transitions {
		public readonly UIPanel owner;
		public readonly Dictionary<string, EZTransition> byName = new Dictionary<string, EZTransition>();

		public Transitions(UIPanel owner) {
			this.owner = owner;
		}
	}
}

/// <summary>
/// Moves through the UIPanels on its children, in child order, starting on the first. A move dismisses
/// the current panel (deactivated when its dismiss transition ends), activates the next and brings it
/// in, and deactivates the other panels. At its Start, after the scripts made before it have found
/// their pages in their own Start, only the first panel stays active.
/// </summary>
public class UIPanelManager : MonoBehaviour {
	private List<UIPanel> _panels;
	private UIPanel _current;

	private void Start() {
		foreach (UIPanel panel in Panels()) {
			if (panel != _current) {
				panel.gameObject.SetActiveRecursively(false);
			}
		}
	}

	public void MoveForward() {
		Move(1, "Dismiss Forward", "Bring In Forward");
	}

	public void MoveBack() {
		Move(-1, "Dismiss Back", "Bring In Back");
	}

	/// <summary>
	/// Takes the panel on go out of the ones this manager moves through.
	/// </summary>
	public void RemoveChild(GameObject go) {
		List<UIPanel> panels = Panels();
		UIPanel panel = go.GetComponent<UIPanel>();
		if (panel == _current) {
			_current = null;
		}
		panels.Remove(panel);
	}

	private List<UIPanel> Panels() {
		if (_panels == null) {
			_panels = new List<UIPanel>();
			foreach (Transform child in transform) {
				UIPanel panel = child.GetComponent<UIPanel>();
				if (panel) {
					_panels.Add(panel);
				}
			}
			_current = _panels.Count > 0 ? _panels[0] : null;
		}
		_panels.RemoveAll(p => !p);
		return _panels;
	}

	private void Move(int step, string dismiss, string bringIn) {
		List<UIPanel> panels = Panels();
		int index = panels.IndexOf(_current) + step;
		if (index < 0 || index >= panels.Count) {
			return;
		}
		UIPanel previous = _current;
		_current = panels[index];
		foreach (UIPanel panel in panels) {
			if (panel != _current && panel != previous) {
				panel.gameObject.SetActiveRecursively(false);
			}
		}
		if (previous) {
			EZTransition.OnTransitionEndDelegate onDismissed = null;
			onDismissed = delegate(EZTransition t) {
				t.RemoveTransitionEndDelegate(onDismissed);
				if (previous && previous != _current) {
					previous.gameObject.SetActiveRecursively(false);
				}
			};
			EZTransition dismissal = previous.GetTransition(dismiss);
			dismissal.AddTransitionEndDelegate(onDismissed);
			dismissal.Start();
		}
		_current.gameObject.SetActiveRecursively(true);
		_current.StartTransition(bringIn);
	}
}
