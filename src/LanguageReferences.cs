/*
 * Scene component holding fonts and materials for each language and choosing the pair for
 * LangUtil's current language. Start initializes the language and applies fonts, and
 * LangUtil.LoadPhrases calls UpdateFonts again on later changes. The choice is published through
 * the static currMaterial and currFont, which CommonFunctions.LocalizeText reads, and as
 * UIManager's default font.
 */
using UnityEngine;

public class LanguageReferences : MonoBehaviour {
	public Texture2D defaultTexture;
	public Texture2D jaTexture;
	public Texture2D koTexture;
	public Texture2D zhTexture;
	public Texture2D ruTexture;
	
	public Material defaultMaterial;
	public Material jaMaterial;
	public Material koMaterial;
	public Material zhMaterial;
	public Material ruMaterial;
	
	public TextAsset defaultFont;
	public TextAsset jaFont;
	public TextAsset koFont;
	public TextAsset zhFont;
	public TextAsset ruFont;
	
	/// <summary>
	/// Static and shared, so the most recent UpdateFonts call on any instance decides the values.
	/// </summary>
	public static Material currMaterial;
	public static TextAsset currFont;
	
	public void Start() {
		LangUtil.Initialize();
		UpdateFonts();
	}
	
	/// <summary>
	/// ja, ko, zh and ru have their own font and material; every other code uses the defaults.
	/// </summary>
	public void UpdateFonts() {
		if(LangUtil.currentLang == "ja") {
			currMaterial = jaMaterial;
			currFont = jaFont;
		} else if(LangUtil.currentLang == "ko") {
			currMaterial = koMaterial;
			currFont = koFont;
		} else if(LangUtil.currentLang == "zh") {
			currMaterial = zhMaterial;
			currFont = zhFont;
		} else if(LangUtil.currentLang == "ru") {
			currMaterial = ruMaterial;
			currFont = ruFont;
		} else {
			currMaterial = defaultMaterial;
			currFont = defaultFont;
		}
		UIManager.instance.defaultFont = currFont;
		UIManager.instance.defaultFontMaterial = currMaterial;
	}
}
