// Stand-in of the Unity engine (not rebuilt here): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine;

// Base of everything the engine holds. A destroyed object compares equal to null, as in Unity.
public class Object {
	string _name = "";
	internal bool _destroyed;

	public string name {
		get { return GetName(); }
		set { SetName(value); }
	}

	internal virtual string GetName() { return _name; }
	internal virtual void SetName(string value) { _name = value; }

	public static implicit operator bool(Object exists) {
		return exists != null;
	}

	public static bool operator ==(Object x, Object y) {
		bool xNull = x is null || x._destroyed;
		bool yNull = y is null || y._destroyed;
		if (xNull || yNull) {
			return xNull && yNull;
		}
		return ReferenceEquals(x, y);
	}

	public static bool operator !=(Object x, Object y) {
		return !(x == y);
	}

	public override bool Equals(object other) {
		if (other is Object o) {
			return this == o;
		}
		return other == null && this == null;
	}

	public override int GetHashCode() {
		return RuntimeHelpers.GetHashCode(this);
	}

	public override string ToString() {
		return name + " (" + GetType().FullName + ")";
	}

	// Destroyed at the end of the frame.
	public static void Destroy(Object obj) {
		Engine.QueueDestroy(obj);
	}

	// Keeps the object's whole hierarchy (from its root) across scene loads.
	public static void DontDestroyOnLoad(Object target) {
		GameObject go = target as GameObject ?? (target as Component)?._gameObject;
		if (go is not null) {
			go.Root._keep = true;
		}
	}

	public static Object Instantiate(Object original) {
		return Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
	}

	public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
		return Engine.Clone(original, true, position, rotation);
	}

	// The active objects (or their components) of that type; the array's element type is `type`.
	public static Object[] FindObjectsOfType(Type type) {
		var found = new List<Object>();
		foreach (GameObject go in Engine._objects) {
			if (!go._active || !go.InScene) {
				continue;
			}
			if (type.IsInstanceOfType(go)) {
				found.Add(go);
			}
			foreach (Component c in go._components) {
				if (type.IsInstanceOfType(c)) {
					found.Add(c);
				}
			}
		}
		Array array = Array.CreateInstance(typeof(Object).IsAssignableFrom(type) ? type : typeof(Object), found.Count);
		for (int i = 0; i < found.Count; i++) {
			array.SetValue(found[i], i);
		}
		return (Object[])array;
	}

	// Copy of an asset (a Material, a TextAsset, ...) for Instantiate.
	internal Object CloneAsset() {
		Object copy = (Object)MemberwiseClone();
		copy._destroyed = false;
		copy.name = name + "(Clone)";
		return copy;
	}
}

// A thing in the scene: a name, a tag, a layer, an own active flag (Unity 3), a Transform and components.
public sealed class GameObject : Object {
	internal readonly List<Component> _components = new List<Component>();
	internal readonly Transform _transform;
	internal bool _active = true;
	internal bool _prefab; // set on a root by Engine.MakePrefab: the tree is out of the scene
	internal bool _keep;   // set on a root by DontDestroyOnLoad

	public GameObject(string name) {
		this.name = name;
		_transform = new Transform();
		_transform._gameObject = this;
		_transform._awoken = true;
		_components.Add(_transform);
		Engine._objects.Add(this);
	}

	public string tag { get; set; } = "Untagged";
	public int layer { get; set; }
	public GameObject gameObject { get { return this; } }
	public Transform transform { get { return _transform; } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }

	public bool active {
		get { return _active; }
		set {
			if (_active != value) {
				_active = value;
				Engine.ApplyActive(this);
			}
		}
	}

	// Sets the flag on the object and all its children first, then runs Awake/OnEnable/OnDisable.
	public void SetActiveRecursively(bool state) {
		var changed = new List<GameObject>();
		foreach (GameObject go in Hierarchy()) {
			if (go._active != state) {
				go._active = state;
				changed.Add(go);
			}
		}
		foreach (GameObject go in changed) {
			Engine.ApplyActive(go);
		}
	}

	// Only active objects are found. "A/B" matches an object B whose parent is A; "/A/B" also needs A to be a root.
	public static GameObject Find(string name) {
		bool rooted = name.StartsWith("/");
		string[] parts = (rooted ? name.Substring(1) : name).Split('/');
		foreach (GameObject go in Engine._objects) {
			if (go._active && go.InScene && go.MatchesPath(parts, rooted)) {
				return go;
			}
		}
		return null;
	}

	bool MatchesPath(string[] parts, bool rooted) {
		Transform t = _transform;
		for (int i = parts.Length - 1; i >= 0; i--) {
			if (t is null || t._gameObject.name != parts[i]) {
				return false;
			}
			t = t._parent;
		}
		return !rooted || t is null;
	}

	public T AddComponent<T>() where T : Component {
		return (T)Engine.AddComponent(this, typeof(T));
	}

	public T GetComponent<T>() where T : Component {
		return (T)GetComponent(typeof(T));
	}

	public Component GetComponent(Type type) {
		foreach (Component c in _components) {
			if (type.IsInstanceOfType(c)) {
				return c;
			}
		}
		return null;
	}

