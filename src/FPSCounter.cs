/*
 * Shows a frames-per-second reading in a sprite text, refreshed at most once per second of real
 * time. Whenever the GUI camera size changes, it moves itself to (CamWidth/2 - 20, CamHeight/2 -
 * 20).
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
	public GUICamera guiCamera;

	private float _updates = 0f;
	private float _lastTime = 0f;
	private float _triggerTime;
	private float _timeBetweenUpdates = 1f;
	
	private SpriteText _spriteText;
	public bool isEnabled = true;

	
	
	private void Start()
	{
		_spriteText = (SpriteText)gameObject.GetComponent( "SpriteText" );
		
		Destroy( _spriteText.gameObject );
		Destroy( gameObject );
	}
	
	
	private void Update()
	{
		if( guiCamera.camSizeChanged == true )
			UpdatePosition();
			
		// Will be used to trigger the event
		if( Time.realtimeSinceStartup > _triggerTime )
		{
			_triggerTime = Time.realtimeSinceStartup + _timeBetweenUpdates;
			// The reading is the rate of the last frame only, because _lastTime is refreshed every
			// frame: a 0.02 s gap shows "FPS: 50".
			_spriteText.Text = "FPS: " + Mathf.Floor( 1 / ( Time.realtimeSinceStartup - _lastTime ) ); // Display the FPS in the Text
		}
		_lastTime = Time.realtimeSinceStartup; // Save the current time
	}

	
	public void UpdatePosition()
	{
		transform.localPosition = new Vector3( guiCamera.CamWidth / 2 - 20, guiCamera.CamHeight / 2 - 20, 0 );
	}
}
