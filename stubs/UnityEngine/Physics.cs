// Stand-in of the Unity engine (not rebuilt here): bodies, colliders and contacts, without a contact solver.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// Contacts are the host's commands; fixed steps move the bodies.
public static partial class Engine {
	static readonly List<(GameObject a, GameObject b)> _triggers = new List<(GameObject, GameObject)>();

	// OnCollisionEnter(Collision) on both objects; the contact point is midway between them.
	public static void Collide(GameObject a, GameObject b, float speed) {
		Vector3 pa = a.transform.position, pb = b.transform.position;
		Vector3 toB = pb - pa;
		toB = toB.sqrMagnitude > 0 ? toB.normalized : Vector3.up;
		Vector3 mid = (pa + pb) * 0.5f;
		Collider ca = a.GetComponent<Collider>(), cb = b.GetComponent<Collider>();
		Collision onA = new Collision(b, cb, -toB * speed, new ContactPoint(mid, ca, cb));
		Collision onB = new Collision(a, ca, toB * speed, new ContactPoint(mid, cb, ca));
		Message(a, "OnCollisionEnter", onA, true, false);
		Message(b, "OnCollisionEnter", onB, true, false);
	}

	// OnTriggerEnter(other's collider) on both; OnTriggerStay each fixed step until Untrigger.
	public static void Trigger(GameObject a, GameObject b) {
		Collider ca = RequireCollider(a, "Trigger"), cb = RequireCollider(b, "Trigger");
		Message(a, "OnTriggerEnter", cb, true, false);
		Message(b, "OnTriggerEnter", ca, true, false);
		if (FindTrigger(a, b) < 0) {
			_triggers.Add((a, b));
		}
	}

	public static void Untrigger(GameObject a, GameObject b) {
		Collider ca = RequireCollider(a, "Untrigger"), cb = RequireCollider(b, "Untrigger");
		int i = FindTrigger(a, b);
		if (i >= 0) {
			_triggers.RemoveAt(i);
		}
		Message(a, "OnTriggerExit", cb, true, false);
		Message(b, "OnTriggerExit", ca, true, false);
	}

	static int FindTrigger(GameObject a, GameObject b) {
		return _triggers.FindIndex(p => (ReferenceEquals(p.a, a) && ReferenceEquals(p.b, b)) || (ReferenceEquals(p.a, b) && ReferenceEquals(p.b, a)));
	}

	static Collider RequireCollider(GameObject go, string command) {
		if (go is null) {
			throw new ArgumentNullException("go", "Engine." + command + ": no GameObject given.");
		}
		Collider c = go.GetComponent<Collider>();
		if (c is null) {
			throw new InvalidOperationException("Engine." + command + ": '" + go.name + "' has no Collider.");
		}
		return c;
	}

	// One fixed step: bodies move, joints hold theirs, registered trigger pairs get OnTriggerStay.
	static void StepPhysics(float dt) {
		var joints = new List<FixedJoint>();
		foreach (GameObject go in _objects.ToArray()) {
			if (go._active && go.InScene) {
				foreach (Component c in go._components.ToArray()) {
					if (c is Rigidbody body && !body._destroyed) {
						body.Step(dt);
					} else if (c is FixedJoint joint && !joint._destroyed) {
						joints.Add(joint);
					}
				}
			}
		}
		foreach (FixedJoint joint in joints) {
			joint.Hold();
		}
		_triggers.RemoveAll(p => p.a == null || p.b == null || p.a.collider == null || p.b.collider == null);
		foreach ((GameObject a, GameObject b) in _triggers.ToArray()) {
			Message(a, "OnTriggerStay", b.collider, true, false);
			Message(b, "OnTriggerStay", a.collider, true, false);
		}
	}
}

public enum CollisionDetectionMode {
	Discrete = 0
}

// Holds its motion; forces change the velocity (ForceMode.Force over one 0.02 s step).
public class Rigidbody : Component {
	public Vector3 velocity { get; set; }
	public Vector3 angularVelocity { get; set; } // radians per second, world axes
	public float drag { get; set; }
	public float angularDrag { get; set; } = 0.05f;
	public float mass { get; set; } = 1f;
	public bool useGravity { get; set; } = true;
	public bool isKinematic { get; set; }
	public CollisionDetectionMode collisionDetectionMode { get; set; }

	public Vector3 position {
		get { return transform.position; }
		set { transform.position = value; }
	}

	public Quaternion rotation {
		get { return transform.rotation; }
		set { transform.rotation = value; }
	}

	public void AddForce(Vector3 force) {
		velocity += force / mass * Engine.FixedStep;
	}

	public void AddForceAtPosition(Vector3 force, Vector3 position) {
		AddForce(force);
	}

