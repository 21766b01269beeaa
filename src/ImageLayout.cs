/*
 * Chains UI items under this object, placing each new item next to the one added before it in one
 * of four directions. AddItem scales the item's sizeDelta, then offsets it from the previous item
 * by half of each size, plus SpacingSize and the item's own offset. Parameters are kept by object
 * name. ClearAllItem destroys every item through UI_PrefabLoader and empties both collections.
 * Both collections are created in Awake, so items can only be added after it has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ImageLayout : MonoBehaviour
{
	/// <summary>
	/// Scale factors multiply the item's sizeDelta. Offsets are added after the spacing-based
	/// placement.
	/// </summary>
	public class LayoutParameter
	{
		public float ScaleX;
		public float ScaleY;
		public float OffsetX;
		public float OffsetY;

		public LayoutParameter(float _scaleX = 1, float _scaleY = 1, float _offsetX = 0, float _offsetY = 0)
		{
			ScaleX = _scaleX;
			ScaleY = _scaleY;
			OffsetX = _offsetX;
			OffsetY = _offsetY;
		}
	}

	public enum LayoutType
	{
		LeftToRight,
		RightToLeft,
		UpToDown,
		DownToUp
	}

	public LayoutType Type;
	public float SpacingSize;
	
	protected List<GameObject> m_itemList;
	protected Dictionary<string, LayoutParameter> m_itemParameterDict;

	protected virtual void Awake()
	{
		m_itemList = new List<GameObject>();
		m_itemParameterDict = new Dictionary<string, LayoutParameter>();
	}

	protected virtual void Start()
	{

	}

	protected virtual void Update()
	{

	}

    public void AddItem(GameObject item, LayoutParameter parameter, bool changeScaleToChildren = false)
	{
		if(item == null)
		{
			return;
		}

		m_itemList.Add(item);
		// A repeated name keeps the first stored parameter, but the item is still added and laid
		// out with the new one.
		if(!m_itemParameterDict.ContainsKey(item.name))
		{
			m_itemParameterDict.Add(item.name, parameter);
		}

		item.transform.SetParent(this.transform);
		RectTransform itemRect = item.GetComponent<RectTransform>();
		// The first item stays at zero. Its OffsetX/OffsetY are applied only when a previous item
		// exists.
		itemRect.anchoredPosition = Vector2.zero;
		itemRect.sizeDelta = new Vector2(itemRect.sizeDelta.x * parameter.ScaleX, itemRect.sizeDelta.y * parameter.ScaleY);
		item.transform.SetAsLastSibling();

		if(m_itemList.Count > 1)
		{
			// Placement is relative to the previous item's position. For example, a previous item
			// 100 wide at x 0, a new item 60 wide, spacing 10 and LeftToRight give 0 + 10 + (50 +
			// 30) = 90.
			int lastIndex = m_itemList.Count - 2;
			GameObject lastGO = m_itemList[lastIndex];
			// If the previous item has been destroyed, the new item stays at zero with no offset.
			if(lastGO != null)
			{
				RectTransform lastGORect = lastGO.GetComponent<RectTransform>();
				itemRect.anchoredPosition = lastGORect.anchoredPosition;
				float offsetX = lastGORect.sizeDelta.x / 2.0f + itemRect.sizeDelta.x / 2.0f;
				float offsetY = lastGORect.sizeDelta.y / 2.0f + itemRect.sizeDelta.y / 2.0f;

				switch(Type)
				{
				case LayoutType.LeftToRight:
					itemRect.anchoredPosition += new Vector2(SpacingSize, 0);
					itemRect.anchoredPosition += new Vector2(offsetX, 0);
					break;
				case LayoutType.RightToLeft:
					itemRect.anchoredPosition -= new Vector2(SpacingSize, 0);
					itemRect.anchoredPosition -= new Vector2(offsetX, 0);
					break;
				case LayoutType.UpToDown:
					itemRect.anchoredPosition -= new Vector2(0, SpacingSize);
					itemRect.anchoredPosition -= new Vector2(0, offsetY);
					break;
				case LayoutType.DownToUp:
					itemRect.anchoredPosition += new Vector2(0, SpacingSize);
					itemRect.anchoredPosition += new Vector2(0, offsetY);
					break;
				}
				itemRect.anchoredPosition += new Vector2(parameter.OffsetX, parameter.OffsetY);
			}
		}

		// Scales only direct children, by the same factors as the item.
		if(changeScaleToChildren)
		{
			changeItemChildrenScale(item, parameter);
		}
	}

	private void changeItemChildrenScale(GameObject item, LayoutParameter parameter)
	{
		if(item == null)
		{
			return;
		}

		for(int i = 0; i < item.transform.childCount; i++)
		{
			RectTransform child = item.transform.GetChild(i).GetComponent<RectTransform>();
			if(child != null)
			{
				child.sizeDelta = new Vector2(child.sizeDelta.x * parameter.ScaleX, child.sizeDelta.y * parameter.ScaleY);
			}
		}
	}

	/// <summary>
	/// Builds a LayoutParameter from loose values and delegates to the other AddItem.
	/// </summary>
	public void AddItem(GameObject item, float itemScaleX = 1, float itemScaleY = 1, float offsetX = 0, float offsetY = 0, bool changeScaleToChildren = false)
	{
		LayoutParameter parameter = new LayoutParameter(itemScaleX, itemScaleY, offsetX, offsetY);
		AddItem(item, parameter, changeScaleToChildren);
	}

	protected void clearItemList()
	{
		if (m_itemList.Count > 0) 
		{
			m_itemList.Clear();
		}
	}

	protected void clearItemParameterDict()
	{
		if (m_itemParameterDict.Count > 0) 
		{
			m_itemParameterDict.Clear();
		}
	}

	protected LayoutParameter getItemParameter(string itemGameObjectName)
	{
		if (m_itemParameterDict.ContainsKey (itemGameObjectName)) 
		{
			return m_itemParameterDict[itemGameObjectName];
		}
		return null;
	}

	protected void removeItemParameter(string itemGameObjectName)
	{
		if (m_itemParameterDict.ContainsKey (itemGameObjectName)) 
		{
			m_itemParameterDict.Remove(itemGameObjectName);
		}
	}

	public void ClearAllItem()
	{
		if (m_itemList != null && m_itemList.Count > 0) 
		{
			// Destroys from a copied array rather than walking m_itemList directly, then clears
			// the list and the parameters.
			GameObject[] clientItemList = new GameObject[m_itemList.Count];
			for (int i = 0; i < m_itemList.Count; i++) 
			{
				clientItemList[i] = m_itemList[i];
			}

			for (int i = 0; i < clientItemList.Length; i++) 
			{
				GameObject itemGo = clientItemList[i];
				if(itemGo != null)
				{
					UI_PrefabLoader.DestroyGameObject(itemGo);
				}
			}
		}
		clearItemList ();
		clearItemParameterDict ();
	}
}
