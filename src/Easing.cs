/*
 * Static easing curves map an elapsed time t within a duration d to a value that runs from start b
 * to b plus change c. Vector3 and float overloads use the same formulas. Each function first
 * scales t by d, or by d/2 for the InOut forms, which use the accelerating half while the scaled t
 * is below 1 and the decelerating half above it. The Back forms take an overshoot amount s. d must
 * be nonzero.
 */
using UnityEngine;

public class Easing
{
	public static Vector3 QuadraticIn (Vector3 b, Vector3 c, float d, float t)
	{
		t /= d;
		return c * t * t + b;
	}

	public static Vector3 QuadraticOut (Vector3 b, Vector3 c, float d, float t)
	{
		// With t = d/2, t becomes 0.5 and the result is b + 0.75c, ahead of the linear midpoint.
		t /= d;
		return -c * t * (t - 2) + b;
	}

	public static Vector3 QuadraticInOut (Vector3 b, Vector3 c, float d, float t)
	{
		// t now runs from 0 to 2. Below 1 it is the first half: t = d/4 gives 0.5 and b + 0.125c.
		t /= d * .5f;
		if (t < 1) return c * .5f * t * t + b;
		t--;
		return -c * .5f * (t * (t - 2) - 1) + b;
	}

	public static Vector3 CubicIn (Vector3 b, Vector3 c, float d, float t)
	{
		t /= d;
		return c * t * t * t + b;
	}

	public static Vector3 CubicOut (Vector3 b, Vector3 c, float d, float t)
	{
		t /= d;
		// Shifting t into -1..0 makes the curve end flat at b + c. t = d/2 gives b + 0.875c.
		t--;
		return c * (t * t * t + 1) + b;
	}

	public static Vector3 CubicInOut (Vector3 b, Vector3 c, float d, float t)
	{
		t /= d / 2;
		if (t < 1) return c / 2 * t * t * t + b;
		t -= 2;
		return c / 2 * (t * t * t + 2) + b;
	}

	public static Vector3 ExponentialIn (Vector3 b, Vector3 c, float d, float t)
	{
		// Not exactly b at t = 0, because the factor there is 2^-10, about 1/1024 of c.
		return c * Mathf.Pow (2, 10 * (t / d - 1)) + b;
	}
	
	public static Vector3 ExponentialOut (Vector3 b, Vector3 c, float d, float t)
	{
		// At t = d the factor is 1 - 2^-10, so the result stops just short of b + c.
		return c * (-Mathf.Pow (2, -10 * t / d) + 1) + b;
	}

	public static Vector3 ExponentialInOut (Vector3 b, Vector3 c, float d, float t)
	{
		t /= d/2;
		if (t < 1) return c/2 * Mathf.Pow (2, 10 * (t - 1) ) + b;
		t--;
		return c/2 * (-Mathf.Pow (2, -10 * t) + 2) + b;
	}



	public static Vector3 BackIn (Vector3 b, Vector3 c, float d, float t, float s)
	{
		t /= d;
		// With s = 1 and t = d/4 the factor is 0.0625 * -0.5, so the value dips below b before it
		// rises to b + c at t = d.
		return c * t * t * ((s + 1) * t - s) + b;
	}

	public static Vector3 BackOut (Vector3 b, Vector3 c, float d, float t, float s)
	{
		t = t / d - 1;
		// t runs from -1 to 0, so the curve passes b + c and then settles on it at t = d.
		return c * (t * t * ((s + 1) * t + s) + 1) + b;
	}

	// ---------------------------------------------------------------
	// float
	// ---------------------------------------------------------------

	public static float QuadraticIn (float b, float c, float d, float t)
	{
		// The float overloads repeat the Vector3 formulas term for term. The Vector3 forms scale c
		// as a whole, so every component follows the same curve.
		t /= d;
		return c * t * t + b;
	}

	public static float QuadraticOut (float b, float c, float d, float t)
	{
		t /= d;
		return -c * t * (t - 2) + b;
	}

	public static float QuadraticInOut (float b, float c, float d, float t)
	{
		t /= d * .5f;
		if (t < 1) return c * .5f * t * t + b;
		t--;
		return -c * .5f * (t * (t - 2) - 1) + b;
	}

	public static float CubicIn (float b, float c, float d, float t)
	{
		t /= d;
		return c * t * t * t + b;
	}

	public static float CubicOut (float b, float c, float d, float t)
	{
		t /= d;
		t--;
		return c * (t * t * t + 1) + b;
	}

	public static float CubicInOut (float b, float c, float d, float t)
	{
		t /= d / 2;
		if (t < 1) return c / 2 * t * t * t + b;
		t -= 2;
		return c / 2 * (t * t * t + 2) + b;
	}

	public static float ExponentialIn (float b, float c, float d, float t)
	{
		return c * Mathf.Pow (2, 10 * (t / d - 1)) + b;
	}
	
	public static float ExponentialOut (float b, float c, float d, float t)
	{
		return c * (-Mathf.Pow (2, -10 * t / d) + 1) + b;
	}

	public static float ExponentialInOut (float b, float c, float d, float t)
	{
		t /= d/2;
		if (t < 1) return c/2 * Mathf.Pow (2, 10 * (t - 1) ) + b;
		t--;
		return c/2 * (-Mathf.Pow (2, -10 * t) + 2) + b;
	}
	
	public static float BackIn (float b, float c, float d, float t, float s)
	{
		t /= d;
		return c * t * t * ((s + 1) * t - s) + b;
	}
	
	public static float BackOut (float b, float c, float d, float t, float s)
	{
		t = t / d - 1;
		return c * (t * t * ((s + 1) * t + s) + 1) + b;
	}

}
