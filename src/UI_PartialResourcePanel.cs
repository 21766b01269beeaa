/*
 * Shows a row of item counts for a chosen list of item ids, reusing a fixed set of slot widgets.
 * Show packs the ids and a direction flag into a widget config and loads it. LoadConfig unpacks
 * them by position and calls RenewData. SaveConfig builds the same config from the current fields,
 * so the panel's state can be restored later. RenewData hides every slot, then fills one slot per
 * id with the player's current quantity.
 */
using Dorvimex.Game.Entity;
using System.Collections.Generic;
using UnityEngine;

public class UI_PartialResourcePanel : MultiUIPanelBase {

    #region 单例相关

    private static UI_PartialResourcePanel m_instance;

    public static UI_PartialResourcePanel Instance {
        get {
            if (m_instance == null) {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_PartialResourcePanel>();
            }
            return m_instance;
        }
    }

    /// <summary>
    /// Awake records this panel, so Instance returns it without asking UI_MainUIManager.
    /// </summary>
    private void Awake() {
        m_instance = this;
    }

    private void OnDestroy() {
        m_instance = null;
    }

    #endregion
    private List<int> itemIds = new List<int>();
    private bool isStartFromRight = true;

    public List<UI_PartialResouceItem> partialItems = new List<UI_PartialResouceItem>();

    #region 各种回调

    /// <summary>
    /// 初始化被调用.
    /// </summary>
    public override void Initialize() {
        base.Initialize();
    }

    /// <summary>
    /// 面板将要显示时被调用.
    /// </summary>
    protected override void OnShow() {
        base.OnShow();
    }
    
    #endregion
    
    public void Show(List<int> _itemIds , bool _isStartFromRight ) {
        LoadConfig(CreateConfig(_itemIds, _isStartFromRight));

        Show(false);
    }

    public override UIWidgetConfig SaveConfig() {
        // A null list is replaced with an empty one, so the saved config always holds a list at
        // index 0.
        if( itemIds == null ) {
            itemIds = new List<int>();
        }
        return CreateConfig(itemIds , isStartFromRight);
    }

    public UIWidgetConfig CreateConfig(List<int> _itemIds,bool _isStartFromRight) {
        var config = base.CreateConfig();
        // Order matters, because LoadConfig reads the id list at index 0 and the flag at index 1.
        config.paramList.Add(_itemIds);
        config.paramList.Add(_isStartFromRight);
        return config;
    }
    
    public override void LoadConfig(UIWidgetConfig config) {
        base.LoadConfig(config);
        this.itemIds = config.GetParamter<List<int>>(0);
        this.isStartFromRight = config.GetParamter<bool>(1);

        RenewData();
    }

    public override void RenewData() {
        base.RenewData();
        
        // Every slot is hidden first, so slots left over from a longer earlier list do not keep
        // showing old items.
        for (int j = 0; j < partialItems.Count; j++) {
            var partialItem = partialItems[j];
            partialItem.gameObject.SetActive(false);
        }


        if( itemIds != null && itemIds.Count > 0 ) {
            
            int index = 0;
            foreach (int itemId in itemIds) {
                var tempData = new ItemDBEntity();
                tempData.itemId = itemId;
                tempData.quantity = DataManager.Instance.GetPlayerData.getItemQuantity(itemId);
                int nowIndex = index;
                // With the flag set, ids fill from the last slot backwards. With 4 slots, the
                // first id goes to slot 3 and the second to slot 2.
                if( isStartFromRight ) {
                    nowIndex = partialItems.Count - 1 - nowIndex;
                }
                // Ids beyond the slot count get no slot and are not shown. With 3 slots and 5 ids,
                // the last two are skipped.
                if (nowIndex >= 0 && nowIndex < partialItems.Count) {
                    partialItems[nowIndex].gameObject.SetActive(true);
                    partialItems[nowIndex].item = tempData;
                }
                index++;
            }
        }
    }

}
