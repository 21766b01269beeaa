/*
 * Keeps a trail of items the player has drilled into while tracing combine materials, with one
 * list for item data and a parallel list of slot GameObjects. The last entry in the trail drives
 * which child panel is visible: the get-from panel for items without materials, or the combine
 * panel for items with them. Clicking a slot or moving back one step trims every entry after the
 * chosen one. Config round-trips store a copy of the trail plus the get-from grid's scroll
 * position, and RenewData rebuilds all slots from that list. Initialize must run before Show,
 * because the lists and the panel dictionary are created there.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dorvimex.Game.Entity;

public class UI_Equipment_PopUpSubPanel_CombineAndGetFrom : MultiUIPanelBase
{
	public delegate void OverHeadAction();

	public GameObject SubPanels;
	public GameObject ItemListRegion;

	private static UI_Equipment_PopUpSubPanel_CombineAndGetFrom m_instance;
	/// <summary>
	/// Built from SubPanels children that carry a MultiUIPanelBase. Dictionary.Add throws if two
	/// such children share a name.
	/// </summary>
	private Dictionary<string, MultiUIPanelBase> m_subPanelDict;

	/// <summary>
	/// Items waiting to be turned into slots. OnLoadConfig fills it and RenewData empties it after
	/// building.
	/// </summary>
	private List<ItemDBEntity> m_loadingList;

	/// <summary>
	/// 檢視一路點下去的素材的道具序的
	/// </summary>
	private List<ItemDBEntity> m_itemDataList;
	/// <summary>
	/// 檢視一路點下去的素材的道具序的
	/// </summary>
	private List<GameObject> m_itemGobjList;

	/// <summary>
	/// Index of the trail entry currently shown; -1 when the trail is empty after a rebuild.
	/// </summary>
	private int m_nowItemListIndex = 0;

	/// <summary>
	/// Positions in paramList, matching the order used by CreateConfig and SaveConfig.
	/// </summary>
	private enum Parameter
	{
		List_itemList,
		Vector3_GridLocalPosition
	};

	#region Instance
	public static UI_Equipment_PopUpSubPanel_CombineAndGetFrom instance
	{
		get
		{
			return m_instance;
		}
	}
	#endregion
	
	#region MonoBehaviour
	void Awake()
	{
		m_instance = this;
	}

	void OnDestroy()
	{
		m_instance = null;
	}
	#endregion

	public override void Initialize()
	{
		m_loadingList = new List<ItemDBEntity>();
		m_itemDataList = new List<ItemDBEntity>(); 
		m_itemGobjList = new List<GameObject>();
		base.Initialize();
		m_subPanelDict = new Dictionary<string, MultiUIPanelBase>();

		if (SubPanels != null || SubPanels != null)
		{
			for (int i = 0; i < SubPanels.transform.childCount; i++)
			{
				GameObject obj = SubPanels.transform.GetChild(i).gameObject;
				MultiUIPanelBase subPanel = obj.GetComponent<MultiUIPanelBase>();
				if ( subPanel != null)
				{
					m_subPanelDict.Add(obj.name, subPanel);
				}
			}
		}

		foreach ( MultiUIPanelBase subPanel in m_subPanelDict.Values )
		{
			if ( subPanel != null )
			{
				subPanel.Initialize();
			}
		}

		HideAllSubPanels();
	}

	public void HideAllSubPanels()
	{
		foreach ( MultiUIPanelBase subPanel in m_subPanelDict.Values )
		{
			if ( subPanel != null )
			{
				subPanel.Hide(true);
			}
		}
	}

	public UIWidgetConfig CreateConfig( ItemDBEntity _item)
	{
		// A fresh trail holds only the given item, and the zero grid position resets the get-from
		// scroll.
		UIWidgetConfig config = new UIWidgetConfig(this);
		List<ItemDBEntity> itemList = new List<ItemDBEntity>();
		itemList.Add(_item);
		config.paramList.Add(itemList);
		config.paramList.Add(Vector3.zero);
		return config;
	}

	public override UIWidgetConfig SaveConfig()
	{
		UIWidgetConfig config = new UIWidgetConfig(this);

		List<ItemDBEntity> itemList = new List<ItemDBEntity>();
		// Copies entries so that later trimming of m_itemDataList does not change the saved list.
		for ( int i = 0; i < m_itemDataList.Count; ++i )
		{
			itemList.Add( m_itemDataList[i] );
		}

		config.paramList.Add(itemList);
		config.paramList.Add(getSubPanelGridLocalPosition());

		return config;
	}

	private Vector3 getSubPanelGridLocalPosition()
	{
		Vector3 vector3 = Vector3.zero;
		// The scroll position is saved only while the get-from panel is active; otherwise zero is
		// stored.
		if (UI_Equipment_PopUpSubPanel_GetFromPanel.Instance.gameObject.activeSelf)
		{
			RectTransform rectTransform = UI_Equipment_PopUpSubPanel_GetFromPanel.Instance.Grid.GetComponent<RectTransform>();
			if (rectTransform != null)
			{
				vector3 = rectTransform.anchoredPosition;
			}
		}
		return vector3;
	}

	protected override void OnLoadConfig( UIWidgetConfig config )
	{
		base.OnLoadConfig(config);
		if ( m_loadingList.Count > 0 )
		{
			m_loadingList.Clear();
		}

		List<ItemDBEntity> itemList = config.GetParamter<List<ItemDBEntity>>((int)Parameter.List_itemList);
		m_loadingList = itemList;

		Vector3 subPanelGridlocalPosition = config.GetParamter<Vector3>((int)Parameter.Vector3_GridLocalPosition);
		// Applies the saved scroll position before RenewData shows the panels.
		UI_Equipment_PopUpSubPanel_GetFromPanel.Instance.GridRectTransform.anchoredPosition = subPanelGridlocalPosition;
		RenewData();
	}

	/// <summary>
	/// Show the specific item material
	/// </summary>
	/// <param name="item">item</param>
	public void Show( ItemDBEntity item )
	{
		Show( true );
		LoadConfig(CreateConfig(item));
	}

	public override void RenewData()
	{
		base.RenewData();

		ClearItemList();
		ClearItemGobjList();

		if ( m_loadingList.Count > 0 )
		{
			// Each loaded item becomes a slot. For example, three items produce slots 0 to 2, and
			// index 2 is shown.
			for (int i = 0; i < m_loadingList.Count; i++)
			{
				ItemDBEntity item = m_loadingList[i];
				AddToItemListRegion(item);
			}
			
			if ( m_loadingList.Count > 0 )
			{
				m_loadingList.Clear();
			}

			m_nowItemListIndex = m_itemDataList.Count - 1;
			ShowSubPanelByItem( m_nowItemListIndex );
		}
	}

	/// <summary>
	/// Adds to item list region.
	/// </summary>
	/// <param name="_item">_item.</param>
	public void AddToItemListRegion(ItemDBEntity _item)
	{
		// Without a region nothing is added, so the trail stays empty and ShowSubPanelByItem
		// ignores the resulting -1.
		if ( ItemListRegion == null || ItemListRegion == null )
		{
			return;
		}

		m_itemDataList.Add(_item);

		GameObject sItem = UI_PrefabLoader.Load(PrefabName.Equipment_PopUpSubPanel_CombineAndGetFrom_SItem, ItemListRegion, this.GetType());
		if ( sItem != null )
		{
			EquipmentSubPanel_CombineAndGetFrom_SItem obj = sItem.GetComponent<EquipmentSubPanel_CombineAndGetFrom_SItem>();
			if ( obj != null)
			{
				Sprite itemPic = null;
				Sprite itemFrame = null;

				string itemPicName = _item.excelData.itemPic;
				string rankPicName = _item.excelData.rankExcelEntity.rankPic;

				ImageLoader.LoadItemPicAandFrame(itemPicName, rankPicName, out itemPic, out itemFrame);

				// The slot's index is the count before it is appended, so it matches its position
				// in both lists. It is later returned through Item_OnClick.
				obj.InitializeSItem( m_itemGobjList.Count, Item_OnClick );
				// The first slot passes false to SetInformation, and every later slot passes true.
				if ( obj.m_Index == 0 )
				{
					obj.SetInformation( itemPic, itemFrame, false );
				}
				else
				{
					obj.SetInformation( itemPic, itemFrame, true );
				}
			}
			m_itemGobjList.Add(sItem);
		}
	}

	/// <summary>
	/// Clears the item list.
	/// </summary>
	public void ClearItemList()
	{
		if (m_itemDataList.Count > 0)
		{
			m_itemDataList.Clear();
		}
	}

	/// <summary>
	/// Clears the item gobj list.
	/// </summary>
	public void ClearItemGobjList()
	{
		if (m_itemGobjList.Count > 0)
		{
			// Destroys slots from a snapshot array, then empties the list.
			GameObject[] _itemGobjList = new GameObject[m_itemGobjList.Count];
			for ( int i = 0; i < m_itemGobjList.Count; ++i )
			{
				_itemGobjList[i] = m_itemGobjList[i];
			}

			foreach ( GameObject _item in _itemGobjList )
			{
				UI_PrefabLoader.DestroyGameObject(_item);
			}

			m_itemGobjList.Clear();
		}
	}

	/// <summary>
	/// According to the item index to show the item
	/// </summary>
	/// <param name="itemIndex">item index</param>
	public void ShowSubPanelByItem( int itemIndex )
	{
		if ( itemIndex < 0 )
		{
			return;
		}

		if ( itemIndex < m_itemDataList.Count )
		{
			ItemDBEntity item = m_itemDataList[ itemIndex ];
			HideAllSubPanels();

			// Only the last-selected item's panel is visible: GetFrom when it has no combine
			// materials, Combine otherwise.
			if ( item.excelData.combineMatrialsItemList.Count <= 0 )
			{
				UI_Equipment_PopUpSubPanel_GetFromPanel.Instance.Show(item);
			}
			else
			{
				UI_Equipment_PopUpSubPanel_CombinePanel.Instance.Show(item);
			}
		}
	}

	/// <summary>
	/// Adds to item list and show.
	/// </summary>
	/// <param name="item">Item.</param>
	public void AddToItemListAndShow( ItemDBEntity item )
	{
		if ( item != null )
		{
			AddToItemListRegion(item);
			int itemIndex = m_itemDataList.Count - 1;
			m_nowItemListIndex = itemIndex;
			ShowSubPanelByItem(itemIndex);
		}
	}

	/// <summary>
	/// Moves to item by index and remove the items after the minimum 1 index list.
	/// </summary>
	/// <param name="index">Index.</param>
	public void MoveToItemByIndex( int index )
	{
		// An index at or past the end does nothing, and a negative index is treated as 0. The
		// chosen panel is shown first, then later entries are removed from the end backwards. For
		// example, four entries with index 1 remove entries 3 and 2.
		if ( index < m_itemDataList.Count )
		{
			if ( index <= 0 )
			{
				index = 0;
			}

			m_nowItemListIndex = index;
			ShowSubPanelByItem(index);

			for ( int i = m_itemDataList.Count - 1; i > index; --i)
			{
				m_itemDataList.RemoveAt(i);
				GameObject itemGobj = m_itemGobjList[i];
				m_itemGobjList.RemoveAt(i);
				UI_PrefabLoader.DestroyGameObject(itemGobj);
			}
		}
	}

	/// <summary>
	/// Moves the one item back to the last one.
	/// </summary>
	public void MoveBackOneItem(OverHeadAction overHeadAction)
	{
		// At the first entry there is nothing to go back to, so the caller's action runs instead.
		// From index 2, the trail moves to 1 and entry 2 is removed.
		if ( m_nowItemListIndex <= 0 )
		{
			if ( overHeadAction != null )
			{
				overHeadAction();
			}
		}
		else
		{		
			--m_nowItemListIndex;
			MoveToItemByIndex(m_nowItemListIndex);
		}
	}

	/// <summary>
	/// Item_s the on click.
	/// </summary>
	/// <param name="index">Index.</param>
	/// <param name="item">Item.</param>
	public void Item_OnClick( int index, GameObject item )
	{
		// Clicking a slot returns to that point in the trail and drops every later entry.
		MoveToItemByIndex(index);
	}
}
