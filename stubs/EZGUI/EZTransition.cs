// Replacement of the EZ GUI / SpriteManager asset (not shipped here): transitions, their lists, and the animator that runs them.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A named set of animation elements run together on MainSubject and each sub-subject. It ends when the
/// longest element (delay + duration) is over, and then calls each end delegate once. Time is the
/// unscaled clock, as in EZ GUI, so transitions also run while the game is paused (timeScale 0).
/// </summary>
public class EZTransition {
	public delegate void OnTransitionEndDelegate(EZTransition transition);

	public string name;
	public AnimParams[] animParams = new AnimParams[0];

	private readonly List<GameObject> _subSubjects = new List<GameObject>();
	private readonly List<Run> _runs = new List<Run>();
	private OnTransitionEndDelegate _onEnd;
	private bool _running;
	private float _startTime;

	public EZTransition(string n) {
		name = n;
	}

	public GameObject MainSubject { get; set; }

	public AnimParams AddElement(EZAnimation.ANIM_TYPE type) {
		AnimParams p = new AnimParams(this);
		p.type = type;
		AnimParams[] grown = new AnimParams[animParams.Length + 1];
		animParams.CopyTo(grown, 0);
		grown[animParams.Length] = p;
		animParams = grown;
		return p;
	}

	/// <summary>
	/// Copies the elements of s (deep copies; subjects and delegates are not copied).
	/// </summary>
	public void Copy(EZTransition s) {
		animParams = new AnimParams[s.animParams.Length];
		for (int i = 0; i < animParams.Length; i++) {
			animParams[i] = new AnimParams(this);
			animParams[i].Copy(s.animParams[i]);
			animParams[i].type = s.animParams[i].type;
		}
	}

	public void AddSubSubject(GameObject go) {
		if (go != null && !_subSubjects.Contains(go)) {
			_subSubjects.Add(go);
		}
	}

	public void RemoveSubSubject(GameObject go) {
		_subSubjects.Remove(go);
	}

	public void AddTransitionEndDelegate(OnTransitionEndDelegate del) {
		_onEnd += del;
	}

	public void RemoveTransitionEndDelegate(OnTransitionEndDelegate del) {
		_onEnd -= del;
	}

	/// <summary>
	/// Starts (or restarts) the transition; a run already going is dropped without its end delegates.
	/// </summary>
	public void Start() {
		if (_running) {
			Drop();
		}
		List<GameObject> subjects = new List<GameObject>();
		if (MainSubject != null) {
			subjects.Add(MainSubject);
		}
		foreach (GameObject go in _subSubjects) {
			if (go != null && !subjects.Contains(go)) {
				subjects.Add(go);
			}
		}
		foreach (AnimParams p in animParams) {
			foreach (GameObject go in subjects) {
				_runs.Add(new Run(p, go));
			}
		}
		_startTime = Time.realtimeSinceStartup;
		_running = true;
		EZAnimator.Add(this);
	}

	/// <summary>
	/// Finishes at once: every element jumps to its end value and the end delegates are called once.
	/// </summary>
	public void StopSafe() {
		if (_running) {
			Finish();
		}
	}

	public void End() {
		StopSafe();
	}

	public bool IsRunning() {
		return _running;
	}

	/// <summary>
	/// True while running, including while elements wait on their delay.
	/// </summary>
	public bool IsRunningAtAll() {
		return _running;
	}

	// Called by the animator each frame.
	internal void Tick() {
		float elapsed = Time.realtimeSinceStartup - _startTime;
		foreach (Run r in _runs) {
			r.Update(elapsed);
		}
		foreach (AnimParams p in animParams) {
			if (elapsed < p.delay + p.duration) {
				return;
			}
		}
		Finish();
	}

	private void Finish() {
		foreach (Run r in _runs) {
			r.Update(float.MaxValue);
		}
		_runs.Clear();
		_running = false;
		EZAnimator.Remove(this);
		OnTransitionEndDelegate onEnd = _onEnd;
		if (onEnd != null) {
			onEnd(this);
		}
	}

	// Drops the current run; a punch is put back to its start scale so restarts do not drift.
	private void Drop() {
		foreach (Run r in _runs) {
			r.Restore();
		}
		_runs.Clear();
		_running = false;
		EZAnimator.Remove(this);
	}

	/// <summary>
	/// One element running on one subject.
	/// </summary>
	private class Run {
		private readonly AnimParams _p;
		private readonly GameObject _go;
		private bool _begun;
		private bool _skip;
		private Vector3 _fromV;
		private Vector3 _toV;
		private Color _fromC;
		private Color _toC;

		public Run(AnimParams p, GameObject go) {
			_p = p;
			_go = go;
		}

		public void Update(float elapsed) {
			if (_skip || !_go || elapsed < _p.delay) {
				return;
			}
			if (!_begun) {
				Begin();
				if (_skip) {
					return;
				}
			}
			float t = _p.duration > 0f ? (elapsed - _p.delay) / _p.duration : 1f;
			Apply(t >= 1f ? 1f : t);
		}

		public void Restore() {
			if (_begun && !_skip && _go && _p.type == EZAnimation.ANIM_TYPE.PunchScale) {
				_go.transform.localScale = _fromV;
			}
		}

