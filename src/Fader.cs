/*
 * Darks a scene and later restores it. A positive alpha snapshots the colors of the listed
 * materials, the leaf material and the particle color ramps, then dims them and sets the lights to
 * destLightIntensity. Zero or below writes the snapshots back, restores origLightIntensity and
 * asks the root Environment object to reapply. FadeIn and FadeOut only call SetAlpha, and nothing
 * runs when useFader is false. A restore relies on snapshot arrays filled in the darkening branch.
 */
using System;
using UnityEngine;

public class Fader : MonoBehaviour
{
	public Material[] faderMaterials;
	public Color[] _origMainColors;
	public Color[] _origEmisColors;
	public Color[] _origEmissionColors;
	
	public ParticleAnimator[] fireAnimators;
	public float fireAnimationIntensity;
	private Color[][] _origFireColors;
	
	public ParticleAnimator firefliesAnimator;
	public float firefliesAnimationIntensity;
	private Color[] _origFirefliesColors;

	public float origLightIntensity;
	public float destLightIntensity;
	
	public Material leafMaterial;
	private Color _origLeafColor;
	
	public Light[] faderLights;
	
	[SerializeField] private Color _darkColor;
	[SerializeField] private Color _lightColor;
	
	public bool useFader = true;
	public static bool enableFader = true; 


	private void Awake()
	{
	}
	
	
	public void SetAlpha( float alpha )
	{
		if (useFader) 
		{
			// On restore, each material property is written only if HasProperty allows it, so the
			// black placeholders saved for missing properties are never applied.
			if( alpha <= 0 )
			{
				for( int i=0; i < faderMaterials.Length; ++i )
				{
					if( faderMaterials[i].HasProperty("_Color") )
						faderMaterials[i].color = _origMainColors[i];
					if( faderMaterials[i].HasProperty("_EmisColor") )
						faderMaterials[i].SetColor("_EmisColor",_origEmisColors[i]);
					if( faderMaterials[i].HasProperty("_Emission") )
						faderMaterials[i].SetColor("_Emission",_origEmissionColors[i]);
				}
				
				for( int i=0; i < faderLights.Length; i++ )
					faderLights[i].intensity = origLightIntensity;
					
				leafMaterial.color = _origLeafColor;
				
				for( int f=0; f < fireAnimators.Length; ++f )
					fireAnimators[f].colorAnimation = _origFireColors[f];
				firefliesAnimator.colorAnimation = _origFirefliesColors;
				
				// The leading slash limits Find to root objects. If no such object exists, the
				// reapply step is skipped.
				GameObject env = GameObject.Find( "/Environment" );
				
				if( env != null )
				{
					Environment envScript = env.GetComponent<Environment>();
					
					envScript.Reapply();
				}
				
			} else 
			{
				// Each darkening call takes a fresh snapshot of whatever values are current at
				// that moment.
				_origMainColors = new Color[faderMaterials.Length];
				_origEmisColors = new Color[faderMaterials.Length];
				_origEmissionColors = new Color[faderMaterials.Length];
				for( int i=0; i< faderMaterials.Length; ++i )
				{
					if( faderMaterials[i].HasProperty("_Color") )
						_origMainColors[i] = faderMaterials[i].color;
					else
						_origMainColors[i] = Color.black;
					
					if( faderMaterials[i].HasProperty("_EmisColor") )
						_origEmisColors[i] = faderMaterials[i].GetColor("_EmisColor");
					else
						_origEmisColors[i] = Color.black;
					
					if( faderMaterials[i].HasProperty("_Emission") )
						_origEmissionColors[i] = faderMaterials[i].GetColor("_Emission");
					else
						_origEmissionColors[i] = Color.black;
				
				
					// The main color becomes gray and both emission properties become _darkColor,
					// whatever the saved values were.
					faderMaterials[i].color = Color.gray;
					faderMaterials[i].SetColor("_EmisColor",_darkColor);
					faderMaterials[i].SetColor("_Emission",_darkColor);
				}
				
				for( int i=0; i < faderLights.Length; i++ )
					faderLights[i].intensity = destLightIntensity;
				
				_origLeafColor = leafMaterial.color;
				// Halves RGB and forces alpha to 1, so (0.8, 0.6, 0.4, 0.5) becomes (0.4, 0.3,
				// 0.2, 1).
				leafMaterial.color = new Color( leafMaterial.color.r/2.0f, leafMaterial.color.g/2.0f, leafMaterial.color.b/2.0f, 1.0f );
				// Each fire keeps its own saved ramp.
				_origFireColors = new Color[fireAnimators.Length][];
				for( int f=0; f < fireAnimators.Length; ++f )
				{
					ParticleAnimator anim = fireAnimators[f];
					Color[] cols = anim.colorAnimation;
					_origFireColors[f] = new Color[cols.Length];
					// The copy is taken before cols is scaled in place, so the saved ramp keeps
					// the unscaled colors. With an intensity of 0.5, (1, 0.8, 0, 1) becomes (0.5,
					// 0.4, 0, 0.5), and alpha is scaled too.
					Array.Copy( cols, _origFireColors[f], cols.Length );
					for( int i=0; i < cols.Length; ++i )
					{
						cols[i] *= fireAnimationIntensity;
					}
					anim.colorAnimation = cols;
				}
				
				Color[] fliesCols = firefliesAnimator.colorAnimation;
				_origFirefliesColors = new Color[fliesCols.Length];
				Array.Copy( fliesCols, _origFirefliesColors, fliesCols.Length );
				for( int i=0; i < fliesCols.Length; ++i )
				{
					fliesCols[i] *= firefliesAnimationIntensity;
				}
				firefliesAnimator.colorAnimation = fliesCols;
			}
		}
	}
	
	
	public void FadeIn()
	{
		FadeIn( 0.0f );
	}

	
	public void FadeIn( float delay )
	{
		SetAlpha( 0.5f );
	}	
	
	
	public void FadeOut()
	{
		SetAlpha(0);
	}
	
	
	public void FadeToBlack()
	{
	}

	
	public void OnFadeOutComplete( EZTransition trans )
	{
	}
	
	/// <summary>
	/// Writes back only the material colors from the snapshot, not the lights, leaf color or
	/// particle ramps.
	/// </summary>
	void OnDestroy()
	{
		for( int i=0; i < faderMaterials.Length; ++i )
		{
			if( faderMaterials[i].HasProperty("_Color") )
				faderMaterials[i].color = _origMainColors[i];
			if( faderMaterials[i].HasProperty("_EmisColor") )
				faderMaterials[i].SetColor("_EmisColor",_origEmisColors[i]);
			if( faderMaterials[i].HasProperty("_Emission") )
				faderMaterials[i].SetColor("_Emission",_origEmissionColors[i]);
		}
	}
}
