// Replacement of the EZ GUI / SpriteManager asset (not shipped here): sprites and sprite text. Nothing is drawn; they hold what is set on them.
using UnityEngine;

/// <summary>
/// The base of the sprites: colour, UVs, size and hidden state.
/// </summary>
public abstract class SpriteRoot : MonoBehaviour {
	public Color color = Color.white;
	public float width;
	public float height;

	private Rect _uvRect;
	private bool _hidden;

	/// <summary>
	/// The UV rectangle last set with SetUVs.
	/// </summary>
	public Rect uvRect {
		get { return _uvRect; }
	}

	// Subclasses call it from their own Start; there is no mesh to build here.
	public void Start() {
	}

	public void Hide(bool tf) {
		_hidden = tf;
	}

	public bool IsHidden() {
		return _hidden;
	}

	public void SetColor(Color c) {
		color = c;
	}

	public void SetUVs(Rect uv) {
		_uvRect = uv;
	}

	// Pushes the UVs to the mesh in EZ GUI; there is no mesh here, SetUVs already holds them.
	public void UpdateUVs() {
	}

	public void SetSize(float width, float height) {
		this.width = width;
		this.height = height;
	}
}

/// <summary>
/// A sprite showing one rectangle of a texture.
/// </summary>
public class SimpleSprite : SpriteRoot {
}

/// <summary>
/// A sprite frame of an atlas (named only by the game's ISpriteAggregator).
/// </summary>
public class CSpriteFrame {
}

/// <summary>
/// A text: the string, its colour, size, anchor, font and hidden state.
/// </summary>
public class SpriteText : MonoBehaviour {
	public enum Anchor_Pos {
		Upper_Left,
		Lower_Left
	}

	public float characterSize = 1f;
	public Color color = Color.white;
	public Anchor_Pos anchor = Anchor_Pos.Upper_Left;
	public TextAsset font;

	private Material _fontMaterial;
	private string _text = "";
	private bool _hidden;

	public string Text {
		get { return _text; }
		set { _text = value ?? ""; }
	}

	// Takes the UIManager's default font when none was set.
	public void Start() {
		UIManager ui = UIManager.instance;
		if (font == null && ui != null) {
			SetFont(ui.defaultFont, ui.defaultFontMaterial);
		}
	}

	public void SetFont(TextAsset fontDef, Material fontMaterial) {
		font = fontDef;
		_fontMaterial = fontMaterial;
	}

	public void SetColor(Color c) {
		color = c;
	}

	public void SetAnchor(Anchor_Pos a) {
		anchor = a;
	}

	public void Hide(bool tf) {
		_hidden = tf;
	}

	public bool IsHidden() {
		return _hidden;
	}
}
