/*
 * Generic contract for items chained to neighbours through settable prev and next references.
 */
using UnityEngine;

public interface IEZLinkedListItem<T>
{
	T prev {get;set;}
	T next {get;set;}
}
