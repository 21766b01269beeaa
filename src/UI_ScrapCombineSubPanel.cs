/*
 * Lists the player's equipment scrap items in a tabbed scroll view. A tab click stores the sort
 * category through RenewContent and calls RenewData. getItemDataList picks the items for that
 * category, and setScrollViewItemData builds one entry per item the player holds. Clicking an
 * entry hands its item to UI_ScrapCombinePanel for the detail view. Instance is set only in Awake,
 * so it stays null until this object wakes.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class UI_ScrapCombineSubPanel : UI_RefreshScrollView_TabPanel<ItemDBEntity>
{
    public int ActiveDefaultTabButtonIndex;

    private static UI_ScrapCombineSubPanel m_instance;

    private ScrapCombineSortCategory m_sortType;

    public static UI_ScrapCombineSubPanel Instance { get { return m_instance; } }
    public ScrapCombineSortCategory SortType { get { return m_sortType; } set { m_sortType = value; } }

    #region Unity functions
    void Awake()
    {
        m_instance = this;
    }
    #endregion

    public override void Show(bool playAnimation = false)
    {
        base.Show(playAnimation);

        // Every show reselects the default tab set in the inspector.
        ActiveTabButton(ActiveDefaultTabButtonIndex);
    }

    public override void TabButton_OnClick(string typeName)
    {
        // Tab names not listed here are ignored and leave the list unchanged.
        switch (typeName)
        {
            case "All":
                {
                    Instance.RenewContent(ScrapCombineSortCategory.All);
                    break;
                }
            case "EquipmentScrap":
                {
                    Instance.RenewContent(ScrapCombineSortCategory.EquipmentScrap);
                    break;
                }
        }
    }

    protected override void setScrollViewItemData()
    {
        if (Grid == null || Grid == null)
        {
            return;
        }

        // Keeps the data index when items are skipped, so a click index still maps to its entry in
        // m_itemIndexToItemDataDict.
        for (int index = 0; index < m_itemIndexToItemDataDict.Count; ++index)
        {
            var itemId = m_itemIndexToItemDataDict[index].itemId;

            var count = DataManager.Instance.GetPlayerData.getItemQuantity(itemId);

            // Items with a zero or negative quantity get no list entry.
            if (count <= 0)
            {
                continue;
            }

            var itemObj = UI_PrefabLoader.Load(PrefabName.ItemListPanel_SItem, Grid, this.GetType());

            var item = itemObj.GetComponent<ItemListPanel_SItem>();

            item.InitializeSItem(index, Item_OnClick);

            Sprite itemSprite = null;
            Sprite itemRankSprite = null;

            //決定道具框框要讀哪張圖
            string itemPic = m_itemIndexToItemDataDict[index].excelData.itemPic;
            string itemRank = m_itemIndexToItemDataDict[index].excelData.rankExcelEntity.rankPic;
            ImageLoader.LoadItemPicAandFrame(itemPic, itemRank, out itemSprite, out itemRankSprite);

            item.SetInformation(itemSprite, itemRankSprite, count.ToString());
        }
    }
    
    protected override List<ItemDBEntity> getItemDataList()
    {
        // Keyed by item id, so each item appears once.
        Dictionary<int, ItemDBEntity> tempDic = new Dictionary<int, ItemDBEntity>();
        var player = DataManager.Instance.GetPlayerData;

        switch (m_sortType)
        {
            // Both categories select exactly the EquipScrap items; any other category gives an
            // empty list.
            case ScrapCombineSortCategory.All:
                foreach (KeyValuePair<int, ItemDBEntity> kvp in player.itemDictionary)
                {
                    if (kvp.Value != null && kvp.Value.excelData != null && kvp.Value.excelData.itemType == ItemType.EquipScrap)
                    {
                        tempDic.Add(kvp.Key, kvp.Value);
                    }
                }
                return tempDic.Values.ToList<ItemDBEntity>();

            case ScrapCombineSortCategory.EquipmentScrap:
                foreach (KeyValuePair<int, ItemDBEntity> kvp in player.itemDictionary)
                {
                    if (kvp.Value != null && kvp.Value.excelData != null && kvp.Value.excelData.itemType == ItemType.EquipScrap)
                    {
                        tempDic.Add(kvp.Key, kvp.Value);
                    }
                }
                return tempDic.Values.ToList<ItemDBEntity>();

            default:
                return new List<ItemDBEntity>();

        }
    }

    public void RenewContent(ScrapCombineSortCategory type)
    {
        m_sortType = type;
        RenewData();
    }

    public override void Item_OnClick(int index, GameObject item)
    {
        // Opens the detail view only when data is found for the clicked index.
        var data = GetItemData<ItemDBEntity>(index);

        if (data != null)
        {
            UI_ScrapCombinePanel.Instance.ShowItemDetailPanel(data, true);
        }
    }
}
