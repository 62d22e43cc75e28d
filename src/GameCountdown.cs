/*
 * Runs a three-two-one countdown before play. Activate shows the panel and replays a bring-in
 * transition once per digit, and each end lowers the count until StartGame shows the go text,
 * resumes the level and tells the GUI the game began. While the GUI is counting down, held arrow
 * keys, the right mouse button or a press on no UI target skip straight to the start. When the
 * dismiss transition ends, it detaches both handlers and hides the object.
 */
using System.Xml.Serialization;
using SimpleJSON;
using UnityEngine;
	
public class GameCountdown : MonoBehaviour
{
	public  SpriteText		countText;
	public  UIPanel			countPanel;
	public  GameStateGUI	gui;
	private int				_count;
	private EZTransition	_countTransition;
	private EZTransition	_goTransition;
	private LevelManager 	_levelManager;

	
	void Start ()
	{		
		_levelManager = LevelManager.Instance;

		countText.SetFont(LanguageReferences.currFont, LanguageReferences.currMaterial);
	}
	

	void Update ()
	{
		// Update, and the pointer listener too, respond only while the GUI is in its countdown
		// state.
		if (gui.currentState != GameStateGUI.GameState.Countdown)
			return;
			
		if (Input.GetKey(KeyCode.RightArrow) ||
			Input.GetKey(KeyCode.LeftArrow) ||
			Input.GetMouseButton(1))
		{
			SkipCountdown();
			StartGame();
		}
	}


    public void Activate()
	{
		this.gameObject.SetActiveRecursively(true);
		
		// Set _countTransition
		_count = 3;
		countText.Text = _count.ToString();
		_countTransition = countPanel.GetTransition("Bring In Forward");
		_goTransition = countPanel.GetTransition("Dismiss Forward");
		_countTransition.AddTransitionEndDelegate(OnCountTransitionTick);
		_goTransition.AddTransitionEndDelegate(OnCountTransitionEnd);
		// start it
		_countTransition.Start();
		// Removed again in StartGame, whether the countdown ran out or was skipped.
		UIManager.instance.AddMouseTouchPtrListener(OnHitNonUITarget);
	}
	
	
	void OnHitNonUITarget(POINTER_INFO ptr)
	{
		if (gui.currentState != GameStateGUI.GameState.Countdown)
			return;
		
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS && ptr.targetObj == null)
		{
			SkipCountdown();
			StartGame();
		}
	}
	
	
	public void Deactivate()
	{
		// remove the delegates
		_countTransition.RemoveTransitionEndDelegate(OnCountTransitionTick);
		_goTransition.RemoveTransitionEndDelegate(OnCountTransitionEnd);
		
		// end the timers
		_countTransition.End();
		_goTransition.End();
		
		// deactivate
		this.gameObject.SetActiveRecursively(false);
	}
	
	
	public void StartGame()
	{
		UIManager.instance.RemoveMouseTouchPtrListener(OnHitNonUITarget);
		countText.Text = LangUtil.phrases[(int)Phrases.GO];
		
		_goTransition.Start();
		_levelManager.OnResume();
		gui.GameStart();
	}
	
	
	public void SkipCountdown()
	{
		// Detached before End so the tick handler does not lower the count or restart the digit
		// after a skip.
		_countTransition.RemoveTransitionEndDelegate(OnCountTransitionTick);
		_countTransition.End();
	}
    
	
	/// <summary>
	/// Starting at 3, the first end shows 2, the second shows 1, and the third reaches 0 and starts
	/// the game.
	/// </summary>
	public void OnCountTransitionTick(EZTransition transition)
	{
		// decrement
		_count--;
		
		// if we are greater than 0, then display and run the transition again
		if (_count > 0)
		{
			countText.Text = _count.ToString();
			_countTransition.Start();	// re-run the transition for the next digit
		}
		
		// otherwise, countdown is complete
		else {
			StartGame();
		}
	}
	
	
	public void OnCountTransitionEnd(EZTransition transition)
	{
		// deactivate
		Deactivate();
	}
}
