/*
 * Runs the first iOS intro step. Start raises and saves the play count, loads level data and sets
 * the language if none is stored. On first launch it applies default options and detected display
 * quality. It lowers texture resolution on older devices and then plays a blank movie. After the
 * movie, a resume triggers a half-second coroutine that loads IntroIOS2.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

// This is the start script for the intro.
public class IntroIOS1 : MonoBehaviour
{
	
	private bool _playingMovie = false;
	
	void Start ()
	{
		// Read, increment, write back: a stored 0 becomes 1, which the first-launch check below
		// relies on.
		GlobalSettings.Instance.playCount = UserData.Instance.GetIntOption(UserData.PlayCount);
		GlobalSettings.Instance.playCount++;
		
		LevelManifestManager.Instance.LoadLevelData();
		
		UserData.Instance.SetIntOption(UserData.PlayCount, GlobalSettings.Instance.playCount);
		GlobalSettings.Instance.starCount = UserData.Instance.GetIntOption(UserData.StarCount);
		
		// Only an empty stored LANGUAGE is replaced, so an earlier choice survives.
		if (UserData.Instance.GetStringOption("LANGUAGE") == string.Empty)
		{
			UserData.Instance.SetStringOption("LANGUAGE", LangUtil.GetLanguageFromSystemLanguage(Application.systemLanguage));
		}
		
		LangUtil.Initialize();
		
		Debug.Log("Checking play count");
		
		// Defaults and graphics detection run on first launch only; later launches use the saved
		// DISPLAY_QUALITY.
		if (GlobalSettings.Instance.playCount == 1)
		{
			AudioManager.Instance.sfxEnabled = true;
			AudioManager.Instance.musicEnabled = true;
			UserData.Instance.SetBoolOption("OPTION_GHOSTBLOCK", false);
			UserData.Instance.SetBoolOption("OPTION_INVERTED", false);
			UserData.Instance.SetBoolOption("OPTION_DAMPENING", true);
			UserData.Instance.SetBoolOption("OPTION_NOVICEHANDLING", true);
			UserData.Instance.SetBoolOption("HUD_ON_TOP", true);
			
			DetectGraphics();
		}
		
		// Any value other than 2, including the 1 from DetectGraphics, selects the Simple level.
		if (UserData.Instance.GetIntOption("DISPLAY_QUALITY") == 2) // Very High Quality (HD)
		{
			QualitySettings.currentLevel = QualityLevel.Beautiful;
		}
		else // Medium Quality (SD)
		{
			QualitySettings.currentLevel = QualityLevel.Simple;
		}
		
		// This uses the same older generations that DetectGraphics marks as SD, and the limit
		// applies on every launch.
		if (iPhoneSettings.generation == iPhoneGeneration.iPhone
		|| iPhoneSettings.generation == iPhoneGeneration.iPhone3G
		|| iPhoneSettings.generation == iPhoneGeneration.iPhone3GS
		|| iPhoneSettings.generation == iPhoneGeneration.iPodTouch1Gen
		|| iPhoneSettings.generation == iPhoneGeneration.iPodTouch2Gen
		|| iPhoneSettings.generation == iPhoneGeneration.iPodTouch3Gen
		)
		{
			Debug.Log("Setting texture limit to 1");
			// A limit of 1 makes Unity skip the top mipmap, halving texture resolution.
			QualitySettings.masterTextureLimit = 1;
		}
		
		// The player resumes when the movie ends, which moves on to the next scene.
		_playingMovie = true;
		iPhoneUtils.PlayMovie("BlankMovie.mp4", Color.black, iPhoneMovieControlMode.Hidden, iPhoneMovieScalingMode.None);
	}
	
	public void OnApplicationPause(bool isPaused)
	{
		// Only a resume while the flag is set acts, and clearing the flag first stops a second
		// resume from loading the scene again.
		if (!isPaused && _playingMovie)
		{
			_playingMovie = false;		
			StartCoroutine("DoLoadNextScene");
		}
	}
	
	IEnumerator DoLoadNextScene()
	{
		yield return new WaitForSeconds(.5f);
		Application.LoadLevel("IntroIOS2");
	}
	
	static char[] _spaceDelim = new char[]{' '};
	
	/// <summary>
	/// Saves 1 or 2 as DISPLAY_QUALITY. Older Apple generations get 1. On other devices, a PowerVR
	/// name with three words whose number is below 540 gives 1, and so does an Adreno name with two
	/// words whose number is below 205. Any other case keeps 2.
	/// </summary>
	void DetectGraphics()
	{
		int displayQuality = 2; // HD
		
		bool isApple = false;
		string model = SystemInfo.deviceModel;
		if (model.Contains("iPhone") || model.Contains("iPad") || model.Contains("iPod"))
		{
			isApple = true;
		}
		
		if (isApple) // we can assume this is an IPhone or an IPad
		{
			switch (iPhoneSettings.generation)
			{
			case iPhoneGeneration.iPhone:
			case iPhoneGeneration.iPhone3G:
			case iPhoneGeneration.iPhone3GS:
			case iPhoneGeneration.iPodTouch1Gen:
			case iPhoneGeneration.iPodTouch2Gen:
			case iPhoneGeneration.iPodTouch3Gen:
				displayQuality = 1;
				break;
				
			case iPhoneGeneration.iPad1Gen:
			case iPhoneGeneration.iPhone4:
			case iPhoneGeneration.iPodTouch4Gen:
				displayQuality = 2;
				break;
				
			default:
				displayQuality = 2;
				break;
			}
			
		}
		else
		{
			string gpu = SystemInfo.graphicsDeviceName;
			
			if (gpu.Contains("PowerVR"))
			{
				string[] splitString = gpu.Split(_spaceDelim);
				
				if (splitString.Length == 3)
				{
					int version = 0;
					
					if (int.TryParse(splitString[2], out version))
					{
						displayQuality = (version < 540) ? 1 : 2;
					}
				}
				
			}
			else if (gpu.Contains("Adreno"))
			{
				string[] splitString = gpu.Split(_spaceDelim);
				
				if (splitString.Length == 2)
				{
					int version = 0;
					
					if (int.TryParse(splitString[1], out version))
					{
						displayQuality = (version < 205) ? 1 : 2;
					}
				}
				
			}
			

		}
		
		UserData.Instance.SetIntOption("DISPLAY_QUALITY", displayQuality);
	}
	
}
