// Replacement of the EZ GUI / SpriteManager asset (not shipped here): the controls (buttons, toggles, radio buttons, panel tabs) and the pointer event they get.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

/// <summary>
/// Any object that takes part in the UI; a pointer event names the control it hit.
/// </summary>
public interface IUIObject {
}

/// <summary>
/// A control that can take keyboard focus (named only by the game's EZKeyboardCommitDelegate).
/// </summary>
public interface IKeyFocusable {
}

/// <summary>
/// One pointer event: what happened, where, and on which control (null when it hit no control).
/// </summary>
public struct POINTER_INFO {
	public enum INPUT_EVENT {
		PRESS
	}

	public INPUT_EVENT evt;
	public IUIObject targetObj;
}

/// <summary>
/// The shared base of the controls. The host's tap (Tap) on a control that is active, shown, enabled
/// and not blocked by the UIManager calls its input delegates, changes its state, and invokes
/// methodToInvoke on scriptWithMethodToInvoke.
/// </summary>
public abstract class AutoSpriteControlBase : MonoBehaviour, IUIObject {
	// The four states whose transition lists the callers index, each with one transition from every other state.
	private static readonly string[] _stateNames = { "Normal", "Over", "Active", "Disabled" };
	// Radio controls grouped with SetGroup, looked up when one of them is set.
	private static readonly List<AutoSpriteControlBase> _grouped = new List<AutoSpriteControlBase>();

	public object data;
	public string methodToInvoke = "";
	public MonoBehaviour scriptWithMethodToInvoke;
	public Color color = Color.white;

	protected int _state;
	protected bool _value;
	private GameObject _group;
	private SpriteText _spriteText;
	private bool _controlIsEnabled = true;
	private bool _hidden;
	private EZInputDelegate _inputDelegate;
	private EZTransitionList[] _transitions;

	public object Data {
		get { return data; }
		set { data = value; }
	}

	public bool controlIsEnabled {
		get { return _controlIsEnabled; }
		set { _controlIsEnabled = value; }
	}

	/// <summary>
	/// The control's text: the one set, else a SpriteText on a child, else a child "Text" made now.
	/// </summary>
	public SpriteText spriteText {
		get { return FindText(true); }
		set { _spriteText = value; }
	}

	public string Text {
		get { return spriteText.Text; }
		set { spriteText.Text = value; }
	}

	/// <summary>
	/// Hides or shows the control and its text; a hidden control takes no taps.
	/// </summary>
	public void Hide(bool tf) {
		_hidden = tf;
		SpriteText text = FindText(false);
		if (text) {
			text.Hide(tf);
		}
	}

	public bool IsHidden() {
		return _hidden;
	}

	public void SetColor(Color c) {
		color = c;
	}

	/// <summary>
	/// The transitions into state index (0 Normal, 1 Over, 2 Active, 3 Disabled), one from each other
	/// state in that order ("From Over", ...), made on first use with the control as MainSubject and no
	/// elements. A copy of a control (Instantiate) gets copies of the original's elements.
	/// </summary>
	public EZTransitionList GetTransitions(int index) {
		if (_transitions == null || _transitions[0].owner != this) {
			EZTransitionList[] source = _transitions;
			_transitions = new EZTransitionList[_stateNames.Length];
			for (int i = 0; i < _stateNames.Length; i++) {
				List<EZTransition> list = new List<EZTransition>();
				for (int from = 0; from < _stateNames.Length; from++) {
					if (from != i) {
						EZTransition t = new EZTransition("From " + _stateNames[from]);
						if (source != null) {
							t.Copy(source[i].list[list.Count]);
						}
						t.MainSubject = gameObject;
						list.Add(t);
					}
				}
				_transitions[i] = new EZTransitionList(list.ToArray());
				_transitions[i].owner = this;
			}
		}
		return index >= 0 && index < _transitions.Length ? _transitions[index] : null;
	}

	public void AddInputDelegate(EZInputDelegate del) {
		_inputDelegate += del;
	}

	public void RemoveInputDelegate(EZInputDelegate del) {
		_inputDelegate -= del;
	}

	/// <summary>
	/// The host's tap on this control: a PRESS with targetObj = this. It also reaches the UIManager's
	/// pointer listeners. Ignored when the object is inactive, the control hidden or disabled, input is
	/// blocked, or the object's layer is outside UIManager.rayMask.
	/// </summary>
	public void Tap() {
		if (!gameObject.active || _hidden || !_controlIsEnabled) {
			return;
		}
		UIManager ui = UIManager.instance;
		if (ui != null && (ui.blockInput || (ui.rayMask.value & (1 << gameObject.layer)) == 0)) {
			return;
		}
		POINTER_INFO ptr = new POINTER_INFO();
		ptr.evt = POINTER_INFO.INPUT_EVENT.PRESS;
		ptr.targetObj = this;
		if (ui != null) {
			ui.Dispatch(ptr);
		}
		if (_inputDelegate != null) {
			_inputDelegate(ref ptr);
		}
		OnTap();
		InvokeMethod();
	}

