/*
 * Shows the highlighted level's name, gold and silver target times, and the player's best time and
 * stars in a side panel. Start builds its four animations and sets fonts; LevelSelection then
 * calls SetData each time a level is chosen, which refills the texts and replays a scale-and-fade
 * entrance, and calls StartTransitionOut on exit, which grows and fades the panel away.
 */
using UnityEngine;

public class LevelSummary : MonoBehaviour
{
	public SpriteText levelName;
	public SpriteText goldTimeText;
	public SpriteText silverTimeText;
	public SpriteText yourBestTimeText;
	public SpriteText userTimeText;
	public StarRating userRating;
	
	private EZTransition _transScaleIn;
	private EZTransition _transScaleOut;
	private EZTransition _transFadeIn;
	private EZTransition _transFadeOut;
	
	public void Start()
	{
		CreateTransitions();
		UpdateLanguage();
	}
	
	public void UpdateLanguage()
	{
		yourBestTimeText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		yourBestTimeText.Text = LangUtil.phrases[(int)Phrases.YOUR_BEST_TIME];
		levelName.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
		userTimeText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
	}
	
	public void SetData(LevelData ld)
	{
		// Resets the panel to its resting place before each entrance, since the entrance only
		// scales and fades and does not move it.
		gameObject.transform.localPosition = new Vector3(540,160,0);
		
		levelName.Text = ld.levelName;
		
		// Shown one-based: levelIndex 4 displays as "5. " followed by the name.
		levelName.Text = (ld.levelIndex+1) + ". " + ld.levelName;
		
		goldTimeText.Text = CommonFunctions.GenerateTimeString(ld.goldTime);
		silverTimeText.Text = CommonFunctions.GenerateTimeString(ld.silverTime);
		
		// Incomplete levels show the no-record phrase with zero stars and no perfection mark, so
		// values from a previously shown level do not linger.
		if (ld.userDataLevel.isComplete)
		{
			userTimeText.characterSize = 140;
			userTimeText.Text = CommonFunctions.GenerateTimeString(ld.userDataLevel.time);
			
			userRating.level = ld.userDataLevel.starCount;
			userRating.perfection = ld.userDataLevel.perfection;
		}
		else
		{
			userTimeText.Text = LangUtil.phrases[(int)Phrases.NO_RECORD_SET];
			userRating.level = 0;
			userRating.perfection = false;
		}
		
		// Relies on Start having already built these transitions.
		_transScaleIn.Start();
		_transFadeIn.Start();
	}
	
	public void StartTransitionOut()
	{
		_transFadeOut.Start();
	}
	
	private void CreateTransitions()
	{
		_transScaleIn = new EZTransition("TransScaleIn");
		AnimParams ap = _transScaleIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.duration = 0.5f;
		ap.vec = new Vector3(0.8f,0.8f,0.8f);
		ap.vec2 = Vector3.one;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		_transScaleIn.MainSubject = gameObject;
		
		_transFadeIn = new EZTransition("TransFadeIn");
		ap = _transFadeIn.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.duration = 0.5f;
		ap.color = new Color(0,0,0,0);
		ap.color2 = Color.white;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		_transFadeIn.MainSubject = gameObject;
		
		ap = _transFadeIn.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		ap.mode = EZAnimation.ANIM_MODE.FromTo;
		ap.duration = 0.5f;
		ap.color = new Color(0,0,0,0);
		ap.color2 = Color.white;
		ap.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		
		// Every text and sprite under the panel joins the fade-in, so all of them fade from
		// transparent together.
		Component[] components = gameObject.GetComponentsInChildren(typeof(SpriteText));
		foreach(Component comp in components)
			_transFadeIn.AddSubSubject(comp.gameObject);
		
		components = gameObject.GetComponentsInChildren(typeof(SpriteRoot));
		foreach(Component comp in components)
			_transFadeIn.AddSubSubject(comp.gameObject);
		
		// The exit grows the panel to 1.2 while fading sprites and text to transparent over half a
		// second.
		_transFadeOut = new EZTransition("TransFadeOut");
		ap = _transFadeOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
		ap.duration = 0.5f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.vec = new Vector3(1.2f,1.2f,1.2f);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		
		ap = _transFadeOut.AddElement(EZAnimation.ANIM_TYPE.FadeSprite);
		ap.duration = 0.5f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = new Color(0,0,0,0);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		
		ap = _transFadeOut.AddElement(EZAnimation.ANIM_TYPE.FadeText);
		ap.duration = 0.5f;
		ap.mode = EZAnimation.ANIM_MODE.To;
		ap.color = new Color(0,0,0,0);
		ap.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		
		_transFadeOut.MainSubject = gameObject;
		CommonFunctions.AssignSubObjectsToTransition(ref _transFadeOut, gameObject);
	}
}
