/*
 * Lists the items that can be obtained from either a gacha entry or an exception-exchange entry,
 * grouped into tabs by item kind. A Show overload stores one source and clears the other; OnShow
 * then sets the title, fills itemTable and sets up the tabs. initItemTable groups item ids into
 * sets keyed by the kind from typeTransform. initTabs shows only the tabs whose parameter names a
 * kind present in that table and clicks the first one, and each tab click rebuilds the grid
 * through setUpGrid.
 */
using System;
using System.Collections.Generic;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class UI_GachaInfoPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public GameObject grid;
    public Text title;
    public NewTabGroup tabGroup;

    private static UI_GachaInfoPopUp m_instance;

    private GachaExcelEntity gachaData;
    private ExceptionExchangeDBEntity exGachaData;

    /// <summary>
    /// Item ids per display kind. The HashSet keeps each id once, even when it appears in both
    /// gacha pools or repeats in the exchange rules.
    /// </summary>
    private Dictionary<ItemType, HashSet<int>> itemTable = new Dictionary<ItemType, HashSet<int>>();
    bool hasContent = false;


    public static UI_GachaInfoPopUp Instance {
        get {
            if (UI_GachaInfoPopUp.m_instance == null) {
                UI_GachaInfoPopUp.m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GachaInfoPopUp>();
            }
            return UI_GachaInfoPopUp.m_instance;
        }
    }

    private void OnDestroy()
    {
        UI_GachaInfoPopUp.m_instance = null;
    }

    /// <summary>
    /// Clearing exGachaData makes OnShow and initItemTable treat this as a normal gacha.
    /// </summary>
    public void Show(GachaExcelEntity gacha)
    {
        this.exGachaData = null;
        this.gachaData = gacha;
        base.Show(true);
    }

    public void Show(ExceptionExchangeDBEntity exGacha)
    {
        this.gachaData = null;
        this.exGachaData = exGacha;
        base.Show(true);
    }

    protected override void OnShow()
    {
        base.OnShow();
        if (this.gachaData != null)
        {
            this.title.text = this.gachaData.getName;
        }

        // After either Show overload only one source is non-null, so at most one title assignment
        // applies.
        if (this.exGachaData != null)
        {
            title.text = PanelContentExcelManager.GetContentText("TimeChest");
        }

        this.initItemTable();
        this.initTabs();

    }

    private void initItemTable()
    {
        // Cleared first so that entries from the previous showing do not survive.
        this.itemTable.Clear();

        if (this.gachaData != null)
        {
            List<GachaItemExcelEntity> allItems = GachaMatchExcelManager.Instance.getPool(this.gachaData.normalGachaPoolId).getAllItems();
            for (int i = 0; i < allItems.Count; i++)
            {
                // An item is listed when its unlockNormalStage is "0" or the player has cleared
                // its unlockStage. Locked items get no entry, which can leave a kind without a
                // tab.
                if (allItems[i].unlockNormalStage == "0" || DataManager.Instance.GetPlayerData.checkStageProgress(allItems[i].unlockStage) == StageProgressState.cleared)
                {
                    ItemType itemtype = this.typeTransform(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(allItems[i].itemId).itemType);
                    if (!this.itemTable.ContainsKey(itemtype))
                    {
                        this.itemTable.Add(itemtype, new HashSet<int>());
                    }
                    if (!this.itemTable[itemtype].Contains(allItems[i].itemId))
                    {
                        this.itemTable[itemtype].Add(allItems[i].itemId);
                    }
                }
            }
            // The bonus sub-group pool is merged into the same table under the same unlock rule;
            // an id already added from the normal pool is kept once.
            allItems = GachaMatchExcelManager.Instance.getPool(this.gachaData.bonusSubGroupId).getAllItems();
            for (int i = 0; i < allItems.Count; i++)
            {
                if (allItems[i].unlockNormalStage == "0" || DataManager.Instance.GetPlayerData.checkStageProgress(allItems[i].unlockStage) == StageProgressState.cleared)
                {
                    ItemType itemtype = this.typeTransform(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(allItems[i].itemId).itemType);
                    if (!this.itemTable.ContainsKey(itemtype))
                    {
                        this.itemTable.Add(itemtype, new HashSet<int>());
                    }
                    if (!this.itemTable[itemtype].Contains(allItems[i].itemId))
                    {
                        this.itemTable[itemtype].Add(allItems[i].itemId);
                    }
                }
            }
        }
        else if (this.exGachaData != null)
        {
            hasContent = false;
            // Exchange rules are listed without any unlock check.
            foreach (ExceptionExchangeItemEntry entry in this.exGachaData.gainItemsRule)
            {
                ItemType itemtype = this.typeTransform(DataWithIDManager<ItemExcelEntity, int>.Instance.GetDataByID(entry.itemId).itemType);
                if (!this.itemTable.ContainsKey(itemtype))
                {
                    this.itemTable.Add(itemtype, new HashSet<int>());
                }
                if (!this.itemTable[itemtype].Contains(entry.itemId))
                {
                    this.itemTable[itemtype].Add(entry.itemId);
                }
            }
        }
    }

    /// <summary>
    /// Tabs are matched to itemTable by their parameter string, which must equal an ItemType name
    /// exactly; tabs with any other parameter are hidden. If no tab matches, no tab is clicked and
    /// setUpGrid does not run.
    /// </summary>
    private void initTabs()
    {
        this.tabGroup.init(new Action<string>(this.onClickTab));
        NewTabButton newTabButton = null;
        foreach (NewTabButton newTabButton2 in this.tabGroup.tabButtons)
        {
            if (Enum.IsDefined(typeof(ItemType), newTabButton2.parameter))
            {
                ItemType itemType = (ItemType)Enum.Parse(typeof(ItemType), newTabButton2.parameter);
                if (this.itemTable.ContainsKey(itemType))
                {
                    newTabButton2.gameObject.SetActive(true);
                    // The first visible tab in tabButtons order becomes the selected one.
                    if (newTabButton == null)
                    {
                        newTabButton = newTabButton2;
                    }
                }
                else
                {
                    newTabButton2.gameObject.SetActive(false);
                }
            }
            else
            {
                newTabButton2.gameObject.SetActive(false);
            }
        }
        if (newTabButton != null)
        {
            newTabButton.OnClick();
        }
    }

    private void onClickTab(string tabParam)
    {
        if (Enum.IsDefined(typeof(ItemType), tabParam))
        {
            ItemType itemType = (ItemType)Enum.Parse(typeof(ItemType), tabParam);
            this.setUpGrid(itemType);
        }
    }

    /// <summary>
    /// Destroys the old cells and builds one GachaInfo_SItem per id of the chosen kind; a kind with
    /// no entry leaves the grid empty.
    /// </summary>
    public void setUpGrid(ItemType itemType)
    {
        MultiUIPanelBase.DestroyAllChildGameObject(this.grid);
        if (this.itemTable.ContainsKey(itemType))
        {
            foreach (int current in this.itemTable[itemType])
            {
                GameObject gameObject = UI_PrefabLoader.Load(PrefabName.GachaInfo_SItem, this.grid, base.GetType());
                ItemDBEntity item = new ItemDBEntity(current, 1, 0f);
                gameObject.GetComponent<GachaInfoSItem>().init(item);
            }
        }
    }

    public void BlackBackground_OnClick()
    {
        this.Hide(true);
    }

    protected override void OnHide()
    {
        base.OnHide();
        // Cells are destroyed on hide so a later show starts from an empty grid.
        MultiUIPanelBase.DestroyAllChildGameObject(this.grid);
    }

    /// <summary>
    /// Folds item types into the three tab kinds. FullHero and HeroSoulGem keep their type, and
    /// every other type, None included, becomes Currency; for example, a HeroSoulGem item lands
    /// under HeroSoulGem and any other item under Currency.
    /// </summary>
    public ItemType typeTransform(ItemType inputType)
    {
        ItemType result = ItemType.None;
        switch (inputType)
        {
            case ItemType.FullHero:
                result = ItemType.FullHero;
                break;
            case ItemType.HeroSoulGem:
                result = ItemType.HeroSoulGem;
                break;
            default:
                result = ItemType.Currency;
                break;
        }
        return result;
    }
}
