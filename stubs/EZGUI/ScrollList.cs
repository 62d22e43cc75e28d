// Replacement of the EZ GUI / SpriteManager asset (not shipped here): the scroll list and its items.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An item of a scroll list.
/// </summary>
public interface IUIListObject {
	GameObject gameObject { get; }
	Rect ClippingRect { get; set; }
}

/// <summary>
/// A list item made of the objects under it; ClippingRect is its rectangle (set by the scene).
/// </summary>
public class UIListItemContainer : MonoBehaviour, IUIListObject {
	private Rect _clippingRect;

	public Rect ClippingRect {
		get { return _clippingRect; }
		set { _clippingRect = value; }
	}
}

/// <summary>
/// A list of items (children of the list while listed). sceneItems are the items the scene holds; they
/// are added at Start. Nothing scrolls on screen: the scroll position and selection are held.
/// </summary>
public class UIScrollList : MonoBehaviour {
	public float itemSpacing;
	public GameObject[] sceneItems = new GameObject[0];

	private readonly List<IUIListObject> _items = new List<IUIListObject>();
	private float _scrollPosition;
	private int _selectedIndex = -1;

	public int Count {
		get { return _items.Count; }
	}

	/// <summary>
	/// The position last scrolled to, 0 (top) to 1 (end).
	/// </summary>
	public float ScrollPosition {
		get { return _scrollPosition; }
	}

	/// <summary>
	/// The item set by SetSelectedItem, or null.
	/// </summary>
	public IUIListObject SelectedItem {
		get { return GetItem(_selectedIndex); }
	}

	/// <summary>
	/// The item at index, or null when there is none.
	/// </summary>
	public IUIListObject GetItem(int index) {
		return index >= 0 && index < _items.Count ? _items[index] : null;
	}

	/// <summary>
	/// Adds the item on itemGO (a UIListItemContainer is added to it if it has no list item).
	/// </summary>
	public void AddItem(GameObject itemGO) {
		IUIListObject item = itemGO.GetComponent(typeof(UIListItemContainer)) as IUIListObject;
		if (item == null) {
			item = itemGO.AddComponent<UIListItemContainer>();
		}
		AddItem(item);
	}

	/// <summary>
	/// Adds item at the end: it is put under the list and activated.
	/// </summary>
	public void AddItem(IUIListObject item) {
		GameObject go = item.gameObject;
		go.transform.parent = transform;
		go.SetActiveRecursively(true);
		_items.Add(item);
	}

	/// <summary>
	/// Empties the list: the items are destroyed, or else deactivated (to be added again later).
	/// </summary>
	public void ClearList(bool destroy) {
		foreach (IUIListObject item in _items) {
			if (!(item as Object)) {
				continue;
			}
			if (destroy) {
				Destroy(item.gameObject);
			} else {
				item.gameObject.SetActiveRecursively(false);
			}
		}
		_items.Clear();
		_selectedIndex = -1;
	}

	public void ScrollListTo(float pos) {
		_scrollPosition = Mathf.Clamp01(pos);
	}

	public void SetSelectedItem(int index) {
		_selectedIndex = index;
	}

	private void Start() {
		foreach (GameObject go in sceneItems) {
			if (go != null) {
				AddItem(go);
			}
		}
	}
}
