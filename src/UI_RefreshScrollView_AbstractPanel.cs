/*
 * Base for panels that rebuild a scroll view from a data list. RenewData clears the index-to-data
 * map, refills it from getItemDataList with keys 0, 1, 2 and so on, destroys the Grid's children
 * and then calls setScrollViewItemData so the subclass can create items. Subclasses read entries
 * through GetItemData. Each show scrolls the Grid back to the top.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class UI_RefreshScrollView_AbstractPanel<T> : MultiUIPanelBase
{
	public GameObject MainScrollView;
	public GameObject Grid;

	protected Dictionary<int, T> m_itemIndexToItemDataDict;

	abstract protected void  setScrollViewItemData();
	abstract protected List<T>  getItemDataList();
	abstract public void Item_OnClick(int index, GameObject item);


	public override void Initialize ()
	{
		// The dictionary must exist before RenewData runs, because ClearItemIndexToItemDataDict
		// reads its Count.
		m_itemIndexToItemDataDict = new Dictionary<int, T>();

		base.Initialize ();
	}

	protected override void OnShow ()
	{
		base.OnShow ();

		ResetGridPosition();
	}

	public override void RenewData ()
	{
		base.RenewData ();

		refreshScrollViewData();
	}

	protected virtual void refreshScrollViewData()
	{
		ClearItemIndexToItemDataDict();
		setItemDataDict ();
		ClearScrollViewItems ();
		// The order matters: data is keyed before the old items are destroyed and the new ones
		// built, so the subclass can read the fresh map.
		setScrollViewItemData ();
	}

	protected virtual void setItemDataDict ()
	{
		List<T> itemDataList = getItemDataList ();

		int itemIndex = 0;
		foreach(T itemData in itemDataList)
		{
			// Keys come from list position, so the list [a, b, c] becomes {0: a, 1: b, 2: c}. An
			// existing key keeps its earlier value.
			if(m_itemIndexToItemDataDict.ContainsKey(itemIndex) == false)
			{
				m_itemIndexToItemDataDict.Add(itemIndex, itemData);
			}

			itemIndex++;
		}
	}

	protected void ResetGridPosition()
	{
		if (Grid == null || Grid == null) {
			return;
		}


		RectTransform gridRectTransform = Grid.GetComponent<RectTransform>();

		// Only y is reset to 0. Horizontal position is kept.
		gridRectTransform.anchoredPosition = new Vector2 (gridRectTransform.anchoredPosition.x, 0);
	}

	protected void ClearItemIndexToItemDataDict()
	{
		if(m_itemIndexToItemDataDict.Count > 0)
		{
			m_itemIndexToItemDataDict.Clear();
		}
	}

	public virtual void ClearScrollViewItems()
	{
		if (Grid == null || Grid == null || Grid.transform.childCount == 0) 
		{
			return;
		}


		// Children are copied to an array before any destroy call, so the loop does not walk a
		// changing child list.
		GameObject[] children = new GameObject[Grid.transform.childCount];

		for (int i = 0; i < Grid.transform.childCount; i++) 
		{
			children[i] = Grid.transform.GetChild (i).gameObject;
		}


		for (int i = 0; i < children.Length; i++) 
		{
			if(children[i] != null)
			{
				UI_PrefabLoader.DestroyGameObject(children[i]);
			}
		}
	}

	public virtual T GetItemData<K>(int index) where K : T
	{
		if (m_itemIndexToItemDataDict.ContainsKey (index)) {
			return m_itemIndexToItemDataDict[index];
		}

		// Returns default(T) for an unknown index, which is null for reference types.
		return default(T);
	}

	void Awake () {
	
	}

	void Start () {
	
	}
	
	void Update () {
	
	}
}
