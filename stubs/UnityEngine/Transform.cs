// Stand-in of the Unity engine (not rebuilt here): Transform, the position/rotation/scale hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

// Local values relative to the parent; world values are computed through the parents.
public class Transform : Component, IEnumerable {
	internal Vector3 _localPosition;
	internal Quaternion _localRotation = Quaternion.identity;
	internal Vector3 _localScale = Vector3.one;
	internal Transform _parent;
	internal readonly List<Transform> _children = new List<Transform>();

	public Vector3 localPosition {
		get { return _localPosition; }
		set { _localPosition = value; }
	}

	public Quaternion localRotation {
		get { return _localRotation; }
		set { _localRotation = value; }
	}

	public Vector3 localScale {
		get { return _localScale; }
		set { _localScale = value; }
	}

	public Vector3 position {
		get { return _parent is null ? _localPosition : _parent.TransformPoint(_localPosition); }
		set { _localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
	}

	public Quaternion rotation {
		get { return _parent is null ? _localRotation : _parent.rotation * _localRotation; }
		set { _localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
	}

	public Vector3 lossyScale {
		get { return _parent is null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
	}

	public Vector3 up {
		get { return rotation * Vector3.up; }
	}

	// Setting the parent keeps the world position, rotation and scale (as Unity 3 does).
	public Transform parent {
		get { return _parent; }
		set {
			if (ReferenceEquals(value, _parent) || (value is not null && value.IsChildOf(this))) {
				return;
			}
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			SetParentRaw(value);
			position = pos;
			rotation = rot;
			_localScale = value is null ? scale : Divide(scale, value.lossyScale);
		}
	}

	// Moves along the transform's own axes.
	public void Translate(float x, float y, float z) {
		position += rotation * new Vector3(x, y, z);
	}

	// A child by name or by path "A/B" below this transform; inactive children are found too.
	public Transform Find(string name) {
		Transform t = this;
		foreach (string part in name.Split('/')) {
			t = t._children.Find(c => c._gameObject.name == part);
			if (t is null) {
				return null;
			}
		}
		return t;
	}

	// True for the transform itself and for any descendant of parent.
	public bool IsChildOf(Transform parent) {
		for (Transform t = this; t is not null; t = t._parent) {
			if (ReferenceEquals(t, parent)) {
				return true;
			}
		}
		return false;
	}

	// The direct children (a copy of the list, so the loop may reparent them).
	public IEnumerator GetEnumerator() {
		return _children.ToArray().GetEnumerator();
	}

	internal void SetParentRaw(Transform p) {
		_parent?._children.Remove(this);
		_parent = p;
		p?._children.Add(this);
	}

	// A point of this transform's local space in world space.
	internal Vector3 TransformPoint(Vector3 p) {
		Vector3 q = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
		return _parent is null ? q : _parent.TransformPoint(q);
	}

	internal Vector3 InverseTransformPoint(Vector3 p) {
		Vector3 q = _parent is null ? p : _parent.InverseTransformPoint(p);
		return Divide(Quaternion.Inverse(_localRotation) * (q - _localPosition), _localScale);
	}

	static Vector3 Divide(Vector3 a, Vector3 b) {
		return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}
}
