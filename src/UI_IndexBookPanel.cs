/*
 * Tabbed scroll panel filled with ten generated placeholder entries. Showing the panel builds the
 * entries with fakeData and then selects tab "A". Each tab click sets m_sortType through
 * RenewContent and calls RenewData, and getItemDataList picks the entries for that type.
 * setScrollViewItemData creates one IndexBookItem prefab under itemArea per entry.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;


public class UI_IndexBookPanel : UI_RefreshScrollView_TabPanel<UI_IndexBookPanel.fakeItem>
{
	/// <summary>
	/// Nothing here assigns it, so it stays 0 and OnShow activates the first tab.
	/// </summary>
	private int ActiveDefaultTabButtonIndex;

	private Dictionary<int, fakeItem> itemDataDic;
	private Dictionary<int, fakeItem> fakeItemDic;
	private itemType m_sortType;
	private static UI_IndexBookPanel m_instance;
	public static UI_IndexBookPanel Instance
	{
		get
		{
			return m_instance;
		}
	}

	/// <summary>
	/// Names other than A, B and C are ignored; the call goes through Instance, which Awake sets.
	/// </summary>
	public override void TabButton_OnClick (string typeName)
	{
		switch (typeName)
		{
		case "A":
			Instance.RenewContent(itemType.A);
			break;
		case "B":
			Instance.RenewContent(itemType.B);
			break;
		case "C":
			Instance.RenewContent(itemType.C);
			break;
		}


		
		
	}


	public struct fakeItem
	{
		public Sprite image;
		public Sprite frame;
		public itemType type;
		public string name;
	}

	#region ScrollView
	public GameObject itemPrefab;
	public Transform itemArea;

	private List<GameObject> itemList = new List<GameObject>();



	protected override void setScrollViewItemData()
	{
		ListTool.resetList(itemList);

		for (int i = 0; i < m_itemIndexToItemDataDict.Count; i++) {
			GameObject itemGO = UI_PrefabLoader.Load(PrefabName.IndexBookItem, itemArea.gameObject, GetType());
			itemList.Add(itemGO);

		}
	}

	/// <summary>
	/// Tab A returns every entry, tab B returns only entries whose type is A, and any other type,
	/// such as C, returns an empty list.
	/// </summary>
	protected override List<fakeItem> getItemDataList()
	{
		Dictionary<int, fakeItem> retDic = new Dictionary<int, fakeItem>();
		switch (m_sortType)
		{
		case itemType.A:
			retDic = fakeItemDic;
			break;
		case itemType.B:
			foreach (KeyValuePair<int, fakeItem> data in fakeItemDic)
			{
				if (data.Value.type == itemType.A)
				{
					retDic.Add(data.Key, data.Value);
				}
			}
			break;
		}
		return retDic.Values.ToList();
	}

	public void onClickItem()
	{
		PlayerData pd = DataManager.Instance.GetPlayerData;

		List<ItemDBEntity> itemList = pd.itemDictionary.Values.ToList();

		// Needs at least one item, because on an empty dictionary itemList[0] throws.
		UI_EquipmentPopUp.Instance.Show(itemList[0]);
	}

	public override void Item_OnClick(int index, GameObject item)
	{
	}
	#endregion


	private void Start()
	{

	}



	private void Update()
	{

	}

	private void Awake()
	{
		m_instance = this;
	}

	protected override void OnShow()
	{
		base.OnShow();
		fakeData();
		ActiveTabButton (ActiveDefaultTabButtonIndex);
		itemDataDic = new Dictionary<int, fakeItem> ();
		TabButton_OnClick ("A");
	}

	public void fakeData()
	{
		fakeItemDic = new Dictionary<int, fakeItem> ();
		for (int i = 0; i < 10; i++) {
			fakeItem fakeItemInstance = new fakeItem();
			// Types cycle by index: i = 4 gives 4 % 3 = 1, type B, with name "1".
			fakeItemInstance.type = (itemType) (i % 3);
			Sprite image;
			Sprite frame;
			ImageLoader.LoadItemPicAandFrame("pic300"+(i%3).ToString(), string.Empty, out image,out frame);
			fakeItemInstance.image = image;
			fakeItemInstance.frame = frame;
			fakeItemInstance.name = (i % 3).ToString();
			fakeItemDic.Add(i, fakeItemInstance);
		}
	}

	public enum itemType
	{
		A = 0,
		B = 1,
		C = 2
	}

	public void RenewContent(itemType type)
	{
		m_sortType = type;
		RenewData ();
	}
	public UIWidgetConfig CreateConfig()
	{
		return new UIWidgetConfig(this);
	}
}
