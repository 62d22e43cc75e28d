/*
 * One cell of the level grid: shows a level's number, lock state, stars and vines, and forwards
 * clicks to its LevelList, which fills it through SetLevelData and moves focus with Select and
 * Deselect. A selected cell replays its bring-forward transition on Start, on scene load and on
 * its first Update, so a selection made before the panel was ready still shows.
 */
using UnityEngine;

public class LevelIcon : MonoBehaviour
{
	public UIButton button;
	public UIPanel panel;
	public LevelList list;
	public StarRating starRating;

	public bool isSelected = false;	
	public bool isInitialized = false;
	
	public int row;
	public int col;
	public UIButton vines;
	
	private LevelData _levelData;
	
	public void Start()
	{
		if (isSelected)
			panel.StartTransition("Bring In Forward");
		
		vines.scriptWithMethodToInvoke = this;
	}
	
	public void OnLevelWasLoaded()
	{
		if (isSelected)
			panel.StartTransition("Bring In Forward");
	}
	
	public void Update()
	{
		if (!isInitialized)
		{
			isInitialized = true;
			
			if (isSelected)
				panel.StartTransition("Bring In Forward");
		}
	}
	
	public void SetLevelData(int index, LevelData levelData)
	{
		_levelData = levelData;
		
		button = (UIButton)GetComponent(typeof(UIButton));
		
		button.Text = System.Convert.ToString(index + 1);
		
		// Row-major, five per row: index 12 gives row 2, col 2, and LevelList.GetIconFromRowCol
		// reverses this as row*5+col.
		row = index/5;
		col = index%5;
		
		// Locked and empty cells both lose label, input, vines and stars; only empty ones are then
		// hidden.
		if (_levelData == null || !_levelData.userDataLevel.isUnlocked)
		{
			button.controlIsEnabled = false;
			button.Text = string.Empty;
			vines.gameObject.SetActiveRecursively(false);
			starRating.gameObject.SetActiveRecursively(false);
		}
		
		if (_levelData == null)
		{
			button.Hide(true);
			return;
		}
		
		vines.gameObject.SetActiveRecursively(_levelData.userDataLevel.perfection);
		starRating.level = levelData.userDataLevel.starCount;
	}
	
	public LevelData GetLevelData()
	{
		return _levelData;
	}
	
	public void Select()
	{
		panel.StartTransition("Bring In Forward");
		
		isSelected = true;
		list.clickSound.Play();
	}
	
	public void Deselect()
	{
		panel.StartTransition("Dismiss Forward");
		
		isSelected = false;
	}
	
	public void OnLevelIconClicked()
	{
		if (_levelData == null)
			return;
		
		list.OnLevelIconClicked(this);
	}
}
