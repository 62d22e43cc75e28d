/*
 * Keeps an ordered list of GUI items with one selected item, which moves with the arrow keys or
 * mouse hover and is activated with Return. AddItem points each item's mouse-over callback back at
 * this list. Update reads the keys, and Draw gives keyboard focus to the selected item's name
 * before drawing every item.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ButtonList
{
	private List<GUIItem> _items;
	private int _selectedIndex;



	public ButtonList()
	{
		_items = new List<GUIItem>();
	}
	
	
	public int selectedIndex
	{
		get { return _selectedIndex; }
		set
		{
			// Needs at least one item. Wrapping is by a single step, so with 3 items index 3
			// becomes 0 and -1 becomes 2.
			_items[_selectedIndex].isSelected = false;
		
			_selectedIndex = value;
			if( _selectedIndex >= _items.Count )
				_selectedIndex = 0;
			else if( _selectedIndex < 0 )
				_selectedIndex = _items.Count - 1;

			_items[_selectedIndex].isSelected = true;
		}
	}


	public void AddItem( GUIItem item )
	{
		// Matches the starting index of 0, so the first item added starts selected.
		if( _items.Count == 0 )
			item.isSelected = true;
		
		item.onMouseOverCallback = onItemMouseOver;
		_items.Add( item );
	}


	public void Update()
	{
		if( Input.GetKeyUp( KeyCode.DownArrow ) )
			selectedIndex++;
		else if( Input.GetKeyUp( KeyCode.UpArrow ) )
			selectedIndex--;
			
		if( Input.GetKeyUp( KeyCode.Return ) )
			_items[ selectedIndex ].onEnter();
	}
	
	
	public void Draw()
	{
		GUI.FocusControl( _items[ selectedIndex ].name ); 
		foreach( GUIItem item in _items )
			item.Draw();
	}
	
	
	public void onItemMouseOver( GUIItem callbackTarget, int eventType )
	{
		// IndexOf gives -1 for an item that is not in the list, and the setter wraps that to the
		// last item.
		selectedIndex = _items.IndexOf( callbackTarget );
	}

}
