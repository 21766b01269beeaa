/*
 * Fills the gacha panel by asking the server for the player's ex merchant exchange data and
 * rebuilding both kinds of sub panel when the reply arrives. The reply decides whether the single
 * ex sub panel is shown. The normal list is rebuilt from local data every time. That list merges
 * always-enabled gacha entries with those named by ExtraGacha operations that are Working right
 * now. Each entry is tagged with whether the player holds its alternative price item and with the
 * operation ID. It is then sorted, and pooled sub panels in normalPanels are grown or shrunk to
 * match.
 */
using Dorvimex.Core.DataStructures;
using Dorvimex.Core.Data;
using Dorvimex.Game.Entity;
using Dorvimex.Game.Photon.Operations;
using Dorvimex.Game.Utilities;
using Dorvimex.Game.XOperation;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

public class UI_GachaNewPanel : MultiUIPanelBase
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy; when it is null, Instance falls back to asking the
    /// main UI manager for the panel.
    /// </summary>
    protected static UI_GachaNewPanel m_instance;

    public GridLayoutGroup grid;
    public UI_GachaNewSubPanel exPanel;
    public List<UI_GachaNewSubPanel> normalPanels;

    public static UI_GachaNewPanel Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = UI_MainUIManager.Instance.tryGetInstance<UI_GachaNewPanel>();
            }
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public override void Initialize()
    {
        base.Initialize();
    }


    /// <summary>
    /// base.Show is left to GetExGachaData, so the panel opens before the request is sent and its
    /// content is filled in when OnGetExGachaData receives the reply.
    /// </summary>
    public override void Show(bool playAnimation)
    {
        GetExGachaData();
    }

    protected override void OnLoadConfig(UIWidgetConfig config)
    {
        base.OnLoadConfig(config);
    }

    #region NewGachaArea
    //年度抽請求
    private void GetExGachaData()
    {
        base.Show(true);
        AquireExceptionExchangeDataClientRequest request = new AquireExceptionExchangeDataClientRequest(DataManager.Instance.GetPlayerData.GetExMerchantID(), OnGetExGachaData);
        request.doGopSendRequest();
    }

    private void OnGetExGachaData(AquireExceptionExchangeDataResponse response)
    {
        RenewData(response);
    }

    //刷新
    public void RenewData (AquireExceptionExchangeDataResponse response)
    {       
        // The normal panels are refreshed whatever the result code. The ex panel is shown only
        // when the player's exchange table has the merchant ID and the reply is a general success;
        // in every other case it is hidden.
        base.RenewData();
        refreshNormalPanels();
        //年度抽前先觸發1004前置檢查
        if (DataManager.Instance.GetPlayerData.exExchangeTable.ContainsKey(DataManager.Instance.GetPlayerData.GetExMerchantID()))        
        {
            if (response.resultCode.IsGeneralSuccsess())
            {
                exPanel.show();
                exPanel.gameObject.SetActive(true);
                exPanel.setData(response);
                // Moving the ex panel to the first sibling keeps it ahead of the normal panels,
                // which refreshNormalPanels appends to the end one by one.
                exPanel.transform.SetAsFirstSibling();
            } else
            {
                exPanel.gameObject.SetActive(false);
            }
        } else
        {
            exPanel.gameObject.SetActive(false);
        }
    }

    //刷新卡池列表
    public void refreshNormalPanels()
    {
        List<DorvimexTuple<GachaExcelEntity, bool, int>> list = new List<DorvimexTuple<GachaExcelEntity, bool, int>>();
        //遍歷所有可以抽的，有抽物品的卡放在前排
        foreach (var x in DataWithIDManager<GachaExcelEntity, string>.Instance.GetList)
        {
            // Entries whose multiTimeId is "0" are left out, because that ID is looked up later as
            // the second entity passed to each sub panel. Always-enabled entries carry operation
            // ID 0.
            if (x.enableRule == GachaEnableMode.AlwaysEnable && x.multiTimeId != "0")
            {
                var itemId = x.alternativePrice.itemId;
                bool have = (DataManager.Instance.GetPlayerData.getItemQuantity(itemId) > 0) ? true : false;
                list.Add(new DorvimexTuple<GachaExcelEntity, bool, int>(x, have, 0));
            }
        }
		//只有開啟時間內捏一樣
        XOperationBaseManager xMgr = XOperationBaseManager.Instance;
        DateTime now = DataManager.Instance.GetPlayerData.synchronizedNowTime;
		HashSet<XOperationStatus> checkStatusList = new HashSet<XOperationStatus> ();
		checkStatusList.Add (XOperationStatus.Working);
		// Only operations in Working status at the synchronized time for the player's server are
		// considered.
		List<XOperationBase> opList = xMgr.getAllWithStatus(now, checkStatusList, DataManager.Instance.GetPlayerData.playerDBEntity.serverId);
        foreach (var op in opList)
        {
            if (op.opeationType == XOpeartionType.ExtraGacha)
            {
                foreach (var XOp_gacha in op.gachaExtendList)
                {
                    GachaExcelEntity gachaExcel = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(XOp_gacha.gachaName);
                    // Only XOpEnable entries are taken from operations, so an always-enabled entry
                    // named by an operation is not added a second time.
                    if (gachaExcel.enableRule == GachaEnableMode.XOpEnable && gachaExcel.multiTimeId != "0")
                    {
                        var itemId = gachaExcel.alternativePrice.itemId;
                        bool have = (DataManager.Instance.GetPlayerData.getItemQuantity(itemId) > 0) ? true : false;
                        list.Add(new DorvimexTuple<GachaExcelEntity, bool, int>(gachaExcel, have, op.ID));
                    }
                }
            }
        }
        //照順序排列topX shopViewPage
        List<DorvimexTuple<GachaExcelEntity, bool, int>> sortedList = list;
        // sortedList is the same list object, so this sort reorders list in place. Held entries
        // come first, and ties are ordered by ascending priority. For example, held A (5), unheld
        // B (1) and held C (2) sort to C, A, B.
        sortedList.Sort(
            delegate(DorvimexTuple<GachaExcelEntity, bool, int> x, DorvimexTuple<GachaExcelEntity, bool, int> y)
            {
                if (x.item2 == y.item2)//若物品是否持有一致，反正priority
                {
                    if (x.item2)
                    {
                        return x.item1.displayPriorityWithItem.CompareTo(y.item1.displayPriorityWithItem);
                    }
                    else
                    {
                        return x.item1.displayPriorityWithoutItem.CompareTo(y.item1.displayPriorityWithoutItem);
                    }
                }
                else //大的在前排序
                {
                    return y.item2.CompareTo(x.item2);
                }

            });
        //建立skuSubViewPanel
        while (normalPanels.Count < list.Count)
        {
            // Missing sub panels are loaded under the grid and initialised. Surplus ones are
            // destroyed from the end, so the pool always ends up the same length as the list.
            var clone = UI_PrefabLoader.Load(typeof(UI_GachaNewSubPanel).ToString(), grid.gameObject, GetType());
            var sub = clone.GetComponent<UI_GachaNewSubPanel>();
            sub.init();
            normalPanels.Add(sub);
        }
        while (normalPanels.Count > list.Count)
        {
            UI_PrefabLoader.DestroyGameObject(normalPanels[normalPanels.Count - 1].gameObject);
            normalPanels.RemoveAt(normalPanels.Count - 1);
        }
        //設定顯示的UI
        for (int i = 0; i < list.Count; i++)
        {
            // The second entity comes from multiTimeId, and item3 passes the operation ID, which
            // is 0 for always-enabled entries.
            var gachaExcel = DataWithIDManager<GachaExcelEntity, string>.Instance.GetDataByID(list[i].item1.multiTimeId);
            normalPanels[i].setData(list[i].item1, gachaExcel, list[i].item3);
            // Moving each panel to the last sibling in list order makes the grid order follow the
            // sorted order, after the ex panel.
            normalPanels[i].transform.SetAsLastSibling();
        }
    }
    #endregion
}
