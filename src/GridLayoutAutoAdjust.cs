/*
 * Sizes a grid's content RectTransform so that every child fits along the chosen axis inside a
 * ScrollRect. autoAdjust reads the GridLayoutGroup's cell size and spacing, the child count and
 * the viewport's size. The content is never made smaller than the viewport. cleanAllChild empties
 * the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(UnityEngine.UI.GridLayoutGroup))]
[RequireComponent(typeof(UnityEngine.RectTransform))]
public class GridLayoutAutoAdjust : MonoBehaviour {

	private GridLayoutGroup m_grid;
	private RectTransform m_rectTransform;
	/// <summary>
	/// Must be assigned before autoAdjust runs, because scrollRectTransform and the StopMovement
	/// call both read it.
	/// </summary>
	public ScrollRect scrollRect;
	private RectTransform m_scrollRectTransform;
	public GridLayoutGroup.Axis axis = GridLayoutGroup.Axis.Vertical;
    
	public GridLayoutGroup grid
	{
		get{
			if(m_grid == null)
			{
				m_grid = GetComponent<GridLayoutGroup>();
			}

			return m_grid;
		}
	}

	public RectTransform rectTransform
	{
		get{
			if(m_rectTransform == null)
			{
				m_rectTransform = GetComponent<RectTransform>();
			}
			
			return m_rectTransform;
		}
	}

	public RectTransform scrollRectTransform
	{
		get{
			if(m_scrollRectTransform == null)
			{
				m_scrollRectTransform = scrollRect.GetComponent<RectTransform>();
			}
			
			return m_scrollRectTransform;
		}
	}

	void Awake () {
	}

	public void autoAdjust()
	{
        // Zeroes any leftover scroll velocity so inertia from before the resize does not keep
        // moving the new content.
        scrollRect.StopMovement();
		int childCount = transform.childCount;
		float width = 0;
		float height = 0;
		
		// Each child adds one cell plus one spacing, including after the last cell. For example,
		// vertical with 4 children, cellSize.y 50 and spacing.y 10 gives a height of 240.
		if(axis == GridLayoutGroup.Axis.Horizontal)
		{
			width = childCount * (grid.cellSize.x + grid.spacing.x);
			height = grid.cellSize.y + grid.spacing.y;
		}
		else
		{
			width = grid.cellSize.x + grid.spacing.x;
			height = childCount * (grid.cellSize.y + grid.spacing.y);
		}
		
		// Clamps each side to at least the viewport size. With a 200-high viewport, 240 stays 240,
		// while 150 would become 200.
		width = width < scrollRectTransform.sizeDelta.x ? scrollRectTransform.sizeDelta.x : width;
		height = height < scrollRectTransform.sizeDelta.y ? scrollRectTransform.sizeDelta.y : height;
		
		rectTransform.sizeDelta = new Vector2(width, height);
		
		if(axis == GridLayoutGroup.Axis.Horizontal)
		{
			// Offsets the content by half of its overflow beyond the viewport along the scroll
			// axis. For the 240-high content in a 200-high viewport, y becomes -20. With no
			// overflow the offset is 0.
			rectTransform.anchoredPosition = new Vector2(-0.5f * (width - scrollRectTransform.sizeDelta.x), 0f);
		}
		else
		{
			rectTransform.anchoredPosition = new Vector2(0, -0.5f * (height - scrollRectTransform.sizeDelta.y));
		}
	}

	public void cleanAllChild()
	{
		// Snapshots the children first, so the loop that destroys them does not depend on the live
		// child list.
		List<Transform> children = new List<Transform>();

		for (int i = 0; i < transform.childCount; i++)
		{
			children.Add(transform.GetChild(i));
		}

		foreach (Transform target in children)
		{
			UI_PrefabLoader.DestroyGameObject(target.gameObject);
		}
	}
}