	// Pushes away from the explosion; the force falls off linearly to 0 at the radius.
	public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) {
		Vector3 away = transform.position - explosionPosition;
		float distance = away.magnitude;
		if (explosionRadius > 0 && distance > explosionRadius) {
			return;
		}
		float falloff = explosionRadius > 0 ? 1 - distance / explosionRadius : 1;
		Vector3 direction = distance > 0 ? away / distance : Vector3.up;
		AddForce(direction * (explosionForce * falloff));
	}

	// The point of the body's collider bounds closest to position.
	public Vector3 ClosestPointOnBounds(Vector3 position) {
		bool any = false;
		Bounds all = new Bounds(transform.position, Vector3.zero);
		foreach (Collider c in gameObject.GetComponentsInChildren<Collider>()) {
			if (ReferenceEquals(c.attachedRigidbody, this)) {
				Bounds b = c.bounds;
				if (any) {
					all.Encapsulate(b.min);
					all.Encapsulate(b.max);
				} else {
					all = b;
					any = true;
				}
			}
		}
		Vector3 min = all.min, max = all.max;
		return new Vector3(Math.Clamp(position.x, min.x, max.x), Math.Clamp(position.y, min.y, max.y), Math.Clamp(position.z, min.z, max.z));
	}

	internal void Step(float dt) {
		if (isKinematic) {
			return;
		}
		if (useGravity) {
			velocity += Physics.gravity * dt;
		}
		velocity *= Mathf.Clamp01(1 - drag * dt);
		angularVelocity *= Mathf.Clamp01(1 - angularDrag * dt);
		Transform t = transform;
		t.position += velocity * dt;
		float angle = angularVelocity.magnitude * dt;
		if (angle > 0) {
			t.rotation = Quaternion.AngleAxisRadians(angle, angularVelocity.normalized) * t.rotation;
		}
	}
}

public class Collider : Component {
	// The Rigidbody on this object or the nearest parent that has one.
	public Rigidbody attachedRigidbody {
		get {
			for (Transform t = transform; t is not null; t = t._parent) {
				Rigidbody body = t._gameObject.GetComponent<Rigidbody>();
				if (body is not null) {
					return body;
				}
			}
			return null;
		}
	}

	// World-space bounds; a collider without a shape is a point at its position.
	public Bounds bounds {
		get { return WorldBounds(); }
	}

	internal virtual Bounds WorldBounds() {
		return new Bounds(transform.position, Vector3.zero);
	}
}

public class BoxCollider : Collider {
	public Vector3 center { get; set; }
	public Vector3 size { get; set; } = Vector3.one;

	// The world box around the 8 corners of the (rotated, scaled) local box.
	internal override Bounds WorldBounds() {
		Transform t = transform;
		Vector3 half = size * 0.5f;
		Bounds b = new Bounds(t.TransformPoint(center), Vector3.zero);
		for (int i = 0; i < 8; i++) {
			Vector3 corner = new Vector3((i & 1) == 0 ? -half.x : half.x, (i & 2) == 0 ? -half.y : half.y, (i & 4) == 0 ? -half.z : half.z);
			b.Encapsulate(t.TransformPoint(center + corner));
		}
		return b;
	}
}

public class MeshCollider : Collider {
	public Mesh sharedMesh { get; set; }
}

// Keeps its body at its offset from connectedBody (taken when connected), moving with it, while
// breakForce is at least the body's weight; a smaller breakForce holds nothing.
public class FixedJoint : Component {
	public float breakForce { get; set; } = Mathf.Infinity;

	Rigidbody _connected;
	Vector3 _offset;       // the body's position in the connected body's space
	Quaternion _rotation;  // the body's rotation against the connected body's

	public Rigidbody connectedBody {
		get { return _connected; }
		set {
			_connected = value;
			if (value != null) {
				_offset = value.transform.InverseTransformPoint(transform.position);
				_rotation = Quaternion.Inverse(value.rotation) * transform.rotation;
			}
		}
	}

	internal void Hold() {
		Rigidbody body = rigidbody;
		if (_connected == null || body == null || breakForce < body.mass * Physics.gravity.magnitude) {
			return;
		}
		transform.position = _connected.transform.TransformPoint(_offset);
		transform.rotation = _connected.rotation * _rotation;
		body.velocity = _connected.velocity;
		body.angularVelocity = _connected.angularVelocity;
	}
}

// What OnCollisionEnter receives: the other object, its collider and body, and the contact.
public class Collision {
	internal Collision(GameObject other, Collider collider, Vector3 relativeVelocity, ContactPoint contact) {
		gameObject = other;
		this.collider = collider;
		rigidbody = collider is null ? other.GetComponent<Rigidbody>() : collider.attachedRigidbody;
		this.relativeVelocity = relativeVelocity;
		contacts = new[] { contact };
	}

	public GameObject gameObject { get; }
	public Collider collider { get; }
	public Rigidbody rigidbody { get; }
	public Vector3 relativeVelocity { get; }
	public ContactPoint[] contacts { get; }
}

public struct ContactPoint {
	internal ContactPoint(Vector3 point, Collider thisCollider, Collider otherCollider) {
		this.point = point;
		this.thisCollider = thisCollider;
		this.otherCollider = otherCollider;
	}

	public Vector3 point { get; }
	public Collider thisCollider { get; }
	public Collider otherCollider { get; }
}

public static class Physics {
	public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

	// The colliders of active objects whose position lies within the radius and whose layer is in the mask.
	public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask) {
		var found = new List<Collider>();
		foreach (GameObject go in Engine._objects) {
			if (!go._active || !go.InScene || (layerMask & (1 << go.layer)) == 0) {
				continue;
			}
			foreach (Component c in go._components) {
				if (c is Collider collider && (go._transform.position - position).magnitude <= radius) {
					found.Add(collider);
				}
			}
		}
		return found.ToArray();
	}
}

public struct LayerMask {
	int _mask;

	public int value {
		get { return _mask; }
		set { _mask = value; }
	}

	public static implicit operator int(LayerMask mask) {
		return mask._mask;
	}

	public static implicit operator LayerMask(int intVal) {
		LayerMask mask;
		mask._mask = intVal;
		return mask;
	}

	// The index of the layer in Engine.LayerNames, -1 if none has that name.
	public static int NameToLayer(string layerName) {
		return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(Engine.LayerNames, layerName);
	}
}
