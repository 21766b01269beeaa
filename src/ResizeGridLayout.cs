/*
 * Keeps the Grid RectTransform sized to the items held by the base ImageLayout. It sums item sizes
 * along the layout's axis in LateUpdate, and it removes items from the list and the scene.
 * Horizontal types (LeftToRight, RightToLeft) drive width and vertical types drive height. The
 * other dimension is left unchanged.
 */
using UnityEngine;

public class ResizeGridLayout : ImageLayout {

	public RectTransform Grid;
	/// <summary>
	/// Extra length added once to the summed item size, but only when at least one item exists.
	/// </summary>
	public float GridSizeDeltaAddCustomSize;

	public int LastItemIndex
	{
		get
		{
			// Clamped to 0 when the list is empty, so LastItemIndex and FirstItemIndex are both 0
			// in that case.
			int index = m_itemList.Count - 1;

			if(index < 0)
			{
				index = 0;
			}

			return index;
		}
	}

	public int FirstItemIndex
	{
		get
		{
			return 0;
		}
	}


	void LateUpdate()
	{
		// Resizing happens once per frame after Update, so sizes changed earlier in the frame are
		// included.
		updateGridWidthAndHeight();
	}

	/// <summary>
	/// The override is empty, so the base class's per-frame Update logic does not run for this
	/// layout.
	/// </summary>
	protected override void Update ()
	{
	}
	
	private float getItemTotalWidth()
	{
		float totalWidth = 0f;

		if (m_itemList.Count > 0) 
		{
			// Items without a RectTransform add nothing. For example, widths 40, 60 and 50 with
			// custom size 20 give 170, and an empty list gives 0.
			for(int i = 0; i < m_itemList.Count; ++i)
			{
				GameObject item = m_itemList[i];
				RectTransform itemRectTransform = item.GetComponent<RectTransform>();

				if(itemRectTransform != null)
				{
					totalWidth += itemRectTransform.sizeDelta.x;
				}
			}

			totalWidth += GridSizeDeltaAddCustomSize;
		}

		return totalWidth;
	}
	
	private float getItemTotalHeight()
	{
		float totalHeight = 0f;

		if (m_itemList.Count > 0) 
		{
			for(int i = 0; i < m_itemList.Count; ++i)
			{
				GameObject item = m_itemList[i];
				RectTransform itemRectTransform = item.GetComponent<RectTransform>();
				
				if(itemRectTransform != null)
				{
					totalHeight += itemRectTransform.sizeDelta.y;
				}
			}

			totalHeight += GridSizeDeltaAddCustomSize;
		}
		
		return totalHeight;
	}

	/// <summary>
	/// Returns false with size 0 for vertical layout types. Only horizontal types report a width.
	/// </summary>
	public bool GetWidthSize(out float size)
	{
		size = 0f;

		switch(Type)
		{
		case LayoutType.LeftToRight:
		case LayoutType.RightToLeft:
		{
			size = getItemTotalWidth();
			return true;
		}
		}

		return false;
	}

	/// <summary>
	/// Mirror of GetWidthSize: only vertical layout types report a height.
	/// </summary>
	public bool GetHeightSize(out float size)
	{
		size = 0f;

		switch(Type)
		{
		case LayoutType.UpToDown:
		case LayoutType.DownToUp:
		{
			size = getItemTotalHeight();
			return true;
		}
		}
		
		return false;
	}

	private void updateGridWidthAndHeight()
	{
		if (Grid == null) 
		{
			return;
		}


		if (Type == LayoutType.DownToUp || Type == LayoutType.UpToDown) 
		{
			float itemTotalHeight = getItemTotalHeight();

			// sizeDelta is written only when the summed size differs from the current value.
			if(Grid.sizeDelta.y != itemTotalHeight)
			{
				Grid.sizeDelta = new Vector2(Grid.sizeDelta.x, itemTotalHeight);
			}
		}
		else if(Type == LayoutType.LeftToRight || Type == LayoutType.RightToLeft)
		{
			float itemTotalWidth = getItemTotalWidth();

			if(Grid.sizeDelta.x != itemTotalWidth)
			{
				Grid.sizeDelta = new Vector2(itemTotalWidth, Grid.sizeDelta.y);
			}
		}
	}

	public void RemoveLastItem()
	{
		RemoveItem (LastItemIndex);
	}

	public void RemoveFirstItem()
	{
		RemoveItem (FirstItemIndex);
	}

	/// <summary>
	/// Does nothing on an empty list. Otherwise it clears the item's parameters by name, drops the
	/// item from the list and then destroys it. The item is read before RemoveAt, so it can still
	/// be destroyed afterwards.
	/// </summary>
	public void RemoveItem(int itemIndex)
	{
		int index = itemIndex;


		if (m_itemList.Count > 0) 
		{
			GameObject item = m_itemList[index];

			removeItemParameter(item.name);

			m_itemList.RemoveAt(index);

			UI_PrefabLoader.DestroyGameObject(item);
		}
	}

}
