// Stand-in of the Unity engine (not rebuilt here): the host API, the frame loop, scenes, messages and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine;

// The engine's part, driven by the host (not a Unity type). Physics.cs holds the contact commands.
public static partial class Engine {
	public static Action<string> Output = Console.WriteLine;
	public const float FrameTime = 1f / 60f;
	internal const float FixedStep = 0.02f;

	// 32 layer names; LayerMask.NameToLayer reads them.
	public static string[] LayerNames = {
		"Default", "TransparentFX", "Ignore Raycast", "", "Water", "", "", "",
		"", "", "", "", "", "", "", "", "", "", "", "", "", "", "", "",
		"", "", "", "", "", "", "", ""
	};

	public static bool QuitRequested { get; internal set; }

	internal static readonly List<GameObject> _objects = new List<GameObject>(); // creation order
	static readonly List<string> _sceneNames = new List<string>();
	static readonly List<Action> _sceneBuilders = new List<Action>();
	static readonly List<Object> _destroyQueue = new List<Object>();
	static readonly List<Coroutine> _coroutines = new List<Coroutine>();
	static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
	static int _pendingLoad = -1;
	static int _deferDepth;       // > 0 while a scene builder or Instantiate runs: Awake waits
	static bool _unpauseNextFrame; // a movie played: OnApplicationPause(false) next frame

	public static void AddScene(string name, Action build) {
		_sceneNames.Add(name);
		_sceneBuilders.Add(build);
	}

	public static void ClearScenes() {
		_sceneNames.Clear();
		_sceneBuilders.Clear();
	}

	// Everything goes without OnDisable/OnDestroy; registered scenes and settings stay.
	public static void Reset() {
		foreach (GameObject go in _objects) {
			go._destroyed = true;
			foreach (Component c in go._components) {
				c._destroyed = true;
			}
		}
		_objects.Clear();
		_destroyQueue.Clear();
		_coroutines.Clear();
		_triggers.Clear();
		_pendingLoad = -1;
		_deferDepth = 0;
		_unpauseNextFrame = false;
		Input.Clear();
		Time.Clear();
		Random.Reseed();
		PlayerPrefs.DeleteAll();
		QuitRequested = false;
		Application._loadedLevelName = "";
		GUI.Drawn.Clear();
		AndroidJavaObject.Calls.Clear();
		iPhoneUtils.PlayedMovies.Clear();
	}

	public static void LoadFirstScene() {
		if (_sceneBuilders.Count == 0) {
			throw new InvalidOperationException("Engine.LoadFirstScene: no scene registered (Engine.AddScene).");
		}
		_pendingLoad = -1;
		LoadNow(0);
	}

	// Takes go and its children out of the scene: only copies made by Instantiate live.
	public static void MakePrefab(GameObject go) {
		go.transform.parent = null;
		go._prefab = true;
	}

	public static void Run(float seconds) {
		double end = Time._realtime + seconds - 1e-6;
		while (Time._realtime < end && !QuitRequested) {
			Frame();
		}
	}

	// One frame, in Unity's order.
	public static void Frame() {
		Time.NextFrame();
		Input.NextFrame();
		if (_unpauseNextFrame) {
			_unpauseNextFrame = false;
			SendToRunning("OnApplicationPause", false, true, false);
		}
		foreach (MonoBehaviour mb in Running()) {
			if (!mb._started && IsRunning(mb)) {
				mb._started = true;
				Send(mb, "Start", null, false);
			}
		}
		while (Time._fixedTime + FixedStep <= Time._time + 1e-7) {
			Time._fixedTime += FixedStep;
			Time._inFixed = true;
			try {
				SendToRunning("FixedUpdate", null, false, true);
				StepPhysics(FixedStep);
			} finally {
				Time._inFixed = false;
			}
		}
		// SendToRunning and Send catch nothing, so an exception thrown by one behaviour's Update
		// leaves the rest of this frame undone (coroutines, LateUpdate, destroys, a pending load)
		// and reaches the host; Unity logs the exception and goes on with the other scripts.
		SendToRunning("Update", null, false, true);
		RunCoroutines(false);
		AdvanceAnimations();
		SendToRunning("LateUpdate", null, false, true);
		// OnGUI is sent once per frame here; Unity calls it at least twice per frame (a layout and
		// a repaint event) and again for input events.
		SendToRunning("OnGUI", null, false, true);
		Time._inEndOfFrame = true;
		try {
			RunCoroutines(true);
		} finally {
			Time._inEndOfFrame = false;
		}
		while (_destroyQueue.Count > 0) {
			Object obj = _destroyQueue[0];
			_destroyQueue.RemoveAt(0);
			DestroyNow(obj);
		}
		_objects.RemoveAll(go => go._destroyed);
		if (_pendingLoad >= 0) {
			int index = _pendingLoad;
			_pendingLoad = -1;
			LoadNow(index);
		}
	}

