using UnityEngine;

// A fuse knows what its linked TNT is and can make it explode

public class Fuse : MonoBehaviour {

	void OnCollisionEnter(Collision info) {
		Debug.Log("Collision Enter");

		bool exploded = false;
		// Only hits from objects named exactly "Crate" or "Platform" count.
		if (info.gameObject.name != "Crate" && info.gameObject.name != "Platform") { return; }

		// Check and see if the fuse's collision also hit the TNT, if it did, explode it
		foreach (Transform child in this.gameObject.transform) {
			BoxCollider boxCollider = child.gameObject.GetComponent<BoxCollider>();
			if (boxCollider) {
				Bounds childBounds = boxCollider.bounds;
				// A contact inside a child box collider means that child was hit directly.
				if (childBounds.Contains(info.contacts[0].point)) {
					// Both fuse and TNT involved in collision
					Debug.Log("Trying to explode");
					Explosive exp = child.gameObject.GetComponent<Explosive>();
					if (exp) {
						exp.RemoteExplosion();
						exploded = true;
					}
				}
			}
		}

		// If the TNT didn't explode, then the collision was just with the fuse,
		// In that case then find the closest TNT to the collision, and explode it
		if (!exploded) {
			Vector3 fuseCollisionPoint = info.contacts[0].point;
			float closestDist = -1f;
			Transform closestChild = null;
			foreach (Transform child in this.gameObject.transform) {
				Explosive exp = child.gameObject.GetComponent<Explosive>();
				if (exp) {
					// The first Explosive found seeds the search. After that a child wins only if
					// it is strictly closer, so on a tie the earlier child is kept.
					if (closestDist < 0f) {
						closestChild = child;
						closestDist = (fuseCollisionPoint - child.position).sqrMagnitude;
					} else {
						Vector3 dif = fuseCollisionPoint - child.position;
						float dist = dif.sqrMagnitude;
						if (dist < closestDist) {
							closestChild = child;
							closestDist = dist;
						}
					}
				}
			}

			// We made it past the loop, which means we found the closest TNT
			// We're safe in doing this because we already checked and made sure
			// the TNT didn't  explode already anyways
			if (closestChild) {
				Explosive exp = closestChild.gameObject.GetComponent<Explosive>();
				exp.RemoteExplosion();
			}
		}
	}
}
