/*
 * Sizes NGUI grid items and grid cells from the width of a reference widget, then lays the grid
 * out again and resets the scroll view. Start first detaches inactive items when disableInactive
 * is set, then runs UpdateGrid. Widgets added through SetQuizWidgets or SetSelectWidgets are
 * resized only on the next UpdateGrid call, which always ends with UpdateScroll.
 */
using UnityEngine;
using System.Collections.Generic;

public class GridResizer : MonoBehaviour {
	public UIScrollView scroll;
	public UIGrid grid;
	public UIWidget widget;
	public List<UI2DSprite> items;
	public List<UIWidget> itemsWidgets;
	public float SizeMultiplier;
	public float WidthMultiplier;
	public float HeightMultiplier;
	public float coliderSizeMultiplier;
	public bool disableInactive;
	public bool coliders;

	void OnEnable()
	{
		grid.Reposition();
	}
	
	void Start () {
		foreach(UI2DSprite item in items) {
			if (disableInactive && item.gameObject.activeInHierarchy == false) {
				// Unparenting moves the inactive item out of the grid's transform, so Reposition
				// no longer places it, but it stays in items and is still resized below.
				item.gameObject.transform.parent = null;
			}
		}

		UpdateGrid();
	}
	
	public void UpdateGrid () {
		foreach(UI2DSprite item in items) {
			// Every size here comes from widget.width alone, so heights follow the width too. For
			// example, a widget 1000 wide with SizeMultiplier 0.3 gives items 300 wide, and
			// coliderSizeMultiplier 1.2 then gives a 360 by 360 collider.
			item.width = (int)(widget.width * SizeMultiplier);
			if (coliders) {
				item.GetComponent<BoxCollider>().size = new Vector3(item.width * coliderSizeMultiplier, item.width *  coliderSizeMultiplier,0);
			}
		}

		if (itemsWidgets.Count > 0) {
			foreach(UIWidget item in itemsWidgets) {
				item.width = (int)(widget.width * SizeMultiplier);
				if (coliders) {
					item.GetComponent<BoxCollider>().size = new Vector3(item.width * coliderSizeMultiplier, item.width *  coliderSizeMultiplier,0);
				}
			}
		}
	
		switch (grid.arrangement) {
		case UIGrid.Arrangement.Horizontal:
			grid.cellWidth = (int)(widget.width * WidthMultiplier);
			grid.cellHeight = (int)(widget.width * HeightMultiplier);
			grid.Reposition();
			break;
		case UIGrid.Arrangement.Vertical:
			grid.cellWidth = (int)(widget.width * WidthMultiplier);
			grid.cellHeight = (int)(widget.width * HeightMultiplier);
			grid.Reposition();
			break;
		}

		UpdateScroll();
	}

	public void UpdateScroll () {
		if (scroll) {
			scroll.DisableSpring();
			scroll.currentMomentum = Vector3.zero;
			scroll.ResetPosition();
		}
	}

	public void SetQuizWidgets(List<QuizLevelItem> levelItems)
	{
		foreach (QuizLevelItem item in levelItems) {
			itemsWidgets.Add(item.GetComponent<UIWidget>());
		}
	}

	public void SetSelectWidgets(List<SelectItem> levelItems)
	{
		foreach (SelectItem item in levelItems) {
			itemsWidgets.Add(item.lockItem.GetComponent<UIWidget>());
		}
	}
}
