using UnityEngine;
using System.Collections;

// An NGUI button that reports itself: when a press is released (and was not a drag) it sends
// SimpleButtonEventHandler(SimpleButtonParams) to SendMyNameTo, or to its own object when none is set.
public class SimpleButton : MonoBehaviour
{
	public GameObject SendMyNameTo;
	public bool isToggleable;

	private SimpleButtonState state = SimpleButtonState.Unselected;
	private int buttonIndex;
	private string buttonID = string.Empty;
	private int itemCost;
	private int itemIndex;
	private ArrayList data = new ArrayList();
	private bool isDragged;

	// Makes a fresh (or cloned) button unselected and empty of data.
	public void Init()
	{
		state = SimpleButtonState.Unselected;
		data = new ArrayList();
		isDragged = false;
	}

	public void SetButtonID(string id)
	{
		buttonID = id;
	}

	public string GetButtonID()
	{
		return buttonID;
	}

	public void SetButtonIndex(int index)
	{
		buttonIndex = index;
	}

	public void SetItemCost(int cost)
	{
		itemCost = cost;
	}

	public void SetItemIndex(int index)
	{
		itemIndex = index;
	}

	public void AddDataItem(object item)
	{
		data.Add(item);
	}

	void OnDrag(Vector2 delta)
	{
		isDragged = true;
	}

	void OnPress(bool pressed)
	{
		if (pressed)
		{
			isDragged = false;
			return;
		}
		if (isDragged)
		{
			isDragged = false;
			return;
		}
		if (isToggleable)
		{
			state = (state == SimpleButtonState.Selected) ? SimpleButtonState.Unselected : SimpleButtonState.Selected;
		}
		else
		{
			state = SimpleButtonState.Selected;
		}

		SimpleButtonParams buttonParams = new SimpleButtonParams();
		buttonParams.buttonName = gameObject.name;
		buttonParams.state = state;
		buttonParams.isToggleable = isToggleable;
		buttonParams.index = buttonIndex;
		buttonParams.data = data;
		buttonParams.ID = buttonID;
		buttonParams.cost = itemCost;
		buttonParams.itemIndex = itemIndex;
		buttonParams.buttonSelf = gameObject;

		GameObject target = (SendMyNameTo != null) ? SendMyNameTo : gameObject;
		target.SendMessage("SimpleButtonEventHandler", buttonParams);
	}
}