		// Takes the start and end values when the element's delay is over.
		private void Begin() {
			_begun = true;
			Transform tr = _go.transform;
			bool fromTo = _p.mode == EZAnimation.ANIM_MODE.FromTo;
			switch (_p.type) {
			case EZAnimation.ANIM_TYPE.Translate:
				_fromV = fromTo ? _p.vec : tr.localPosition;
				_toV = fromTo ? _p.vec2 : _p.vec;
				break;
			case EZAnimation.ANIM_TYPE.Scale:
				_fromV = fromTo ? _p.vec : tr.localScale;
				_toV = fromTo ? _p.vec2 : _p.vec;
				break;
			case EZAnimation.ANIM_TYPE.Rotate:
				_fromV = fromTo ? _p.vec : tr.localRotation.eulerAngles;
				_toV = fromTo ? _p.vec2 : _p.vec;
				break;
			case EZAnimation.ANIM_TYPE.PunchScale:
				_fromV = tr.localScale;
				break;
			default:
				Color current;
				if (!GetColor(out current)) {
					_skip = true;
					return;
				}
				_fromC = fromTo ? _p.color : current;
				_toC = fromTo ? _p.color2 : _p.color;
				break;
			}
		}

		private void Apply(float t) {
			float f = Ease(t);
			Transform tr = _go.transform;
			switch (_p.type) {
			case EZAnimation.ANIM_TYPE.Translate:
				tr.localPosition = _fromV + (_toV - _fromV) * f;
				break;
			case EZAnimation.ANIM_TYPE.Scale:
				tr.localScale = _fromV + (_toV - _fromV) * f;
				break;
			case EZAnimation.ANIM_TYPE.Rotate:
				tr.localRotation = Quaternion.Euler(_fromV + (_toV - _fromV) * f);
				break;
			case EZAnimation.ANIM_TYPE.PunchScale:
				// Out by vec at the middle and back to the start scale at the end.
				tr.localScale = t >= 1f ? _fromV : _fromV + _p.vec * Mathf.Sin(t * Mathf.PI);
				break;
			default:
				SetColor(new Color(_fromC.r + (_toC.r - _fromC.r) * f, _fromC.g + (_toC.g - _fromC.g) * f,
					_fromC.b + (_toC.b - _fromC.b) * f, _fromC.a + (_toC.a - _fromC.a) * f));
				break;
			}
		}

		private float Ease(float t) {
			if (t >= 1f) {
				return 1f;
			}
			switch (_p.easing) {
			case EZAnimation.EASING_TYPE.ExponentialIn:
				return Easing.ExponentialIn(0f, 1f, 1f, t);
			case EZAnimation.EASING_TYPE.ExponentialOut:
				return Easing.ExponentialOut(0f, 1f, 1f, t);
			default:
				return t;
			}
		}

		// The colour a fade works on: the sprite (or control), the text, or the renderer's material.
		private bool GetColor(out Color c) {
			c = Color.white;
			switch (_p.type) {
			case EZAnimation.ANIM_TYPE.FadeSprite:
				SpriteRoot sprite = _go.GetComponent<SpriteRoot>();
				if (sprite) {
					c = sprite.color;
					return true;
				}
				AutoSpriteControlBase control = _go.GetComponent<AutoSpriteControlBase>();
				if (control) {
					c = control.color;
					return true;
				}
				return false;
			case EZAnimation.ANIM_TYPE.FadeText:
				SpriteText text = _go.GetComponent<SpriteText>();
				if (text) {
					c = text.color;
					return true;
				}
				return false;
			default:
				MeshRenderer mr = _go.GetComponent<MeshRenderer>();
				if (mr && mr.material) {
					c = mr.material.color;
					return true;
				}
				return false;
			}
		}

		private void SetColor(Color c) {
			switch (_p.type) {
			case EZAnimation.ANIM_TYPE.FadeSprite:
				SpriteRoot sprite = _go.GetComponent<SpriteRoot>();
				if (sprite) {
					sprite.SetColor(c);
				} else {
					AutoSpriteControlBase control = _go.GetComponent<AutoSpriteControlBase>();
					if (control) {
						control.SetColor(c);
					}
				}
				break;
			case EZAnimation.ANIM_TYPE.FadeText:
				SpriteText text = _go.GetComponent<SpriteText>();
				if (text) {
					text.SetColor(c);
				}
				break;
			default:
				MeshRenderer mr = _go.GetComponent<MeshRenderer>();
				if (mr && mr.material) {
					mr.material.color = c;
				}
				break;
			}
		}
	}
}

/// <summary>
/// The transition list of one control state, indexed by the callers (GetTransitions(i).list[j]).
/// </summary>
public class EZTransitionList {
	public EZTransition[] list;

	// The control the list belongs to; a copied control (Instantiate) sees another owner and makes its own.
	internal Object owner;

	public EZTransitionList(EZTransition[] list) {
		this.list = list;
	}
}

/// <summary>
/// The hidden object that ticks every running transition once a frame. Made on demand, kept across
/// scene loads, and made again if it was destroyed.
/// </summary>
internal class EZAnimator : MonoBehaviour {
	private static EZAnimator _instance;
	private readonly List<EZTransition> _running = new List<EZTransition>();

	internal static void Add(EZTransition t) {
		if (!_instance) {
			GameObject go = new GameObject("EZAnimator");
			DontDestroyOnLoad(go);
			_instance = go.AddComponent<EZAnimator>();
		}
		if (!_instance._running.Contains(t)) {
			_instance._running.Add(t);
		}
	}

	internal static void Remove(EZTransition t) {
		if (_instance) {
			_instance._running.Remove(t);
		}
	}

	private void Update() {
		// A snapshot: end delegates may start or stop transitions while this runs.
		foreach (EZTransition t in _running.ToArray()) {
			if (_running.Contains(t)) {
				t.Tick();
			}
		}
	}
}
