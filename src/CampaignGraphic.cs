/*
 * Shows one campaign tile: an active campaign gets its name, a completion phrase and its index
 * stored as the button's data. An inactive one shows a coming-soon phrase with no percentage and
 * leaves the button data unchanged.
 */
using UnityEngine;

public class CampaignGraphic : MonoBehaviour {

    public UIButton button;
    public SpriteText titleText;
    public SpriteText percCompleteText;
    public bool isActive = false;
    public bool isBonus = false;
    
	// Use this for initialization
	void Start () {
	
	}
	
	public UIPanel GetPanelBase() {
	    // Returns the UIPanel on the button's parent, or null if that parent has none.
	    return (UIPanel)button.gameObject.transform.parent.GetComponent(typeof(UIPanel));
	}
	
	public void SetCampaignData(CampaignData cd) {
        titleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        percCompleteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        
        isActive = cd.isActive;
        isBonus = cd.isBonus;
        
        if (cd.isActive) {
            titleText.Text = cd.campaignName;
            percCompleteText.Text = CommonFunctions.GeneratePercentCompletePhrases(cd.percentComplete);
            button.Data = cd.campaignIndex;
        }
        else {
            titleText.Text = LangUtil.phrases[(int)Phrases.CAMPAIGN_COMINGSOON];
            percCompleteText.Text = string.Empty;
        }
	}
}
