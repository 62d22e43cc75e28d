/*
 * A GUIItem that draws fixed text in a rectangle with its own color, font and alignment.
 */
using UnityEngine;

public class Label : GUIItem
{
	public Rect rect;
	public string label;
	public Color color;
	public Font font;
	public TextAnchor align;

	
	
	public Label( string name, Rect r, string label, Color c, Font font, TextAnchor align )
		: base( name )
	{
		rect = r;
		this.label = label;
		color = c;
		this.font = font;
		this.align = align;
	}
	
	
	private void Update()
	{
	}
	
	
	public override void Draw()
	{
		GUIStyle style = GUI.skin.label;
		
		// Every GUI.Label call shares the GUI.skin.label style, so the three changed settings are
		// saved here and restored after drawing. Other labels keep the skin's values.
		Color origColor = style.normal.textColor;
		Font origFont = style.font;
		TextAnchor origAlign = style.alignment;
		
		style.normal.textColor = color;
		style.font = font;
		style.alignment = align;

		GUI.Label( rect, label );

		style.normal.textColor = origColor;
		style.font = origFont;
		style.alignment = origAlign;
	}
}
