/*
 * Applies the UV rectangle, size and Euler rotation from its fields to the SimpleSprite on the
 * same object. It does this at Start and whenever the editor draws gizmos, so the scene view
 * follows the field values.
 */
using UnityEngine;

public class Decal : MonoBehaviour {
	public float u0, v0;
	public float u1 = 1f, v1 = 1f;
	public float width = 1f, height = 1f;
	public float rx, ry, rz;
	public int id;
	
	void Start() {
		SimpleSprite ss = GetComponent<SimpleSprite>();
		if (ss != null) {
			// The Rect is built from two corners. For example, u0 = 0.25 and u1 = 0.75 give x =
			// 0.25 and width = 0.5.
			ss.SetUVs(new Rect(u0, v0, u1 - u0, v1 - v0));
			ss.SetSize(width, height);
			ss.UpdateUVs();
		}
		// For these ids the rotation is relative to the parent. For all other ids it is a world
		// rotation.
		if (id == 19 || id == 20 || id == 21 || id == 22 || id == 23) {
			transform.localRotation = Quaternion.Euler(rx, ry, rz);
		} else {
			transform.rotation = Quaternion.Euler(rx, ry, rz);
		}
	}
	
	public void OnDrawGizmosSelected() {
		SimpleSprite ss = GetComponent<SimpleSprite>();
		if (ss != null) {
			ss.SetUVs(new Rect(u0, v0, u1 - u0, v1 - v0));
			ss.SetSize(width, height);
			ss.UpdateUVs();
			// The editor versions also force the sprite color to white.
			ss.SetColor(Color.white);
		}
		if (id == 19 || id == 20 || id == 21 || id == 22 || id == 23) {
			transform.localRotation = Quaternion.Euler(rx, ry, rz);
		} else {
			transform.rotation = Quaternion.Euler(rx, ry, rz);
		}
	}
	
	public void OnDrawGizmos() {
		SimpleSprite ss = GetComponent<SimpleSprite>();
		if (ss != null) {
			ss.SetUVs(new Rect(u0, v0, u1 - u0, v1 - v0));
			ss.SetSize(width, height);
			ss.UpdateUVs();
			ss.SetColor(Color.white);
		}
		if (id == 19 || id == 20 || id == 21 || id == 22 || id == 23) {
			transform.localRotation = Quaternion.Euler(rx, ry, rz);
		} else {
			transform.rotation = Quaternion.Euler(rx, ry, rz);
		}
	}
}
