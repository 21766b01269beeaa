/*
 * Shows sweep results as a pop-up list. Show(list, exp) clears the scroll view content, copies the
 * result entries and the exp, makes the CanvasGroup fully opaque and opens the panel; its OnShow
 * then calls RenewData to build the rows. Each entry becomes one SweepResultGridSItem, numbered
 * from 1, with drop items in its upper grid and sweep items in its lower grid. The money shown
 * comes from setMoney, which must be called before Show for the value to reach the rows. Pressing
 * an item opens its tooltip, releasing closes it, and the close button or a background tap hides
 * the panel.
 */
using Dorvimex.SevenSouls.Utilities.Localization;
using Dorvimex.Game.Entity;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary> 掃蕩結果浮動UI </summary>
public class UI_SweepResultPopUp : MultiUIPopUpPanel, IBlackGroundOnClick
{
    /// <summary>
    /// The content of this scroll view serves as Grid. Without a ScrollView, no rows are built or
    /// cleared.
    /// </summary>
    public ScrollRect ScrollView;
    /// <summary>
    /// 本身 (全域唯一)
    /// </summary>
    private static UI_SweepResultPopUp m_instance;

    /// <summary>
    /// Rows are keyed by their index. This lookup is emptied along with the grid on each Show(list,
    /// exp).
    /// </summary>
    private Dictionary<int, SweepResultGridSItem> m_indexToSweepGridSItemDict = new Dictionary<int, SweepResultGridSItem>();
    //掉落物
    private List<DropAndSweepItemList> m_displayGainItemList = new List<DropAndSweepItemList>();
    /// <summary>
    /// Show does not reset this value, so the last amount passed to setMoney is reused for later
    /// results until setMoney is called again.
    /// </summary>
    private int m_money;
    private int m_exp;

    /// <summary>
    /// 取得實體
    /// </summary>         
    public static UI_SweepResultPopUp Instance
    {
        // Only Awake sets this and only OnDestroy clears it, so Instance is null until this pop-up
        // has awakened.
        get
        {
            return m_instance;
        }
    }

    //content用來放SItem的Grid
    public RectTransform Grid
    {
        get
        {
            if (ScrollView != null) return ScrollView.content;
            return null;
        }
    }

    #region 重新初始化
    public override void Initialize()
    {
        //判斷是重開遊戲後不是初始化
        if (m_isInitialized)
        {
            // On a repeated Initialize, the lookup and the item list are replaced with fresh
            // collections before the base initialization runs. The first Initialize keeps the
            // field initializers.
            m_indexToSweepGridSItemDict = new Dictionary<int, SweepResultGridSItem>();
            m_displayGainItemList = new List<DropAndSweepItemList>();
        }
        base.Initialize();
    }
    #endregion

    /// <summary>
    /// 顯示結果
    /// </summary>
    public void Show(List<DropAndSweepItemList> gainItemList, int exp)
    {
        clearGridAndItemData();
        setItemList(gainItemList);
        // Alpha is forced to 1 before showing, so any lower alpha left on the CanvasGroup does not
        // hide the results.
        this.gameObject.GetComponent<CanvasGroup>().alpha = 1.0f;
        // m_exp must be stored before Show() because the rows read it while they are built during
        // OnShow.
        m_exp = exp;
        Show();
    }

    protected override void OnShow()
    {
        base.OnShow();
        RenewData();
    }
    public override void RenewData()
    {
        base.RenewData();
        // RenewData does not clear the grid itself; only Show(list, exp) clears it before opening.
        showItemToGrid();
    }

    private void setItemList(List<DropAndSweepItemList> displayItemList)
    {
        if (m_displayGainItemList.Count > 0)
        {
            m_displayGainItemList.Clear();
        }

        // Entries are copied into the panel's own list, so later changes to the caller's list
        // object do not change what is displayed.
        for (int i = 0; i < displayItemList.Count; i++)
        {
            m_displayGainItemList.Add(displayItemList[i]);
        }
    }

    /// <summary>
    /// 清除Grid上面與記錄的Item
    /// </summary>
    private void clearGridAndItemData()
    {
        if (Grid == null) return;
        if (m_indexToSweepGridSItemDict.Count > 0)
        {
            m_indexToSweepGridSItemDict.Clear();
        }


        // Row objects are destroyed together with every other child of the content transform.
        MultiUIPanelBase.DestroyAllChildGameObject(this.Grid.gameObject);
    }

