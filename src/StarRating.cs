/*
 * Draws a row of star sprites for a rating from 0 to 3, giving each star the off, on or perfect
 * atlas cell and toggling an optional vine overlay for perfection. The level and perfection
 * setters store the value, clamping the level, and redraw. Start pushes the serialized values
 * through those setters so the first frame matches them.
 */
using UnityEngine;

public class StarRating : MonoBehaviour {
    public static Vector2 LowerLeftOn = new Vector2(0, 0);
    public static Vector2 LowerLeftOff = new Vector2(128, 0);
	
	private static Rect StarOff = new Rect(0, 0.0f, 0.333f, 0.5f);
    private static Rect StarOn = new Rect(0.333f, 0.0f, 0.333f, 0.5f);
	private static Rect StarPerf = new Rect(0.666f, 0.0f, 0.333f, 0.5f);
    
    public int initialLevel = 0;
    public bool useVines = false;
    
    public SimpleSprite[] stars;
    public UVSprite vines;
    
    [SerializeField]
    private int _level;
    [SerializeField]
    private bool _perfection;

    public int level {
        get { return _level; }
        set {
            _level = value;
            // Out-of-range values are clamped: 5 becomes 3 and -1 becomes 0.
            if (_level > 3) {
                _level = 3;
            }
            else if (_level < 0) {
                _level = 0;
            }
            UpdateStarGraphics();
        }
    }
    
    private void Start() {
        level = _level;
        perfection = _perfection;
    }
    
    public bool perfection {
        get { return _perfection; }
        set {
            _perfection = value;
            if (vines != null) vines.gameObject.SetActiveRecursively(useVines && _perfection);
            UpdateStarGraphics();
        }
    }
	
	public void UpdateStarGraphics()
	{
		// Perfection changes the stars only at level 3; otherwise the first _level stars show on
		// and the rest off, so level 2 with three stars gives on, on, off.
		if (_level == 3 && perfection)
		{
			for( int i = 0; i < stars.Length; ++i )
			{
				stars[i].SetUVs( StarPerf );
			}
		}
		else
		{
			for( int i = 0; i < stars.Length; ++i )
			{
				stars[i].SetUVs( StarOff );
			}
			for( int i = 0; i < _level; ++i )
			{
				stars[i].SetUVs( StarOn );
			}
		}
		
        if (vines != null) vines.Hide(!(useVines && perfection));
	}
}