	// The state change of a tap.
	protected virtual void OnTap() {
	}

	// Radio behaviour (UIRadioBtn, UIPanelTab): one control of a group is true. The group is the
	// SetGroup object, else the controls of the same type under the same parent.
	protected void SetRadioValue(bool value) {
		_value = value;
		if (!value) {
			return;
		}
		foreach (AutoSpriteControlBase other in GroupMembers()) {
			if (other != this) {
				other._value = false;
			}
		}
	}

	protected void JoinGroup(GameObject parent) {
		_group = parent;
		_grouped.RemoveAll(c => !c);
		if (!_grouped.Contains(this)) {
			_grouped.Add(this);
		}
	}

	private List<AutoSpriteControlBase> GroupMembers() {
		List<AutoSpriteControlBase> members = new List<AutoSpriteControlBase>();
		if (_group) {
			foreach (AutoSpriteControlBase c in _grouped) {
				if (c && c._group == _group && c.GetType() == GetType()) {
					members.Add(c);
				}
			}
		} else if (transform.parent != null) {
			foreach (Transform child in transform.parent) {
				AutoSpriteControlBase c = child.GetComponent(GetType()) as AutoSpriteControlBase;
				if (c && !c._group) {
					members.Add(c);
				}
			}
		}
		return members;
	}

	private SpriteText FindText(bool create) {
		if (_spriteText) {
			return _spriteText;
		}
		foreach (Transform child in transform) {
			SpriteText found = child.GetComponent<SpriteText>();
			if (found) {
				_spriteText = found;
				return found;
			}
		}
		if (!create) {
			return null;
		}
		GameObject go = new GameObject("Text");
		go.transform.parent = transform;
		go.layer = gameObject.layer;
		go.active = gameObject.active;
		_spriteText = go.AddComponent<SpriteText>();
		_spriteText.Hide(_hidden);
		return _spriteText;
	}

	// Calls methodToInvoke on the script: a method of that name with no parameter, or one taking the control.
	private void InvokeMethod() {
		MonoBehaviour script = scriptWithMethodToInvoke;
		if (!script || string.IsNullOrEmpty(methodToInvoke)) {
			return;
		}
		BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type t = script.GetType(); t != null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(flags)) {
				if (m.Name != methodToInvoke) {
					continue;
				}
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 0) {
					Call(m, script, null);
					return;
				}
				if (ps.Length == 1 && ps[0].ParameterType.IsAssignableFrom(GetType())) {
					Call(m, script, new object[] { this });
					return;
				}
			}
		}
		Debug.Log("Trying to invoke method " + script.GetType().Name + "." + methodToInvoke + ": no such method.");
	}

	private static void Call(MethodInfo m, object target, object[] args) {
		try {
			m.Invoke(target, args);
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
		}
	}
}

/// <summary>
/// A push button.
/// </summary>
public class UIButton : AutoSpriteControlBase {
}

/// <summary>
/// A button that steps through its states on each tap (StateNum 0, 1, ..., stateCount - 1, 0, ...).
/// </summary>
public class UIStateToggleBtn : AutoSpriteControlBase {
	// The number of states (a scene setting; the game's toggles have two: 0 on, 1 off).
	public int stateCount = 2;

	public int StateNum {
		get { return _state; }
	}

	public void SetToggleState(int s) {
		int n = System.Math.Max(1, stateCount);
		_state = ((s % n) + n) % n;
	}

	protected override void OnTap() {
		SetToggleState(_state + 1);
	}
}

/// <summary>
/// A radio button: a tap sets Value, which clears the others of its group.
/// </summary>
public class UIRadioBtn : AutoSpriteControlBase {
	// The value at start.
	public bool defaultValue;

	public bool Value {
		get { return _value; }
		set { SetRadioValue(value); }
	}

	/// <summary>
	/// Puts the button in the group of parent (instead of the group of its transform parent).
	/// </summary>
	public void SetGroup(GameObject parent) {
		JoinGroup(parent);
	}

	private void Awake() {
		if (defaultValue) {
			Value = true;
		}
	}

	protected override void OnTap() {
		Value = true;
	}
}

/// <summary>
/// A tab: a radio button among the tabs under the same parent; SetState sets its look only.
/// </summary>
public class UIPanelTab : AutoSpriteControlBase {
	public bool Value {
		get { return _value; }
		set { SetRadioValue(value); }
	}

	public void SetState(int s) {
		_state = s;
	}

	protected override void OnTap() {
		Value = true;
	}
}

/// <summary>
/// A slider; the game only names the type.
/// </summary>
public class UISlider : MonoBehaviour {
}