    #region private 顯示Item至Grid上

    /// <summary>
    /// 把所有item都塞到Grid上
    /// </summary>
    private void showItemToGrid()
    {
        if (Grid == null) return;

        // An empty result leaves the content empty.
        if (m_displayGainItemList.Count <= 0) return;

        createAllGridItems();
    }

    /// <summary>
    /// 建立所有Grid上面的Item
    /// </summary>
    private void createAllGridItems()
    {
        // Indexes start at 1, so three entries become rows 1, 2 and 3. Every row gets the same
        // m_exp and m_money.
        int aIndex = 1;
        foreach (var aItem in m_displayGainItemList)
        {
            //塞到GridSItem裡面
            GameObject aSItemObject = UI_PrefabLoader.Load(PrefabName.SweepResultGridSItem, this.Grid.gameObject, this.GetType());
            SweepResultGridSItem aGridSItem = aSItemObject.GetComponent<SweepResultGridSItem>();
            aGridSItem.setIndex(aIndex++);
            aGridSItem.setExpAndMoney(m_exp, m_money);
            
            setDataToGrid(aItem.dropItemList, aGridSItem.AddToUpperGrid);
            setDataToGrid(aItem.sweepItemList, aGridSItem.AddToLowerGrid);
        }
    }

    /// <summary>
    /// 把item放到相對應的GridSItem裡面
    /// </summary>
    public void setDataToGrid(List<ItemDBEntity> itemList, Action<GameObject> setGridDelegate)
    {
        // Each item object is first loaded under the content transform and then passed to the
        // row's AddToUpperGrid or AddToLowerGrid delegate. If the prefab has no ItemObject
        // component, getItemObject returns null, and the delegate receives that null.
        foreach (var aItem in itemList)
        {
            GameObject itemObject = getItemObject(aItem);
            // itemobject 加入要設定的grid(upper or lowwer)
            setGridDelegate(itemObject);
        }
    }

    /// <summary>
    /// 利用item資料撈出一個item物體
    /// </summary>
    private GameObject getItemObject(ItemDBEntity itemData)
    {
        GameObject aItemObj = UI_PrefabLoader.Load(PrefabName.ItemObject, this.Grid.gameObject, this.GetType());

        ItemObject aItem = aItemObj.GetComponent<ItemObject>();
        if (aItem != null)
        {
            aItem.setItem(itemData);
            //設定點擊事件
            aItem.setCallback(null, Item_OnPointerDown, Item_OnPointerUp);
            return(aItemObj);
        }
        return null;
    }

    private  SweepResultGridSItem getGridSItem(int index)
    {
        if (m_indexToSweepGridSItemDict.ContainsKey(index))
        {
            return m_indexToSweepGridSItemDict[index];
        }

        return null;                        
    }
    #endregion
    public void setMoney(int money)
    {
        m_money = money;
    }
    #region OnClick
    public void Item_OnPointerDown(ItemObject itemObj)
    {
        var item = itemObj.item;
        var itemRectTransform = itemObj.GetComponent<RectTransform>();

        var nToolTipCnt = NewToolTip.instance.getContent<NewToolTipContent_Item>();

        nToolTipCnt.item = item;

        // The placement sides are passed in the order Right, Left, CenterOfRect, CenterOfScreen.
        NewToolTip.instance.Show (
            itemRectTransform,
            nToolTipCnt,
            new List<ToolTipSide>() {ToolTipSide.Right, ToolTipSide.Left, ToolTipSide.CenterOfRect, ToolTipSide.CenterOfScreen} );
    }

    public void Item_OnPointerUp(ItemObject itemObj)
    {
        // Release closes every open tooltip, not only the one for this item.
        NewToolTip.instance.closeAll();
    }

    /// <summary>
    /// 關閉結果
    /// </summary>
    public void CloseButton_OnClick()
    {
        Hide();
    }

    #endregion

    #region MBM
    private void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    #endregion

    #region IBlackGroundOnClick

    public void BlackBackground_OnClick()
    {
        // A background tap hides the pop-up the same way the close button does.
        this.Hide();
    }

    #endregion


}
