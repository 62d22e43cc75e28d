/*
 * Plays the blank movie again and, on the first resume after it, waits half a second and loads
 * IntroSocialMedia; _playingMovie limits this to one load.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

// This is the start script for the intro.
public class IntroIOS2 : MonoBehaviour
{
	
	private bool _playingMovie = false;
	
	void Start ()
	{
		_playingMovie = true;
		iPhoneUtils.PlayMovie("BlankMovie.mp4", Color.black, iPhoneMovieControlMode.Hidden, iPhoneMovieScalingMode.None);
	}
	
	public void OnApplicationPause(bool isPaused)
	{
		if (!isPaused && _playingMovie)
		{
			_playingMovie = false;		
			StartCoroutine("DoLoadNextScene");
		}
	}
	
	IEnumerator DoLoadNextScene()
	{
		yield return new WaitForSeconds(.5f);
		Application.LoadLevel("IntroSocialMedia");
	}
	
}
