using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The message prompt box.
/// </summary>
public class MessageBox : MonoBehaviour {
    public static int MBOX_MASK = 1 << 13;
    
    // game objects to activate
    public SimpleSprite background;
    public SpriteText text;
    public int characterSize;
    
    // prompts
    public string label;
    public string[] prompts;
    
    // buttons
    public UIButton buttonPrefab;
    public Vector3 buttonScale = Vector3.one;
    
    // events
    public delegate void MessageBoxHandler(int index);
    public event MessageBoxHandler OnMessageBoxClosedEvt;
    
    // button positions
    public float buttonSpacing = 200;
    public float buttonY = -200;
    
    // options
    public bool activateOnStart;
    
    // state
    private bool _isActive;
    private List<UIButton> _buttons;
    private int _selectedIndex;

    // transitions
    private EZTransition _bgFadeIn;
    private EZTransition _bgFadeOut;
    private EZTransition _btnSelect;
    
    // object masks to restore when turned off
    private int _prevRayMask;
    private int _prevCamMask;
    
    #region -----public vars and methods-----
    public bool isActive {
        get { return _isActive; }
    }
    
    public int selectedIndex {
        get { return _selectedIndex; }
    }
    
    #endregion

    private void Start()
    {
        background.Hide(true);
        text.Hide(true);
    }

