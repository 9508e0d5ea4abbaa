/*
 * Bundles a button's name, state, toggle flag, indexes, cost, data list and own GameObject; being
 * a struct, it is copied on assignment.
 */
using UnityEngine;
using System.Collections;

public struct SimpleButtonParams
{
	public string buttonName;
	public SimpleButtonState state;
	public bool isToggleable;
	public int index;
	public ArrayList data;
	public string ID;
	public int cost;
	public int itemIndex;
	public GameObject buttonSelf;
}