	// By class name: the component's class or one of its base classes has that name.
	public Component GetComponent(string type) {
		foreach (Component c in _components) {
			for (Type t = c.GetType(); t != null; t = t.BaseType) {
				if (t.Name == type) {
					return c;
				}
			}
		}
		return null;
	}

	public T[] GetComponents<T>() where T : Component {
		return Convert<T>(GetComponents(typeof(T)));
	}

	public Component[] GetComponents(Type type) {
		return _components.FindAll(c => type.IsInstanceOfType(c)).ToArray();
	}

	public T GetComponentInChildren<T>() where T : Component {
		return (T)GetComponentInChildren(typeof(T));
	}

	// The first on this object or a descendant, depth first; active objects only.
	public Component GetComponentInChildren(Type type) {
		Component[] all = GetComponentsInChildren(type, false);
		return all.Length > 0 ? all[0] : null;
	}

	public Component[] GetComponentsInChildren(Type type) {
		return GetComponentsInChildren(type, false);
	}

	public Component[] GetComponentsInChildren(Type type, bool includeInactive) {
		var found = new List<Component>();
		foreach (GameObject go in Hierarchy()) {
			if (includeInactive || go._active) {
				found.AddRange(go.GetComponents(type));
			}
		}
		return found.ToArray();
	}

	public T[] GetComponentsInChildren<T>() where T : Component {
		return GetComponentsInChildren<T>(false);
	}

	public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
		return Convert<T>(GetComponentsInChildren(typeof(T), includeInactive));
	}

	public void SendMessage(string methodName) {
		Engine.Message(this, methodName, null, false, false);
	}

	public void SendMessage(string methodName, object value) {
		Engine.Message(this, methodName, value, true, false);
	}

	public void BroadcastMessage(string methodName, object parameter) {
		Engine.Message(this, methodName, parameter, true, true);
	}

	// This object and all its descendants, depth first.
	internal List<GameObject> Hierarchy() {
		var list = new List<GameObject>();
		AddTree(list);
		return list;
	}

	void AddTree(List<GameObject> list) {
		list.Add(this);
		foreach (Transform child in _transform._children) {
			child._gameObject.AddTree(list);
		}
	}

	internal GameObject Root {
		get {
			Transform t = _transform;
			while (t._parent is not null) {
				t = t._parent;
			}
			return t._gameObject;
		}
	}

	// Alive and not part of a prefab.
	internal bool InScene {
		get { return !_destroyed && !Root._prefab; }
	}

	static T[] Convert<T>(Component[] components) where T : Component {
		var result = new T[components.Length];
		Array.Copy(components, result, components.Length);
		return result;
	}
}

// A part of a GameObject. The lookups and shortcuts go to its GameObject.
public class Component : Object {
	internal GameObject _gameObject;
	internal bool _awoken;  // Awake ran
	internal bool _started; // Start ran
	internal bool _live;    // OnEnable ran and OnDisable not since

	public GameObject gameObject { get { return _gameObject; } }
	public Transform transform { get { return _gameObject._transform; } }
	public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	public Collider collider { get { return GetComponent<Collider>(); } }
	public AudioSource audio { get { return GetComponent<AudioSource>(); } }
	public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

	public string tag {
		get { return _gameObject.tag; }
		set { _gameObject.tag = value; }
	}

	internal override string GetName() { return _gameObject is null ? base.GetName() : _gameObject.name; }
	internal override void SetName(string value) {
		if (_gameObject is null) {
			base.SetName(value);
		} else {
			_gameObject.name = value;
		}
	}

	public T GetComponent<T>() where T : Component { return _gameObject.GetComponent<T>(); }
	public Component GetComponent(Type type) { return _gameObject.GetComponent(type); }
	public T[] GetComponents<T>() where T : Component { return _gameObject.GetComponents<T>(); }
	public T GetComponentInChildren<T>() where T : Component { return _gameObject.GetComponentInChildren<T>(); }
	public Component[] GetComponentsInChildren(Type type) { return _gameObject.GetComponentsInChildren(type); }
	public T[] GetComponentsInChildren<T>() where T : Component { return _gameObject.GetComponentsInChildren<T>(); }
	public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component { return _gameObject.GetComponentsInChildren<T>(includeInactive); }

	public void SendMessage(string methodName) { _gameObject.SendMessage(methodName); }

	// Called on a copy made by Instantiate after its fields were copied.
	internal virtual void AfterCopy() {
	}
}

// A component that can be switched on and off.
public class Behaviour : Component {
	internal bool _enabled = true;

	public bool enabled {
		get { return _enabled; }
		set {
			if (_enabled != value) {
				_enabled = value;
				Engine.UpdateLive(this);
			}
		}
	}
}

// Base of the game's scripts; the engine calls their message methods by name.
public class MonoBehaviour : Behaviour {
	public Coroutine StartCoroutine(string methodName) {
		return Engine.StartCoroutine(this, methodName);
	}
}

[AttributeUsage(AttributeTargets.Field)]
public sealed class SerializeField : Attribute {
}
