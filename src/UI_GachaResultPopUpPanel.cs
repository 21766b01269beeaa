/*
 * Shows the items won from a gacha draw in a grid, with buttons to draw again or to confirm. Show
 * copies the items into m_itemList, stores the buy-again and confirm callbacks, shows the price
 * and the matching buy button, and fires the animator. The grid itself is built by showItemToGrid
 * through OnShow and RenewData. Every FullHero item also queues a hero on a stack, and the heroes
 * are shown one at a time in UI_HeroBigPicturePopUp, each close popping the next. ReShowItemList
 * swaps in a new result on the open panel without touching the callbacks or the price.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Utilities;
using UnityEngine;
using UnityEngine.UI;


public class UI_GachaResultPopUpPanel : MultiUIPopUpPanel, IBlackGroundOnClick
{
    public enum ShowOneButtonName
    {
        BuyOnceButton,
        BuyManyTimesButton
    }

    public GameObject Grid;
    public GameObject ShowOneButtonObj;
    public Animator AnimationModel;

    public ItemObject resourceItem;
    public Text ResourceCost;
    public Text characterToSoul;
    public Text title;
    public Text buyOneButtonText;
    public Text buyManyButtonText;

    private static UI_GachaResultPopUpPanel m_instance;
    /// <summary>
    /// Copy of the last item list passed in; the grid is rebuilt from this list, not from the
    /// caller's.
    /// </summary>
    private List<ItemDBEntity> m_itemList = new List<ItemDBEntity>();
    private Action m_buyAgainAction;
    private Action m_confirmAction;
    /// <summary>
    /// Maps each grid index to the item shown in that cell; filled by showItemToGrid and read by
    /// getSItemData.
    /// </summary>
    private Dictionary<int, ItemDBEntity> m_indexToItemDBEntityDict;

    /// <summary>
    /// Children of ShowOneButtonObj keyed by GameObject name. ShowOneButtonName values are looked
    /// up here by their enum name.
    /// </summary>
    private Dictionary<string, GameObject> m_showOneButtonDict;
    /// <summary>
    /// Heroes still to be shown in the big picture popup. Because it is a stack, they appear in
    /// reverse order of the item list.
    /// </summary>
    private Stack<HeroDBEntity> heroList = new Stack<HeroDBEntity>();

    public static UI_GachaResultPopUpPanel Instance {
        get {
            if (UI_GachaResultPopUpPanel.m_instance == null) {
                UI_GachaResultPopUpPanel.m_instance =
                    UI_MainUIManager.Instance.tryGetInstance<UI_GachaResultPopUpPanel>();
            }
            return UI_GachaResultPopUpPanel.m_instance;
        }
    }

    public override void Initialize()
    {
        if (this.m_isInitialized)
        {
            this.m_itemList = new List<ItemDBEntity>();
        }
        this.m_indexToItemDBEntityDict = new Dictionary<int, ItemDBEntity>();
        this.m_showOneButtonDict = new Dictionary<string, GameObject>();
        base.Initialize();
        this.setShowOneButton();
    }

    /// <summary>
    /// The confirm callback is dropped on every hide, and UI_MainUIManager rechecks its extend
    /// buttons and reminders before the base hide runs.
    /// </summary>
    public override void Hide(bool playAnimation = false)
    {
        if (this.m_isInitialized)
        {
            this.m_buyAgainAction = null;
        }
        this.m_confirmAction = null;
        UI_MainUIManager.Instance.checkExtendButtonsAndReminder();
        base.Hide(playAnimation);
    }

    /// <summary>
    /// Replaces the result on the panel without calling Show. The grid is cleared before the list
    /// is set, so even an empty new list leaves no old cells. Callbacks, price and the visible buy
    /// button stay as they were.
    /// </summary>
    public void ReShowItemList(List<ItemDBEntity> _itemList)
    {
        this.clearGridAndItemData();
        this.setItemList(_itemList);
        this.showItemToGrid();
        this.activeAnimationModel();
        this.characterToSoul.gameObject.SetActive(false);

        // Example: for items [hero A, coins, hero B], the stack holds B on top of A, so B is shown
        // first. If the player already owns either hero, the characterToSoul text is shown.
        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].excelData.itemType == ItemType.FullHero)
            {
                // The hero id is taken from the baseValue of the item's ItemHero attribute.
                var improveData = _itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                HeroDBEntity heroData = new HeroDBEntity();
                heroData.heroId = improveData.baseValue;
                heroList.Push(heroData);
                if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroData.heroId))
                {
                    this.characterToSoul.gameObject.SetActive(true);
                }
            }
        }

        showNewHero();

        textLocalization();
    }

    public void textLocalization()
    {
        this.buyOneButtonText.text = PanelContentExcelManager.GetContentText("GachaResult_Single");
        this.buyManyButtonText.text = PanelContentExcelManager.GetContentText("GachaResult_Multiple");
        this.title.text = PanelContentExcelManager.GetContentText("GachaResult_Title");
    }


    /// <summary>
    /// m_itemList is filled before base.Show so that any OnShow it triggers builds the grid from
    /// the new items. characterToSoul is hidden first and shown again by the loop below only when a
    /// drawn hero is already owned.
    /// </summary>
    public void Show(List<ItemDBEntity> _itemList, UI_GachaResultPopUpPanel.ShowOneButtonName name, ItemDBEntity priceItemData, Action _buyAgainAction, Action _confirmAction)
    {
        this.setItemList(_itemList);
        this.m_buyAgainAction = _buyAgainAction;
        this.m_confirmAction = _confirmAction;
        base.Show(true);
        this.characterToSoul.gameObject.SetActive(false);
        this.showPrice(priceItemData);
        this.showOneButton(name);
        this.activeAnimationModel();

        for (int i = 0; i < _itemList.Count; i++)
        {
            if (_itemList[i].excelData.itemType == ItemType.FullHero)
            {
                var improveData = _itemList[i].excelData.itemAttributes[AttributeType.ItemHero];
                HeroDBEntity heroData = new HeroDBEntity();
                heroData.heroId = improveData.baseValue;
                heroList.Push(heroData);
                if (DataManager.Instance.GetPlayerData.heroDictionary.ContainsKey(heroData.heroId))
                {
                    this.characterToSoul.gameObject.SetActive(true);
                }
            }
        }

        showNewHero();

        textLocalization();
    }

    /// <summary>
    /// Pops one hero and passes showNewHeroAction as the popup's callback, which chains through the
    /// rest of the stack. Does nothing when the stack is empty.
    /// </summary>
    public void showNewHero()
    {
        if (heroList.Count != 0)
        {
            HeroDBEntity heroData = heroList.Pop();
            UI_HeroBigPicturePopUp.Instance.Show(heroData, showNewHeroAction);
        }
    }

    /// <summary>
    /// Between heroes the popup is hidden with false and reopened for the next one; after the last
    /// hero it is hidden with true.
    /// </summary>
    public void showNewHeroAction()
    {
        if (heroList.Count != 0)
        {
            UI_HeroBigPicturePopUp.Instance.Hide(false);
            showNewHero();
        }
        else
        {
            UI_HeroBigPicturePopUp.Instance.Hide(true);
        }
    }

    protected override void OnShow()
    {
        base.OnShow();
        this.RenewData();
    }

    public override void RenewData()
    {
        base.RenewData();
        this.showItemToGrid();
    }

    /// <summary>
    /// A null price leaves the price icon and text as they were on the previous showing.
    /// </summary>
    private void showPrice(ItemDBEntity priceItem)
    {
        if (priceItem == null)
        {
            return;
        }

        resourceItem.setItem(priceItem);

        string text = priceItem.quantity.ToString();
        if (this.ResourceCost != null)
        {
            this.ResourceCost.text = text;
        }
    }

    /// <summary>
    /// When two children share a name, the first one keeps the entry. Without a ShowOneButtonObj
    /// the dictionary stays empty and showOneButton shows no button.
    /// </summary>
    private void setShowOneButton()
    {
        if (ShowOneButtonObj == null)
        {
            return;
        }
        if (m_showOneButtonDict.Count > 0)
        {
            m_showOneButtonDict.Clear();
        }
        for (int i = 0; i < ShowOneButtonObj.transform.childCount; i++)
        {
            GameObject child = ShowOneButtonObj.transform.GetChild(i).gameObject;
            if (!m_showOneButtonDict.ContainsKey(child.name))
            {
                m_showOneButtonDict.Add(child.name, child);
            }
        }
    }

    private void hideAllShowOneButton()
    {
        if (m_showOneButtonDict.Count <= 0)
        {
            return;
        }
        foreach (KeyValuePair<string, GameObject> pair in m_showOneButtonDict)
        {
            pair.Value.SetActive(false);
        }
    }

    /// <summary>
    /// Hides every mapped button, then enables the one named after the enum value, for example
    /// BuyManyTimesButton. If no child has that name, all of them stay hidden.
    /// </summary>
    private void showOneButton(ShowOneButtonName name)
    {
        this.hideAllShowOneButton();
        if (m_showOneButtonDict.ContainsKey(name.ToString()))
        {
            m_showOneButtonDict[name.ToString()].SetActive(true);
        }
    }

    /// <summary>
    /// Fires the animator trigger each time a result is shown, and is skipped when no Animator is
    /// assigned.
    /// </summary>
    private void activeAnimationModel()
    {
        if(AnimationModel == null)
        {
            return;
        }
        AnimationModel.SetTrigger("S");
    }

    private void setItemList(List<ItemDBEntity> newItemList)
    {
        if (this.m_itemList.Count > 0)
        {
            this.m_itemList.Clear();
        }
        for (int i = 0; i < newItemList.Count; i++)
        {
            ItemDBEntity item = newItemList[i];
            this.m_itemList.Add(item);
        }
    }

    private void clearGridAndItemData()
    {
        if (Grid == null)
        {
            return;
        }
        if (this.m_indexToItemDBEntityDict.Count > 0)
        {
            this.m_indexToItemDBEntityDict.Clear();
        }
        MultiUIPanelBase.DestroyAllChildGameObject(this.Grid);
    }

    /// <summary>
    /// An empty list returns before clearing, so the previous cells stay. Otherwise the old cells
    /// and the index map are cleared, and one cell is built per item with its list position as
    /// m_Index.
    /// </summary>
    private void showItemToGrid()
    {
        if (Grid == null || m_itemList.Count <= 0)
        {
            return;
        }
        this.clearGridAndItemData();
        for (int i = 0; i < m_itemList.Count; i++)
        {
            ItemDBEntity item = this.m_itemList[i];
            GameObject go = UI_PrefabLoader.Load(PrefabName.GachaResultPopUpPanel_SItem, this.Grid, this.GetType());
            GachaResultPopUpPanel_SItem component = go.GetComponent<GachaResultPopUpPanel_SItem>();
            if (component != null)
            {
                component.m_Index = i;
                component.setItem(item);
                if (!this.m_indexToItemDBEntityDict.ContainsKey(component.m_Index))
                {
                    this.m_indexToItemDBEntityDict.Add(component.m_Index, item);
                }
            }
        }
    }

    /// <summary>
    /// Tapping the background confirms, just like the confirm button: it runs the confirm callback
    /// and then hides.
    /// </summary>
    public void BlackBackground_OnClick()
    {
        this.Confirm_OnClick();
    }

    /// <summary>
    /// Runs the buy-again callback without hiding this panel.
    /// </summary>
    public void ShowOneButton_OnClick()
    {
        if (this.m_buyAgainAction != null)
        {
            this.m_buyAgainAction();
        }
    }

    public void Confirm_OnClick()
    {
        if (this.m_confirmAction != null)
        {
            this.m_confirmAction();
        }
        this.Hide(true);
    }

    /// <summary>
    /// Returns the item shown at a grid index, or null for an index with no cell.
    /// </summary>
    private ItemDBEntity getSItemData(int index)
    {
        if (this.m_indexToItemDBEntityDict.ContainsKey(index))
        {
            return this.m_indexToItemDBEntityDict[index];
        }
        return null;
    }

    private void Awake()
    {
        UI_GachaResultPopUpPanel.m_instance = this;
    }

    private void OnDestroy()
    {
        UI_GachaResultPopUpPanel.m_instance = null;
    }

    private void Start()
    {
    }

    private void Update()
    {
    }
}
