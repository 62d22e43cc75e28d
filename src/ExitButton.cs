/*
 * Draws a 64-pixel textured button in the bottom-right screen corner that loads scene 0 when
 * clicked.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{
	public Texture texture;
	private Rect _rect;

	
	
	public ExitButton()
	{
		_rect = new Rect( 0, 0, 64, 64 );
	}
	
	
	private void OnGUI()
	{
		// The button is placed again on every GUI pass so it follows changes in screen size.
		_rect.y = Screen.height - 64;
		_rect.x = Screen.width - 64;
		
		if( GUI.Button( _rect, texture ) )
			Application.LoadLevel( 0 );
	}
	
}