	internal static void Print(string line) {
		Output?.Invoke(line);
	}

	// ---- scenes ----

	internal static void RequestLoad(string name) {
		int index = _sceneNames.IndexOf(name);
		if (index < 0) {
			Print("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
		} else {
			_pendingLoad = index;
		}
	}

	internal static void RequestLoad(int index) {
		if (index < 0 || index >= _sceneNames.Count) {
			Print("Level " + index + " couldn't be loaded because it has not been added to the build settings.");
		} else {
			_pendingLoad = index;
		}
	}

	// Builds a registered scene into the current one at once; nothing is destroyed.
	internal static void LoadAdditive(string name) {
		int index = _sceneNames.IndexOf(name);
		if (index < 0) {
			Print("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
			return;
		}
		Build(index);
	}

	static void LoadNow(int index) {
		var survivors = new List<GameObject>();
		foreach (GameObject go in _objects.ToArray()) {
			if (go._destroyed) {
				continue;
			}
			if (go.Root._keep) {
				survivors.Add(go);
			} else if (go._transform._parent is null) {
				DestroyNow(go);
			}
		}
		_objects.RemoveAll(go => go._destroyed);
		Application._loadedLevelName = _sceneNames[index];
		Time._levelLoadTime = Time._time;
		Print("Scene: " + _sceneNames[index]);
		Build(index);
		foreach (GameObject go in survivors) {
			if (!go._destroyed && go._active) {
				foreach (Component c in go._components.ToArray()) {
					if (c is MonoBehaviour mb && mb._awoken && !mb._destroyed) {
						Send(mb, "OnLevelWasLoaded", index, true);
					}
				}
			}
		}
	}

	static void Build(int index) {
		_deferDepth++;
		try {
			_sceneBuilders[index]();
		} finally {
			EndDefer();
		}
	}

	// ---- component life ----

	internal static Component AddComponent(GameObject go, Type type) {
		var c = (Component)Activator.CreateInstance(type, true);
		c._gameObject = go;
		go._components.Add(c);
		if (_deferDepth == 0 && go._active && go.InScene) {
			Wake(c);
		}
		return c;
	}

	static void EndDefer() {
		if (--_deferDepth > 0) {
			return;
		}
		foreach (GameObject go in _objects.ToArray()) {
			ApplyActive(go);
		}
	}

	// Runs Awake/OnEnable (active object) or OnDisable (inactive) as the object's flag asks.
	internal static void ApplyActive(GameObject go) {
		if (go._destroyed || (go._active && (_deferDepth > 0 || !go.InScene))) {
			return;
		}
		if (!go._active) {
			StopCoroutines(go);
		}
		foreach (Component c in go._components.ToArray()) {
			if (go._active && !c._awoken && !c._destroyed) {
				Wake(c);
			} else {
				UpdateLive(c);
			}
		}
	}

	static void Wake(Component c) {
		c._awoken = true;
		if (c is MonoBehaviour mb) {
			Send(mb, "Awake", null, false);
		}
		UpdateLive(c);
	}

	// OnEnable when a behaviour becomes enabled on an active object, OnDisable when it stops being so.
	internal static void UpdateLive(Component c) {
		GameObject go = c._gameObject;
		bool live = c is Behaviour b && b._enabled && c._awoken && !c._destroyed && go._active && go.InScene;
		if (live == c._live) {
			return;
		}
		c._live = live;
		if (c is MonoBehaviour mb) {
			Send(mb, live ? "OnEnable" : "OnDisable", null, false);
		}
	}

	internal static void QueueDestroy(Object obj) {
		if (obj != null && !_destroyQueue.Contains(obj)) {
			_destroyQueue.Add(obj);
		}
	}

	static void DestroyNow(Object obj) {
		if (obj is null || obj._destroyed) {
			return;
		}
		if (obj is GameObject go) {
			foreach (Transform child in go._transform._children.ToArray()) {
				DestroyNow(child._gameObject);
			}
			foreach (Component c in go._components.ToArray()) {
				DestroyComponent(c);
			}
			go._transform.SetParentRaw(null);
			go._destroyed = true;
		} else if (obj is Component component) {
			if (component is Transform) {
				return; // Unity refuses to destroy a Transform on its own
			}
			DestroyComponent(component);
			component._gameObject._components.Remove(component);
		} else {
			obj._destroyed = true;
		}
	}

	static void DestroyComponent(Component c) {
		if (c._live) {
			c._live = false;
			if (c is MonoBehaviour live) {
				Send(live, "OnDisable", null, false);
			}
		}
		if (c._awoken && c is MonoBehaviour mb) {
			Send(mb, "OnDestroy", null, false);
		}
		c._destroyed = true;
	}

	// ---- Instantiate ----

	// A deep copy of the original's GameObject tree; references inside the tree point at the copies.
	internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation) {
		if (original == null) {
			throw new ArgumentException("The thing you want to instantiate is null.");
		}
		GameObject root = original as GameObject ?? (original as Component)?._gameObject;
		if (root is null) {
			return original.CloneAsset();
		}
		var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
		_deferDepth++;
		try {
			GameObject copy = CopyTree(root, null, map);
			copy.name = root.name + "(Clone)";
			Transform t = copy._transform;
			t._localPosition = place ? position : root._transform.position;
			t._localRotation = place ? rotation : root._transform.rotation;
			foreach (KeyValuePair<object, object> pair in map) {
				if (pair.Key is Component src && src is not Transform) {
					CopyFields(src, (Component)pair.Value, map);
				}
			}
		} finally {
			EndDefer();
		}
		return (Object)map[original];
	}

	static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map) {
		var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
		go._active = src._active;
		Transform t = go._transform, st = src._transform;
		t._localPosition = st._localPosition;
		t._localRotation = st._localRotation;
		t._localScale = st._localScale;
		t.SetParentRaw(parent);
		map[src] = go;
		map[st] = t;
		foreach (Component c in src._components) {
			if (c is Transform) {
				continue;
			}
			var copy = (Component)Activator.CreateInstance(c.GetType(), true);
			copy._gameObject = go;
			go._components.Add(copy);
			map[c] = copy;
		}
		foreach (Transform child in st._children) {
			CopyTree(child._gameObject, t, map);
		}
		return go;
	}

