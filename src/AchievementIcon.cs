/*
 * Fills one achievement row from an IAchievement, showing the localized title with an optional
 * progress percentage, the description and the point value, then tints the background and picks
 * the icon cell. SetData sets the earned flag directly and applies colors and icon itself, while
 * the isEarned setter only re-tints, and only when the value actually changes.
 */
using UnityEngine;

public class AchievementIcon : MonoBehaviour {
    public SpriteText titleText;
    public SpriteText descText;
    public SpriteText pointsText;
    public UVSprite bgSprite;
    public UVSprite icon;
    public UIListItemContainer listItemContainer;
    
    public static Color activeTextColor = new Color(0.75f, 0.75f, 0.75f, 1.0f);
    public static Color inactiveTextColor = new Color(0.35f, 0.35f, 0.35f, 1.0f);

    private bool _isEarned;
    private int _localId;
    
    private Rect _uvCoords;

    void Start () {
    }
    
    public bool isEarned {
        get { return _isEarned; }
        set { 
            if (value != _isEarned) {
                _isEarned = value;
                UpdateTextColors();
            }
        }
    }
    
    public void SetData(IAchievement a) {
    	
    	if (LangUtil.currentLang == "ru") {
    		titleText.characterSize = 80;
    	} else {
    		titleText.characterSize = 96;
    	}
    	titleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        titleText.Text             = a.title;
        if (a.totalCount > 1) {
            // The percentage is floored, so 0.999 shows as 99% rather than rounding up to 100%.
            titleText.Text += " (" + Mathf.Floor(a.percentage * 100) + "%)";
        }
    
        descText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        descText.Text     		   = a.description;
        pointsText.Text   		   = a.value + string.Empty;
        _isEarned			       = a.isAchieved;
        // int.Parse throws if the id string is not an integer, and the color and icon updates
        // below then never run.
        _localId 				   = int.Parse(a.localId);
        UpdateTextColors();
        UpdateIcon();
    }
    
    private void UpdateTextColors() {
    	Color modColor;
    	if (_isEarned) {
    		modColor = activeTextColor;
    	} else {
    		modColor = inactiveTextColor;
    	}
    	bgSprite.SetColor(modColor);
    }
    
    private void UpdateIcon() {
    	// only change if active - default is already locked icon
    	if (_isEarned) {
    		// Icon cells are 0.125 wide and 0.25 tall, eight per row; id 11 gives u = 3 and row =
    		// 1, so the rect is (0.375, 0.25, 0.125, 0.25).
    		int u = (_localId % 8);
    		float row = Mathf.Floor(_localId / 8.0f);
    		
    		float v = row * 0.25f;
    		float uOffset = u * 0.125f;
    		icon.uvCoords = new Rect(uOffset, v, 0.125f, 0.25f);
    	}
    }
    
    void Update () {
	}
}
