/*
 * Waits until the scroll list has built its first item, then, just once, caches that item's
 * clipped width, the list's item spacing and its scene item count, and selects the item at index
 * 1.
 */
using System.Xml.Serialization;
using SimpleJSON;
using UnityEngine;
	
public class CampaignScrollList : MonoBehaviour
{
	private bool isInitialized = false;
	private float _elemSpacing;
	private float _elemWidth;
	private int _numElements;
	public UIScrollList list;
	
	
	void Start ()
	{
		isInitialized = false;
	}
	
	
	void Update ()
	{
		// Checked every frame because the list may have no item yet when Start runs; after
		// Initialize sets the flag, this check stops at its first test.
		if (!isInitialized && list.GetItem(0) != null)
		{
			Initialize();	
		}
		
	}
	
	
	void Initialize()
	{
		isInitialized = true;
		_elemWidth = list.GetItem(0).ClippingRect.width;
		_elemSpacing = list.itemSpacing;
		_numElements = list.sceneItems.Length;
		
		list.SetSelectedItem(1);
	}
	
	
	void OnDraggingComplete()
	{
		
	}
}