	// Every instance field of the class chain, up to the engine's own base classes.
	static void CopyFields(Component src, Component dst, Dictionary<object, object> map) {
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType) {
			foreach (FieldInfo f in t.GetFields(flags)) {
				f.SetValue(dst, Remap(f.GetValue(src), map));
			}
		}
		if (src is Behaviour b) {
			((Behaviour)dst)._enabled = b._enabled;
		}
		dst.AfterCopy();
	}

	// Objects of the copied tree become their copies; arrays and List<T> are copied element by element.
	static object Remap(object value, Dictionary<object, object> map) {
		if (value == null) {
			return null;
		}
		if (map.TryGetValue(value, out object copy)) {
			return copy;
		}
		if (value is Array array) {
			var result = (Array)array.Clone();
			if (array.Rank == 1 && !array.GetType().GetElementType().IsValueType) {
				for (int i = 0; i < result.Length; i++) {
					result.SetValue(Remap(result.GetValue(i), map), i);
				}
			}
			return result;
		}
		Type type = value.GetType();
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) {
			var list = (IList)Activator.CreateInstance(type);
			foreach (object item in (IList)value) {
				list.Add(Remap(item, map));
			}
			return list;
		}
		return value;
	}

	// ---- messages ----

	// The message method by name on the class chain (public or not, 0 or 1 parameter); cached.
	static MethodInfo FindMethod(Type type, string name) {
		if (_methods.TryGetValue((type, name), out MethodInfo found)) {
			return found;
		}
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(flags)) {
				if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) {
					found = m;
					break;
				}
			}
		}
		_methods[(type, name)] = found;
		return found;
	}

	// Calls the method if the behaviour has one; a returned IEnumerator runs as a coroutine.
	// Exceptions from the game's code are passed on to the caller.
	internal static void Send(MonoBehaviour mb, string name, object arg, bool withArg) {
		MethodInfo m = FindMethod(mb.GetType(), name);
		if (m == null) {
			return;
		}
		object[] args = null;
		ParameterInfo[] ps = m.GetParameters();
		if (ps.Length == 1) {
			Type pt = ps[0].ParameterType;
			if (withArg && arg != null && !pt.IsInstanceOfType(arg)) {
				return;
			}
			args = new[] { withArg && arg != null ? arg : (pt.IsValueType ? Activator.CreateInstance(pt) : null) };
		}
		object result = Invoke(m, mb, args);
		if (result is IEnumerator routine) {
			StartRoutine(mb, routine);
		}
	}

	static object Invoke(MethodInfo m, object target, object[] args) {
		try {
			return m.Invoke(target, args);
		} catch (TargetInvocationException e) {
			ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			throw;
		}
	}

	// SendMessage / BroadcastMessage: every MonoBehaviour of the active object(s).
	internal static void Message(GameObject go, string name, object arg, bool withArg, bool broadcast) {
		List<GameObject> targets = broadcast ? go.Hierarchy() : new List<GameObject> { go };
		foreach (GameObject target in targets) {
			if (target._destroyed || !target._active) {
				continue;
			}
			foreach (Component c in target._components.ToArray()) {
				if (c is MonoBehaviour mb && !mb._destroyed) {
					Send(mb, name, arg, withArg);
				}
			}
		}
	}

	static bool IsRunning(MonoBehaviour mb) {
		return mb._awoken && mb._enabled && !mb._destroyed && mb._gameObject._active && mb._gameObject.InScene;
	}

	// The enabled behaviours of the active objects in the scene, taken now.
	static List<MonoBehaviour> Running() {
		var list = new List<MonoBehaviour>();
		foreach (GameObject go in _objects) {
			if (go._active && go.InScene) {
				foreach (Component c in go._components) {
					if (c is MonoBehaviour mb && IsRunning(mb)) {
						list.Add(mb);
					}
				}
			}
		}
		return list;
	}

	// Each enabled Animation on an active object moves its playing states on.
	static void AdvanceAnimations() {
		foreach (GameObject go in _objects.ToArray()) {
			if (go._active && go.InScene) {
				foreach (Component c in go._components.ToArray()) {
					if (c is Animation animation && animation.enabled) {
						animation.Advance(Time.deltaTime);
					}
				}
			}
		}
	}

	internal static void SendToRunning(string name, object arg, bool withArg, bool startedOnly) {
		foreach (MonoBehaviour mb in Running()) {
			if (IsRunning(mb) && (mb._started || !startedOnly)) {
				Send(mb, name, arg, withArg);
			}
		}
	}

	// iPhoneUtils.PlayMovie: paused now, resumed on the next frame.
	internal static void PauseForMovie() {
		SendToRunning("OnApplicationPause", true, true, false);
		_unpauseNextFrame = true;
	}

	// ---- coroutines ----

	internal static Coroutine StartCoroutine(MonoBehaviour mb, string methodName) {
		MethodInfo m = FindMethod(mb.GetType(), methodName);
		if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
			Print("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		if (!mb._gameObject._active) {
			Print("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
			return null;
		}
		object[] args = m.GetParameters().Length == 1 ? new object[1] : null;
		return StartRoutine(mb, (IEnumerator)Invoke(m, mb, args));
	}

	// Runs the routine up to its first yield now; the frame loop resumes it.
	static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine) {
		var co = new Coroutine(owner);
		co._stack.Push(routine);
		Step(co);
		if (!co._done) {
			_coroutines.Add(co);
		}
		return co;
	}

	static void Step(Coroutine co) {
		while (true) {
			IEnumerator top = co._stack.Peek();
			bool more;
			try {
				more = top.MoveNext();
			} catch {
				co._done = true;
				throw;
			}
			if (!more) {
				co._stack.Pop();
				if (co._stack.Count == 0) {
					co._done = true;
					return;
				}
				continue;
			}
			object yielded = top.Current;
			if (yielded is IEnumerator nested) {
				co._stack.Push(nested);
				continue;
			}
			co._frame = Time._frame + 1;
			co._wait = Coroutine.Wait.Frame;
			co._other = null;
			if (yielded is WaitForSeconds w) {
				co._wait = Coroutine.Wait.Seconds;
				co._until = Time._time + w._seconds;
			} else if (yielded is WaitForEndOfFrame) {
				co._wait = Coroutine.Wait.EndOfFrame;
				if (!Time._inEndOfFrame) {
					co._frame = Time._frame;
				}
			} else if (yielded is Coroutine other) {
				co._wait = Coroutine.Wait.Other;
				co._other = other;
			}
			return;
		}
	}

	static void RunCoroutines(bool endOfFrame) {
		foreach (Coroutine co in _coroutines.ToArray()) {
			if (co._done || co._owner._destroyed) {
				co._done = true;
				continue;
			}
			if (Time._frame < co._frame) {
				continue;
			}
			bool ready = co._wait switch {
				Coroutine.Wait.EndOfFrame => endOfFrame,
				Coroutine.Wait.Seconds => !endOfFrame && Time._time >= co._until - 1e-7,
				Coroutine.Wait.Other => !endOfFrame && co._other._done,
				_ => !endOfFrame,
			};
			if (ready) {
				Step(co);
			}
		}
		_coroutines.RemoveAll(co => co._done);
	}

	// Deactivating an object stops its coroutines, as in Unity.
	static void StopCoroutines(GameObject go) {
		foreach (Coroutine co in _coroutines) {
			if (ReferenceEquals(co._owner._gameObject, go)) {
				co._done = true;
			}
		}
	}
}

