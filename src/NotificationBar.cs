/*
 * Keeps a single persistent bar that queues high-score, achievement and bonus notifications and
 * shows them one at a time by sliding a background up, holding it, and sliding it back down.
 * Social-media events and AddNotification calls append to a list. Present displays the head entry
 * only while the show transition is idle, and the transition's end handler removes that entry and
 * presents the next one. Loading a level empties the queue, stops any running show and resets the
 * bar to its hidden position.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class NotificationBar : MonoBehaviour {
	public UVSprite background;
	public SpriteText labelText;
	public SpriteText percText;
    public SpriteText bonusTitleText;
    public SpriteText bonusDescText;
	
	public float animTime = 0.25f;
	public float displayTime = 2.0f;
	
	private List<NotificationContent> _content = new List<NotificationContent>();
	private bool _isRunning;
	
	private EZTransition _transShow;

	private Color _yellowColor = new Color(1.0f, 0.55f, 0.1f);
	
	private static NotificationBar _inst = null;

    public static NotificationBar Instance {
        get { return _inst; }
    }

	private void Awake() {
		// Only the first bar stays in _inst; any later one destroys its own GameObject and stops
		// here.
		if (_inst != null && _inst != this) {
			Destroy(gameObject);
			return;
		}
		
		_inst = this;
		DontDestroyOnLoad(gameObject);
	}

    // Use this for initialization
    void Start () {
		CreateTransitions();
        
        GameObject guiCamera = GameObject.Find("GUI Camera");
		if (guiCamera) {
			float camHeight = guiCamera.GetComponent<GUICamera>().CamHeight;
			// Anchors the bar at the bottom edge of the GUI camera, in front at z -400.
			transform.position = new Vector3(0.0f, -camHeight/2, -400);
		}
		
		// These static subscriptions are made once per surviving bar, since duplicates are
		// destroyed in Awake.
		ISocialMedia.OnHighScoreNotificationEvt += OnHighScoreNotificationEvt;
        ISocialMedia.OnAchievementNotificationEvt += OnAchievementNotificationEvt;
    	
		UpdateLanguage();
	}

	public void UpdateLanguage() {
	    
        if (LanguageReferences.currFont != null && LanguageReferences.currMaterial != null) {
            labelText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
            bonusTitleText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
            bonusDescText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        }
	}
	
	private void OnHighScoreNotificationEvt() {
        AddNotification(NotificationType.HIGH_SCORE, LangUtil.phrases[(int)Phrases.SUCCESS_HIGH_SCORE], 1);
    }
	
	private void OnAchievementNotificationEvt(IAchievement a) {
	    if (a.percentage < 1.0f) {
	        // Progress is floored to a whole percent: 0.456 gives 45, shown as "45%".
	        AddNotification(NotificationType.ACHIEVEMENT_PROGRESS, a.title, Mathf.Floor((a.percentage * 100)));
	    }
	    else {
	        // The point value is stored, but Present's text branches give unlocked entries an
	        // empty percentage.
	        AddNotification(NotificationType.ACHIEVEMENT_UNLOCKED, a.title, (float)a.value);
        }
    }
	
	/// <summary>
    /// Add transitions, if not exist
    /// </summary>
	public void CreateTransitions() {
		// Returns early when the transition already exists, so animTime and displayTime are read
		// only on the first call.
		if (_transShow != null) {
			return;
		}
		
		_transShow = new EZTransition("NotificationShow");
		AnimParams translateAnim = _transShow.AddElement(EZAnimation.ANIM_TYPE.Translate);
		translateAnim.duration = animTime;
		translateAnim.mode = EZAnimation.ANIM_MODE.FromTo;
		translateAnim.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		// Timing with the defaults: the bar slides up over 0 to 0.25 s, holds until 2.25 s, then
		// the second element slides it back down by 2.5 s.
		translateAnim.vec = new Vector3(0, -10, 0);
		translateAnim.vec2 = new Vector3(0, background.height -10, 0);
        
		translateAnim = _transShow.AddElement(EZAnimation.ANIM_TYPE.Translate);
		translateAnim.duration = animTime;
		translateAnim.delay = animTime + displayTime;
		translateAnim.mode = EZAnimation.ANIM_MODE.FromTo;
		translateAnim.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		translateAnim.vec = new Vector3(0, background.height - 10, 0);
		translateAnim.vec2 = new Vector3(0, -10, 0);
		
		_transShow.MainSubject = background.gameObject;
	}

	public void OnLevelWasLoaded() {
		_content.Clear();
		// _transShow may not exist yet if this runs before Start, so it is created before
		// IsRunning is used.
		CreateTransitions();
        if (_transShow.IsRunning()) {
        	// The queue is already cleared, so removing the end delegate first keeps OnPresentEnd
        	// from calling RemoveAt(0) on an empty list.
        	_transShow.RemoveTransitionEndDelegate(OnPresentEnd);
        	_transShow.StopSafe();
        }
        background.transform.localPosition = new Vector3(0, -10, 0);
	}
     
	public void AddNotification(NotificationType type, string label, float value) {
		_content.Add(new NotificationContent(type, label, value));
		Present();
	}
	
	public void AddNotification(NotificationType type, string label, string desc) {
		_content.Add(new NotificationContent(type, label, desc));
		Present();
	}
	
	/// <summary>
    /// Show the next queued notification, unless one is already showing.
    /// </summary>
	private void Present() {
		// While an entry is showing, new entries only wait in the queue; OnPresentEnd picks them
		// up.
		if (_transShow.IsRunning()) {
			return;
		}
		if (_content.Count == 0) {
			return;
		}
		
		// The head entry stays at index 0 for its whole display and is removed only when its
		// transition ends.
		labelText.Text = _content[0].label;
		if (_content[0].type == NotificationType.ACHIEVEMENT_PROGRESS) {
            percText.Text = _content[0].value + "%";
        }
        else if (_content[0].type == NotificationType.HIGH_SCORE) {
            percText.Text = _content[0].value + String.Empty;
        }
        else {
            percText.Text = String.Empty;
        }
        // Bonus entries swap the label and percentage texts for the title and description pair and
        // tint the background yellow.
        if (_content[0].type == NotificationType.BONUS_UNLOCKED) {
            percText.Hide(true);
            labelText.Hide(true);
            bonusTitleText.Hide(false);
            bonusDescText.Hide(false);
        }
        else {
            percText.Hide(false);
            labelText.Hide(false);
            bonusTitleText.Hide(true);
            bonusDescText.Hide(true);
        }
        if (_content[0].type == NotificationType.BONUS_UNLOCKED) {
            bonusTitleText.Text = _content[0].label;
            bonusDescText.Text = _content[0].desc;
        }
        
        if (_content[0].type == NotificationType.BONUS_UNLOCKED) {
            background.SetColor(_yellowColor);
        }
        else {
            background.SetColor(Color.white);
        }
		
		_isRunning = true;
		_transShow.AddTransitionEndDelegate(OnPresentEnd);
		_transShow.Start();
	}
	
	private void OnPresentEnd(EZTransition trans) {
		trans.RemoveTransitionEndDelegate(OnPresentEnd);
		// Dequeues the finished entry, then Present shows the next one or stops on an empty queue.
		_content.RemoveAt(0);
		Present();
	}
}

/// <summary>
/// One queued message: the value constructor leaves desc null, and the description constructor sets
/// value to 0.
/// </summary>
public class NotificationContent {
	public NotificationType type;
	public string label;
    public string desc;
	public float value;
	
	public NotificationContent(NotificationType type, string label, float value) {
		this.type = type;
		this.label = label;
		this.value = value;
	}
    
    public NotificationContent(NotificationType type, string label, string desc) {
        this.type    = type;
        this.label   = label;
        this.desc    = desc;
        this.value   = 0;
    }
}
