using UnityEngine;

/// <summary>
/// Keeps the screen size taken at Start, and raises Changed when the screen size differs from it.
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
        if (Screen.width != _oldWidth || Screen.height != _oldHeight) {
            _oldWidth = Screen.width;
            _oldHeight = Screen.height;
            if (Changed != null) Changed(this);
        }
    }
}
