/*
 * Supplies preset EZAnimation parameter sets; each is built on the first read of its property and
 * cached in a private static field. Every later read returns that same AnimParams object, so a
 * caller that changes a field on a preset changes it for all later users. Besides the punch
 * preset, the presets come in pairs: fades to clear and fades from clear to white for text and
 * sprites, and a scale down to three quarters with its matching scale back to full size.
 */
using UnityEngine;

public class EZAnimationTools {
    /// <summary>
    /// Shared by both quarter-scale presets: it is the value scaleOutQuarter ends on and the value
    /// scaleInQuarter starts from.
    /// </summary>
    private static Vector3 THREE_QUARTER_SCALE = new Vector3(0.75f, 0.75f, 0.75f);
    // static saved animation parameter sets
    private static AnimParams _punchScaleButtonSelect = null;
    public static AnimParams punchScaleButtonSelect
    {
        get {
            if(_punchScaleButtonSelect == null)
			{
    			// No mode or easing is set here, so this preset keeps whatever defaults AnimParams
    			// has; only its 1 second duration and half-unit vector are given.
    			_punchScaleButtonSelect = new AnimParams(null);
    			_punchScaleButtonSelect.duration = 1f;
				_punchScaleButtonSelect.vec = new Vector3(0.5f, 0.5f, 0.5f);
    		}
            return _punchScaleButtonSelect;
        }
    }

    private static AnimParams _fadeTextToClear = null;
    public static AnimParams fadeTextToClear {
        get {
            if(_fadeTextToClear == null) {
                _fadeTextToClear = new AnimParams(null);
                _fadeTextToClear.duration = 0.5f;
                // To presets give one value, in color or vec, while the FromTo presets below give
                // two: color then color2, or vec then vec2, such as clear then white.
                _fadeTextToClear.mode = EZAnimation.ANIM_MODE.To;
                _fadeTextToClear.easing = EZAnimation.EASING_TYPE.ExponentialOut;
                _fadeTextToClear.color = Color.clear;
            }
            return _fadeTextToClear;
        }
    }

    private static AnimParams _fadeTextToWhite = null;
    public static AnimParams fadeTextToWhite {
        get {
            if(_fadeTextToWhite == null) {
                _fadeTextToWhite = new AnimParams(null);
                _fadeTextToWhite.duration = 0.5f;
                _fadeTextToWhite.mode = EZAnimation.ANIM_MODE.FromTo;
                _fadeTextToWhite.easing = EZAnimation.EASING_TYPE.ExponentialOut;
                _fadeTextToWhite.color = Color.clear;
                _fadeTextToWhite.color2 = Color.white;
            }
            return _fadeTextToWhite;
        }
    }

    private static AnimParams _fadeSpriteToClear = null;
    public static AnimParams fadeSpriteToClear {
        get {
            if(_fadeSpriteToClear == null) {
                _fadeSpriteToClear = new AnimParams(null);
                _fadeSpriteToClear.duration = 0.5f;
                _fadeSpriteToClear.mode = EZAnimation.ANIM_MODE.To;
                _fadeSpriteToClear.easing = EZAnimation.EASING_TYPE.ExponentialOut;
                _fadeSpriteToClear.color = Color.clear;
            }
            return _fadeSpriteToClear;
        }
    }

    private static AnimParams _fadeSpriteToWhite = null;
    public static AnimParams fadeSpriteToWhite {
        get {
            if(_fadeSpriteToWhite == null) {
                _fadeSpriteToWhite = new AnimParams(null);
                // Takes 1 second, twice the 0.5 seconds of the text fade to white, although both
                // run from clear to white.
                _fadeSpriteToWhite.duration = 1f;
                _fadeSpriteToWhite.mode = EZAnimation.ANIM_MODE.FromTo;
                _fadeSpriteToWhite.easing = EZAnimation.EASING_TYPE.ExponentialOut;
                _fadeSpriteToWhite.color = Color.clear;
                _fadeSpriteToWhite.color2 = Color.white;
            }
            return _fadeSpriteToWhite;
        }
    }

    private static AnimParams _scaleOutQuarter = null;
    public static AnimParams scaleOutQuarter {
        get {
            if(_scaleOutQuarter == null) {
                _scaleOutQuarter = new AnimParams(null);
                _scaleOutQuarter.duration = 0.5f;
                _scaleOutQuarter.mode = EZAnimation.ANIM_MODE.To;
                _scaleOutQuarter.easing = EZAnimation.EASING_TYPE.ExponentialOut;
                _scaleOutQuarter.vec = THREE_QUARTER_SCALE;
            }
            return _scaleOutQuarter;
        }
    }

    private static AnimParams _scaleInQuarter = null;
    public static AnimParams scaleInQuarter {
        get {
            if(_scaleInQuarter == null) {
                _scaleInQuarter = new AnimParams(null);
                _scaleInQuarter.duration = 0.5f;
                _scaleInQuarter.mode = EZAnimation.ANIM_MODE.FromTo;
                _scaleInQuarter.easing = EZAnimation.EASING_TYPE.ExponentialOut;
                _scaleInQuarter.vec = THREE_QUARTER_SCALE;
                // Starts at the 0.75 scale that scaleOutQuarter ends on and returns to
                // Vector3.one, so running the two in turn restores full size.
                _scaleInQuarter.vec2 = Vector3.one;
            }
            return _scaleInQuarter;
        }
    }
}
