// Replacement of the EZ GUI / SpriteManager asset (not shipped here): animation kinds and the parameters of one animation element.
using UnityEngine;

/// <summary>
/// Holds the kinds, modes and easings an animation element can have.
/// </summary>
public static class EZAnimation {
	public enum ANIM_TYPE {
		Translate,   // localPosition
		Scale,       // localScale
		Rotate,      // localRotation, as Euler angles
		PunchScale,  // localScale out by vec and back
		FadeSprite,  // colour of the subject's sprite (or control)
		FadeText,    // colour of the subject's SpriteText
		FadeMaterial // colour of the subject's MeshRenderer material
	}

	public enum ANIM_MODE {
		To,     // from the subject's current value to vec (or color)
		FromTo  // from vec to vec2 (or color to color2)
	}

	public enum EASING_TYPE {
		Linear,
		ExponentialIn,
		ExponentialOut
	}
}

/// <summary>
/// One animation element of a transition: what it animates is set by EZTransition.AddElement.
/// </summary>
public class AnimParams {
	public float delay;
	public float duration;
	public EZAnimation.ANIM_MODE mode;
	public EZAnimation.EASING_TYPE easing;
	public Vector3 vec;
	public Vector3 vec2;
	public Color color;
	public Color color2;

	// The kind of element; kept out of Copy so a preset copied into an element keeps the element's kind.
	internal EZAnimation.ANIM_TYPE type;

	public AnimParams(EZTransition owner) {
	}

	/// <summary>
	/// Copies the timing and values of src (not its kind).
	/// </summary>
	public void Copy(AnimParams src) {
		delay = src.delay;
		duration = src.duration;
		mode = src.mode;
		easing = src.easing;
		vec = src.vec;
		vec2 = src.vec2;
		color = src.color;
		color2 = src.color2;
	}
}
