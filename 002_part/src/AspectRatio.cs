using UnityEngine;

/// <summary>
/// Keeps the screen size taken at Start; the Changed event is never raised here.
/// </summary>
public class AspectRatio : MonoBehaviour {

    public delegate void ResolutionChanged(AspectRatio sender);
    public event ResolutionChanged Changed;

    private int _oldWidth;
    private int _oldHeight;
    // Use this for initialization
    void Start() {
        _oldWidth = Screen.width;
        _oldHeight = Screen.height;
    }

    void FixedUpdate () {

    }
}
