/*
 * Lists the player's owned items in a tabbed scroll view filtered by category. A tab click maps
 * the tab name to an ItemListSortCategory, stores it in m_sortType and calls the base class's
 * RenewData. getItemDataList then turns m_sortType into a set of item types, keeps the player's
 * items whose excel type is in that set and whose quantity is positive, and sorts them by id.
 * setScrollViewItemData builds one ItemObject prefab per entry under Grid and wires its click to
 * open the item detail panel through UI_ItemListPanel.
 */
using UnityEngine;
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Utilities;

public class UI_ItemListSubPanel : UI_RefreshScrollView_TabPanel<ItemDBEntity> {
    public int ActiveDefaultTabButtonIndex = 0;

    private static UI_ItemListSubPanel m_instance;

    /// <summary>
    /// The current category; it is read by getItemDataList and written by RenewContent and the
    /// SortType setter.
    /// </summary>
    ItemListSortCategory m_sortType = ItemListSortCategory.All;

    public ItemListSortCategory SortType {
        get { return m_sortType; }

        set { m_sortType = value; }
    }

    void Awake() {
        m_instance = this;
    }

    public override void Show(bool playAnimation = false) {
        base.Show(playAnimation);
        // Each time the panel opens, it reselects the tab at ActiveDefaultTabButtonIndex, which is
        // 0 unless changed on the component.
        ActiveTabButton(ActiveDefaultTabButtonIndex);
    }

    public override void TabButton_OnClick(string typeName) {
        // Tab names other than these four do nothing, so the previous category and content stay on
        // screen.
        switch (typeName) {
            case "All":
                RenewContent(ItemListSortCategory.All);
                break;
            case "Equipment":
                RenewContent(ItemListSortCategory.Equipment);
                break;
            case "HeroSoulGem":
                RenewContent(ItemListSortCategory.HeroSoulGem);
                break;
            case "Consumable":
                RenewContent(ItemListSortCategory.Consumable);
                break;
        }
    }

    protected override void setScrollViewItemData() {
        if (Grid == null || Grid == null) {
            return;
        }

        for (int i = 0; i < m_itemIndexToItemDataDict.Count; i++) {
            int itemId = m_itemIndexToItemDataDict[i].itemId;
            // The quantity is read again from player data instead of from the list entry, so an
            // item whose count fell to zero after the list was built gets no slot.
            int quantity =
                DataManager.Instance.GetPlayerData.getItemQuantity(itemId);

            if (quantity <= 0) {
                continue;
            }

            GameObject itemObj
                = UI_PrefabLoader.Load(
                    PrefabName.ItemObject,
                    Grid,
                    this.GetType()
                );

            // Each slot is drawn at 1.1 times the prefab's scale.
            itemObj.transform.localScale = Vector3.one * 1.1f;

            ItemObject iio = itemObj.GetComponent<ItemObject>();
            // Each slot gets a new entity holding the fresh quantity, not the list's entity.
            iio.setItem(new ItemDBEntity(itemId, quantity));

            iio.setDisplayParameter(true, true, true, true);
            iio.setCallback(OnClick_ItemObject);
        }
    }

    protected override List<ItemDBEntity> getItemDataList() {
        Dorvimex.Game.Entity.PlayerData playerData
            = DataManager.Instance.GetPlayerData;

        Dictionary<int, ItemDBEntity> idb_Dic =
            new Dictionary<int, ItemDBEntity>();

        HashSet<ItemType> itemTypes = new HashSet<Dorvimex.Game.Utilities.ItemType>();
        // All covers six types and Consumable covers four; a Ticket, for example, shows under All
        // and Consumable but not under Equipment or HeroSoulGem. A category matching none of these
        // branches leaves the set empty, so the list comes back empty.
        if(m_sortType == ItemListSortCategory.All) {
            itemTypes.Add(ItemType.PlayerConsumable);
            itemTypes.Add(ItemType.HeroConsumable);
            itemTypes.Add(ItemType.Equipment);
            itemTypes.Add(ItemType.HeroSoulGem);
            itemTypes.Add(ItemType.Ticket);
            itemTypes.Add(ItemType.PlayerConsumable2);
        }
        else if(m_sortType == ItemListSortCategory.Consumable) {
            itemTypes.Add(ItemType.PlayerConsumable);
            itemTypes.Add(ItemType.PlayerConsumable2);
            itemTypes.Add(ItemType.HeroConsumable);
            itemTypes.Add(ItemType.Ticket);
        }
        else if(m_sortType == ItemListSortCategory.Equipment) {
            itemTypes.Add(ItemType.Equipment);
        }
        else if (m_sortType == ItemListSortCategory.HeroSoulGem) {
            itemTypes.Add(ItemType.HeroSoulGem);
        }

        // Items with no excel data are dropped whatever the category, because their type cannot be
        // checked.
        List<ItemDBEntity> list_Return
            = playerData.itemDictionary.Values.ToList<ItemDBEntity>()
                .FindAll(a =>
                    (a.excelData != null && itemTypes.Contains(a.excelData.itemType))
                    && (a.quantity > 0)
                );

        // Sorts by itemId ascending, so ids 1003, 1001 come out as 1001, 1003.
        list_Return.Sort((x, y) => { return x.itemId.CompareTo(y.itemId); });

        return list_Return;
    }

    public void RenewContent(ItemListSortCategory type) {
        m_sortType = type;

        RenewData();
    }

    public void OnClick_ItemObject(ItemObject itemObj) {
        UI_ItemListPanel.Instance.ShowItemDetailPanel(itemObj.item, true);
    }

    public override void Item_OnClick(int index, GameObject item) {
    }
}
