/*
 * Sprite that reapplies its inspector-set UV rectangle at start and each time it is enabled.
 */
using UnityEngine;

public class UVSprite : SimpleSprite {
    public Rect uvCoords;

    // Use this for initialization
    new void Start () {
	    base.Start();
        SetUVs(uvCoords);
	}

    void OnEnable() {
        SetUVs(uvCoords);
    }
}