    /// <summary>
    /// Populates buttons, sets transitions
    /// </summary>
    public void Initialize() {
        // label
        text.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
        text.Text = label;

        // create all of the buttons given the prompt string array
        _buttons = new List<UIButton>();
        for (int i = 0; i < prompts.Length; i++) {
            // One button per prompt. Its Data holds its index, which OnButtonClicked reads back as
            // the selected index.
            UIButton currBtn = (UIButton)Instantiate(buttonPrefab);
            currBtn.transform.parent = gameObject.transform;
            currBtn.transform.localScale = buttonScale;
            currBtn.Data = i;
            currBtn.spriteText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
            currBtn.Text = prompts[i];
            _buttons.Add(currBtn);
            // Buttons stay hidden until Activate, so calling Initialize alone shows nothing.
            currBtn.Hide(true);
        }

        // center all of the buttons
        for (int i = 0; i < _buttons.Count; i++) {
            // Offset that centres the row on x = 0. With 3 buttons and spacing 200 it is -200,
            // giving x = -200, 0 and 200; a single button sits at 0.
            float alignOffset = -1 * (buttonSpacing * (_buttons.Count-1)) / 2.0f;
            _buttons[i].transform.localPosition = new Vector3(alignOffset + i * buttonSpacing, buttonY, -10);
            // Buttons go on the MessageBox layer, because Activate narrows the UI camera and ray
            // masks to that layer only.
            _buttons[i].gameObject.layer = LayerMask.NameToLayer("MessageBox");
        }
        
        // set up transitions
        // background fade in
        _bgFadeIn = new EZTransition("BackgroundFadeIn");
        AnimParams bgAnimParams = _bgFadeIn.AddElement(EZAnimation.ANIM_TYPE.Scale);
        bgAnimParams.mode = EZAnimation.ANIM_MODE.FromTo;
        bgAnimParams.duration = 0.5f;
        bgAnimParams.easing = EZAnimation.EASING_TYPE.ExponentialOut;
        bgAnimParams.vec = new Vector3(0.75f,0.75f,0.75f);
        bgAnimParams.vec2 = new Vector3(1,1,1);
        _bgFadeIn.MainSubject = gameObject;
        
        // background fade out
        _bgFadeOut = new EZTransition("BackgroundFadeOut");
        bgAnimParams = _bgFadeOut.AddElement(EZAnimation.ANIM_TYPE.Scale);
        bgAnimParams.mode = EZAnimation.ANIM_MODE.To;
        bgAnimParams.duration = 0.5f;
        bgAnimParams.easing = EZAnimation.EASING_TYPE.ExponentialIn;
        bgAnimParams.vec = new Vector3(0.75f, 0.75f, 0.75f);
        _bgFadeOut.MainSubject = gameObject;
        
        // button select transition
        _btnSelect = new EZTransition("ButtonSelect");
        AnimParams selectAnim = _btnSelect.AddElement(EZAnimation.ANIM_TYPE.PunchScale);
        selectAnim.duration = 0.5f;
        selectAnim.vec = new Vector3(0.25f,0.25f,0.25f);
        
        // Activate needs _buttons and the transitions, so it can only run once they are built
        // here.
        if (activateOnStart) {
            Activate();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Backspace)) {
            OnEscClicked();
        }
    }

    /// <summary>
    /// Enables objects, starts background fade-in
    /// </summary>
    public void Activate() {
        // activate background and text before transitions
        background.Hide(false);
        text.Hide(false);
        for (int i = 0; i < _buttons.Count; i++) {
            _buttons[i].Hide(false);
        }
        
        // change masks for ray-catching
        _prevRayMask = (int)UIManager.instance.rayMask;
        _prevCamMask = (int)UIManager.instance.uiCameras[0].mask;
        Debug.Log("Normal mask: " + UIManager.instance.uiCameras[0].mask.value);
        // The camera and ray masks are limited to the MessageBox layer, so only the box can be
        // seen and clicked while it is open.
        UIManager.instance.uiCameras[0].mask = 1 << LayerMask.NameToLayer("MessageBox");
        UIManager.instance.rayMask = 1 << LayerMask.NameToLayer("MessageBox");
        Debug.Log("MBox mask: " + UIManager.instance.uiCameras[0].mask.value);
        // The camera is re-registered after its mask changes. OnDeactivateComplete does the same
        // after restoring the mask.
        UIManager.instance.ReplaceCamera(0, UIManager.instance.uiCameras[0].camera);
        
        // Click handlers are only attached once the fade-in ends, so a press during the scale-in
        // is ignored.
        _bgFadeIn.AddTransitionEndDelegate(OnActivateComplete);
        _bgFadeIn.Start();
        // The box counts as active from the start of the fade-in. From then on Escape or Backspace
        // selects index 0.
        _isActive = true;
    }

    public void OnActivateComplete(EZTransition trans) {
        // The delegate is removed so it runs once per activation, not once more for every earlier
        // activation.
        trans.RemoveTransitionEndDelegate(OnActivateComplete);
        
        for (int i = 0; i < _buttons.Count; i++) {
            _buttons[i].AddInputDelegate(OnButtonClicked);
        }
    }
    
    /// <summary>
    /// Deactivates buttons, starts button-pressed button-unpress transitions, executes callback delegate
    /// </summary>
    public void Deactivate() {
        for (int i = 0; i < _buttons.Count; i++) {
            _buttons[i].RemoveInputDelegate(OnButtonClicked);
        }
        // A box closed during its fade-in attaches no click handlers when the fade-in ends.
        _bgFadeIn.RemoveTransitionEndDelegate(OnActivateComplete);
        
        // _selectedIndex must be set before this call. It indexes _buttons directly, so it must be
        // below _buttons.Count.
        _btnSelect.MainSubject = _buttons[_selectedIndex].gameObject;
        _btnSelect.Start();
        
        _bgFadeOut.AddTransitionEndDelegate(OnDeactivateComplete);
        _bgFadeOut.Start();
    }
    
    private void OnDeactivateComplete(EZTransition trans) {
        trans.RemoveTransitionEndDelegate(OnDeactivateComplete);
        // The masks are restored only when the fade-out ends. Until then the rest of the UI stays
        // unclickable.
        UIManager.instance.uiCameras[0].mask = _prevCamMask;
        UIManager.instance.rayMask = _prevRayMask;
        UIManager.instance.ReplaceCamera(0, UIManager.instance.uiCameras[0].camera);
        
        // de-activate background and text, buttons
        text.Hide(true);
        background.Hide(true);
        for (int i = 0; i < _buttons.Count; i++) {
            _buttons[i].Hide(true);
        }
        
        // Listeners get the chosen index only after the box is hidden, the masks are restored and
        // it no longer counts as active, so a listener's own guard lets it act on the choice.
        _isActive = false;
        if (OnMessageBoxClosedEvt != null) {
            OnMessageBoxClosedEvt.Invoke(_selectedIndex);
        }
    }
    
    /// <summary>
    /// Set selected index from outside the class
    /// </summary>
    /// <param name="index"></param>
    public void SelectIndex(int index) {
        // Indexes at or above the button count are ignored. Negative values are not checked.
        if (index < _buttons.Count) {
            _selectedIndex = index;
            Deactivate();
        }
    }

    private void OnEscClicked()
    {
        // Ignored once a choice is made: the box stays active until its fade-out ends.
        if (!_isActive || _bgFadeOut.IsRunning()) { return; }
        
        // default to the first index
        SelectIndex(0);
    }
    
    private void OnButtonClicked(ref POINTER_INFO ptr) {
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
            // Data was set to the button index in Initialize.
            _selectedIndex = (int)((UIButton)ptr.targetObj).Data;
            Deactivate();
        }
    }

}
