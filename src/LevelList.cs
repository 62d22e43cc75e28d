/*
 * Builds and drives the level grid. Start loads the manifest, takes the chosen campaign's levels
 * (campaign 0 if none is set), builds twenty icons and prepares the list's slide-in and slide-out
 * animations. BuildIcons tallies completed, perfect and three-star levels for achievement progress
 * and selects a starting icon. Arrow keys and icon clicks both go through OnLevelIconClicked,
 * which moves the single selection and pushes the level's data to LevelSelection, which in turn
 * calls StartTransitions and StartTransitionsOut to animate the list with the rest of the screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelList : MonoBehaviour
{
	public GameObject levelIconPrefab;
	public LevelSelection levelSelection;
	public AudioSource clickSound;
	
	private List<LevelData> _levels;
	private List<LevelIcon> _icons;
	private LevelIcon _currIcon;
	
	/// <summary>
	/// Grid spacing in local units: each cell steps IconSize + IconPadding = 200 along x and down
	/// y.
	/// </summary>
	public static float IconSize = 160;	
	public static float IconPadding = 40;
	
	private EZTransition _listTransIn;
	private EZTransition _listFadeTransIn;

	private EZTransition _listTransOut;
	public MessageBox mBox;
	
	private int _numLevelsComplete;
	private int _numLevelsPerfect;
	private int _numLevelsThreeStar;
	
	public int numLevelsComplete { get {return _numLevelsComplete;} }
	public int numLevelsPerfect { get {return _numLevelsPerfect;} }
	public int numLevelsThreeStar { get {return _numLevelsThreeStar;} }
	public LevelIcon currIcon {get {return _currIcon;}}
	
	public void Start()
	{
		LevelManifestManager.Instance.LoadLevelData();
		
		if (GlobalSettings.Instance.campaign != null)
		{
			_levels = GlobalSettings.Instance.campaign.levels;
		}
		else
		{
			_levels = LevelManifestManager.Instance.GetCampaign(0).levels;
		}
		
		BuildIcons();
		CreateTransitions();
	}
	
	public void CreateTransitions()
	{
		_listTransIn = new EZTransition("ListTransIn");
		AnimParams element = _listTransIn.AddElement(EZAnimation.ANIM_TYPE.Translate);
		element.duration = 1f;
		element.mode = EZAnimation.ANIM_MODE.FromTo;
		element.easing = EZAnimation.EASING_TYPE.ExponentialOut;
		element.delay = 0.25f;
		// Slides the list up from below the screen to its resting position; the out transition
		// returns it to the same off-screen point.
		element.vec = new Vector3(-800,-1200,0);
		element.vec2 = new Vector3(-800,290,0);
		_listTransIn.MainSubject = gameObject;
		
		_listTransOut = new EZTransition("ListTransOut");
		element = _listTransOut.AddElement(EZAnimation.ANIM_TYPE.Translate);
		element.mode = EZAnimation.ANIM_MODE.To;
		element.easing = EZAnimation.EASING_TYPE.ExponentialIn;
		element.duration = 1f;
		element.vec = new Vector3(-800,-1200,0);
		_listTransOut.MainSubject = gameObject;
	}
	
	public void StartTransitions()
	{
		_listTransIn.Start();
		// BuildIcons selects the starting icon without telling LevelSelection, so its level
		// reaches the summary here once the screen animates in.
		if (_currIcon != null)
			levelSelection.SetLevelData(_currIcon.GetLevelData());
	}
	
	public void StartTransitionsOut()
	{
		_listTransOut.Start();
	}
	
	public void BuildIcons()
	{
		int index = 0;
		int startIndex = 0;
		
		_numLevelsComplete = 0;
		_numLevelsPerfect = 0;
		_numLevelsThreeStar = 0;
		
		// Starts on the current level only when it belongs to this campaign and is unlocked;
		// otherwise the first cell is selected.
		if (GlobalSettings.Instance.GetCurrentLevel() != null)
		{
			if (GlobalSettings.Instance.GetCurrentLevel().campaignIndex != GlobalSettings.Instance.campaign.campaignIndex)
			{
				startIndex = 0;
			}
			else
			{
				startIndex = GlobalSettings.Instance.GetCurrentLevel().levelIndex;
				if (!_levels[startIndex].userDataLevel.isUnlocked)
					startIndex = 0;
			}
		}
		
		_icons = new List<LevelIcon> ();
		
		if(levelIconPrefab != null)
		{
			// Always builds a 4 by 5 grid; cells beyond the campaign's level count get null data
			// and LevelIcon hides them.
			for (int r = 0; r < 4; r++)
			{
				for (int c = 0; c < 5; c++)
				{
					GameObject go = (GameObject)Instantiate(levelIconPrefab, Vector3.zero, Quaternion.identity);
					
					LevelIcon iconScript = (LevelIcon)go.GetComponent(typeof(LevelIcon));
					iconScript.list = this;
					
					_icons.Add(iconScript);
					
					go.transform.parent = transform;
					// Negative y places later rows lower: the icon at r=1, c=2 sits at (400,
					// -200).
					go.transform.localPosition = new Vector3(c*(IconSize+IconPadding),-r*(IconSize+IconPadding));
					
					if (index == startIndex)
						_currIcon = iconScript;
					
					if (_levels.Count > index)
					{
						iconScript.SetLevelData(index, _levels[index]);
						
						if (_levels[index].userDataLevel.isComplete)
							_numLevelsComplete++;
						
						if (_levels[index].userDataLevel.perfection)
							_numLevelsPerfect++;
						
						if (_levels[index].userDataLevel.starCount >= 3)
							_numLevelsThreeStar++;
					}
					else
					{
						iconScript.SetLevelData(index, null);
					}
					
					index++;
				}
			}
		}
		
		if (_currIcon != null)
			_currIcon.Select();
	}
	
	public void Update()
	{
		if (UIManager.instance.blockInput || mBox.isActive)
			return;
		
		if (_currIcon == null)
			return;
		
		int row = _currIcon.row;
		int col = _currIcon.col;
		
		bool hasChanged = false;
		
		// Only the first matching arrow key counts each frame, and moves are clamped at the grid
		// edges, so left at col 0 keeps col 0 and selects nothing new.
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			hasChanged = true;
			
			if (row > 0)
				row--;
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			hasChanged = true;
			
			if (row < 3)
				row++;
		}
		else if(Input.GetKeyDown(KeyCode.LeftArrow))
		{
			hasChanged = true;
			
			if (col > 0)
				col--;
		}
		else if (Input.GetKeyDown(KeyCode.RightArrow))
		{
			hasChanged = true;
			
			if (col < 4)
				col++;
		}
		
		if (!hasChanged)
			return;
		
		LevelIcon newIcon = GetIconFromRowCol(row,col);
		
		// Locked or empty target cells are skipped, so navigation stops at them rather than
		// jumping past.
		if (newIcon != null && newIcon.GetLevelData() != null && newIcon.GetLevelData().userDataLevel.isUnlocked)
		{
			OnLevelIconClicked(newIcon);
		}
	}
	
	public LevelIcon GetIconFromRowCol(int row, int col)
	{
		int index = (row*5)+col;
		
		// Returns null for indexes past the built icons, as when no prefab was set and the list is
		// empty.
		if (_icons.Count > index)
			return _icons[index];
		
		return null;
	}
	
	public void OnLevelIconClicked(LevelIcon icon)
	{
		// Reselecting the current icon does nothing, which also absorbs arrow presses clamped at
		// an edge.
		if (icon == _currIcon)
			return;
		
		if (_currIcon != null)
		{
			_currIcon.Deselect();
		}
			
		_currIcon = icon;
		_currIcon.Select();
		
		levelSelection.SetLevelData(icon.GetLevelData());
	}
}
