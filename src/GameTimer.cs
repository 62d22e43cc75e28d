/*
 * A SpriteText that shows elapsed time as minutes:seconds:hundredths and advances it each
 * FixedUpdate while paused is false.
 */
using UnityEngine;

public class GameTimer : SpriteText
{
	#region variables
	public float currentTime;
	public string currentTimeString = "0:00:00";
		
	private int _min, _sec, _hundredths;
	#endregion
	
	public bool paused;
	
	#region monobehaviors
	void Start()
	{
		currentTimeString = "0:00:00";
		base.Start();
		currentTime = 0.0f;
		Text = "0:00:00";
		paused = false;
	}
	
	void Update()
	{
		
	}
	
	void FixedUpdate()
	{
		if(!paused)
		{
			// Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the count advances
			// at the physics rate.
			currentTime += Time.deltaTime;
			CalculateTime(currentTime);
			GenerateTimeText();
			Text = currentTimeString;
		}
	}
	#endregion
	
	#region methods
	/// <summary>
	/// Example: 75.37 s gives _min 1, _sec 15 and _hundredths 37, shown as 1:15:37. Seconds and
	/// hundredths are padded to two digits; minutes are not.
	/// </summary>
	private void CalculateTime(float currTime)
	{
		_min = (int)Mathf.Floor(currTime / 60);
		_sec = (int)Mathf.Floor(currTime % 60);
		_hundredths = (int)(currTime * 100) % 100;
	}
	
	private void GenerateTimeText()
	{
		currentTimeString = string.Empty;
		currentTimeString += _min.ToString();
		currentTimeString += ":";
		if(_sec < 10)   currentTimeString += "0";
		currentTimeString += _sec.ToString();
		currentTimeString += ":";
		if(_hundredths < 10)  currentTimeString += "0";
		currentTimeString += _hundredths.ToString();
	}
	#endregion
}