public class YieldInstruction {
}

// What StartCoroutine returns; a coroutine may yield it to wait for that one to end.
public sealed class Coroutine : YieldInstruction {
	internal enum Wait { Frame, Seconds, EndOfFrame, Other }

	internal readonly MonoBehaviour _owner;
	internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>(); // nested IEnumerators on top
	internal Wait _wait;
	internal int _frame;     // not resumed before this frame
	internal double _until;  // WaitForSeconds: scaled time to wait for
	internal Coroutine _other;
	internal bool _done;

	internal Coroutine(MonoBehaviour owner) {
		_owner = owner;
	}
}

// Waits in scaled time (Time.time).
public sealed class WaitForSeconds : YieldInstruction {
	internal readonly float _seconds;

	public WaitForSeconds(float seconds) {
		_seconds = seconds;
	}
}

public sealed class WaitForEndOfFrame : YieldInstruction {
}

// What LoadLevelAsync returns; the load happens at the end of the frame like LoadLevel.
public sealed class AsyncOperation : YieldInstruction {
	/// <summary>
	/// This stub has no isDone or progress, unlike Unity's AsyncOperation; yielded from a coroutine
	/// it falls to Step's default case as a plain yield, so the coroutine resumes on the next
	/// frame.
	/// </summary>
	internal AsyncOperation() {
	}
}
